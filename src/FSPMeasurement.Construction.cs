using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;         //for stopwatch
using System.Windows.Forms;
using Keysight.Ccl.Api;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Agilent.Common.MemoryManager;
using Agilent.SA.Application;
using Agilent.SA.FSP;
using Agilent.SA.MAC;
using Agilent.SA.Data;
using Agilent.SA.Dsp;
using Agilent.SA.GpsaApp;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Physics;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using System.Runtime.ConstrainedExecution;


namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Implementation of the Measurement that supports the
    /// FSP. A single measurement encompasses Swept Spectrum and
    /// Average mode for both sweep and FFT acquisitions
    /// </summary>
    public partial class FSPMeasurement : GPSAMeasurement
    {
        /// <summary>
        /// Update dependency map for measurement
        /// </summary>       
        #region ModifyDependency_CALC

        public void ModifyDependency_CALCulate()
        {
            //Marker points
            this.DependencyResolver.Add(new MarkerTraceNumberArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerXArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerYArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerStateArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerMaxAutoDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new MarkerMinAutoDepInfo(base.DataDictionary));
            // The base class registers its own entry under this name. Removing it first leaves
            // only the version built with this measurement in the resolver. This relies on
            // base.CreateDependencies having already run.
            this.DependencyResolver.Remove("MarkerXUIDepInfo");
            this.DependencyResolver.Add(new MarkerXUIDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerFuncSummaryStateDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MarkerFunctionRMSStateDepInfo(base.DataDictionary, this));

            //Marker Delta Mode
            this.DependencyResolver.Add(new DeltaMarkerModeArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerModeDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerReferenceArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerTraceNumberArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerXArrayDepInfo(base.DataDictionary, this));

            //Marker, Min, Max, and Noise
            this.DependencyResolver.Add(new DeltaMarkerFunctionFixedRpointXDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerFunctionFixedRpointYDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerFunctionFixedRpointYOffsetDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new DeltaMarkerFunctionPnoiseVertDLValueDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new DeltaMarkerFunctionPnoiseHorzDLValueDepInfo(base.DataDictionary));

            //Peak Search
            this.DependencyResolver.Add(new PeakSearchLimitLeftDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new PeakSearchLimitRightDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new TimeLineArrayDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new FreqLineArrayDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new ZeroSpanPSLimitDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new PeakSearchThreshodOnDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new PeakSearchLimitStateDepInfo(base.DataDictionary));

            //Limit
            this.DependencyResolver.Add(new LimitCommentArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new LimitNameArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new LimitYMarginArrayDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new LimitThresholdDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new LimitThresholdStateDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new RelToRLAdjustDepInfo(base.DataDictionary, this));

            //Display, Split Windows
            this.DependencyResolver.Add(new TwoSplitWindowsLicenseDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new DisplayWindowADepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new DisplaySplitWindowsDepInfo(base.DataDictionary));

            //Average
            this.DependencyResolver.Add(new AverageCountDepInfo(base.DataDictionary, this));
 
            //CCDF
            this.DependencyResolver.Add(new CCDFAverageNumberDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFAverageModeDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFAverageStateDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFActualAcqPointsDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFMeasCyclesDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFTargetCountsDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new CCDFMeasOnOffDepInfo(base.DataDictionary));

            //APD
            this.DependencyResolver.Add(new APDMeasOnOffDepInfo(base.DataDictionary));

            //IQ
            this.DependencyResolver.Add(new CurrentMeasurementDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new IQHandlerSwitchDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new IQMeasMeasIntervalDepInfo(base.DataDictionary));
            // Both preamp dependencies receive the same PreampMode object from
            // AmplitudeFunctionality.
            this.DependencyResolver.Add(new InputGainStateDepInfo(base.AmplitudeFunctionality.PreampMode, base.DataDictionary));
            this.DependencyResolver.Add(new InternalPreampModeDepInfo(base.AmplitudeFunctionality.PreampMode, base.DataDictionary));
            this.DependencyResolver.Add(new AutoAlignMXADepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new AutoAlignDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new IQSetPretriggerSamplesDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new IQSetSampleCountDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new IQSaveDepInfo(base.DataDictionary, this));
            // IFGainAuto is passed both here and to the state dependency below, so both rules act
            // on the same parameter object.
            this.DependencyResolver.Add(new IfGainAutoManDepInfo(IqSF.IFGainAuto));
            // The explicit casts throw InvalidCastException if "Center Frequency UI" is not an
            // IFrequencyParameter that also implements IDoubleParameter, or if InfoBW does not
            // implement IDoubleParameter.
            this.DependencyResolver.Add(new IfGainStateDepInfo(IqSF.IFGainState, IqSF.IFGainAuto, 
                                                               base.DataDictionary.SafeGet<IRelativeAmplitudeParameter>("TotalAtten"),
                                                               FspAppInstance.YScaleSF.InternalPreampOnOff, 
                                                               (IDoubleParameter)(IFrequencyParameter)_dataDictionary["Center Frequency UI"],
                                                               (IDoubleParameter)IqSF.InfoBW));
            

            //TraceData
            this.DependencyResolver.Add(new DisplayWindowTraceYScale(base.DataDictionary));
            this.DependencyResolver.Add(new DisplayWindowTraceYScalePdiv(base.DataDictionary));

            //Span
            this.DependencyResolver.Add(new FSPSpanDepInfo(base.DataDictionary, this));

            //Initiate
            this.DependencyResolver.Add(new MeasurementSingleContinousDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new MeasurmentRestartDepInfo(this));

            //Sweep
            this.DependencyResolver.Add(new FSPDispWindYScalePdivDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new FSPDispWindYScaleRlevDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new FSPTriggerLevelVideoDepInfo(base.DataDictionary));
            this.DependencyResolver.Add(new FSPTriggerLevelVideoPctDepInfo(base.DataDictionary, this));
            this.DependencyResolver.Add(new FSPTriggerHoldOffDepInfo(base.DataDictionary, this));

            //unit change dependencies
            this.DependencyResolver.Add(new Unit4PowerDepInfo(base.DataDictionary));
        }
        #endregion
        //ModifyDependency_CALC

        #region member variables
        protected object m_lock = new object();

        protected ArraySegmentEx<float> m_aclrRawData = new ArraySegmentEx<float>();
        protected AcpResultsHolder m_acpResultsHolder = new AcpResultsHolder();

        /// <summary>
        /// The cast throws InvalidCastException if the parent application is not an FSPApplication.
        /// _parentApp is assigned in the constructor.
        /// </summary>
        public FSPApplication FspAppInstance
        {
            get { return (FSPApplication)_parentApp; }
        }

        #region Midori private member variables
        private object m_objLock = new object();
        /// <summary>
        /// The capacity only reserves room, and the list starts empty. TransducerUsedState, by
        /// contrast, starts with AmpcorDefaultNumber entries that are all false.
        /// </summary>
        public List<TransducerNameIndexClass> ListTransducerNames = new List<TransducerNameIndexClass>(AmpcorPhysicsUtil.AmpcorDefaultNumber);
        public bool[] TransducerUsedState = new bool[AmpcorPhysicsUtil.AmpcorDefaultNumber];
        public string TransducerUnit = "";
        /// <summary>
        /// -1 lies outside every index of TransducerUsedState.
        /// </summary>
        private int CurrentTransducer = -1;

        /// <summary>
        /// 9 is only an initial capacity, not a limit; the queue grows if more items are enqueued.
        /// </summary>
        public Queue<int> QueueSaveRecallType = new Queue<int>(9);
        #endregion

        /// <summary>
        /// Values are in Hz, rising from 300 kHz to 25 MHz.
        /// </summary>
        private double[] FSP_IFBW_ARRAY = new double[]
		           {300 * 1e3, 1 * 1e6, 3 * 1e6, 10 * 1e6, 25 * 1e6};
        /// <summary>
        /// Values are in Hz. Each value doubles the one before, from 15.625 kHz up to 32 MHz.
        /// </summary>
        private double[] FSP_SR_ARRAY = new double[] 
                   {15625, 31.25*1e3, 62.5*1e3, 125*1e3, 250*1e3, 500*1e3,
                    1*1e6, 2*1e6, 4*1e6, 8*1e6, 16*1e6, 32*1e6};
        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// FSP IQAnalyzer maximum number of acquisition points.
        /// (All trace lengths in terms of points must NOT 
        /// exceed MAX_ACQ_POINTS)
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        private int MAX_ACQ_POINTS = 4194304;

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This is the microsequencer interface to 
        /// the FSP's custom code.
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPIqMac FspIqMac
        {
            get { return m_fspIqMac; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This is the microsequencer interface to 
        /// the FSP's custom code.
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPSweepMac FspSweepMac
        {
            get { return m_fspSweepMac; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This flag indicates whether or not the measured
        /// results have been updated since the last 
        /// Results request
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public bool ResultsUpdated
        {
            get { return m_resultsUpdated; }
            set { m_resultsUpdated = value; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This is the object that holds all Trace 1
        /// constructed traces
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        private DeltaTraceHolder m_resultTraceHolder = new DeltaTraceHolder();
        public DeltaTraceHolder ResultTraceHolder
        {
            get { return m_resultTraceHolder; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class, In]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Allows access to all of the currently
        /// constructed traces
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public DeltaTraceHolder[] ResultTraceHolders
        {
            get { return m_resultTraceHolders; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This method returns the traceholder associated
        /// with this Trace 1 when we have a Zero Span
        /// measurement
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        private ZeroSpanTraceHolder m_zeroSpanTraceHolder = new ZeroSpanTraceHolder();
        public ZeroSpanTraceHolder ZeroSpanTraceHolder
        {
            get { return m_zeroSpanTraceHolder; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets holders for all traces in Zero Span
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public ZeroSpanTraceHolder[] ZeroSpanTraceHolders
        {
            get { return m_zeroSpanTraceHolders; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Get the X points used to put traces into
        /// a common Zero Span X scale
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public double[] ZeroSpanXPoses
        {
            get { return m_zeroSpanXPos; }
        }
        /// <summary>
        /// Trace's PeakValue holder
        /// </summary>
        private double m_peakPowerHolder = -999;

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Get the OBW Measurement!  This just uses the MAC
        /// interface so we maintain a "global" measurment
        /// during the sweep.
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public OBWidthMeasurement OBWMeasurment
        {
            get { return m_obwMeas; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the CHP Measurement instance
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public CHPowerMeasurement CHPMeasurment
        {
            get { return m_chpMeas; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the CCDF Measurment instance
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public CCDFMeasurement CCDFMeasurment
        {
            get { return m_ccdfMeas; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the calibration state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPCalibrationStateFactory CalibrationSF
        {
            get { return m_calibrationSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the delta marker state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPDeltaMarkerStateFactory DeltaMarkerSF
        {
            get { return m_deltaMarkerSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the delta peak search state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPDeltaPeakSearchStateFactory DeltaPeakSearchSF
        {
            get { return m_deltaPeakSearchSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Display state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPDisplayStateFactory DisplaySF
        {
            get { return m_displaySF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the HardCopy state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPHcopyStateFactory HcopySF
        {
            get { return m_hcopySF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Initiate state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPInitiateStateFactory InitiateSF
        {
            get { return m_initiateSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the input state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPInputStateFactory InputSF
        {
            get { return m_inputSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the IQ state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPIQStateFactory IqSF
        {
            get { return m_iqSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Limit state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPLimitStateFactory LimitSF
        {
            get { return m_limitSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Marker Function state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPMarkerFunctionStateFactory MarkerFunctionPF
        {
            get { return m_markerFunctionSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Marker state factory
        /// ???@summary_end@???
        /// </summary>
        public FSPMarkerStateFactory MarkerSF
        {
            get { return m_markerSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the MMemory state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPMmemoryStateFactory MmemorySF
        {
            get { return m_mmemorySF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Sense state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPSenseStateFactory SenseSF
        {
            get { return m_senseSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Statistics state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPStatisticsStateFactory StatisticsSF
        {
            get { return m_statisticsSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the System state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPSystemStateFactory SystemSF
        {
            get { return m_systemSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets the Trigger state factory
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPTriggerStateFactory TriggerSF
        {
            get { return m_triggerSF; }
        }

        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get]
        /// ???@resource_type@???: [Class, In]
        /// 
        /// ???@summary_begin@???
        /// 
        /// This array is used to hold the trace data for CCDF
        /// measurement only so it is privately declared with
        /// only a property get allowed
        /// </summary>
        /// ???@summary_end@???
        /// 
        /// 
        private ArraySegmentEx<double>[] m_ccdfTraceArraySegment = new ArraySegmentEx<double>[TRACE_NUM].Initialize(() => new ArraySegmentEx<double>());

        /// <summary>
        /// These buffers are allocated empty when the measurement is created and are separate
        /// objects from m_RawIQDataTrace and m_RfEnvelopeTrace.
        /// </summary>
        private ArraySegmentEx<float> m_RawIQDataTrace_Copy = new ArraySegmentEx<float>();
        private ArraySegmentEx<float> m_RfEnvelopeTrace_Copy = new ArraySegmentEx<float>();
        private ArraySegmentEx<float> m_ITrace_Copy = new ArraySegmentEx<float>();
        private ArraySegmentEx<float> m_QTrace_Copy = new ArraySegmentEx<float>();
        #endregion

        #region constructors
        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: []
        /// ???@resource_type@???: []
        /// 
        /// ???@summary_begin@???
        /// 
        /// Contructor for the IQ measurement
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>
        public FSPMeasurement(Agilent.Physics.PhysicsRequestFactory phys, IApplication parentApp,
            Hashtable platformConfig, Agilent.SA.InstInterfaces.IMessageService msgService, Xsa.Measurement.Core.IMeasConfig measConfig)
            : base(phys, parentApp, platformConfig, msgService, measConfig, "SWEep", true, true)
        {
            // FspAppInstance reads this field, so it has to be set before that property is used.
            _parentApp = parentApp;
            // This is set after the base constructor has run, so this name is the one the
            // measurement carries from here on.
            base.CurrentMeasurementName = "SCPI Language Compatibility";
        }
        #endregion


        #region measurement overrides

        protected override void CreateDependencies()
        {
            // This is set before the base builds its dependencies, so any of them that read
            // MinAtten during creation already see 10.
            MinAtten = 10D;
            // Allow the GPSA measurement to create the standard GPSA Measurement Dependencies
            base.CreateDependencies();
            // These run after the base call because ModifyDependency_CALCulate removes an entry
            // the base registers. With the order reversed, that entry would not exist yet when the
            // removal runs, and the base would add it afterwards.
            ModifyDependency_CALCulate();
            ModifyDependency_SENSe();            
        }

        #region Data Object AfterValueChanged related methods
        private void optAttenMinClip_DataTouched(object sender, EventArgs e)
        {
            // Any touch of the option turns enforced auto attenuation back on. The measurement is
            // then aborted and restarted so that the next acquisition uses the new range.
            m_enforceAutoAtten.Value = true;
            this.AbortAndRestart(true);
        }
        #endregion
        #endregion
        #region initialization
        /// <summary>
        /// @@@test_url@@@: ???[]???
        /// ???@resource_method@???: ???[]???
        /// ???@resource_type@???: ???[]???
        /// 
        /// ???@summary_begin@???
        /// 
        /// This is called by the frontend to let the OOA engine know
        /// that the DataDictionary is finished being populated and
        /// the measurement should create it's own special dataobjects
        /// from the dataobject
        /// ???@summary_end@???
        /// </summary>
        private void InitializeDataObjects()
        {
            //Current measurement -- needed by Factory both pass
            m_curMeas = base.DataDictionary[FSPNameStrings.CurrentMeasurement] as IEnumParameter;

            //IQ handler measurement switch
            m_useIQhandler = base.DataDictionary[FSPNameStrings.UseIQHandler] as IBooleanParameter;

            //Center Frequency used for settting up measurment during init
            m_centerFrequency = base.DataDictionary["Center Frequency"] as IFrequencyParameter;            

            //set up parameter preadjust prior to executeThread so asynchronous enum dependency is not a problem
            m_preAdjustAtten = base.DataDictionary["Pre-Adjust Atten"] as IEnumParameter;
            // optAttenMinClip_DataTouched writes this parameter, so it must be assigned before
            // that handler is attached further down in this method.
            m_enforceAutoAtten = base.DataDictionary["_EnforceAutoAtten"] as IBooleanParameter;            
            
            //Bypass switch for electrical attenuation.
            //This parameter is needed at instrument init
            //and also being temporarily set by
            //MeasurementSequence and IQAcquisitionManager
            m_elecAttenState = base.DataDictionary["Electrical Atten State"] as IBooleanParameter;
            m_elecAttenAvailable = base.DataDictionary["ElecAttenuationAvailable"] as IBooleanParameter;
            m_mechAtten = base.DataDictionary["Mechanical Atten"] as IRelativeAmplitudeParameter;

            m_autoCalcElecAtten = base.DataDictionary.SafeGet<IDoubleParameter>("AutoCalcElecAttenValue");
            m_autoCalcMechAtten = base.DataDictionary.SafeGet<IDoubleParameter>("AutoCalcMechAttenValue");

            m_elecAttBypass = base.DataDictionary["Electrical Atten Bypass"] as IBooleanParameter;
            m_peakToMeanRatio = base.DataDictionary.SafeGet<IDoubleParameter>("Peak To Mean Ratio For Standard");
            
            m_optAttenMinClip = base.DataDictionary.SafeGet<IEnumParameter>("Optimize Mechanical Atten Range");
            
            m_isAutoAttenEnabled = base.DataDictionary.SafeGet<IBooleanParameter>("_IsAutoAttenEnabled");
            //DataTouched is used to disableSA the amp autoElecAtten and autoMechAtten to maintain the value set by user
            m_optAttenMinClip.DataTouched += new EventHandler(optAttenMinClip_DataTouched);
        
            
            //Get external gain parameters related handles
            m_extGainPreamp = base.DataDictionary["ExtGainPreampDb"] as IRelativeAmplitudeParameter;
            m_extGainMS = base.DataDictionary["ExtGainMsDb"] as IRelativeAmplitudeParameter;
            m_extGainBTS = base.DataDictionary["ExtGainBtsDb"] as IRelativeAmplitudeParameter;
            m_extGainValueSelection = base.DataDictionary.SafeGet<IEnumParameter>("ExternalGainValueSelection");

            //Acquisition time
            m_acqTime = base.DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.AcquisitionTime);

            // FftView time used to initiate acquisition time
            m_refFreq = base.DataDictionary.SafeGet<IFrequencyParameter>("Ext. FreqRef");
            // Get the tracking preselector adjust enum point
            // Reuse for FftView
            m_preselAdjust = base.DataDictionary["Preselector Adjust"] as IFrequencyParameter;
            m_rfSignalInput = base.DataDictionary.SafeGet<IEnumParameter>("RF Signal Input");
            m_inputCoupling = base.DataDictionary.SafeGet<IEnumParameter>("Input Coupling");
            m_refOscSrc = base.DataDictionary.SafeGet<IEnumParameter>("Reference Oscillator");
            m_internalPreampOnOff = base.DataDictionary.SafeGet<IBooleanParameter>("Internal Preamp");
            m_ifGainState = base.DataDictionary.SafeGet<IBooleanParameter>("IFGain");
            m_infoBw = base.DataDictionary.SafeGet<IFrequencyParameter>("Info BW");
            m_actualInfoBw = base.DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.ActualInfoBw);
            m_fspSampleRate = base.DataDictionary.SafeGet<IFrequencyParameter>(FSPNameStrings.FspSampleRate);
            m_internalPreampBand = base.DataDictionary.SafeGet<IEnumParameter>("Internal Preamp Band");
            m_targetCounts = base.DataDictionary.SafeGet<IIntParameter>(CCDFMeasNameStrings.TargetCounts);

            m_acqPoints = base.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.AcquisitionPoints);
            m_actualAcqPoints = base.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.ActualAcquisitionPoints);
            //Default Averaging is on
            //Averaging state

            this.AverageState.DefaultValue = true;
            this.AverageState.Value = true;
            //Averaging mode
            this.AverageMode.DefaultValue = ExpRepeatParameter.ExpRepeat.AUTO;
            this.AverageMode.Value = ExpRepeatParameter.ExpRepeat.AUTO;
            //number of averages
            InitiateSF.InititaeAverageNumber.Value = this.AverageNumber.Value;
            //Additional parameters for backup and restore System
            m_systDispUpdate = base.DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.SystemDisplayUpdate);
            m_dispSplitWindow = base.DataDictionary.SafeGet<IEnumParameter>(FSPNameStrings.DisplaySplitWindow);
            m_dispWindowA = base.DataDictionary.SafeGet<IBooleanParameter>(FSPNameStrings.DisplayWindowA);
            m_2SplitWndLic = base.DataDictionary.SafeGet<IIntParameter>(FSPNameStrings.TwoSeperatedWindowsLicense);

            //RawIQData Raw Trace A
            m_RawIQDataTrace = base.DataDictionary.SafeGet<SAListParameter<float>>(FSPNameStrings.RawIQDataTrace);
            m_RfEnvelopeTrace = base.DataDictionary.SafeGet<SAListParameter<float>>(FSPNameStrings.RfEnvelopeTrace);
            
            //Actual Aquisition Sample time
            m_ActualAcqTime = base.DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.ActualAcquisitionTime);
            //Sample Interval
            m_SampleInterval = base.DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.SampleInterval);
            //Start time and Stop time parameters
            m_StartTime = base.DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.StartTime);
            m_StopTime = base.DataDictionary.SafeGet<ITimeParameter>(FSPNameStrings.StopTime);
            m_MinCurrentRfEnvPwr = base.DataDictionary.SafeGet<IAmplitudeParameter>(FSPNameStrings.MinCurPwr);
            m_MaxCurrentRfEnvPwr = base.DataDictionary.SafeGet<IAmplitudeParameter>(FSPNameStrings.MaxCurPwr);
            m_MeanCurrentPwr = base.DataDictionary.SafeGet<IAmplitudeParameter>(FSPNameStrings.MeanCurrentPwr);
            m_MeanAveragedPwr = base.DataDictionary.SafeGet<IAmplitudeParameter>(FSPNameStrings.MeanPwr);
            m_PeakToMean = base.DataDictionary.SafeGet<IRelativeAmplitudeParameter>(FSPNameStrings.PeakToMean);
            m_MaxCurrentIQPwr = base.DataDictionary.SafeGet<IAmplitudeParameter>(FSPNameStrings.MaxCurrentIQPwr);
            // The reference inherited from the base is saved before _dirtyMarker is pointed at the
            // "DirtyMarker" dictionary entry. Swapping these two lines would save the new
            // reference and lose the old one.
            m_dirtyMarkerBase = _dirtyMarker;
            _dirtyMarker = base.DataDictionary.SafeGet<IBooleanParameter>("DirtyMarker");

            _invalidCharacterDetection = base.DataDictionary.SafeGet<IEnumParameter>("InvalidCharacterDetection");
            _invalidCharacterDetection.AfterValueChanged += InvalidCharacterDetection_AfterValueChanged;

            //DataOutOfRangeDetection
            _dataOutOfRangeDetection = base.DataDictionary.SafeGet<IEnumParameter>("DataOutOfRangeDetection");
            _dataOutOfRangeDetection.AfterValueChanged += DataOutOfRangeDetection_AfterValueChanged;

            // Any entry that is missing or of another type comes back as null from the "as" cast,
            // and the event hookup below then throws NullReferenceException.
            IFrequencyParameter fftWidthFftParam = base.DataDictionary.SafeGet("FftWidth") as IFrequencyParameter;
            IFrequencyParameter fftWidthFftLimitParam = base.DataDictionary.SafeGet("FftLimitWidth") as IFrequencyParameter;
            IBooleanParameter fftWidthFftLimitParamAuto = base.DataDictionary.SafeGet("FftLimitWidthAuto") as IBooleanParameter;
            // Both events are hooked on all three parameters, so the check runs whether the width,
            // the limit or the auto flag is changed.
            fftWidthFftParam.DataTouched += fftWidth_DataTouchedAndValueChanged;
            fftWidthFftParam.ValueChanged += fftWidth_DataTouchedAndValueChanged;
            fftWidthFftLimitParam.DataTouched += fftWidth_DataTouchedAndValueChanged;
            fftWidthFftLimitParam.ValueChanged += fftWidth_DataTouchedAndValueChanged;
            fftWidthFftLimitParamAuto.DataTouched += fftWidth_DataTouchedAndValueChanged;
            fftWidthFftLimitParamAuto.ValueChanged += fftWidth_DataTouchedAndValueChanged;
            // One direct call applies the limit to the values already loaded, since none of the
            // events above has fired yet at this point.
            fftWidth_DataTouchedAndValueChanged(null, EventArgs.Empty);

        }

        /// <summary>
        /// check fftwidth and limit fftwidth and adjust them when user changes the values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fftWidth_DataTouchedAndValueChanged(object sender, EventArgs e)
        {
            // The parameters are looked up again on every call rather than kept from
            // initialization.
            IFrequencyParameter fftWidthFftParam = base.DataDictionary.SafeGet("FftWidth") as IFrequencyParameter;
            IFrequencyParameter fftWidthFftLimitParam = base.DataDictionary.SafeGet("FftLimitWidth") as IFrequencyParameter;
            IBooleanParameter fftWidthFftLimitParamAuto = base.DataDictionary.SafeGet("FftLimitWidthAuto") as IBooleanParameter;
            // The width is clamped only while the limit is in manual mode; with auto on, any width
            // is left as it is. For example, FftWidth 40 MHz with FftLimitWidth 25 MHz and auto
            // off gives FftWidth 25 MHz. A width equal to the limit is kept.
            if (!fftWidthFftLimitParamAuto.Value && fftWidthFftParam.Value > fftWidthFftLimitParam.Value)
            {
                // If this write raises this handler again through FftWidth's own ValueChanged,
                // that pass finds the width equal to the limit, skips the branch, and the calls
                // stop there.
                fftWidthFftParam.Value = fftWidthFftLimitParam.Value;
            }
        }
        #endregion
        /// <summary>
        /// @@@test_url@@@: [][MWA]
        /// ???@resource_method@???: [Get, Set]
        /// ???@resource_type@???: [Class, In]
        /// 
        /// ???@summary_begin@???
        /// 
        /// Gets or sets the scpitree object
        /// 
        /// ???@summary_end@???
        /// 
        /// </summary>     
        public ScpiTree CurrentSCPITree
        {
            get
            {
                return m_currentScpiTree;
            }
            set
            {
                m_currentScpiTree = value;
            }
        }
        //Event handler when user changes the invalid character detection setting.
        private void InvalidCharacterDetection_AfterValueChanged( object sender, EventArgs e )
        {
            // Both advisories are shown by default; only an ErrorDetectionEventArgs argument can
            // suppress either one.
            bool showONMessage = true;
            bool showOFFMessage = true;

            ErrorDetectionEventArgs  temp = e as ErrorDetectionEventArgs;
            if ( temp != null )
            {
                showONMessage = temp.ShowONMessage;
                showOFFMessage = temp.ShowOFFMessage;
            }

            // Without a SCPI tree nothing happens. The error queue is untouched and
            // _invalidCharDisableExecuted keeps its old value, so the setting and the queue can
            // differ until the next change arrives.
            if ( m_currentScpiTree != null )
            {
                if ( _invalidCharacterDetection.Value == OnOff.Off )
                {
                    // _invalidCharDisableExecuted makes the disable happen once. A repeated Off
                    // only posts the "already disabled" advisory and leaves the error queue and
                    // DisabledEvents as they are.
                    if (_invalidCharDisableExecuted == false)
                    {
                        m_currentScpiTree.StatusSystem.ScpiErrorQueue.SADisableEvent(ScpiStatusNumber.InvalidCharacter);

                        if ( showOFFMessage == true )
                        {
                            _messageServiceRef.PostAdvisoryMsg("The invalid character report is disabled.");
                        }

                        // This is guarded so that repeated disables never put the
                        // invalid-character number into DisabledEvents twice.
                        if ( !_messageServiceRef.DisabledEvents.Contains(ScpiStatusNumber.InvalidCharacter))
                        {
                            _messageServiceRef.DisabledEvents.Add(ScpiStatusNumber.InvalidCharacter);
                        }

                        // The flag is set only after both the error queue and DisabledEvents have
                        // been updated, so it records that the disable actually ran.
                        _invalidCharDisableExecuted = true;
                    }
                    else
                    {
                        if ( showOFFMessage == true )
                        {
                            _messageServiceRef.PostAdvisoryMsg("The invalid character report is already disabled.");
                        }
                    }
                }
                else
                {
                    // Any value other than Off counts as on here. The queue and list changes are
                    // undone only when this handler made them; while the flag is false, only an
                    // advisory is posted.
                    if ( _invalidCharDisableExecuted == true )
                    {
                        m_currentScpiTree.StatusSystem.ScpiErrorQueue.SAEnableEvent(ScpiStatusNumber.InvalidCharacter);

                        if(showOFFMessage==true)
                        {
                            _messageServiceRef.PostAdvisoryMsg("The invalid character report is enabled.");
                        }

                        // This is guarded so that the removal does nothing if the number is no
                        // longer in the list.
                        if (_messageServiceRef.DisabledEvents.Contains(ScpiStatusNumber.InvalidCharacter))
                        {
                            _messageServiceRef.DisabledEvents.Remove(ScpiStatusNumber.InvalidCharacter);
                        }

                        _invalidCharDisableExecuted = false;
                    }
                    else
                    {
                        if ( showONMessage == true )
                        {
                            _messageServiceRef.PostAdvisoryMsg("The invalid character report is already enabled");
                        }
                    }

                }
            }
        }
    }
}
