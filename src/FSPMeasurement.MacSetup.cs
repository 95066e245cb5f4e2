/*
 * Sets up and tears down the measurement's acquisition side: it registers the mode's state
 * factories and builds two acquisition MACs, an IQ acquisition handler and a hardware data
 * handler. On each setup it routes to the base swept setup, a high-speed ACP setup, the zero-span
 * sweep MAC or the IQ MAC. ConstructRelationWithFSPMac has to run before OnSetup reaches the MAC
 * branches, because those branches write straight into the MAC fields it fills. The MACs report
 * back through events: completion of either signals the measurement controller, while the sweep
 * MAC's trace events fill m_zeroSpanTraceHolder using the time axis that SetupZeroSpanEngine
 * builds in m_zeroSpanXPos. Dispose unhooks these events and disposes the MACs and engines the
 * class holds.
 */
using Agilent.SA.Application;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;
using Agilent.SA.MAC.PhysicsEnums;
using Agilent.SA.Measurements.Misc;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Keysight.SA.Data;
using System;
using System.Collections;
using System.Reflection;

namespace Agilent.SA.Measurements.FSP
{

    using StateFactoryBase = Application.StateFactoryBase;



    ///<summary>
    ///FSP Measurement Class
    ///</summary>
    public partial class FSPMeasurement : GPSAMeasurement
    {
        #region Measurement-specific Methods

        ///<summary>
        ///Create state factory that is specific to this mode only.
        ///</summary>
        protected override void AddSpecificStateFactories()
        {
            // The manager is a registration helper scoped to this method; the factories are also
            // stored in fields, which outlive the manager's using block.
            using (StateFactoryManager stateFactoryManager = new StateFactoryManager(
                                                                      this.DataDictionary, this.ScpiExtender))
            {

                // Always add the state factory for setting up the measurement.
                stateFactoryManager.Add(new MeasSetupParamFactory(_dataDictionary, ScpiName, false), true);
                _measSetupGroup = new MeasSetupParamGroup(this);

                // Each factory is created first and held in a field, then registered below in the
                // same order; the marker, delta peak search and marker function factories also
                // take the GPSA engine, and the delta marker factory takes MarkerUI.
                m_calibrationSF = new FSPCalibrationStateFactory(this, _dataDictionary);
                m_deltaMarkerSF = new FSPDeltaMarkerStateFactory(_dataDictionary, MarkerUI, this);
                m_deltaPeakSearchSF = new FSPDeltaPeakSearchStateFactory(GpsaEngine, this, _dataDictionary);
                m_displaySF = new FSPDisplayStateFactory(this, _dataDictionary);
                m_hcopySF = new FSPHcopyStateFactory(this, _dataDictionary);
                m_initiateSF = new FSPInitiateStateFactory(this, _dataDictionary);
                m_inputSF = new FSPInputStateFactory(this, _dataDictionary);
                m_iqSF = new FSPIQStateFactory(this, _dataDictionary);
                m_limitSF = new FSPLimitStateFactory(this, _dataDictionary);
                m_markerFunctionSF = new FSPMarkerFunctionStateFactory(GpsaEngine, this, _dataDictionary);
                m_markerSF = new FSPMarkerStateFactory(GpsaEngine, this, _dataDictionary);
                m_mmemorySF = new FSPMmemoryStateFactory(this, _dataDictionary);
                m_senseSF = new FSPSenseStateFactory(this, _dataDictionary);
                m_statisticsSF = new FSPStatisticsStateFactory(this, _dataDictionary);
                m_systemSF = new FSPSystemStateFactory(this, _dataDictionary);
                m_triggerSF = new FSPTriggerStateFactory(this, _dataDictionary);

                // Every factory is added with the same true flag as the setup factory above, so
                // all sixteen are registered alike.
                stateFactoryManager.Add(m_calibrationSF, true);
                stateFactoryManager.Add(m_deltaMarkerSF, true);
                stateFactoryManager.Add(m_deltaPeakSearchSF, true);
                stateFactoryManager.Add(m_displaySF, true);
                stateFactoryManager.Add(m_hcopySF, true);
                stateFactoryManager.Add(m_initiateSF, true);
                stateFactoryManager.Add(m_inputSF, true);
                stateFactoryManager.Add(m_iqSF, true);
                stateFactoryManager.Add(m_limitSF, true);
                stateFactoryManager.Add(m_markerFunctionSF, true);
                stateFactoryManager.Add(m_markerSF, true);
                stateFactoryManager.Add(m_mmemorySF, true);
                stateFactoryManager.Add(m_senseSF, true);
                stateFactoryManager.Add(m_statisticsSF, true);
                stateFactoryManager.Add(m_systemSF, true);
                stateFactoryManager.Add(m_triggerSF, true);

            }
        }


        ///<summary>
        /// Create the display lines state factory.  This is a hook to be overridden by derived measurements
        /// that have their own proprietary display lines state factories
        /// </summary>
        protected override StateFactoryBase CreateDisplayLinesFactory()
        {
            return new DisplayLinesStateFactory(_dataDictionary, false);
        }

        ///<summary>
        /// Preset
        ///</summary>
        public override void Preset()
        {
            // Base preset runs first; the mode's extra preset work and the FFT limit width
            // adjustment then run on the state it leaves.
            base.Preset();
            FspAppInstance.ExtraJobforPresettings();
            AdjustFFTLimitWidth();

        }

        protected override void Dispose(bool disposing)
        {
            // Members are released only when disposing is true; base.Dispose runs in both cases.
            if (disposing)
            {
                if (m_fspIqMac != null)
                {
                    // Handlers are detached before each MAC is disposed, so a late completion no
                    // longer calls into this measurement, and each field is nulled so a repeated
                    // Dispose call skips it.
                    m_fspIqMac.Completed -= OnMacCompleted;
                    m_fspIqMac.Dispose();
                    m_fspIqMac = null;
                }
                if (m_fspSweepMac != null)
                {
                    m_fspSweepMac.Completed -= OnMacCompleted;
                    // The sweep MAC carries three subscriptions, matching the three made in
                    // ConstructRelationWithFSPMac.
                    m_fspSweepMac.SyncTraceReady -= OnPreExecuteCompleted;
                    m_fspSweepMac.ZeroSpanTraceReady -= OnZeroSpanCompleted;
                    m_fspSweepMac.Dispose();
                    m_fspSweepMac = null;
                }

                if (m_commonIQAcq != null)
                {
                    m_commonIQAcq.Dispose();
                    m_commonIQAcq = null;
                }

                // All five ACP engine event handlers are detached before the engine is disposed.
                if (m_acprEngine != null)
                {
                    m_acprEngine.NewNoiseData -= EventHandlerFactory.Create(OnNewNoiseData, true);
                    m_acprEngine.NewData -= EventHandlerFactory.Create(OnEngineNewData, true);
                    m_acprEngine.Completed -= EventHandlerFactory.Create(OnACPEngineCompleted, true);
                    m_acprEngine.SyncTraceReady -= EventHandlerFactory.Create(OnPreExecuteCompletedACP, true);
                    m_acprEngine.ZeroSpanTraceReady -= EventHandlerFactory.Create(OnZeroSpanCompletedACP, true);
                    m_acprEngine.Dispose();
                    m_acprEngine = null;
                }
                if (m_obwMeas != null)
                {
                    m_obwMeas.Dispose();
                    m_obwMeas = null;
                }

                if (m_chpMeas != null)
                {
                    m_chpMeas.Dispose();
                    m_chpMeas = null;
                }

                if (m_ccdfMeas != null)
                {
                    m_ccdfMeas.Dispose();
                    m_ccdfMeas = null;
                }
                if (m_hwDataHandler != null)
                {
                    m_hwDataHandler.Dispose();
                    m_hwDataHandler = null;
                }
            }
            base.Dispose(disposing);
        }

        #region FSP mode MAC

        /// <summary>
        /// Builds the acquisition objects for the app named appName, wires their events and points
        /// each at the physics host from IPhysicsRequestFactories. The MeasScience assembly is
        /// passed to the factory so the MAC types can be created from it by name. Must run before
        /// OnSetup reaches OnSetupSweepMAC or OnSetupIQMAC, which use the fields set here.
        /// </summary>
        public void ConstructRelationWithFSPMac(string appName)
        {
            MacFactory macFactory = MacMetaFactory.Create();
            IPhysicsRequestFactories physicsRequestFactories = InstrumentServiceProvider.GetService<IPhysicsRequestFactories>();
            Assembly myAssembly = Assembly.Load(@"MeasScience");
            m_fspIqMac = (FSPIqMac)macFactory.CreateMeasurement("Agilent.SA.MAC.FSPIqMac", appName, myAssembly);
            m_fspIqMac.AddParentArrayManagerObserver(this.ArrayManagerObserver);
            
            m_fspIqMac.Completed += OnMacCompleted;
            m_fspIqMac.BebopServer = InstrumentServiceProvider.GetService<IBebopServer>();
            //设置FSP的数据采集引擎方式不变，设置FSP的自动衰减方式
            m_commonIQAcq = (IMacSyncEngine)macFactory.CreateSyncMeasurement("Agilent.SA.MAC.IQAcqHandler", appName, "MeasScience", new object[] { physicsRequestFactories.HostName });

            // CommonIQAcq 
            if (m_commonIQAcq == null)
            {
                // Without the IQ acquisition handler, auto attenuation is switched off and
                // m_autoAttenMop is not built here, so DoAutoAttenation returns at once.
                m_isAutoAttenEnabled.Value = false;
            }
            else
            {
                m_commonIQAcq.AddParentArrayManagerObserver(this.ArrayManagerObserver);
                // The auto attenuator is built on the IQ acquisition handler and the measurement's
                // data dictionary.
                this.m_autoAttenMop = new MeasurementOperation.AutoAttenuator(m_commonIQAcq, DataDictionary);
            }
            m_fspIqMac.PhysicsServerLocation = physicsRequestFactories.HostName;
            // Each MAC is initialized with itself as argument, and only after its physics host
            // location has been set.
            m_fspIqMac.Initialize(m_fspIqMac);
            System.Reflection.Assembly myAssembly0 = System.Reflection.Assembly.Load(@"MeasScience");
            m_fspSweepMac = (FSPSweepMac)macFactory.CreateMeasurement("Agilent.SA.MAC.FSPSweepMac", appName, myAssembly0);
            m_fspSweepMac.AddParentArrayManagerObserver(this.ArrayManagerObserver);
            m_fspSweepMac.Completed += OnMacCompleted;
            m_fspSweepMac.SyncTraceReady += OnPreExecuteCompleted;
            m_fspSweepMac.ZeroSpanTraceReady += OnZeroSpanCompleted;
            m_fspSweepMac.PhysicsServerLocation = physicsRequestFactories.HostName;
            m_fspSweepMac.Initialize(m_fspSweepMac);
            // The hardware data handler is set up and executed once here, at construction, rather
            // than on each measurement setup.
            m_hwDataHandler = new HwDataHandler(physicsRequestFactories.HostName);
            m_hwDataHandler.Setup();
            m_hwDataHandler.Execute();
        }

        /// <summary>
        /// Both MACs share this handler, so completion from either one signals the controller with
        /// Completed.
        /// </summary>
        private void OnMacCompleted(object sender, EventArgs args)
        {
            this.SignalMeasControlEv(Agilent.SA.Application.MeasControlEv.Completed);
        }

        /// <summary>
        /// Runs on the sweep MAC's SyncTraceReady. The trace is handed to the holder even when null
        /// or empty, but the unseen trace is enabled only when it has at least one point.
        /// </summary>
        private void OnPreExecuteCompleted(object sender, EventArgs e)
        {
            m_zeroSpanTraceHolder.UnseenTrace = m_fspSweepMac.SyncTrace;
            if ((m_fspSweepMac.SyncTrace == null) || (m_fspSweepMac.SyncTrace.Length == 0))
            {
                m_zeroSpanTraceHolder.EnableUnseenTrace = false;
                return;
            }
            m_zeroSpanTraceHolder.EnableUnseenTrace = true;
        }

        /// <summary>
        /// Zero Span event handler
        /// </summary>
        private void OnZeroSpanCompleted(Object source, EventArgs e)
        {
            // NumberOfValidPoints takes the same DataAmount value, so every delivered point counts
            // as valid; the x axis is the time array last built by SetupZeroSpanEngine, so it
            // reflects the sweep points and sweep time of the latest setup.
            m_zeroSpanTraceHolder.DataAmount                   = m_fspSweepMac.DataAmount;
            m_zeroSpanTraceHolder.NumberOfValidPoints          = m_fspSweepMac.DataAmount;
            m_zeroSpanTraceHolder.TraceIndex                   = m_zeroSpanXPos;
            m_zeroSpanTraceHolder.Trace                        = m_fspSweepMac.ZeroSpanTrace;
            m_zeroSpanTraceHolder.SweepTime                    = m_fspSweepMac.ZeroSpanSweepTime;
        }

        #endregion FSP mode sweep MAC


        public bool FspSplitWindowDisplay
        {
            get
            {
                // True only when the parameter holds exactly 888; any other value sends OnSetup
                // into its single-window branches.
                return m_2SplitWndLic.Value == 888;
            }
        }

        public bool FspDisplayWindowA
        {
            get
            {
                return m_dispWindowA.Value;
            }
        }

        public bool CurMeasIsAcpMcac
        {
            get
            {
                // The int parameter is cast to CurMeasEnum, and only ACP and MCAC count.
                return (CurMeasEnum)m_curMeas.Value == CurMeasEnum.ACP || (CurMeasEnum)m_curMeas.Value == CurMeasEnum.MCAC;
            }
        }

        public bool CurAcpMcacIsHsp
        {
            get
            {
                // The high-speed power setting is looked up in the data dictionary on each read,
                // not cached.
                IBooleanParameter pwrHighSpeedAcp = (IBooleanParameter)this.DataDictionary.SafeGet(FSPNameStrings.FSPPowerHSpeed);
                return pwrHighSpeedAcp.Value;
            }
        }

        public override void AbortAndRestart()
        {
            base.AbortAndRestart();
        }

        ///<summary>
        ///Abort and Restart.
        ///</summary>
        public override void AbortAndRestart(bool forceRestart)
        {
            base.AbortAndRestart(forceRestart);
        }

        /// <summary>
        /// Chooses the setup path each time the measurement is set up. With the IQ handler flag
        /// set, only OnSetupIQMAC runs. Otherwise, in split-window mode the window-A path
        /// (high-speed ACP/MCAC setup or the base swept setup) runs and then the sweep MAC is set
        /// up too; outside split-window mode window A gets only the first of these and the other
        /// window only the sweep MAC.
        /// </summary>
        protected override void OnSetup()
        {
            //average
            IIntParameter avgNumberValue = (IIntParameter)DataDictionary.SafeGet("Average Number");
            // The averaging count from the initiate settings is copied into the generic Average
            // Number first, so every branch below sees the same value.
            IIntParameter initiateAverageCount = (IIntParameter)DataDictionary.SafeGet(FSPNameStrings.InitiateAverageNumber);
            avgNumberValue.Value = initiateAverageCount.Value;
            // Baseclass Setup

            SweepEngine sweepEngine = GpsaEngine.Sweep;
            SweepParms sweepEngineInput = sweepEngine.Inputs;
            // The flag is kept in _fspInIqMode as well as used for the branch below.
            _fspInIqMode = m_useIQhandler.Value;
            if (!_fspInIqMode)
            {
                if (FspSplitWindowDisplay)// FSP 两窗口模式
                {
                    // High-speed ACP or MCAC bypasses the base swept setup entirely; every other
                    // case turns on gate delay compensation before base.OnSetup.
                    if (CurMeasIsAcpMcac && CurAcpMcacIsHsp)
                    {
                        this.OnSetupACP();
                    }
                    else
                    {
                        sweepEngineInput.GateDelayCompensation = GateDelayCompensation.Compensate;
                        base.OnSetup();
                    }

                    // In split-window mode the sweep MAC is configured after either window-A
                    // branch, so both windows are set up on the same pass.
                    OnSetupSweepMAC();

                }
                else
                {
                    // Outside split-window mode only one of the two setups runs, picked by whether
                    // window A is displayed.
                    if (FspDisplayWindowA)
                    {
                        if (CurMeasIsAcpMcac && CurAcpMcacIsHsp)
                        {
                            this.OnSetupACP();
                        }
                        else
                        {
                            sweepEngineInput.GateDelayCompensation = GateDelayCompensation.Compensate;
                            base.OnSetup();
                        }
                    }
                    else
                    {
                        OnSetupSweepMAC();
                    }
                }


            }
            else
            {
                OnSetupIQMAC();
            }
        }

        private void OnSetupSweepMAC()
        {
            // SetupZeroSpanEngine reads several data dictionary parameters and writes both the MAC
            // and the shared time axis, so it runs under the data object's lock.
            lock (DataObject.SyncRoot)
            {
                SetupZeroSpanEngine();
            }
        }

        /// <summary>
        /// FSP MAC ZeroSpan engine Setup 
        /// </summary>
        private void SetupZeroSpanEngine()
        {
            //Sweep Points
            IIntParameter sweepPoints = DataDictionary[FSPNameStrings.SweepPoints2] as IIntParameter;
            ITimeParameter sweepTime = DataDictionary[FSPNameStrings.GateViewSweepTime2] as ITimeParameter;

            // The x-position array is reallocated only when the point count changes; otherwise it
            // is reused and overwritten in place, and OnZeroSpanCompleted hands this same array to
            // the trace holder.
            if (m_zeroSpanXPos == null || m_zeroSpanXPos.Length != sweepPoints.Value)
            {
                m_zeroSpanXPos = new double[sweepPoints.Value];
            }

            for (int i = 0; i < sweepPoints.Value; i++)
            {
                // Points are spread evenly from 0 to the sweep time: with 5 points and 4 ms the
                // step is 4/4 = 1 ms, giving 0, 1, 2, 3 and 4 ms, so the last point lands on the
                // sweep time.
                m_zeroSpanXPos[i] = i * (sweepTime.Value / (sweepPoints.Value - 1));
            }

            #region Trigger Parameter
            // The sync holdoff is sent only when its state is on; otherwise 0 is written, so a
            // value from an earlier setup is not carried over.
            if (DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPPeriodicTimerSyncHoldoffState2).Value)
            {
                m_fspSweepMac.FrameTrigSyncHoldoff = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPPeriodicTimerSyncHoldoff2).Value;
            }
            else
            {
                m_fspSweepMac.FrameTrigSyncHoldoff = 0;
            }

            m_fspSweepMac.FrameTriggerPeriod =
                DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPPeriodicTimerPeriod2).Value;
            var offsetOnce = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPPeriodicTimerOffsetMUIsave2);
            var offsetMUI = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPPeriodicTimerOffsetMUI2);

            // The offset sent is the sum of both offset parameters: 2 µs and 3 µs give 5 µs.
            m_fspSweepMac.FrameTriggerOffsetOnce = offsetMUI.Value + offsetOnce.Value;
            m_fspSweepMac.TriggerHoldoff = DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.FSPTriggerHoldoff2).Value;
            m_fspSweepMac.TriggerHoldoffMode = DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.FSPTriggerHoldoffState2).Value;
            #endregion
        }

        /// <summary>
        /// FSP MAC IQMAC engine Setup
        /// </summary>
        private void OnSetupIQMAC()
        {
            // The data source settings come from the diagnostics acquisition UI, with the
            // simulation type cast from its enum parameter.
            m_fspIqMac.DataSourceLocationType =
                DiagAcqUI.PhysicsSourceLocationType;
            m_fspIqMac.DataSourceLocation =
                DiagAcqUI.PhysicsSourceLocation;
            m_fspIqMac.DataSourceSimulationType =
                (SimulationType)DiagAcqUI.PhysicsSourceLocationTypeEnum.Value;
            ///////////////////////////////////////////////////////////////////////

            bool requiresAutoAtten = AttenParamFactory.AutoAttenRequired(Platform, m_elecAttenAvailable.Value, m_elecAttenState.Value,
                m_enforceAutoAtten.Value,
                (PreAdjustAttenMethod)m_preAdjustAtten.Value, m_internalPreampOnOff.Value, m_isAutoAttenEnabled.Value);

            // Auto attenuation runs before the lock below, so the peak power it stores in
            // m_peakPowerHolder is the one passed to TriggerUtils.SetMacParameters at the end of
            // this method; the enforce flag is read inside DoAutoAttenation and cleared
            // afterwards, so enforcement applies to a single setup.
            if (requiresAutoAtten)
            {
                MeasurementOperation.AttenCombinationType attCombType = AttenParamFactory.GetAttenCombinationType(m_elecAttenAvailable.Value,
                    m_elecAttenState.Value, m_enforceAutoAtten.Value, (PreAdjustAttenMethod)m_preAdjustAtten.Value);
                DoAutoAttenation(attCombType);
                //clear auto atten Enforced status 
                m_enforceAutoAtten.Value = false;
            }

            lock (DataObject.SyncRoot)
            {
                // Only WAVeform and ACP/MCAC change the MAC's measurement category and target
                // count; any other value leaves both as an earlier setup set them.
                switch ((CurMeasEnum)m_curMeas.Value)
                {
                    case CurMeasEnum.WAVeform:
                        {
                            m_fspIqMac.CurrentMeasurement = FSPIqMac.CurrentMeasCategory.Zero_Span_Trace;
                            m_fspIqMac.TargetCounts = m_targetCounts.Value;
                            break;
                        }
                    case CurMeasEnum.ACP:
                    case CurMeasEnum.MCAC:
                        {
                            m_fspIqMac.CurrentMeasurement = FSPIqMac.CurrentMeasCategory.IQCAPTURE;
                            m_fspIqMac.TargetCounts = m_targetCounts.Value;
                            break;
                        }
                    default:
                        break;
                }
                m_fspIqMac.SaveData = IqSF.SaveRawData.Value;
                m_fspIqMac.IFBW = m_infoBw.Value;
                m_fspIqMac.FspSampleRate = m_fspSampleRate.Value;
                m_fspIqMac.AcquisitionTime = m_acqTime.Value;
                m_fspIqMac.CenterFrequency = DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency").Value;
                //Input
                var trigSource = DataDictionary.SafeGet<IEnumParameter>("TriggerSource");
                // Trigger sources map one to one by name except RF, which becomes RFBurst; any
                // unlisted source falls back to Immediate.
                switch ((Agilent.SA.Types.TriggerSource)trigSource.Value)
                {
                    case Types.TriggerSource.Extern:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.Extern;
                        break;
                    case Types.TriggerSource.ExternReverse:
                        //extern rev
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.ExternReverse;
                        break;
                    case Types.TriggerSource.Frame:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.Frame;
                        break;
                    case Types.TriggerSource.Immediate:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.Immediate;
                        break;
                    case Types.TriggerSource.Video:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.Video;
                        break;
                    case Types.TriggerSource.RF:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.RFBurst;
                        break;
                    default:
                        m_fspIqMac.TriggerSource = Agilent.SA.MAC.PhysicsEnums.TriggerSource.Immediate;
                        break;
                }
                // The delay is always enabled, and the Trigger Holdoff time is what is sent as the
                // delay.
                m_fspIqMac.TriggerDelayState = true;
                m_fspIqMac.TriggerDelay = DataDictionary.SafeGet<ITimeParameter>("Trigger Holdoff").Value;
                m_fspIqMac.PreTriggerSamples = IqSF.IQSetPreTriggerSamples.Value;
                m_fspIqMac.AftTriggerSamples = IqSF.IQSetSamplesCount.Value;
                m_fspIqMac.MechAttenuation = DataDictionary.SafeGet<IDoubleParameter>("Mechanical Atten").Value;
                m_fspIqMac.ElecAttBypass = m_elecAttBypass.Value;
                m_fspIqMac.ElecAttenuation = DataDictionary.SafeGet<IDoubleParameter>("Electrical Atten").Value;
                m_fspIqMac.PreSelectorOffset = m_preselAdjust.Value;
                // External gain is sent negated as attenuation: a gain of 10 gives an
                // ExternalAtten of -10.
                m_fspIqMac.ExternalAtten = -(GetExtGainValue());

                // The auto attenuation flag is set true only when all three of these parameters
                // exist; if any is null it is set false.
                if (m_peakToMeanRatio == null || m_preAdjustAtten == null || m_optAttenMinClip == null)
                {
                    m_isAutoAttenEnabled.Value = false;
                }
                else
                {
                    m_isAutoAttenEnabled.Value = true;
                }

                //GainState
                IEnumParameter bbiqIRange = (IEnumParameter)DataDictionary.SafeGet("BBIQ I Range");
                IEnumParameter bbiqQRange = (IEnumParameter)DataDictionary.SafeGet("BBIQ Q Range");
                m_fspIqMac.BbiqIRange = (BbiqGainRange)bbiqIRange.Value;
                m_fspIqMac.BbiqQRange = (BbiqGainRange)bbiqQRange.Value;
                Hashtable hashTable = (Hashtable)this.DataDictionary["PlatformDatabase"];
                //IFGain
                if (m_ifGainState.Value)
                {
                    // With IF gain on, the maximum IF gain is read from the platform database
                    // table; with it off, 0 is sent.
                    m_fspIqMac.IFGain = hashTable.SafeGet<double>("MaxIfGainInDb");
                }
                else
                {
                    m_fspIqMac.IFGain = 0;
                }

                //Preamp
                if (m_internalPreampOnOff.Value)
                {
                    // Only the low band gives Low; any other band with the preamp on gives High.
                    if (m_internalPreampBand.Value.Equals(PreampBand.PreampBandLow))
                    {
                        m_fspIqMac.PreAmpMode = PreAmpMode.Low;
                    }
                    else
                    {
                        m_fspIqMac.PreAmpMode = PreAmpMode.High;
                    }
                }
                else
                {
                    m_fspIqMac.PreAmpMode = PreAmpMode.Off;
                }

                // Trigger parameters are applied last, using whatever peak power m_peakPowerHolder
                // holds, and Setup is called only after every MAC property above has been written.
                TriggerUtils.SetMacParameters(m_fspIqMac, this.DataDictionary, m_peakPowerHolder);
                m_fspIqMac.Setup();
            }
        }

        /// <summary>
        /// 自动衰减调节
        /// </summary>
        private void DoAutoAttenation(MeasurementOperation.AttenCombinationType attCombType)
        {
            // Without an auto attenuator, which is the case when no IQ acquisition handler was
            // created, nothing is measured and the stored attenuations and peak power stay as they
            // were.
            if (m_autoAttenMop == null)
            {
                return;
            }
            lock (DataObject.SyncRoot)
            {
                // The live settings are copied under the data object's lock; the configuration
                // below the lock does not depend on the current settings.
                m_autoAttenMop.CentFreq = m_centerFrequency.Value;
                m_autoAttenMop.MAttenInitValue = m_mechAtten.Value;
                m_autoAttenMop.IfGainHigh = m_ifGainState.Value;
                m_autoAttenMop.InfoBw = m_infoBw.Value;
                m_autoAttenMop.PeakToMeanRatio = m_peakToMeanRatio.Value;
                m_autoAttenMop.AmplitudeAdjustment = GetExtGainValue();
            }

            m_autoAttenMop.AcqDataType = MeasurementOperation.AcquisitionDataType.IF;
            m_autoAttenMop.PowerSearchMode = MeasurementOperation.PowerSearchModeType.PeakPlus;
            // IF bandwidth, acquisition time and the calculation window are constants here,
            // independent of m_infoBw and the other settings copied above.
            m_autoAttenMop.IfBw = 6.7e6;
            m_autoAttenMop.IqAcqTime = 0.001;
            m_autoAttenMop.AttenCombination = attCombType;
            m_autoAttenMop.IsDitherOn = false;
            m_autoAttenMop.ExtAttenValue = 0;
            m_autoAttenMop.IsPartialCalc = true;
            m_autoAttenMop.CalcTimeOffset = 6.666666666666667e-07;
            m_autoAttenMop.CalcTimeInterval = 0.0009986666666666666;
            m_autoAttenMop.PeakToMeanMode = MeasurementOperation.PeakToMeanType.PeakPlus;

            // Operate runs outside any lock, and its one result feeds both the stored attenuations
            // and the peak power.
            MeasurementOperation.AutoAttenuator.AttenAndMaxPowerValueResult attenAndMaxPower = m_autoAttenMop.Operate();
            lock (DataObject.SyncRoot)
            {
                // NOTE: Avoid changing the atten if we are pre-adjusting it and the pre-adjust result is not enforced (such as ATT out of spec).
                if (m_preAdjustAtten.Value.Equals(PreAdjustAttenMethod.Off) || m_enforceAutoAtten.Value)
                {
                    // The computed attenuations are stored only when pre-adjust is off or auto
                    // attenuation is enforced. Otherwise they are dropped.
                    m_autoCalcElecAtten.Value = attenAndMaxPower.EAttenValue;
                    m_autoCalcMechAtten.Value = attenAndMaxPower.MAttenValue;
                }
            }
            // The peak power is kept on every run, even when the attenuations above are dropped,
            // and OnSetupIQMAC passes it on to TriggerUtils.SetMacParameters.
            m_peakPowerHolder = attenAndMaxPower.PeakPower;
        }


        #endregion Measurement-specific Methods
    }
}
