/*
 * Builds and holds the delta marker parameters for the FSP measurement and keeps them in step with
 * the shared marker group. The constructor creates per-marker arrays for trace, X, Y, mode and the
 * fixed reference point, plus flags for link, phase noise and auto, and registers an immediate
 * action that turns delta markers off. Delta marker slot i is mirrored into slot 6 + i of the
 * marker group's X base, so the X change handler and the all-off action both read and write that
 * shared array alongside the measurement's marker UI. The fields are filled in the constructor,
 * which must finish before the handler or the action runs.
 */
using System;

using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;
using Agilent.SA.InstInterfaces;

using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.FSP;
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Delta marker StateFactory class
    /// </summary>
    public class FSPDeltaMarkerStateFactory: StateFactoryBase
    {
        /// <summary>
        /// Shared marker group whose X base, modes and state arrays hold the normal markers at
        /// indexes 0 to 5 and the delta markers from index 6 on.
        /// </summary>
        private MarkerGroup m_markerParamFactory;

        /// <summary>
        /// Action stored in the base DataDictionary; invoking it runs DeltaMarkerAllOff.
        /// </summary>
        private ImmediateAction m_deltaOff;
        private IEnumParameterArray m_deltaMarkerMode;
        private IIntParameterArray m_deltaMarkerTraceNum;
        private ITimeFreqParameterArray m_deltaMarkerX;
        private IMarkerYParameterArray m_deltaMarkerY;
        System.Collections.Hashtable m_platform;
        IDataDictionary m_state;
        private IBooleanParameter m_deltaMarkerLink;

        private IBooleanParameter m_funcPnoiseState;
        /// <summary>
        /// Fixed reference point X per delta marker, in Hz; NaN means no point has been set.
        /// </summary>
        private ITimeFreqParameterArray m_funcFixedRpoX;
        private IMarkerYParameterArray m_funcFixedRpoY;
        private IRelativeAmplitudeParameterArray m_funcFixedRpoYOffset;
        private IBooleanParameter m_funcPnoiseAuto;
        private FSPMeasurement m_fspMeas;

        /// <summary>
        /// platform property
        /// </summary>
        public System.Collections.Hashtable Platform
        {
            // Comes from the "PlatformDatabase" entry of the state passed to the constructor.
            get { return m_platform; }
        }

        /// <summary>
        /// State property
        /// </summary>
        public IDataDictionary StateCollection
        {
            // The same state dictionary given to the constructor, shared rather than copied by
            // this class.
            get { return m_state; }
        }


        /// <summary>
        /// DeltaOff Action
        /// </summary>
        public ImmediateAction DeltaOff
        {
            get { return m_deltaOff; }
        }
        /// <summary>
        /// DeltaMarker X
        /// </summary>
        public ITimeFreqParameterArray DeltaMarkerX
        {
            get { return m_deltaMarkerX; }
        }

        /// <summary>
        /// Delta Marker link
        /// </summary>
        public IBooleanParameter DeltaMarkerLink
        {
            get { return m_deltaMarkerLink; }
        }
        /// <summary>
        /// DeltaMarker Y
        /// </summary>
        public IMarkerYParameterArray DeltaMarkerY
        {
            get { return m_deltaMarkerY; }
        }

        /// <summary>
        /// Function phase noise state in delta marker.
        /// </summary>
        public IBooleanParameter DeltaMarkerFuncPnoiseState
        {
            get { return m_funcPnoiseState; }
        }

        /// <summary>
        /// Function phase noise fixed rpoint frequency in delta marker.
        /// </summary>
        public ITimeFreqParameterArray DeltaMarkerFuncFixedRpointX
        {
            get { return m_funcFixedRpoX; }
        }

        /// <summary>
        /// Function phase noise fixed rpoint amptitude in delta marker.
        /// </summary>
        public IMarkerYParameterArray DeltaMarkerFuncFixedRpointY
        {
            get { return m_funcFixedRpoY; }
        }

        /// <summary>
        /// Function phase noise fixed rpoint amptitude offset in delta marker.
        /// </summary>
        public IRelativeAmplitudeParameterArray DeltaMarkerFuncFixedRpointYOffset
        {
            get { return m_funcFixedRpoYOffset; }
        }

        /// <summary>
        /// Function phase noise auto in delta marker.
        /// </summary>
        public IBooleanParameter DeltaMarkerFuncPnoiseAuto
        {
            get { return m_funcPnoiseAuto; }
        }

        /// <summary>
        /// Delta Marker StateFactory constructor
        /// </summary>
        public FSPDeltaMarkerStateFactory(IDataDictionary state, MarkerGroup markerParamFactory, FSPMeasurement fspMeas)
            : base("FSPDeltaMarkerStateFactory")
        {
            // The measurement reference supplies center frequency, span, marker UI and the parent
            // application used by the handler and the all-off action.
            m_fspMeas = fspMeas;
            m_platform = state.SafeGet<System.Collections.Hashtable>("PlatformDatabase");
            m_state = state;

            m_markerParamFactory = markerParamFactory;


            // Both entries must be present as boxed ints, or the unboxing casts throw before any
            // parameter is built.
            int numMarkers = (int)state["NumMarkers"];
            int numTraces = (int)state["NUM_TRACES"];

            //setup delta marker item array
            m_deltaMarkerTraceNum = new IntParameterArray();
            // Six elements, one per delta marker, whatever NumMarkers says.
            m_deltaMarkerTraceNum.Size = 6;
            m_deltaMarkerTraceNum.Key = FSPNameStrings.FSPDeltaMarkerTraceNum;

            //default is display active trace, but this marker can select any trace.                
            for (int i = 0; i < 6; ++i)
            {
                // Each marker starts on trace 1 and can step by 1 within the range 1 to 6.
                m_deltaMarkerTraceNum[i].DefaultValue = 1;
                m_deltaMarkerTraceNum[i].Value = m_deltaMarkerTraceNum[i].DefaultValue;

                m_deltaMarkerTraceNum[i].MaxValue = 6;
                m_deltaMarkerTraceNum[i].MinValue = 1;

                m_deltaMarkerTraceNum[i].StepProvider = new LinearSequenceProvider(1);
                m_deltaMarkerTraceNum[i].RpgProvider = new LinearSequenceProvider(1);

                m_deltaMarkerTraceNum[i].Key = "Delta Marker Trace";
                m_deltaMarkerTraceNum[i].DisplayName = "Delta Marker Trace";
            }

            // Setup Delta Marker X
            m_deltaMarkerX = new TimeFreqParameterArray();
            m_deltaMarkerX.Size = 6;
            m_deltaMarkerX.Key = FSPNameStrings.FSPDeltaMarkerX;

            for (int i = 0; i < 6; i++)
            {
                // Unbounded range with a NaN default, so a delta marker starts with no position
                // and any finite frequency is accepted here; span limits are applied later by the
                // change handler.
                m_deltaMarkerX[i].MinValue = double.NegativeInfinity;
                m_deltaMarkerX[i].MaxValue = double.PositiveInfinity;
                m_deltaMarkerX[i].NanAllowed = true;
                m_deltaMarkerX[i].DefaultValue = double.NaN;
                m_deltaMarkerX[i].Value = m_deltaMarkerX[i].DefaultValue;
                m_deltaMarkerX[i].AllowReentrantCalls = true;

                m_deltaMarkerX[i].InternalUnit = TimeFrequencyUnit.Hz;
                // Keys and display names are one-based, so element 0 becomes "Delta Marker 1 X".
                m_deltaMarkerX[i].Key = "Delta Marker " + (i + 1) + " X";
                m_deltaMarkerX[i].DisplayName = "Delta Marker " + (i + 1);
                m_deltaMarkerX[i].FormatString = "{0:A15}Hz";

                // Step and knob behaviour reuse the marker group providers for index i, driven by
                // the same state dictionary.
                m_deltaMarkerX[i].StepProvider = new MarkerGroup.MarkerXStepProvider(i, state);
                m_deltaMarkerX[i].RpgProvider = new MarkerGroup.MarkerXRpgProvider(i, state);
                m_deltaMarkerX[i].RpgTicksPerRevolution = 160;

                //set accuracy
                m_deltaMarkerX[i].FrequencyAccuracy = AccuracyFactory.Fixed(3);
                // Frequencies are shown with precision 15 and 3 decimals, while time values use
                // relative accuracy 6.
                m_deltaMarkerX[i].FrequencyPrecision = new Precision(15, 3);
                m_deltaMarkerX[i].TimeAccuracy = AccuracyFactory.Relative(6);

            }

            for (int i = 0; i < 6; i++)
            {
                // Every X element reports its changes to the handler below, which copies the value
                // into marker slot 6 + i.
                m_deltaMarkerX[i].DataTouched += DeltaMarkerParamUI_DeltaMarkerX_DataTouched;
            }

            // Setup Delta Marker Y
            m_deltaMarkerY = new MarkerYParameterArray();
            // The Y array is sized from NumMarkers, not fixed at six like the other arrays.
            m_deltaMarkerY.Size = numMarkers;
            m_deltaMarkerY.Key = FSPNameStrings.FSPDeltaMarkerY;

            for (int i = 0; i < numMarkers; i++)
            {

                // Unit and impedance are taken from the state, so the Y readout follows the
                // current Y axis unit and impedance settings.
                m_deltaMarkerY[i].AmplitudeUnit = m_state.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
                m_deltaMarkerY[i].Impedance = m_state.SafeGet<IImpedanceParameter>("Impedance");
                m_deltaMarkerY[i].NoUnitTranslation = false; // not dBc for delta marker

                m_deltaMarkerY[i].MinValue = double.NegativeInfinity;
                m_deltaMarkerY[i].MaxValue = double.PositiveInfinity;
                m_deltaMarkerY[i].NanAllowed = true;
                m_deltaMarkerY[i].DefaultValue = double.NaN;
                m_deltaMarkerY[i].Value = m_deltaMarkerY[i].DefaultValue;
                m_deltaMarkerY[i].AllowReentrantCalls = true;

                m_deltaMarkerY[i].Key = "Delta Marker " + (i + 1) + " Y";
                m_deltaMarkerY[i].DisplayName = "Delta Marker " + (i + 1);
                m_deltaMarkerY[i].FormatString = "{0:F3} dBm";

                // Y stepping and knob behaviour reuse the marker group providers for index i.
                m_deltaMarkerY[i].StepProvider = new MarkerGroup.MarkerYStepProvider(i, state);
                m_deltaMarkerY[i].RpgProvider = new MarkerGroup.MarkerYRpgProvider(i, state);
                m_deltaMarkerY[i].RpgTicksPerRevolution = 160;

                m_deltaMarkerY[i].Accuracy = AccuracyFactory.Fixed(3);
            }


            //allways off
            m_deltaOff = new ImmediateAction();
            // The private delegate binds the action to DeltaMarkerAllOff, and the DataDictionary
            // entry makes it reachable by its name string.
            m_deltaOff.CallbackDelegate = new DeltaMarkerAllOffDelegate(this.DeltaMarkerAllOff);
            this.DataDictionary.Add(FSPNameStrings.FSPDeltaMarkerAllOff, m_deltaOff);

            //setup Delta marker type enum array
            m_deltaMarkerMode = new EnumParameterArray();
            m_deltaMarkerMode = EnumParameterArray<FSPDeltaMarkerMode>.EasyCreateEnumParameterArray(FSPDeltaMarkerMode.RELative, true);
            m_deltaMarkerMode.Key = FSPNameStrings.FSPDeltaMarkerMode;

            //this marker object must be an array as we have 6 of them
            m_deltaMarkerMode.Size = 6;
            for (int i = 0; i < m_deltaMarkerMode.Size; i++)
            {
                // Every delta marker starts in RELative mode.
                m_deltaMarkerMode[i].DefaultValue = FSPDeltaMarkerMode.RELative;
                m_deltaMarkerMode[i].Value = m_deltaMarkerMode[i].DefaultValue;
            }
            // The mode array is saved and recalled with the system state, like the link, phase
            // noise and offset parameters.
            m_deltaMarkerMode.SaveRecallType = RecallFlags.SystemState;

            // create Delta Marker link
            m_deltaMarkerLink = new BooleanParameter();
            m_deltaMarkerLink.Key = FSPNameStrings.FSPDeltaMarkerLink;
            m_deltaMarkerLink.DefaultValue = false;
            m_deltaMarkerLink.Value = m_deltaMarkerLink.DefaultValue;
            m_deltaMarkerLink.SaveRecallType = RecallFlags.SystemState;


            // setup delta marker function
            m_funcPnoiseState = new BooleanParameter();
            m_funcPnoiseState.Key = FSPNameStrings.FSPDeltaMarkerFuncPnoiseState;
            m_funcPnoiseState.DefaultValue = false;
            m_funcPnoiseState.Value = m_funcPnoiseState.DefaultValue;
            m_funcPnoiseState.SaveRecallType = RecallFlags.SystemState;

            // Setup delta marker fixed rpoint amplitude offset
            m_funcFixedRpoYOffset = new RelativeAmplitudeParameterArray();
            m_funcFixedRpoYOffset.Key = FSPNameStrings.FSPDeltaMarkerFuncFixedRpoYOffset;
            m_funcFixedRpoYOffset.Size = 6;
            for (int i = 0; i < m_funcFixedRpoYOffset.Size; i++)
            {
                // Each reference point offset starts at 0.
                m_funcFixedRpoYOffset[i].DefaultValue = 0.0;
                m_funcFixedRpoYOffset[i].Value = m_funcFixedRpoYOffset[i].DefaultValue;
            }
            m_funcFixedRpoYOffset.SaveRecallType = RecallFlags.SystemState;

            // Setup delta marker fixed rpoint frequency
            m_funcFixedRpoX = new TimeFreqParameterArray();
            m_funcFixedRpoX.Key = FSPNameStrings.FSPDeltaMarkerFuncFixedRpoX;
            m_funcFixedRpoX.Size = 6;
            for (int i = 0; i < m_funcFixedRpoX.Size; i++)
            {
                // Same unbounded, NaN-default setup as the delta X array, with values held in Hz.
                m_funcFixedRpoX[i].NanAllowed = true;
                m_funcFixedRpoX[i].MinValue = double.NegativeInfinity;
                m_funcFixedRpoX[i].MaxValue = double.PositiveInfinity;
                m_funcFixedRpoX[i].DefaultValue = double.NaN;
                m_funcFixedRpoX[i].Value = m_funcFixedRpoX[i].DefaultValue;
                m_funcFixedRpoX[i].AllowReentrantCalls = true;

                m_funcFixedRpoX[i].InternalUnit = TimeFrequencyUnit.Hz;

            }

            // Setup delta marker fixed rpoint amplitude
            m_funcFixedRpoY = new MarkerYParameterArray();
            m_funcFixedRpoY.Key = FSPNameStrings.FSPDeltaMarkerFuncFixedRpoY;
            m_funcFixedRpoY.Size = 6;
            for (int i = 0; i < m_funcFixedRpoY.Size; i++)
            {
                // Uses the same Y axis unit and impedance sources as the delta Y array.
                m_funcFixedRpoY[i].AmplitudeUnit = m_state.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
                m_funcFixedRpoY[i].Impedance = m_state.SafeGet<IImpedanceParameter>("Impedance");
                m_funcFixedRpoY[i].NoUnitTranslation = false; // not dBc for delta marker
                m_funcFixedRpoY[i].NanAllowed = true;
                m_funcFixedRpoY[i].MinValue = double.NegativeInfinity;
                m_funcFixedRpoY[i].MaxValue = double.PositiveInfinity;
                m_funcFixedRpoY[i].DefaultValue = double.NaN;
                m_funcFixedRpoY[i].Value = m_funcFixedRpoY.DefaultValue;
                m_funcFixedRpoY[i].AllowReentrantCalls = true;

                m_funcFixedRpoY[i].Value = m_funcFixedRpoY[i].DefaultValue;
            }

            // Setup delta marker pnoise auto
            m_funcPnoiseAuto = new BooleanParameter();
            // Auto flag for the phase noise function, off by default and saved with the system
            // state.
            m_funcPnoiseAuto.Key = FSPNameStrings.FSPDeltaMarkerFuncPnoiseAuto;
            m_funcPnoiseAuto.DefaultValue = false;
            m_funcPnoiseAuto.Value = m_funcPnoiseAuto.DefaultValue;
            m_funcPnoiseAuto.SaveRecallType = RecallFlags.SystemState;
        }
        /// <summary>
        /// Runs when a delta X element is touched and writes the resulting absolute frequency into
        /// marker group slot 6 + i.
        /// </summary>
        public void DeltaMarkerParamUI_DeltaMarkerX_DataTouched(object sender, EventArgs args)
        {
            ITimeFreqParameter theParam = (ITimeFreqParameter)sender;
            // A touch that leaves the value unchanged does nothing.
            if (theParam.PreviousValue == theParam.Value) return;
            int i = -1;
            // Index of the touched element within the delta X array; it selects both the mode
            // element and slot 6 + i.
            i = m_deltaMarkerX.FindIndex(theParam);

            // In ABSolute mode the delta X is stored as is. In RELative mode it is taken relative to
            // marker 0, e.g. delta 1 MHz with marker 0 at 100 MHz stores 101 MHz.
            if ((FSPDeltaMarkerMode)m_deltaMarkerMode[i].Value == FSPDeltaMarkerMode.DELTA)
            {
                // DELTA mode copies the entered value unchanged.
                m_markerParamFactory.MarkerXBase[6 + i].Value = theParam.Value;
            }
            else
            {
                // Otherwise, if the reference marker is in DELta mode, its offset from marker 0 is
                // added as well, e.g. delta 1 MHz, marker 0 at 100 MHz, reference at 110 MHz gives
                // 101 + 10 = 111 MHz.
                m_markerParamFactory.MarkerXBase[6 + i].Value = theParam.Value + m_markerParamFactory.MarkerXBase[0].Value;
                FSPRLCType enumValue = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
                bool bIsDarkSide = enumValue == FSPRLCType.LICENSEE_002_0104;
                // The reference marker is the selected marker, converted from one-based to
                // zero-based, when the current RLC mode is LICENSEE_002_0104; otherwise it is
                // marker index 5.
                int Marker = bIsDarkSide ? this.m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
                if ((MarkerMode)m_markerParamFactory.MarkerModes[Marker].Value == MarkerMode.DELta)
                    m_markerParamFactory.MarkerXBase[6 + i].Value += (m_markerParamFactory.MarkerXBase[Marker].Value - m_markerParamFactory.MarkerXBase[0].Value);

            }
            double val = this.m_markerParamFactory.MarkerXBase[6 + i].Value;
            // Bounds of the displayed span, e.g. center 1 GHz and span 100 MHz give 950 MHz to
            // 1050 MHz.
            double min = this.m_fspMeas.CenterFrequency.Value - this.m_fspMeas.Span.Value / 2.0;
            double max = this.m_fspMeas.CenterFrequency.Value + this.m_fspMeas.Span.Value / 2.0;
            // Only a finite value outside the span is moved to a remaining peak; NaN fails every
            // comparison, and infinities are excluded, so both are left as they are. With the
            // example bounds, 1.06 GHz is moved and 1.0 GHz is not.
            if (min > val && val > double.NegativeInfinity || val > max && val < double.PositiveInfinity)
                this.m_fspMeas.SetMarkerXToRemainingPeak(6 + i, this.m_markerParamFactory.MarkerXBase);
        }

        public IIntParameterArray DeltaMarkerTrace
        {
            get { return m_deltaMarkerTraceNum; }
        }

        public IEnumParameterArray DeltaMarkerMode
        {
            get { return m_deltaMarkerMode; }
        }

        /// <summary>
        /// Signature for the callback of the all-off action.
        /// </summary>
        private delegate void DeltaMarkerAllOffDelegate(); 
        /// <summary>
        /// Turn off all markers
        /// </summary>
        public void DeltaMarkerAllOff()
        {
            // Takes a snapshot of the modes of markers 0 to 5, and of their X positions when they
            // are NORMal or DELta, before any delta marker is turned off.
            MarkerMode[] array = new MarkerMode[6];
            double[] xValues = new double[6]; 
            for(int i=0; i < 6; i++)
            {
                array[i] = (MarkerMode)this.m_fspMeas.MarkerUI.MarkerModes[i].Value;
                if(array[i] == MarkerMode.NORMal || array[i] == MarkerMode.DELta)
                    xValues[i] = this.m_fspMeas.MarkerUI.MarkerXPos[i].Value;
            }
            // only turn off markers that are on; setting an already off marker requests a needless display refresh
            for (int i = 6; i < this.m_markerParamFactory.State.Size; i++)
            {
                // Only markers that are on are switched off; the delta slots run from index 6 to
                // the end of the marker group state.
                if ((MarkerMode)this.m_fspMeas.MarkerUI.MarkerModes[i].Value != MarkerMode.OFF)
                    this.m_fspMeas.MarkerUI.MarkerModes[i].Value = MarkerMode.OFF;
            }
            FSPRLCType enumValue = (FSPRLCType)((FSPApplication)this.m_fspMeas.ParentApplication).ModeSF.CurrentRSRLCMode.Value;
            bool bIsDarkSide = enumValue == FSPRLCType.LICENSEE_002_0104;
            int Marker = bIsDarkSide ? this.m_fspMeas.MarkerUI.SelectMarker.Value - 1 : 5;
            // Clears the marker line of the reference marker, which is chosen by the same rule as
            // in the X handler.
            this.m_fspMeas.MarkerUI.MarkerLines[Marker].Value = false;
            // A phase noise function that is still on is switched off through the measurement's UI
            // action.
            if (this.m_fspMeas.DeltaMarkerSF.DeltaMarkerFuncPnoiseState.Value)
            {
                this.m_fspMeas.DeltaMarkerFuncPnoStatUIAction(1, false);
            }
            // Restores markers 0 to 5 from the snapshot: NORMal markers keep their mode, and DELta
            // markers become NORMal because their delta references are gone.
            for (int i = 0; i < 6; i++)
            {                
                if(array[i] == MarkerMode.NORMal)
                {
                    this.m_fspMeas.MarkerUI.MarkerModes[i].Value = array[i];
                }
                else if(array[i] == MarkerMode.DELta)
                {
                    this.m_fspMeas.MarkerUI.MarkerModes[i].Value = MarkerMode.NORMal;
                }
                // Any marker that ends up NORMal gets its saved X position back.
                if ((MarkerMode)this.m_fspMeas.MarkerUI.MarkerModes[i].Value == MarkerMode.NORMal)
                {
                    this.m_fspMeas.MarkerUI.MarkerXPos[i].Value = xValues[i];
                }                
            }
        }
    }
}
