/*
 * Holds the ACP (adjacent-channel power) part of the FSP measurement: the parameter fields, the
 * accessors that expose them, the registration of FSP-specific dependency rules, and the setup of
 * shared objects. ModifyDependency_SENSe adds a fixed series of dependency-info objects to
 * DependencyResolver. It swaps the stock "CFStepDepInfo" for an FSP version, and it adds an IQ
 * view-switch rule only when the WPF presentation is active. Most properties either return a
 * stored field or look a parameter up by name in DataDictionary on every access. CreateMembersACP
 * creates the data objects, then the common objects (the diagnostic acquisition group and the RBW
 * noise-bandwidth tables), then configures them.
 */
#region using


using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Agilent.SA.Application;
using Agilent.SA.Data;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.Instrument.Shared;
using Agilent.SA.Measurements;
using Agilent.SA.MAC;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI.Scpi;
using Tree = System.Windows.Forms.TreeView;
using TreeNode = System.Windows.Forms.TreeNode;
using TextBox = System.Windows.Forms.TextBox;
using ToolTip = System.Windows.Forms.ToolTip;
using Keysight.SA.Data;
using PhysicsEnums = Agilent.SA.MAC.PhysicsEnums;
#endregion

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// This is the primary class for the Fsp measurement
    /// </summary>
    public partial class FSPMeasurement : GPSAMeasurement
    {
        #region Protected Data Members
        /// <summary>
        /// Parameter group for diagnostic hardware acquisition. CreateCommonObjectsACP builds it,
        /// connects it to SCPI and points it at an internal, simulated RF source.
        /// </summary>
        protected ParamGroupDiagAcq m_DiagDataAcqParamGroup;
        protected IEnumParameter m_measurementType;
        protected IBooleanParameter m_limitTest;
        #endregion

        #region private Data Members

        /// <summary>
        /// Component container. InitializeComponentACP assigns it; it stays null until that method
        /// runs.
        /// </summary>
        protected System.ComponentModel.IContainer components;

        /// <summary>
        /// Flag to determine if the measurement was restarted due to a state change indicating
        /// no traces will need to be averaged
        /// </summary>
        protected bool m_flagRestarted;

        private SetupAssistant m_setupAssistant;

        /// <summary>
        /// Engine used to calculate the power.  Both ACPR and SAM and use
        /// the same engine.
        /// </summary>
        protected Aclr m_acprEngine;

        // Used to determine the psd(dBm) and psd(dBm/Hz) units for parameter
        protected IEnumParameter m_psdUnit;

        // Used as utility to influence reset of averaging if channel number changed
        protected IBooleanParameter m_numOfCarriersChangedFlag;

        /// <summary>
        /// Table of Gaussian RBW noise-bandwidth factors, fetched from Platform under
        /// "RbwGaussianNoiseBwFactor". It is null if that entry is absent or is not a Hashtable.
        /// </summary>
        protected Hashtable m_GaussianNoiseBandwidthTable;
        /// <summary>
        /// Flattop counterpart of the table above, fetched under "RbwFlattopNoiseBwRatio", with the
        /// same null behaviour.
        /// </summary>
        protected Hashtable m_FlattopNoiseBandwidthTable;

        protected IEnumParameter m_detectorMode;
        protected IEnumParameterArray m_traceTypeArray;

        #region ACP Resolution Bandwidth

        /// <summary>
        /// User-facing RBW value, which the public ResBW property returns. The _HW field beside it
        /// is not exposed by any property here.
        /// </summary>
        protected IFrequencyParameter m_resBwUI;
        protected IFrequencyParameter m_resBwHW;
        /// <summary>
        /// RBW auto/manual state, which ResBwMode exposes.
        /// </summary>
        protected IBooleanParameter m_resBwMode;

        #endregion

        #region ACP Video Bandwidth

        /// <summary>
        /// Video bandwidth, which VideoBW returns. Its auto state, the next field, is exposed
        /// through VideoBwAutoState.
        /// </summary>
        protected IFrequencyParameter m_videoBw;
        protected IBooleanParameter m_videoBwMode;

        #endregion

        #region ACP Integration Method

        protected IEnumParameter m_filterType;
        /// <summary>
        /// Filter bandwidth enum, exposed through the FilterBw property.
        /// </summary>
        protected IEnumParameter m_filterBw;
        protected IBooleanParameter m_noisePowAcqNeeded;

        #endregion

        #region ACP Sweep Type

        private IEnumParameter m_sweepType;

        #endregion

        #region ACP Sweep Time Gate

        protected IBooleanParameter m_sweepGateState;
        protected IBooleanParameter m_sweepGateViewState;
        protected ITimeParameter m_sweepGateSweepTime;
        protected ITimeParameter m_sweepGateDelay;
        protected ITimeParameter m_sweepGateLength;
        protected IEnumParameter m_sweepGateSource;
        protected IEnumParameter m_sweepGateControl;
        protected IEnumParameter m_sweepGatePolarity;

        #endregion

        #region ACP Carrier and Offset Parameters

        // Supporting Measurement Method Selection
        protected IEnumParameter m_measurementMethodSelection;

        // Number of Carriers in BTS/MS configuration
        protected IIntParameterArray m_numberOfCarriers;

        // Reference Carrier number
        protected IIntParameterArray m_referenceCarrierArray;
        // Auto or Manual
        protected IBooleanParameterArray m_referenceCarrierModeArray;
        // Frequency of the reference carrier
        protected IFrequencyParameterArray m_referenceCarrierFrequencyArray;
        // State of reference frequency
        protected IBooleanParameterArray m_referenceCarrierFrequencyStateArray;
        // Reference carrier power
        protected IAmplitudeParameterArray m_powerReferenceArray;
        // Auto or Manual
        protected IBooleanParameterArray m_powerReferenceModeArray;
        // Psd reference level
        protected IDoubleParameterArray m_psdReferenceArray;

        // Carier power present indicator
        protected IEnumParameterArray m_carrierPwrPresentArrayBS;
        /// <summary>
        /// MS counterpart of the BS array above. The public CarrierPwrPresent property returns only
        /// the BS array.
        /// </summary>
        protected IEnumParameterArray m_carrierPwrPresentArrayMS;

        // Carrier space value
        protected IFrequencyParameterArray m_carrierSpacingArrayBS;
        /// <summary>
        /// MS counterpart; CarrierSpacing exposes only the BS array.
        /// </summary>
        protected IFrequencyParameterArray m_carrierSpacingArrayMS;
        // Carrier integration bandwidth
        protected IFrequencyParameterArray m_carrierMeasurementNoiseBwArrayBS;
        /// <summary>
        /// MS counterpart; CarrierMeasurementNoiseBandwidth exposes only the BS array.
        /// </summary>
        protected IFrequencyParameterArray m_carrierMeasurementNoiseBwArrayMS;
        // Carrier power method selection
        protected IEnumParameterArray m_carrierMethodArrayBS;
        /// <summary>
        /// MS counterpart; CarrierMethodSelection exposes only the BS array.
        /// </summary>
        protected IEnumParameterArray m_carrierMethodArrayMS;

        // Offset freqency value
        protected IFrequencyParameterArray m_offsetFrequencyArrayBS;
        /// <summary>
        /// MS counterpart; OffsetFrequency exposes only the BS array.
        /// </summary>
        protected IFrequencyParameterArray m_offsetFrequencyArrayMS;
        // Offset frequency state ON or OFF
        protected IBooleanParameterArray m_offsetFrequencyStateArrayBS;
        /// <summary>
        /// MS counterpart; OffsetFrequencyState exposes only the BS array.
        /// </summary>
        protected IBooleanParameterArray m_offsetFrequencyStateArrayMS;
        // Offset integration bandwidth
        protected IFrequencyParameterArray m_offsetIntegrationBandWidthArrayBS;
        /// <summary>
        /// MS counterpart; OffsetIntegrationBandWidth exposes only the BS array.
        /// </summary>
        protected IFrequencyParameterArray m_offsetIntegrationBandWidthArrayMS;

        // Offset resolution bandwidth
        protected IFrequencyParameterArray m_offsetResBwArrayBS_UI;
        protected IFrequencyParameterArray m_offsetResBwArrayMS_UI;
        /// <summary>
        /// Hardware-side offset RBW arrays, kept separate from the _UI arrays above. OffsetRbwHW
        /// returns the BS hardware array, and no property here returns either _UI array.
        /// </summary>
        protected IFrequencyParameterArray m_offsetResBwArrayBS_HW;
        protected IFrequencyParameterArray m_offsetResBwArrayMS_HW;
        // Offset bandwdith selection auto or manual
        protected IBooleanParameterArray m_offsetResBwModeArrayBS;
        /// <summary>
        /// MS counterpart; OffsetRbwMode exposes only the BS array.
        /// </summary>
        protected IBooleanParameterArray m_offsetResBwModeArrayMS;

        // Offset video bandwidth
        protected IFrequencyParameterArray m_offsetVideoBwArrayBS;
        /// <summary>
        /// MS counterpart; OffsetVideoBandwidth exposes only the BS array.
        /// </summary>
        protected IFrequencyParameterArray m_offsetVideoBwArrayMS;
        // Offset video bandwidth state on or off
        protected IBooleanParameterArray m_offsetVideoBwStateArrayBS;
        protected IBooleanParameterArray m_offsetVideoBwStateArrayMS;

        // Offset integration methods
        protected IListParameterArray m_offsetFilterTypeListArray;
        /// <summary>
        /// The BS filter type array is exposed as OffsetFilterType.
        /// </summary>
        protected IEnumParameterArray m_offsetFilterTypeArrayBS;
        protected IEnumParameterArray m_offsetFilterTypeArrayMS;
        protected IEnumParameterArray m_offsetFilterBwArrayBS; // portion of filter type is filter bw
        protected IEnumParameterArray m_offsetFilterBwArrayMS;

        // Offset Sideband parameter
        protected IListParameterArray m_offsetSideListArray;
        /// <summary>
        /// The BS side array is exposed as OffsetSide.
        /// </summary>
        protected IEnumParameterArray m_offsetSideArrayBS;
        protected IEnumParameterArray m_offsetSideArrayMS;

        // Offset Integration Method selection
        protected IListParameterArray m_offsetMethodListArray;
        /// <summary>
        /// The BS method array is exposed as OffsetMethod.
        /// </summary>
        protected IBooleanParameterArray m_offsetMethodArrayBS;
        protected IBooleanParameterArray m_offsetMethodArrayMS;

        // Offset filter alpha value
        protected SAListParameterArray<double> m_offsetFilterAlphaListArray;
        /// <summary>
        /// The BS alpha array is exposed as OffsetFilterAlpha. The carrier alpha is not a field;
        /// CarrierFilterAlpha looks it up by name instead.
        /// </summary>
        protected IDoubleParameterArray m_offsetFilterAlphaArrayBS;
        protected IDoubleParameterArray m_offsetFilterAlphaArrayMS;

        // Offset limit format (power)
        // Offset limit parameter object added to match SCPI command construction
        protected IAmplitudeParameterArray m_offsetAbsLimitArrayBS;
        protected IAmplitudeParameterArray m_offsetAbsLimitArrayMS;
        // Offset failure condition
        protected IEnumParameterArray m_offsetFailConditionArrayBS;
        protected IEnumParameterArray m_offsetFailConditionArrayMS;

        // Offset power limit relative to carrier
        protected IRelativeAmplitudeParameterArray m_offsetCarRelLimArrayBS;
        protected IRelativeAmplitudeParameterArray m_offsetCarRelLimArrayMS;
        // Offset power limit relative to PSD
        protected IRelativeAmplitudeParameterArray m_offsetPsdRelLimArrayBS;
        protected IRelativeAmplitudeParameterArray m_offsetPsdRelLimArrayMS;

        // Offset frequency define (auto: uses NR spacing values; manual: uses GSM spacing values)
        protected IEnumParameterArray m_offsetFreqDefineArray;

        #endregion

        // Limit Test Result, result updated after each trace: pass/fail
        protected IBooleanParameter m_limitTestResult;

        // Absolute power and relative power arrays
        protected double[] m_absPowerResults;
        /// <summary>
        /// Current and averaged power results are held in separate arrays, so one acquisition's
        /// values do not overwrite the running average.
        /// </summary>
        protected double[] m_averagedAbsResults;
        protected double[] m_relPowerResults;
        protected double[] m_averagedRelResults;

        // Absolute psd and relative psd arrays
        protected double[] m_absPsdResults;
        protected double[] m_relPsdResults;

        // Very simple reference and carrier power variables
        protected double m_currentReferencePower;
        /// <summary>
        /// Reference and total carrier power, each kept as a current value and an averaged value,
        /// matching the result arrays above.
        /// </summary>
        protected double m_averagedReferencePower;
        protected double m_currentTotalCarrierPower;
        protected double m_averagedTotalCarrierPower;
        // PSD values
        protected double m_totalCarrierPsd;
        protected double m_referenceCarrierPsd;

        private PreselectorParamStateFactory m_preselectorFactory;

        /// <summary>
        /// Public list parameters that other code can read or assign directly.
        /// </summary>
        public ListParameter m_listP;

        public ListParameter m_listPFreq;

        public ListParameter m_listPTime;

        public ListParameter m_listPLow;

        public ListParameter m_listPUpp;

        private SAMeasCategory m_curMeasQuery;

        private bool _inConMeas;

        public ListParameter m_listPSense;
        public Boolean TransducerState;

        #endregion //Private Data Members

        #region File Scope Data Members
        private HwDataHandler m_hwDataHandler;

        private IBooleanParameter m_useIQhandler;
        private IEnumParameter m_curMeas;
        private FSPIqMac m_fspIqMac;
        private FSPSweepMac m_fspSweepMac;
        /// <summary>
        /// Declared volatile, so every read sees the latest write from any thread without taking a
        /// lock.
        /// </summary>
        private volatile bool m_resultsUpdated;

        /// <summary>
        /// Per-trace holders for results; zero-span traces use their own holders and their own
        /// x-position array.
        /// </summary>
        private DeltaTraceHolder[] m_resultTraceHolders;
        private ZeroSpanTraceHolder[] m_zeroSpanTraceHolders;
        private double[] m_zeroSpanXPos;

        private IBooleanParameter m_dirtyMarkerBase;

        private IMacSyncEngine m_commonIQAcq;

        //additional UI requirement ACP
        private IBooleanParameter m_systDispUpdate;
        private IEnumParameter m_dispSplitWindow;
        private IBooleanParameter m_dispWindowA;

        private AutoAttenuator m_autoAttenMop;

        private IDoubleParameter m_peakToMeanRatio;

        private IEnumParameter m_optAttenMinClip;
        private IBooleanParameter m_isAutoAttenEnabled;

        private IBooleanParameter m_internalPreampOnOff;
        private IBooleanParameter m_enforceAutoAtten;
        private IEnumParameter m_preAdjustAtten;
        private IBooleanParameter m_elecAttenState;
        private IBooleanParameter m_elecAttenAvailable;
        private IRelativeAmplitudeParameter m_mechAtten;
        private IDoubleParameter m_autoCalcElecAtten;
        private IDoubleParameter m_autoCalcMechAtten;
        private IBooleanParameter m_elecAttBypass;
        private IFrequencyParameter m_centerFrequency;
        private IBooleanParameter m_ifGainState;
        private IFrequencyParameter m_infoBw;
        private IFrequencyParameter m_actualInfoBw;
        private IFrequencyParameter m_fspSampleRate;
        private IRelativeAmplitudeParameter m_extGainPreamp;
        private IRelativeAmplitudeParameter m_extGainMS;
        private IRelativeAmplitudeParameter m_extGainBTS;
        private IEnumParameter m_extGainValueSelection;
        private IIntParameter m_actualAcqPoints;
        private IIntParameter m_acqPoints;
        private ITimeParameter m_acqTime;
        private IIntParameter m_targetCounts;
        private IFrequencyParameter m_refFreq;
        private IFrequencyParameter m_preselAdjust;
        private IEnumParameter m_rfSignalInput;
        private IEnumParameter m_inputCoupling;
        private IEnumParameter m_refOscSrc;
        private IEnumParameter m_internalPreampBand;
        /// <summary>
        /// Each of these two detection enums has a matching bool flag below.
        /// </summary>
        private IEnumParameter _invalidCharacterDetection;
        private IEnumParameter _dataOutOfRangeDetection;
        private bool _invalidCharDisableExecuted;
        private bool _dataOutOfRangeDisableExecuted;

        /// <summary>
        /// Public references to the trace data adapter and to the OBW, channel-power and CCDF
        /// measurement objects.
        /// </summary>
        public FSPTraceDataAdapter m_traceDataAdapter;
        public OBWidthMeasurement m_obwMeas;
        public CHPowerMeasurement m_chpMeas;
        public CCDFMeasurement m_ccdfMeas;

        private ITimeParameter m_ActualAcqTime;
        private ITimeParameter m_SampleInterval;
        private ITimeParameter m_StartTime;
        private ITimeParameter m_StopTime;
        private IAmplitudeParameter m_MinCurrentRfEnvPwr;
        private IAmplitudeParameter m_MaxCurrentRfEnvPwr;
        private IAmplitudeParameter m_MeanCurrentPwr;
        private IAmplitudeParameter m_MeanAveragedPwr;
        private IRelativeAmplitudeParameter m_PeakToMean;
        private IAmplitudeParameter m_MaxCurrentIQPwr;
        private SAListParameter<float> m_RawIQDataTrace;
        private SAListParameter<float> m_RfEnvelopeTrace;

        /// <summary>
        /// State factories, one for each SCPI subsystem name (calibration, display, sense, trigger
        /// and so on).
        /// </summary>
        private FSPCalibrationStateFactory m_calibrationSF;
        private FSPDeltaMarkerStateFactory m_deltaMarkerSF;
        private FSPDeltaPeakSearchStateFactory m_deltaPeakSearchSF;
        private FSPDisplayStateFactory m_displaySF;
        private FSPHcopyStateFactory m_hcopySF;
        private FSPInitiateStateFactory m_initiateSF;
        private FSPInputStateFactory m_inputSF;
        private FSPIQStateFactory m_iqSF;
        private FSPLimitStateFactory m_limitSF;
        private FSPMarkerFunctionStateFactory m_markerFunctionSF;
        private FSPMarkerStateFactory m_markerSF;
        private FSPMmemoryStateFactory m_mmemorySF;
        private FSPSenseStateFactory m_senseSF;
        private FSPStatisticsStateFactory m_statisticsSF;
        private FSPSystemStateFactory m_systemSF;
        private FSPTriggerStateFactory m_triggerSF;

        /// <summary>
        /// SCPI tree currently in use, alongside a flag for the FSP IQ mode.
        /// </summary>
        private ScpiTree m_currentScpiTree;
        private bool _fspInIqMode;

        #endregion

        #region file/class scope data members - software 

        protected IIntParameter m_2SplitWndLic;

        #endregion

        #region Modify Dependency tree to add measurement specific dependency info.

        /// <summary>
        /// Modify the overridable ModifyDependencyTree to add measurement specific dependency info.
        /// </summary>

        public void ModifyDependency_SENSe()
        {

            // Each call below registers one dependency-info object built over DataDictionary. The
            // objects that also receive this can reach back into the measurement.
            DependencyResolver.Add(new FSPAverageStateDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPTraceModeDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPDetectorDepInfo(DataDictionary));
            
            DependencyResolver.Add(new FSPSpanPreviousDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPFreqModeDepInfo(DataDictionary));

            // This rule receives the span-to-RBW ratio from SpanUI in addition to the dictionary.
            DependencyResolver.Add(new FSPRbwSpanRatioDepInfo(DataDictionary, SpanUI.SpanRbwRatio));

            DependencyResolver.Add(new FSPRbwTypeDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPAverageTypePreviousDepInfo(DataDictionary));

            DependencyResolver.Add(new AverageNumberDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPAverageCountDepInfo(DataDictionary, this));

            DependencyResolver.Add(new AcpRestartDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpAdjChannelBandwidthDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpAltChannelBandwidthDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpChannelSpacingDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpAdjChannelSpacingDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpAltChannelSpacingDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpPresetDepInfo(DataDictionary));

            DependencyResolver.Add(new AcpMeasValueDepInfo(DataDictionary, this));

            DependencyResolver.Add(new AcpNumberOfCarriersDepInfo(DataDictionary));

            DependencyResolver.Add(new MacpTxCHannelCountDepInfo(DataDictionary, this));

            DependencyResolver.Add(new AcpAdjChannerPairsDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPAcpRefTxCHannelAutoDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPAcpRefTxCHannelMANualDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPAcpChannelBandwidthDepInfo(DataDictionary, this));

            DependencyResolver.Add(new FSPPowerHSpeedDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPMXAACPMeasMethodDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPowerNCorrectionDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPfreqCenterStepLinkDepInfo(DataDictionary));

            // Drops the rule registered as "CFStepDepInfo" so that FSPCFStepDepInfo, added on the
            // next line, takes its place. The removal comes before the add.
            DependencyResolver.Remove("CFStepDepInfo");

            DependencyResolver.Add(new FSPCFStepDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPTriggerSourcelfDepInfo(DataDictionary));

            DependencyResolver.Add(new FSPEgateSourceDepInfo(DataDictionary));

            DependencyResolver.Add(new TraceType4TDFDepInfo(DataDictionary));
            DependencyResolver.Add(new TraceTypeFormatDataDepInfo(DataDictionary));

            // The IQ view-switch rule is added only under the WPF presentation. In any other
            // presentation no view-name rule is registered.
            if (MeasurementBase.IsWpfPresentation())
            {
                // Maps the boolean view state to a view name: false gives "Normal" and true gives
                // "RF Envelope".
                Dictionary<bool, string> viewNameTable = new Dictionary<bool, string>();
                viewNameTable.Add(false, "Normal");
                viewNameTable.Add(true, "RF Envelope");

                // The rule is given the measurement info and the view-name table through object
                // initializers, so both are set as soon as it is created.
                DependencyResolver.Add(
                    new FSPIQViewSwitchDepInfo(DataDictionary)
                    {
                        Measinfo = MeasurementInfo,
                        ViewNameTable = viewNameTable
                    });
            }
        }
        #endregion //Modify Dependency tree to add measurement specific dependency info

        #region General Property Definitions - added for ACP

        /// <summary>
        /// Looks up "YRefValue" on every access rather than caching it, so a parameter replaced in
        /// DataDictionary is picked up.
        /// </summary>
        private IAmplitudeParameter RefValue
        {
            get { return DataDictionary.SafeGet<IAmplitudeParameter>("YRefValue"); }
        }

        public object SyncRoot
        {
            // Returns m_lock so that callers can synchronize with this measurement on the same
            // monitor.
            get { return m_lock; }
        }

        private IBooleanParameter InternalPreampState
        {
            // Looked up by name on each call, like the preamp band below.
            get { return DataDictionary.SafeGet<IBooleanParameter>("Internal Preamp"); }
        }
        private IEnumParameter InternalPreampBand
        {
            get { return DataDictionary.SafeGet<IEnumParameter>("Internal Preamp Band"); }
        }
        
        internal IBooleanParameter NoiseCorrection
        {
            // Noise-correction flag, fetched from DataDictionary under "AcpNoiseCorrection" on
            // each access.
            get { return DataDictionary.SafeGet<IBooleanParameter>("AcpNoiseCorrection"); }
        }
        #endregion

        #region ACP Carrier Parameter Definitions

        public IFrequencyParameterArray CarrierSpacing
        {
            // Returns the BS array; the MS array has no property here.
            get { return m_carrierSpacingArrayBS; }
        }

        public IEnumParameterArray CarrierPwrPresent
        {
            get { return m_carrierPwrPresentArrayBS; }
        }

        public IFrequencyParameterArray CarrierMeasurementNoiseBandwidth
        {
            get { return m_carrierMeasurementNoiseBwArrayBS; }
        }

        public IEnumParameterArray CarrierMethodSelection
        {
            get { return m_carrierMethodArrayBS; }
        }

        public IDoubleParameterArray CarrierFilterAlpha
        {
            // Unlike the other carrier properties, this one has no backing field; it fetches
            // "AcpCarrierFilterAlphaArray_BS" from DataDictionary on each call.
            get { return DataDictionary.SafeGet<IDoubleParameterArray>("AcpCarrierFilterAlphaArray_BS"); }
        }
        #endregion

        #region ACP Offset Parameter Definitions

        public IBooleanParameterArray OffsetFrequencyState
        {
            get { return m_offsetFrequencyStateArrayBS; }
        }

        public IEnumParameterArray OffsetSide
        {
            get { return m_offsetSideArrayBS; }
        }

        public IEnumParameter OffsetFreqDefine
        {
            // Returns only element 0 of the offset-define array, so every caller of this property
            // sees a single shared setting.
            get { return m_offsetFreqDefineArray[0]; }
        }

        public IFrequencyParameterArray OffsetFrequency
        {
            get { return m_offsetFrequencyArrayBS; }
        }

        public IFrequencyParameterArray OffsetIntegrationBandWidth
        {
            get { return m_offsetIntegrationBandWidthArrayBS; }
        }

        /// <summary>
        /// Returns the hardware RBW array, not the user-facing one.
        /// </summary>
        public IFrequencyParameterArray OffsetRbwHW
        {
            get { return m_offsetResBwArrayBS_HW; }
        }

        public IBooleanParameterArray OffsetRbwMode
        {
            get { return m_offsetResBwModeArrayBS; }
        }

        public IFrequencyParameterArray OffsetVideoBandwidth
        {
            get { return m_offsetVideoBwArrayBS; }
        }

        public IEnumParameterArray OffsetFilterType
        {
            get { return m_offsetFilterTypeArrayBS; }
        }

        public IEnumParameterArray OffsetFilterBw
        {
            get { return m_offsetFilterBwArrayBS; }
        }

        public IBooleanParameterArray OffsetMethod
        {
            get { return m_offsetMethodArrayBS; }
        }

        public IDoubleParameterArray OffsetFilterAlpha
        {
            get { return m_offsetFilterAlphaArrayBS; }
        }
        #endregion

        #region Frequency Parameter Definitions - added

        public IFrequencyParameter CenterFrequency
        {
            // Fetched by name on each call rather than from m_centerFrequency.
            get { return DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency"); }
        }

        private IFrequencyParameter CfStep
        {
            get { return DataDictionary.SafeGet<IFrequencyParameter>("Center Frequency Step"); }
        }

        public IFrequencyParameter Span
        {
            get { return DataDictionary.SafeGet<IFrequencyParameter>("Span"); }
        }
        #endregion

        #region Amplitude Parameter Definitions - added

        private IRelativeAmplitudeParameter RefLevelOffset
        {
            // Uses the indexer with an as cast rather than SafeGet, so the result is null when the
            // entry is not an IRelativeAmplitudeParameter.
            get { return DataDictionary["ReferenceLevelOffset"] as IRelativeAmplitudeParameter; }
        }

        public IFrequencyParameter ResBW
        {
            // Returns the user-facing RBW rather than the hardware RBW field.
            get { return m_resBwUI; }
        }
        
        public IBooleanParameter ResBwMode
        {
            get { return m_resBwMode; }
        }

        public IFrequencyParameter VideoBW
        {
            get { return m_videoBw; }
        }
        public IBooleanParameter VideoBwAutoState
        {
            get { return m_videoBwMode; }
        }
        public IEnumParameter FilterBw
        {
            get { return m_filterBw; }
        }

        #endregion

        #region Component Designer generated code
        private void InitializeComponentACP()
        {
            // Replaces any existing container with a new, empty one.
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region Constructor and Support Methods

        // Create data objects specific to ACP measurement
        private void CreateMembersACP()
        {
            // The state factory manager is built over the same DataDictionary and ScpiExtender
            // that the rest of the class uses. The three steps run in this order: data objects,
            // common objects, then configuration.
            CreateDataObjectsACP(new StateFactoryManager(DataDictionary, ScpiExtender));
            CreateCommonObjectsACP();
            ConfigureObjectsACP();
        }

        // Create common data objects (parameters and groups)
        private void CreateCommonObjectsACP()
        {
            // goes with hardware data acq parameters for DIAG
            m_DiagDataAcqParamGroup = new ParamGroupDiagAcq(ScpiName);
            // The group is connected to SCPI before its properties are set.
            m_DiagDataAcqParamGroup.ConnectScpi(ScpiExtender);
            // Each setting is written twice, once to the group property and once to the matching
            // parameter's Value. Both carry the same values: an internal location, "PSA1", Diag
            // simulation and RF input.
            m_DiagDataAcqParamGroup.PhysicsSourceLocationType = PhysicsEnums.LocationType.Internal;
            m_DiagDataAcqParamGroup.PhysicsSourceLocation = "PSA1";
            m_DiagDataAcqParamGroup.SimulationType = PhysicsEnums.SimulationType.Diag;
            m_DiagDataAcqParamGroup.SignalInput = PhysicsEnums.SignalInput.Rf;
            m_DiagDataAcqParamGroup.PhysicsSourceLocationTypeEnum.Value = PhysicsEnums.LocationType.Internal;
            m_DiagDataAcqParamGroup.LanSourceLocation.Value = "PSA1";
            m_DiagDataAcqParamGroup.SimulationTypeEnum.Value = PhysicsEnums.SimulationType.Diag;
            m_DiagDataAcqParamGroup.SignalInputEnum.Value = PhysicsEnums.SignalInput.Rf;

            // Platform entries are read with as casts, so a missing or differently typed entry
            // leaves the table null rather than throwing.
            m_GaussianNoiseBandwidthTable = Platform["RbwGaussianNoiseBwFactor"] as Hashtable;
            m_FlattopNoiseBandwidthTable = Platform["RbwFlattopNoiseBwRatio"] as Hashtable;

        }
        #endregion //Constructor and Support Methods
    }
}
