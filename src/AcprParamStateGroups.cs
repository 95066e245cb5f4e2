/*
 * Builds the settings for an adjacent-channel power measurement and holds the string keys and
 * labels used to find them. AcprMiscParamStateFactory creates two boolean parameters in
 * InitializeComponent. ConfigureComponent then renames them and turns off their save/recall, and
 * creates the offset-type enum parameter. The order matters: ConfigureComponent writes to objects
 * that InitializeComponent must already have made. The mode-taking constructor adds a per-mode
 * step after the shared setup. AcprNameStrings holds key strings, three of which match the keys
 * the factory gives its parameters, and AcprLabelString holds bracketed filter labels.
 */
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Application;



namespace Agilent.SA.Measurements.FSP
{
    #region AcprMiscParamStateFactory

    /// <summary>
    /// Holds three measurement settings: the limit-test result flag, the noise-power acquisition
    /// flag and the offset type, each exposed to the base class through its Key.
    /// </summary>
    public class AcprMiscParamStateFactory : StateFactoryBase
    {
        /// <summary>
        /// Chooses the reference point that offsets are measured from; each member carries the SCPI
        /// token used for it in remote commands.
        /// </summary>
        public enum OffsetType
        {
            
            [ScpiName("CENTer")]
            Center = 0,

            
           
            [ScpiName("EDGE")]
            Edge = 1,

        }

        /// <summary>
        /// Runs only the shared configuration, so the offset type starts as Center with no
        /// mode-specific step.
        /// </summary>
        public AcprMiscParamStateFactory() :
            base("AcprMiscParamStateFactory")
        {
            InitializeComponent();
            ConfigureComponent();
        }

        /// <summary>
        /// Same as the parameterless constructor, but then applies the per-mode step in
        /// ConfigureComponent(MeasMode).
        /// </summary>
        public AcprMiscParamStateFactory(MeasMode measMode) :
            base("AcprMiscParamStateFactory")
        {
            InitializeComponent();
            ConfigureComponent(measMode);
        }
    
     
        /// <summary>
        /// Must run first, because ConfigureComponent casts and writes to m_limitTestResult and
        /// m_noisePowAcqNeeded and would meet null fields otherwise. The Key and SaveRecallType set
        /// here are not final: ConfigureComponent replaces "m_limitTestResult" with
        /// "AcpLimitTestResult" and changes its Instrument save type to None.
        /// </summary>
        void InitializeComponent()
        {
            
            m_limitTestResult = new BooleanParameter();
            m_noisePowAcqNeeded = new BooleanParameter();

            
            m_limitTestResult.CustomerVisible = true;

            m_limitTestResult.DisabledErrorMessage = "";


            m_limitTestResult.DisplayName = "";


            m_limitTestResult.FormatProvider = null;


            m_limitTestResult.FormattedValue = "Off";

            m_limitTestResult.Key = "m_limitTestResult";


            m_limitTestResult.SaveRecallType = SaveRecallType.Instrument;

            _scpiExtender.SetScpiCommand(m_limitTestResult, null);
            _scpiExtender.SetScpiQuery(m_limitTestResult, null);


            m_limitTestResult.Value = false;

            m_limitTestResult.WrapAround = true;

            
            m_noisePowAcqNeeded.CustomerVisible = true;

            m_noisePowAcqNeeded.DisabledErrorMessage = "";


            m_noisePowAcqNeeded.DisplayName = "";


            m_noisePowAcqNeeded.FormatProvider = null;


            m_noisePowAcqNeeded.FormattedValue = "Off";

            m_noisePowAcqNeeded.Key = "m_noisePowAcqNeeded";


            m_noisePowAcqNeeded.SaveRecallType = SaveRecallType.None;

            _scpiExtender.SetScpiCommand(m_noisePowAcqNeeded, null);
            _scpiExtender.SetScpiQuery(m_noisePowAcqNeeded, null);


            m_noisePowAcqNeeded.Value = false;

            m_noisePowAcqNeeded.WrapAround = true;
        }

        /// <summary>
        /// Calls the shared overload first, since m_offsetType is created there and the mode branch
        /// below writes to it.
        /// </summary>
        void ConfigureComponent(MeasMode measMode)
        {
            ConfigureComponent();
            // Only the CDMA1xEVDO and WCDMA_3GPP modes take this branch. It assigns Center, the
            // value the shared configuration already gave, so for these two modes the default and
            // current value both end as Center, as in every other mode.
            if (MeasMode.CDMA1xEVDO == measMode || MeasMode.WCDMA_3GPP == measMode)
            {
                // Sets DefaultValue and Value together so that a later reset to default agrees
                // with the current value.
                m_offsetType.DefaultValue = OffsetType.Center;
                m_offsetType.Value = OffsetType.Center;
            }

        }

        /// <summary>
        /// Gives the final keys through ISetting, matching AcprNameStrings.LimitTestResult,
        /// NoisePowAcqNeeded and OffsetType. Both booleans end with SaveRecallType.None, so neither
        /// is kept in a saved instrument state. The offset type is saved with
        /// SaveRecallType.Instrument.
        /// </summary>
        void ConfigureComponent()
        {
            
            ((ISetting)(m_limitTestResult)).Key = "AcpLimitTestResult";

            ((ISetting)(m_limitTestResult)).SaveRecallType = SaveRecallType.None;


            ((ISetting)(m_noisePowAcqNeeded)).Key = "AcpNoisePowerAcquisitionNeeded";

            ((ISetting)(m_noisePowAcqNeeded)).SaveRecallType = SaveRecallType.None;

            // Creates a new offset-type parameter on every call, so running this method again
            // would replace any value held by the earlier object.
            m_offsetType = new EnumParameter<OffsetType>(true, null);


            m_offsetType.CustomerVisible = true;


            // The default and the current value are both Center. Changing one without the other
            // makes the initial state differ from the reset state.
            m_offsetType.DefaultValue = OffsetType.Center;


            m_offsetType.DisabledErrorMessage = "";


            m_offsetType.FormatProvider = null;


            ((ISetting)(m_offsetType)).Key = "AcpOffsetType";

            ((ISetting)(m_offsetType)).SaveRecallType = SaveRecallType.Instrument;


            m_offsetType.Value = OffsetType.Center;


            // With WrapAround true, stepping past the last OffsetType member (Edge) is meant to
            // come back to the first (Center), as it is for the two boolean parameters.
            m_offsetType.WrapAround = true;
        }

        #region ParameterDeclaration

        /// <summary>
        /// Both booleans start false, with the formatted text "Off".
        /// </summary>
        private IBooleanParameter m_limitTestResult;
        private IBooleanParameter m_noisePowAcqNeeded;
        /// <summary>
        /// Declared as the non-generic IEnumParameter, although it holds an
        /// EnumParameter&lt;OffsetType&gt; created in ConfigureComponent.
        /// </summary>
        private IEnumParameter m_offsetType;
        #endregion
    }
    #endregion

    #region Name and Display Strings

    /// <summary>
    /// Key strings for the measurement's settings. Many settings come as a ListArray plus BS and MS
    /// variants, or as _BS/_MS pairs. The spelling of a constant's name does not always match its
    /// string, so callers should use the constant rather than retype the text.
    /// </summary>
    public class AcprNameStrings
    {
        /// <summary>
        /// The three entries declared static readonly are read at run time. The const entries below
        /// are copied into calling code when it is compiled, so changing a const value needs those
        /// callers rebuilt.
        /// </summary>
        public static readonly string SelectedTrace = "AcpSelectedTrace";

        public static readonly string TraceUpdateArray = "AcpTraceUpdateArray";
        public static readonly string TraceVisibleArray = "AcpTraceVisibleArray";

        public const string CarrierResult = "AcpCarrierResult";
        public const string LimitTest = "AcpLimitTest";
        /// <summary>
        /// Must stay equal to the Key that AcprMiscParamStateFactory.ConfigureComponent gives
        /// m_limitTestResult, or lookups by this name will not find that parameter.
        /// </summary>
        public const string LimitTestResult = "AcpLimitTestResult";
        public const string EnforceAutoAtten = "AcpEnforceAutoAtten";
        public const string AutoScaling = "AcpAutoScaling";
        public const string BarGraph = "AcpBarGraph";
        public const string StoredBarGraphState = "AcpStoredBarGraphState";
        public const string TraceTypeArray = "AcpTraceTypeArray";
        public const string ResBwHW = "AcpResolutionBandwidthHW";
        public const string FilterBw = "AcpFilterBandwidth";
        public const string NumberOfCarriers = "AcpNumberOfCarriers";
        public const string RefCarrierArray = "AcpReferenceCarrierArray";
        public const string RefCarrierModeArray = "AcpReferenceCarrierModeArray";
        public const string RefCarrierFreqArray = "AcpReferenceCarrierFrequencyArray";
        public const string RefCarrierFreqStateArray = "AcpReferenceCarrierFrequencyStateArray";
        public const string PowRefArray = "AcpPowerReferenceArray";
        public const string PowRefModeArray = "AcpPowerReferenceModeArray";
        public const string PsdRefArray = "AcpPsdReferenceArray";

        public const string SelectedCarrier = "AcpSelectedCarrier";
        public const string CarrierCouplingListArray = "AcpCarrierCouplingListArray";
        public const string CarrierCouplingArrayBS = "AcpCarrierCouplingArrayBS";
        public const string CarrierCouplingArrayMS = "AcpCarrierCouplingArrayMS";
        public const string CarrierPwrPresentListArray = "AcpCarrierPowerPresentListArray";
        public const string CarrierPwrPresentArrayBS = "AcpCarrierPowerPresentArrayBS";
        public const string CarrierPwrPresentArrayMS = "AcpCarrierPowerPresentArrayMS";
        public const string CarrierSpacingArray_BS = "AcpCarrierSpacingArray_BS";
        public const string CarrierSpacingArray_MS = "AcpCarrierSpacingArray_MS";
        public const string CarrierMeasNoiseBwArray_BS = "AcpCarrierMeasurementNoiseBandwidthArray_BS";
        public const string CarrierMeasNoiseBwArray_MS = "AcpCarrierMeasurementNoiseBandwidthArray_MS";

        public const string CarrierMethodListArray = "AcpCarrierMethodListArray";
        public const string CarrierMethodArray_BS = "AcpCarrierMethodArray_BS";
        public const string CarrierMethodArray_MS = "AcpCarrierMethodArray_MS";

        public const string CarrierFilterAlphaListArray = "AcpCarrierFilterAlphaListArray";
        public const string CarrierFilterAlphaArray_BS = "AcpCarrierFilterAlphaArray_BS";
        public const string CarrierFilterAlphaArray_MS = "AcpCarrierFilterAlphaArray_MS";

        public const string SelectedOffset = "AcpSelectedOffset";

        public const string OffsetFreqArray_BS = "AcpOffsetFrequencyArray_BS";
        public const string OffsetFreqArray_MS = "AcpOffsetFrequencyArray_MS";
        public const string OffsetFreqStateListArray = "AcpOffsetFrequencyStateListArray";
        public const string OffsetFreqStateArrayBS = "AcpOffsetFrequencyStateArrayBS";
        public const string OffsetFreqStateArrayMS = "AcpOffsetFrequencyStateArrayMS";
        public const string OffsetIntegBwArray_BS = "AcpOffsetIntegrationBandwidthArray_BS";
        public const string OffsetIntegBwArray_MS = "AcpOffsetIntegrationBandwidthArray_MS";
        public const string OffsetResBwArrayUI_BS = "AcpOffsetResolutionBandwidthArrayUI_BS";
        public const string OffsetResBwArrayUI_MS = "AcpOffsetResolutionBandwidthArrayUI_MS";
        public const string OffsetResBwArrayHW_BS = "AcpOffsetResolutionBandwidthArrayHW_BS";
        public const string OffsetResBwArrayHW_MS = "AcpOffsetResolutionBandwidthArrayHW_MS";
        public const string OffsetResBwModeListArray = "AcpOffsetResolutionBandwidthModeListArray";
        public const string OffsetResBwModeArrayBS = "AcpOffsetResolutionBandwidthModeArrayBS";
        public const string OffsetResBwModeArrayMS = "AcpOffsetResolutionBandwidthModeArrayMS";
        public const string OffsetVideoBwArray_BS = "AcpOffsetVideoBandwidthArray_BS";
        public const string OffsetVideoBwArray_MS = "AcpOffsetVideoBandwidthArray_MS";
        public const string OffsetVideoBwStateListArray = "AcpOffsetVideoBandwidthStateListArray";
        public const string OffsetVideoBwStateArrayBS = "AcpOffsetVideoBandwidthStateArrayBS";
        public const string OffsetVideoBwStateArrayMS = "AcpOffsetVideoBandwidthStateArrayMS";
        public const string OffsetFilterTypeListArray = "AcpOffsetFilterTypeListArray";
        public const string OffsetFilterTypeArrayBS = "AcpOffsetFilterTypeArrayBS";
        public const string OffsetFilterTypeArrayMS = "AcpOffsetFilterTypeArrayMS";
        public const string OffsetFilterBwListArray = "AcpOffsetFilterBandwidthListArray";
        public const string OffsetFilterBwArrayBS = "AcpOffsetFilterBandwidthArrayBS";
        public const string OffsetFilterBwArrayMS = "AcpOffsetFilterBandwidthArrayMS";
        public const string OffsetAbsLimitArrayBS = "AcpOffsetAbsoluteLimitArrayBS";
        public const string OffsetAbsLimitArrayMS = "AcpOffsetAbsoluteLimitArrayMS";
        public const string OffsetFailConditionListArray = "AcpOffsetFailConditionListArray";
        public const string OffsetFailConditionArrayBS = "AcpOffsetFailConditionArrayBS";
        public const string OffsetFailConditionArrayMS = "AcpOffsetFailConditionArrayMS";
        public const string OffsetCarRelLimArrayBS = "AcpOffsetCarrierRelativeLimitArrayBS";
        public const string OffsetCarRelLimArrayMS = "AcpOffsetCarrierRelativeLimitArrayMS";
        public const string OffsetPsdRelLimArrayBS = "AcpOffsetPsdRelativeLimitArrayBS";
        public const string OffsetPsdRelLimArrayMS = "AcpOffsetPsdRelativeLimitArrayMS";
        public const string PositiveOffsetLimitArrayBS = "AcpPositiveOffsetLimitArrayBS";
        public const string PositiveOffsetLimitArrayMS = "AcpPositiveOffsetLimitArrayMS";
        public const string NegativeOffsetLimitArrayBS = "AcpNegativeOffsetLimitArrayBS";
        public const string NegativeOffsetLimitArrayMS = "AcpNegativeOffsetLimitArrayMS";

        public const string MeasMethod = "AcpMeasurementMethod";

        public const string OffsetMethodListArray = "AcpOffsetMethodListArray";
        public const string OffsetMethodArrayBS = "AcpOffsetMethodArrayBS";
        public const string OffsetMethodArrayBS_UI = "AcpOffsetMethodArrayBS_UI";
        public const string OffsetMethodArrayMS = "AcpOffsetMethodArrayMS";
        public const string OffsetMethodArrayMS_UI = "AcpOffsetMethodArrayMS_UI";

        public const string OffsetFilterAlphaListArray = "AcpOffsetFilterAlphaListArray";
        /// <summary>
        /// The constant's name has an underscore before BS, but its string does not
        /// ("AcpOffsetFilterAlphaArrayBS"), unlike the carrier filter-alpha keys above.
        /// </summary>
        public const string OffsetFilterAlphaArray_BS = "AcpOffsetFilterAlphaArrayBS";
        public const string OffsetFilterAlphaArray_MS = "AcpOffsetFilterAlphaArrayMS";
        public const string OffsetSideListArray = "AcpOffsetSideListArray";
        public const string OffsetSideArrayBS = "AcpOffsetSideArrayBS";
        public const string OffsetSideArrayMS = "AcpOffsetSideArrayMS";

        public const string OffsetFreqDefineArray = "AcpOffsetFreqDefineArray";
        public const string ResetMeasMethod = "AcpResetMeasMethod";
        public const string MeasType = "AcpMeasurementType";
        public const string OffsetMethod = "AcpOffsetMethod";
        public const string OffsetFilterAlpha = "AcpOffsetFilterAlpha";
        /// <summary>
        /// This name starts with a lower-case letter, unlike the other constants here.
        /// </summary>
        public const string selectedOffsFreqDefMode = "AcpSelectedOffsetFreqDefineMode";

        public const string AutoSweepTimeRules = "AcpAutoSweepTimeRules";
        public const string AutoSweepTimeRulesSaved = "AcpAutoSweepTimeRulesSaved";

       
        public const string IsMarkerFctnOnArray = "AcpIsMarkerFunctionOnArray";
        public const string MarkerIntTraceArray = "AcpMarkerIntTraceArray";
        public const string ContinuousPeakSearch = "AcpContinuousPeakSearch";
        public const string SpanRbwRatio = "AcpSpanRbwRatio";
        public const string SpanRbwRatioAuto = "AcpSpanRbwRatioAuto";
        public const string VbwRbwRatio = "AcpVbwRbwRatio";
        public const string VbwRbwRatioAuto = "AcpVbwRbwRatioAuto";

        public const string NoiseCorrection = "AcpNoiseCorrection";
        /// <summary>
        /// Must stay equal to the key set on m_noisePowAcqNeeded in the factory.
        /// </summary>
        public const string NoisePowAcqNeeded = "AcpNoisePowerAcquisitionNeeded";

        /// <summary>
        /// Must stay equal to the key set on m_offsetType in the factory.
        /// </summary>
        public const string OffsetType = "AcpOffsetType";
        /// <summary>
        /// This key uses a CDMA1xEVDO_ACP_ prefix instead of the Acp prefix used by most entries.
        /// </summary>
        public const string OffsetGateDelay = "CDMA1xEVDO_ACP_OffsetGateDelay";
        /// <summary>
        /// These keys, from here through UnitConversionForYAxisUnit, have no Acp prefix, and
        /// neither does NumOfCarriersChangedFlag below.
        /// </summary>
        public const string XIndexTraceArray = "XIndexTraceArray";
        public const string ZeroSpanXIndexTrace = "ZeroSpanXIndexTrace";
        public const string ZeroSpanTrace = "ZeroSpanTrace";
        public const string ZeroSpanSyncTrace = "ZeroSpanSyncTrace";
        public const string UnitConversionForYAxisUnit = "UnitConversionForYAxisUnit";

        public const string NumOfCarriersChangedFlag = "NumberOfCarriersChangedFlag";
        public const string MarkerCoupling = "AcpMarkerCoupling";
    }

    /// <summary>
    /// Internal to the assembly. It holds display labels written inside square brackets, such as
    /// "[Gaussian, -3 dB]".
    /// </summary>
    class AcprLabelString
    {
        public static readonly string Indirect_Flattop = "[Flattop]";
        public static readonly string Indirect_Gaussian3dB = "[Gaussian, -3 dB]";
        public static readonly string Indirect_Gaussian6dB = "[Gaussian, -6 dB]";
    }
    #endregion
}
