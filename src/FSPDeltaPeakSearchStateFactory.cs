/*
 * Registers the FSP delta-marker peak search commands as immediate actions in the factory's data
 * dictionary and runs them against the owning FSP measurement. Each action's callback receives a
 * marker number. DoPeak and the DoNext/DoMin wrappers make sure the target marker is in delta
 * mode, then call DoSearch, which hands the work to the measurement's peak search UI. Marker
 * number n touches marker array slot n + 5 and is searched as number n + 6. After each search,
 * CheckPnoiseState reapplies the phase-noise marker function while the delta phase-noise state is
 * on; SwitchPnoiseState turns that state on or off along with the detectors, the fixed reference
 * point and the display lines.
 */
using Agilent.SA.Application;
using Agilent.SA.FSP;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Agilent.SA.Measurements;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Implements IPeakSearchFunctionality for delta markers; plain peak search requests are routed
    /// through DoSearch to the measurement's lock-protected search.
    /// </summary>
    public class FSPDeltaPeakSearchStateFactory : StateFactoryBase, IPeakSearchFunctionality
    {
        #region Members

        /// <summary>
        /// One action per search command, each created in the constructor and registered under its
        /// own dictionary key.
        /// </summary>
        private ImmediateAction m_peakSearch;
        private ImmediateAction m_nextPeak;
        private ImmediateAction m_nextRight;
        private ImmediateAction m_nextLeft;
        private ImmediateAction m_peakMinSearch;
        private ImmediateAction m_nextMinPeak;
        private ImmediateAction m_nextMinRight;
        private ImmediateAction m_nextMinLeft;
        private ImmediateAction m_marker1PeakSearch;

        /// <summary>
        /// Read through the Engine property to ask PkSearchHandler which peak search type applies.
        /// </summary>
        private Agilent.SA.GPSA.GpsaEngine m_engine;
        private Agilent.SA.InstInterfaces.IDataDictionary m_data;

        private Agilent.SA.Measurements.FSP.FSPMeasurement m_fspMeas;

        /// <summary>
        /// Returns the same object as m_fspMeas, and the methods below use the two interchangeably.
        /// </summary>
        public Agilent.SA.Measurements.FSP.FSPMeasurement FspMeasInstance
        {
            get
            {
                return m_fspMeas;
            }
        }

        #endregion

        /// <summary>
        /// Registration order does not matter because each action is stored under a distinct key;
        /// the name passed to the base class identifies this factory.
        /// </summary>
        public FSPDeltaPeakSearchStateFactory(Agilent.SA.GPSA.GpsaEngine engine, Agilent.SA.Measurements.FSP.FSPMeasurement fspMeas, Agilent.SA.InstInterfaces.IDataDictionary state) : base("FSPDeltaPeakSearchStateFactory")
        {
            m_engine = engine;
            m_fspMeas = fspMeas;
            m_data = state;

            m_peakSearch = new ImmediateAction();
            m_peakSearch.CallbackDelegate = new DoPeakDelegate(DoPeak);
            m_peakSearch.IsArray = true;
            // A single element created here is placed in every action's MethodParameters array, so
            // all nine actions share one marker-number parameter that starts at 1.
            IntDataElement mkrNumParam = new IntDataElement(1);
            m_peakSearch.MethodParameters = new DataElement[] { mkrNumParam };
            
            // Callers look the action up by this exact string, so renaming a key breaks them.
            DataDictionary.Add("FSP Delta Marker Peak Search", m_peakSearch);

            m_nextPeak = new ImmediateAction();
            m_nextPeak.CallbackDelegate = new DoNextPeakDelegate(DoNextPeak);
            m_nextPeak.IsArray = true;
            m_nextPeak.MethodParameters = new DataElement[] { mkrNumParam};
            
            DataDictionary.Add("FSP Delta Marker Next Peak", m_nextPeak);

            m_nextRight = new ImmediateAction();
            m_nextRight.CallbackDelegate = new DoNextPeakDelegate(DoNextRight);
            m_nextRight.IsArray = true;
            m_nextRight.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Next Right", m_nextRight);

            m_nextLeft = new ImmediateAction();
            m_nextLeft.CallbackDelegate = new DoNextPeakDelegate(DoNextLeft);
            m_nextLeft.IsArray = true;
            m_nextLeft.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Next Left", m_nextLeft);

            m_marker1PeakSearch = new ImmediateAction();
            m_marker1PeakSearch.CallbackDelegate = new DoMarker1PeakDelegate(DoMarker1Peak);
            m_marker1PeakSearch.IsArray = true;
            m_marker1PeakSearch.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Marker1 Peak Search", m_marker1PeakSearch);

            m_peakMinSearch = new ImmediateAction();
            m_peakMinSearch.CallbackDelegate = new DoMinPeakDelegate(DoMinPeak);
            m_peakMinSearch.IsArray = true;
            m_peakMinSearch.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Min Peak Search", m_peakMinSearch);

            m_nextMinPeak = new ImmediateAction();
            m_nextMinPeak.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextPeak);
            m_nextMinPeak.IsArray = true;
            m_nextMinPeak.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Min Next Peak", m_nextMinPeak);

            m_nextMinRight = new ImmediateAction();
            m_nextMinRight.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextRight);
            m_nextMinRight.IsArray = true;
            m_nextMinRight.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Min Next Right", m_nextMinRight);
            
            m_nextMinLeft = new ImmediateAction();
            m_nextMinLeft.CallbackDelegate = new DoMinNextPeakDelegate(DoMinNextLeft);
            m_nextMinLeft.IsArray = true;
            m_nextMinLeft.MethodParameters = new DataElement[] { mkrNumParam };

            DataDictionary.Add("FSP Delta Marker Min Next Left", m_nextMinLeft);
        }
        
        #region IPeakSearchFunctionality Members

        /// <summary>
        /// The lock-taking search on the measurement's PeakSearchUI does the actual marker
        /// placement; the return value is passed back unchanged.
        /// </summary>
        public bool DoSearch(int mkrNum, PeakSearchType type)
        {
            // we need different search functionality in delta marker case
            return m_fspMeas.PeakSearchUI.DoSearchLock(m_fspMeas, mkrNum, type);
        }
        /// <summary>
        /// Checks or Unchecks the PnoiseState
        /// </summary>
        /// <param name="mkrNum"></param>
        /// <param name="bState"></param>
        public void SwitchPnoiseState(int mkrNum, bool bState)
        {
            IBooleanParameter bPnoise = FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseState;
            // The RLC mode decides which marker supplies the reference point: in SaOption mode it
            // is the selected marker (selection 3 gives index 2), otherwise it is always index 5.
            FSPRLCType rlcMode = (FSPRLCType)((FSPApplication)(m_fspMeas.ParentApplication)).ModeSF.CurrentRSRLCMode.Value;
            bool bArrayMkr = rlcMode == FSPRLCType.SaOption;
            int markerIndex = bArrayMkr ? m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
            if ( bState == true ) //Turn On
            {
                // Guarded so that calling again while already on does not recopy the reference
                // point or reset the detectors.
                if (bPnoise.Value == false)
                {
                    FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value = true;
                    FspMeasInstance.MarkerFuncUI.MarkerFuncMode[markerIndex].Value = BandFunctionMode.Off;
                    // Forces all six traces' detectors to RMS average with auto detection off.
                    for (int i = 0; i < 6; i++)
                    {
                        FspMeasInstance.DetectorUI.DetectorAuto[i].Value = false;
                        FspMeasInstance.DetectorUI.DetectorFunction[i].Value = Detector.Average_RMS;
                    } 
                    // Slot 5 of the fixed reference point arrays holds the phase-noise reference,
                    // copied from the chosen marker's current position.
                    FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointX[5].Value =  FspMeasInstance.MarkerUI.MarkerXPos[markerIndex].Value;
                    FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value = FspMeasInstance.MarkerUI.MarkerYPos[markerIndex].Value;
                    IBooleanParameterArray pnoiseShow = (IBooleanParameterArray) m_fspMeas.DataDictionary.SafeGet<Keysight.SA.Data.IBooleanParameterArray>(DisplayLinesNameStrings.PnoiseHorzVertStates);
                    pnoiseShow[0].Value = true;
                    pnoiseShow[1].Value = true;
                }
                
                // Runs on every turn-on call, not just the first, so delta markers added later
                // also get the phase-noise function; only markers whose mode is Delta in slots 6
                // to 11 are changed.
                for (int i = 0; i < 6; i++) //On All Arrayed Markers
                {
                    if ((MarkerMode)FspMeasInstance.MarkerUI.MarkerModes[i + 6].Value == MarkerMode.Delta)
                    {
                        FspMeasInstance.MarkerFuncUI.MarkerFuncMode[i + 6].Value = BandFunctionMode.PhaseNoise;
                        FspMeasInstance.MarkerFuncUI.MarkerWidth[i + 6].Value = 1.0;
                    }
                }
                // The reference Y offset is zeroed each time so the phase-noise reading is
                // relative to the copied level alone.
                FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0.0;
            }
            else
            {
                //Turn Off Pnoise
                if (FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value == true)
                {
                    // Auto phase noise is cleared together with the state, so turning the state
                    // back on later does not re-enable auto.
                    FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value = false;
                    FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseAuto.Value = false;
                    // Restores all six detectors to automatic selection, undoing what the turn-on
                    // branch set.
                    for (int i = 0; i < 6; i++)
                    {
                        FspMeasInstance.DetectorUI.DetectorAuto[i].Value = true;
                        FspMeasInstance.DetectorUI.DetectorFunction[i].Value = Detector.Auto;
                    }
                    // Unlike turn-on, this clears the function on all six slots whatever their
                    // marker mode.
                    for (int i = 0; i < 6; i++) //Turn off all Markers
                    {
                        FspMeasInstance.MarkerFuncUI.MarkerFuncMode[i + 6].Value = BandFunctionMode.Off;
                    }
                    IBooleanParameterArray pnoiseShow = (IBooleanParameterArray) m_fspMeas.DataDictionary.SafeGet<Keysight.SA.Data.IBooleanParameterArray>(DisplayLinesNameStrings.PnoiseHorzVertStates);
                    pnoiseShow[0].Value = false;
                    pnoiseShow[1].Value = false;
                }
            }         
        }

        /// <summary>
        /// Checks if PnoiseState and Turn ON PnoiseState if required
        /// </summary>
        /// <param name="mkrNum"></param>
        public void CheckPnoiseState(int mkrNum) 
        {                     
            // Called after each delta search so the marker just moved picks up phase noise
            // whenever the shared state is on.
            IBooleanParameter bPnoise = FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncPnoiseState;
                        
            if (bPnoise.Value == true)
            {
                // Marker number 1 maps to slot 6, matching the slots SwitchPnoiseState sets.
                FspMeasInstance.MarkerFuncUI.MarkerFuncMode[mkrNum + 5].Value = BandFunctionMode.PhaseNoise;
                FspMeasInstance.MarkerFuncUI.MarkerWidth[mkrNum + 5].Value = 1.0;
            }              
        }

        /// <summary>
        /// Do PeakSearch on Marker1
        /// </summary>
        /// <param name="mkrNum"></param>
        public void DoMarker1Peak(int mkrNum)
        {
            //Do peak search on Marker 1
            PeakSearchType ptype = this.Engine.PkSearchHandler.DeterminePeakSearchType();
            // Always searches marker 1, whatever mkrNum is passed.
            DoSearch(1, ptype);

            // Same index choice as in SwitchPnoiseState: selected marker in SaOption mode,
            // otherwise slot 5.
            FSPRLCType rlcMode = (FSPRLCType)((FSPApplication)(m_fspMeas.ParentApplication)).ModeSF.CurrentRSRLCMode.Value;
            bool bArrayMkr = rlcMode == FSPRLCType.SaOption;
            int markerIndex = bArrayMkr ? m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;

            //changing reference point of the marker
            //synchronizing the phase noise values
            FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointX[5].Value = FspMeasInstance.MarkerUI.MarkerXPos[markerIndex].Value;
            FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointY[5].Value = FspMeasInstance.MarkerUI.MarkerYPos[markerIndex].Value;
            FspMeasInstance.DeltaMarkerSF.DeltaMarkerFuncFixedRpointYOffset[5].Value = 0.0;
        }

        public void DoPeak(int mkrNum)
        {
            // Check if regular or delta status
            IEnumParameter markerMode = FspMeasInstance.MarkerUI.MarkerModes[0];
            // Slot 0's mode serves as the overall normal/delta indicator. In the normal branch,
            // marker 1 is turned on and the delta marker is set with X position 0.0, putting it on
            // the reference without running a search.
            if ( (MarkerMode)(markerMode.Value) == MarkerMode.Normal)
            {
                FspMeasInstance.MarkerStatUIAction(1, true);
                
                if ( (MarkerMode)FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value != MarkerMode.Delta)
                {
                    FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value = MarkerMode.Delta;
                  
                }
                FspMeasInstance.MarkerUI.MarkerXPos[mkrNum + 5].Value = 0.0;
            }
            else
            {
                // turn on delta mode for selected marker if it isn't already on
                if ( (MarkerMode)FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value != MarkerMode.Delta)
                {
                    FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value = MarkerMode.Delta;
                }

                // The engine's handler picks the search type here, unlike DoPeakDetails, whose
                // type is fixed by the calling wrapper.
                PeakSearchType ptype = this.Engine.PkSearchHandler.DeterminePeakSearchType();
                DoSearch(mkrNum + 6, ptype);
            }

            // Runs on both branches, so the phase-noise function is applied even when no search
            // ran.
            CheckPnoiseState(mkrNum);
        }

        /// <summary>
        /// Shared body of every next/min search; psType comes from the calling wrapper.
        /// </summary>
        private void DoPeakDetails(int mkrNum, PeakSearchType psType)
        {
            // Check if regular or delta status
            IEnumParameter markerMode = FspMeasInstance.MarkerUI.MarkerModes[0];
            // Only turns marker 1 on; the target marker's mode is handled below.
            if ((MarkerMode)(markerMode.Value) == MarkerMode.Normal)
            {
                FspMeasInstance.MarkerStatUIAction(1, true);
            }

            FSPRLCType rlcMode = (FSPRLCType)((FSPApplication)(FspMeasInstance.ParentApplication)).ModeSF.CurrentRSRLCMode.Value;
            // turn on delta mode for selected marker if it isn't already on
            if ( (MarkerMode)FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value != MarkerMode.Delta)
            {
                // turn off previous marker if not on marker 1 and not in option mode
                if ( mkrNum != 1 && rlcMode != FSPRLCType.SaOption )
                {
                    FspMeasInstance.MarkerUI.State[mkrNum-1].Value = false;
                }

                // first need to do a peak search to establish a reference marker
                DoSearch(mkrNum + 6, PeakSearchType.Peak);

                FspMeasInstance.MarkerUI.MarkerModes[mkrNum + 5].Value = MarkerMode.Delta;
            }
            // Always runs, so a marker that was not yet delta gets two searches: Peak first, then
            // psType.
            DoSearch(mkrNum + 6, psType);
            CheckPnoiseState(mkrNum);
        }

        /// <summary>
        /// Each wrapper below only fixes the search type handed to DoPeakDetails; the constructor
        /// binds them to their dictionary actions.
        /// </summary>
        public void DoMinPeak(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.MinPeak);
        }

        public void DoNextPeak(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.NextPeak);
        }

        public void DoMinNextPeak(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.NextMinPeak);
        }

        public void DoNextRight(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.PeakRight);
        }

        public void DoMinNextRight(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.MinPeakRight);
        }

        public void DoNextLeft(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.PeakLeft);
        }

        public void DoMinNextLeft(int mkrNum)
        {
            this.DoPeakDetails(mkrNum, PeakSearchType.MinPeakLeft);
        }

        /// <summary>
        /// Exposes the engine given to the constructor; DoPeak and DoMarker1Peak use it to pick the
        /// search type.
        /// </summary>
        public Agilent.SA.GPSA.GpsaEngine Engine
        { 
            get
            {
                return m_engine;
            }
        }
        #endregion

        /// <summary>
        /// Delegate types wrapped around the callbacks in the constructor; all share the single int
        /// marker-number signature that matches the shared parameter.
        /// </summary>
        private delegate void DoMarker1PeakDelegate(int mkrNum);
        private delegate void DoMinNextPeakDelegate(int mkrNum);
        private delegate void DoMinPeakDelegate(int mkrNum);
        private delegate void DoNextPeakDelegate(int mkrNum);
        private delegate void DoPeakDelegate(int mkrNum);
    }
}
