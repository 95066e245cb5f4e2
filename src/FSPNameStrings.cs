/*
 * Holds the string keys by which the FSP mode's parameters, actions, views and one dependency rule
 * are looked up, as static readonly fields of a plain class with no other members. Code that
 * registers or finds such an item reads a field instead of writing the literal, so the spelling of
 * each key lives in one place. The fields run in ordinal order of field name, uppercase before
 * lowercase, which is why CCDFMeasOnOff comes before CalcStatApdStat and FSPpowerTrace comes after
 * FSPTriggerSource.
 */
namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Lookup keys for the FSP mode parameters, actions and views. The string, not the field name,
    /// is the key; each key is the field name unless its comment says otherwise.
    /// </summary>
    public class FSPNameStrings
    {
        /// <summary>
        /// The fields are static readonly rather than const, so a caller compiled against this
        /// class reads each string at run time instead of embedding a copy, and the fields cannot
        /// serve as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string AcquisitionPoints = "AcquisitionPoints";
        /// <summary>
        /// Renaming a field changes only the C# identifier; editing the quoted string changes the
        /// key itself, so anything that looks up the old string no longer matches it.
        /// </summary>
        public static readonly string AcquisitionTime = "AcquisitionTime";
        public static readonly string ActualAcquisitionPoints = "ActualAcquisitionPoints";
        public static readonly string ActualAcquisitionTime = "ActualAcquisitionTime";
        public static readonly string ActualInfoBw = "ActualInfoBw";
        public static readonly string AdcDitherAuto = "AdcDitherAuto";
        public static readonly string AdcDitherState = "AdcDitherState";
        public static readonly string AutoAlign = "AutoAlign";
        /// <summary>
        /// Keys ending in Array, such as this one, DispWindSizeArray and HcopCmapSArray, are single
        /// keys; the word Array is part of the string, and no per-index keys are declared here.
        /// </summary>
        public static readonly string AverageStateArray = "AverageStateArray";
        /// <summary>
        /// CCDFMeasOnOff sorts before the CalcStat keys because ordinal comparison puts the
        /// uppercase C before the lowercase a.
        /// </summary>
        public static readonly string CCDFMeasOnOff = "CCDFMeasOnOff";
        public static readonly string CalcStatApdStat = "CalcStatApdStat";
        public static readonly string CalcStatPres = "CalcStatPres";
        public static readonly string CalcStatScalAuto = "CalcStatScalAuto";
        public static readonly string CalcStatScalXRang = "CalcStatScalXRang";
        public static readonly string CalcStatScalXRlev = "CalcStatScalXRlev";
        public static readonly string CalcStatScalYLow = "CalcStatScalYLow";
        public static readonly string CalcStatScalYUpp = "CalcStatScalYUpp";
        public static readonly string CommonImpedance = "CommonImpedance";
        public static readonly string CurrentMeasurement = "CurrentMeasurement";
        public static readonly string DeltaTime = "DeltaTime";
        /// <summary>
        /// DispCmapHArray, DispCmapLArray and DispCmapSArray have the twins HcopCmapHArray,
        /// HcopCmapLArray and HcopCmapSArray further down, while DispCmapPdefArray has none; the
        /// pdefined key on the hardcopy side is HcopyCmapPdefined, with the longer Hcopy prefix.
        /// </summary>
        public static readonly string DispCmapHArray = "DispCmapHArray";
        public static readonly string DispCmapLArray = "DispCmapLArray";
        public static readonly string DispCmapPdefArray = "DispCmapPdefArray";
        public static readonly string DispCmapSArray = "DispCmapSArray";
        public static readonly string DispLogo = "DispLogo";
        public static readonly string DispPsavHold = "DispPsavHold";
        public static readonly string DispPsavStat = "DispPsavStat";
        public static readonly string DispWindSizeArray = "DispWindSizeArray";
        public static readonly string DispWindTextDataArray = "DispWindTextDataArray";
        public static readonly string DispWindTextStatArray = "DispWindTextStatArray";
        public static readonly string DispWindTimeArray = "DispWindTimeArray";
        /// <summary>
        /// DisplaySplitWindow follows every Disp key because, after the shared four letters, the
        /// lowercase l sorts after the uppercase C, L, P and W.
        /// </summary>
        public static readonly string DisplaySplitWindow = "DisplaySplitWindow";
        public static readonly string DisplayWindowA = "DisplayWindowA";
        public static readonly string DisplayWindowTraceYScale = "DisplayWindowTraceYScale";
        public static readonly string DisplayWindowTraceYScaleMode = "DisplayWindowTraceYScaleMode";
        /// <summary>
        /// The FSPAcp keys come before FSPAverageCount because c sorts before v; keeping this order
        /// puts a duplicate key next to the key it copies.
        /// </summary>
        public static readonly string FSPAcpAcPairsNumber = "FSPAcpAcPairsNumber";
        public static readonly string FSPAcpAdjChannelBandwidth = "FSPAcpAdjChannelBandwidth";
        public static readonly string FSPAcpAdjChannelSpacing = "FSPAcpAdjChannelSpacing";
        public static readonly string FSPAcpAltChannelBandwidth = "FSPAcpAltChannelBandwidth";
        public static readonly string FSPAcpAltChannelSpacing = "FSPAcpAltChannelSpacing";
        public static readonly string FSPAcpChannelBandwidth = "FSPAcpChannelBandwidth";
        public static readonly string FSPAcpChannelSpacing = "FSPAcpChannelSpacing";
        public static readonly string FSPAcpMode = "FSPAcpMode";
        public static readonly string FSPAcpPowResPhz = "FSPAcpPowResPhz";
        public static readonly string FSPAcpPreset = "FSPAcpPreset";
        public static readonly string FSPAcpRefAuto = "FSPAcpRefAuto";
        /// <summary>
        /// FSPAcpRefTxCHannelAuto, FSPAcpRefTxCHannelManual and FSPMacpTxCHannelCount keep the
        /// capital H of CHannel in both the field name and the key, so a lookup spelled with
        /// Channel uses a different string.
        /// </summary>
        public static readonly string FSPAcpRefTxCHannelAuto = "FSPAcpRefTxCHannelAuto";
        public static readonly string FSPAcpRefTxCHannelManual = "FSPAcpRefTxCHannelManual";
        public static readonly string FSPAverageCount = "FSPAverageCount";
        public static readonly string FSPAverageTypePrevious = "FSPAverageTypePrevious";
        public static readonly string FSPCFStepPrevious = "FSPCFStepPrevious";
        /// <summary>
        /// The eleven FSPDeltaMarker keys share only a prefix; nothing in this class groups them,
        /// so any code that walks the family must list them itself.
        /// </summary>
        public static readonly string FSPDeltaMarkerAllOff = "FSPDeltaMarkerAllOff";
        public static readonly string FSPDeltaMarkerFuncFixedRpoX = "FSPDeltaMarkerFuncFixedRpoX";
        public static readonly string FSPDeltaMarkerFuncFixedRpoY = "FSPDeltaMarkerFuncFixedRpoY";
        public static readonly string FSPDeltaMarkerFuncFixedRpoYOffset = "FSPDeltaMarkerFuncFixedRpoYOffset";
        public static readonly string FSPDeltaMarkerFuncPnoiseAuto = "FSPDeltaMarkerFuncPnoiseAuto";
        public static readonly string FSPDeltaMarkerFuncPnoiseState = "FSPDeltaMarkerFuncPnoiseState";
        public static readonly string FSPDeltaMarkerLink = "FSPDeltaMarkerLink";
        public static readonly string FSPDeltaMarkerMode = "FSPDeltaMarkerMode";
        public static readonly string FSPDeltaMarkerTraceNum = "FSPDeltaMarkerTraceNum";
        public static readonly string FSPDeltaMarkerX = "FSPDeltaMarkerX";
        public static readonly string FSPDeltaMarkerY = "FSPDeltaMarkerY";
        public static readonly string FSPDetector = "FSPDetector";
        public static readonly string FSPEgateSource = "FSPEgateSource";
        public static readonly string FSPFreqMode = "FSPFreqMode";
        public static readonly string FSPMacpTxCHannelCount = "FSPMacpTxCHannelCount";
        public static readonly string FSPMarkerCountResolution = "FSPMarkerCountResolution";
        public static readonly string FSPMarkerFuncFPECount = "FSPMarkerFuncFPECount";
        public static readonly string FSPMarkerFuncFPESortMode = "FSPMarkerFuncFPESortMode";
        public static readonly string FSPMarkerFuncNoiseState = "FSPMarkerFuncNoiseState";
        public static readonly string FSPMarkerFuncRMSState = "FSPMarkerFuncRMSState";
        public static readonly string FSPMarkerFuncSummaryState = "FSPMarkerFuncSummaryState";
        public static readonly string FSPMarkerLOExclude = "FSPMarkerLOExclude";
        public static readonly string FSPMarkerMaxAuto = "FSPMarkerMaxAuto";
        public static readonly string FSPMarkerMinAuto = "FSPMarkerMinAuto";
        public static readonly string FSPMarkerMinNextLeft = "FSPMarkerMinNextLeft";
        public static readonly string FSPMarkerMinNextPeak = "FSPMarkerMinNextPeak";
        public static readonly string FSPMarkerMinNextRight = "FSPMarkerMinNextRight";
        public static readonly string FSPMarkerYPercent = "FSPMarkerYPercent";
        /// <summary>
        /// The trailing 2 in the FSPPeriodicTimer keys, FSPTriggerHoldoff2,
        /// FSPTriggerHoldoffState2, GateViewSweepTime2 and SweepPoints2 is part of each key, and
        /// this class declares no matching key without it.
        /// </summary>
        public static readonly string FSPPeriodicTimerOffsetMUI2 = "FSPPeriodicTimerOffsetMUI2";
        public static readonly string FSPPeriodicTimerOffsetMUIsave2 = "FSPPeriodicTimerOffsetMUIsave2";
        public static readonly string FSPPeriodicTimerPeriod2 = "FSPPeriodicTimerPeriod2";
        public static readonly string FSPPeriodicTimerSyncHoldoff2 = "FSPPeriodicTimerSyncHoldoff2";
        public static readonly string FSPPeriodicTimerSyncHoldoffState2 = "FSPPeriodicTimerSyncHoldoffState2";
        /// <summary>
        /// FSPPowerHSpeed starts with FSPP and sorts among the uppercase keys, while FSPpowerTrace,
        /// with a lowercase p, sorts after all of them; the two strings also differ in that letter.
        /// </summary>
        public static readonly string FSPPowerHSpeed = "FSPPowerHSpeed";
        public static readonly string FSPPowerNCorrection = "FSPPowerNCorrection";
        public static readonly string FSPRbwSpanRatio = "FSPRbwSpanRatio";
        public static readonly string FSPRbwType = "FSPRbwType";
        public static readonly string FSPSpanPrevious = "FSPSpanPrevious";
        public static readonly string FSPTraceMode = "FSPTraceMode";
        /// <summary>
        /// FSPTrigSeqHoldOff, with a capital O, and FSPTriggerHoldoff2 are separate keys, and
        /// FSPTrigSeq sorts before FSPTrigger because S comes before g.
        /// </summary>
        public static readonly string FSPTrigSeqHoldOff = "FSPTrigSeqHoldOff";
        public static readonly string FSPTrigSeqLevelIFPower = "FSPTrigSeqLevelIFPower";
        public static readonly string FSPTrigSeqLevelRFPower = "FSPTrigSeqLevelRFPower";
        public static readonly string FSPTrigSeqLevelVideo = "FSPTrigSeqLevelVideo";
        public static readonly string FSPTriggerHoldoff2 = "FSPTriggerHoldoff2";
        public static readonly string FSPTriggerHoldoffState2 = "FSPTriggerHoldoffState2";
        public static readonly string FSPTriggerSource = "FSPTriggerSource";
        public static readonly string FSPpowerTrace = "FSPpowerTrace";
        public static readonly string FreqCenterStepLink = "FreqCenterStepLink";
        /// <summary>
        /// FreqCenterStepLinkFactor is FreqCenterStepLink plus a suffix, so only whole-string
        /// matching keeps the two apart.
        /// </summary>
        public static readonly string FreqCenterStepLinkFactor = "FreqCenterStepLinkFactor";
        /// <summary>
        /// FspMathState and FspSampleRate use Fsp in mixed case, so they sort after the Freq keys,
        /// not among the FSP keys; FspSampleRate and SampleRate are two distinct keys.
        /// </summary>
        public static readonly string FspMathState = "FspMathState";
        public static readonly string FspSampleRate = "FspSampleRate";
        public static readonly string GateViewSweepTime2 = "GateViewSweepTime2";
        public static readonly string HcopCmapHArray = "HcopCmapHArray";
        public static readonly string HcopCmapLArray = "HcopCmapLArray";
        public static readonly string HcopCmapSArray = "HcopCmapSArray";
        /// <summary>
        /// HcopyCmapDefault and HcopyCmapPdefined sort after every HcopCmap key because C sorts
        /// before y in the fifth letter.
        /// </summary>
        public static readonly string HcopyCmapDefault = "HcopyCmapDefault";
        public static readonly string HcopyCmapPdefined = "HcopyCmapPdefined";
        public static readonly string HcopyDestination = "HcopyDestination";
        public static readonly string HcopyDeviceColor = "HcopyDeviceColor";
        public static readonly string HcopyDeviceLanguage = "HcopyDeviceLanguage";
        public static readonly string HcopyImmediate = "HcopyImmediate";
        public static readonly string HcopyItemAll = "HcopyItemAll";
        public static readonly string HcopyItemWindowTableState = "HcopyItemWindowTableState";
        public static readonly string HcopyItemWindowTraceState = "HcopyItemWindowTraceState";
        public static readonly string HcopyPageOrientation = "HcopyPageOrientation";
        /// <summary>
        /// IFFilterShape, the IQ keys and then the In keys follow ordinal order: F, then Q, then n.
        /// </summary>
        public static readonly string IFFilterShape = "IFFilterShape";
        /// <summary>
        /// Name of the IQHandlerSwitchDepInfo dependency rule, not a parameter key.
        /// </summary>
        public static readonly string IQHandlerSwitchDepInfo = "IQHandlerSwitchDepInfo";
        public static readonly string IQSetPretriggerSamples = "IQSetPretriggerSamples";
        public static readonly string IQSetSampleCount = "IQSetSampleCount";
        public static readonly string InitiateAverageNumber = "InitiateAverageNumber";
        public static readonly string InitiateConmeas = "InitiateConmeas";
        public static readonly string InputAttProtection = "InputAttProtection";
        public static readonly string InputGainState = "InputGainState";
        public static readonly string InputMixerAuto = "InputMixerAuto";
        public static readonly string InputMixerPower = "InputMixerPower";
        public static readonly string InputUportState = "InputUportState";
        /// <summary>
        /// The eight LimitAcp keys follow one pattern, Adj or Alt, then Abs or Rel, each with a
        /// value key and a State key; LimitAcpState stands outside that pattern.
        /// </summary>
        public static readonly string LimitAcpAdjChannelAbs = "LimitAcpAdjChannelAbs";
        public static readonly string LimitAcpAdjChannelAbsState = "LimitAcpAdjChannelAbsState";
        public static readonly string LimitAcpAdjChannelRel = "LimitAcpAdjChannelRel";
        public static readonly string LimitAcpAdjChannelRelState = "LimitAcpAdjChannelRelState";
        public static readonly string LimitAcpAltChannelAbs = "LimitAcpAltChannelAbs";
        public static readonly string LimitAcpAltChannelAbsState = "LimitAcpAltChannelAbsState";
        public static readonly string LimitAcpAltChannelRel = "LimitAcpAltChannelRel";
        public static readonly string LimitAcpAltChannelRelState = "LimitAcpAltChannelRelState";
        public static readonly string LimitAcpState = "LimitAcpState";
        public static readonly string LimitComment = "LimitComment";
        public static readonly string LimitControlOffset = "LimitControlOffset";
        public static readonly string LimitControlShiftRef = "LimitControlShiftRef";
        public static readonly string LimitEspectrumMode = "LimitEspectrumMode";
        public static readonly string LimitEspectrumRestore = "LimitEspectrumRestore";
        public static readonly string LimitEspectrumValue = "LimitEspectrumValue";
        public static readonly string LimitName = "LimitName";
        public static readonly string LimitYMargin = "LimitYMargin";
        public static readonly string LimitYOffset = "LimitYOffset";
        public static readonly string LimitYShiftRef = "LimitYShiftRef";
        /// <summary>
        /// MainChVertDLFreqs and MainChVertDLStates pair with SubChVertDLFreqs and
        /// SubChVertDLStates below, differing only in the Main or Sub prefix.
        /// </summary>
        public static readonly string MainChVertDLFreqs = "MainChVertDLFreqs";
        public static readonly string MainChVertDLStates = "MainChVertDLStates";
        public static readonly string MaxCurPwr = "MaxCurPwr";
        public static readonly string MaxCurrentIQPwr = "MaxCurrentIQPwr";
        public static readonly string MeanCurrentPwr = "MeanCurrentPwr";
        public static readonly string MeanPwr = "MeanPwr";
        public static readonly string MinCurPwr = "MinCurPwr";
        public static readonly string MmemoryName = "MmemoryName";
        /// <summary>
        /// MmemoryNoUseOffBoolean and MmemoryNoUseOnBoolean mirror SystemNoUseOffBoolean and
        /// SystemNoUseOnBoolean, each pair differing only in Off or On.
        /// </summary>
        public static readonly string MmemoryNoUseOffBoolean = "MmemoryNoUseOffBoolean";
        public static readonly string MmemoryNoUseOnBoolean = "MmemoryNoUseOnBoolean";
        public static readonly string NumValidBucket = "NumValidBucket";
        public static readonly string OtherDisplayLicense = "OtherDisplayLicense";
        /// <summary>
        /// OututUportState has the same spelling in its field name and its key, so a lookup must
        /// use exactly this string; a spelling that differs in any letter is another key.
        /// </summary>
        public static readonly string OututUportState = "OututUportState";
        public static readonly string PeakToMean = "PeakToMean";
        public static readonly string RawIQDataTrace = "RawIQDataTrace";
        /// <summary>
        /// RfEnvelopeControl, RfEnvelopeGraph and RfEnvelopeTextControl are keyed by their own
        /// names, unlike the two RfEnvelope fields below, whose strings differ from their field
        /// names.
        /// </summary>
        public static readonly string RfEnvelopeControl = "RfEnvelopeControl";
        public static readonly string RfEnvelopeGraph = "RfEnvelopeGraph";
        public static readonly string RfEnvelopeTextControl = "RfEnvelopeTextControl";
        /// <summary>
        /// CCDFMeasNameStrings.RfEnvelopeTrace already uses "RfEnvelopeTrace" for a different parameter,
        /// so this key carries an FSP prefix to keep the two apart.
        /// </summary>
        public static readonly string RfEnvelopeTrace = "FSPRfEnvelopeTrace";
        /// <summary>
        /// The view name is also the layout name that FSPMeasViewContainer.SetSize matches as
        /// "FSPRfEnvView".
        /// </summary>
        public static readonly string RfEnvelopeView = "FSPRfEnvView";
        /// <summary>
        /// SampleInterval and SampleRate sort before SaveRawData because m comes before v in the
        /// third letter.
        /// </summary>
        public static readonly string SampleInterval = "SampleInterval";
        public static readonly string SampleRate = "SampleRate";
        public static readonly string SaveRawData = "SaveRawData";
        public static readonly string StartTime = "StartTime";
        public static readonly string StopTime = "StopTime";
        public static readonly string SubChVertDLFreqs = "SubChVertDLFreqs";
        public static readonly string SubChVertDLStates = "SubChVertDLStates";
        public static readonly string SweepPoints2 = "SweepPoints2";
        /// <summary>
        /// The Syst keys come before the System keys because C, E and P sort before the lowercase
        /// e.
        /// </summary>
        public static readonly string SystCommGpibSelfRter = "SystCommGpibSelfRter";
        public static readonly string SystErrList = "SystErrList";
        public static readonly string SystPresComp = "SystPresComp";
        public static readonly string SystemDisplayUpdate = "SystemDisplayUpdate";
        public static readonly string SystemNoUseOffBoolean = "SystemNoUseOffBoolean";
        public static readonly string SystemNoUseOnBoolean = "SystemNoUseOnBoolean";
        public static readonly string TraceType4TDF = "TraceType4TDF";
        /// <summary>
        /// TwoSeperatedWindowsLicense is spelled the same in its field name and its key, and a
        /// lookup must use this exact spelling.
        /// </summary>
        public static readonly string TwoSeperatedWindowsLicense = "TwoSeperatedWindowsLicense";
        /// <summary>
        /// Unit4Power sorts before UnitProbe because the digit 4 comes before P.
        /// </summary>
        public static readonly string Unit4Power = "Unit4Power";
        public static readonly string UnitProbe = "UnitProbe";
        public static readonly string UseIQHandler = "UseIQHandler";
        /// <summary>
        /// The six _RfEnv keys cover X and Y, each with RefLevel, RefPosition and ScalePerDiv; the
        /// suffix is part of every string.
        /// </summary>
        public static readonly string XRefLevel_RfEnv = "XRefLevel_RfEnv";
        public static readonly string XRefPosition_RfEnv = "XRefPosition_RfEnv";
        public static readonly string XScalePerDiv_RfEnv = "XScalePerDiv_RfEnv";
        public static readonly string YRefLevel_RfEnv = "YRefLevel_RfEnv";
        public static readonly string YRefPosition_RfEnv = "YRefPosition_RfEnv";
        public static readonly string YScalePerDiv_RfEnv = "YScalePerDiv_RfEnv";
    }
}
