/// <summary>
/// This is the state to set measurement modes.
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Agilent.SA.Measurements;
using Agilent.SA.Types;
using Agilent.SA.GPSA;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Builds the FSP sense parameters (keys, ranges, defaults and save/recall types) plus one
    /// immediate action that calls back into the measurement. The constructor assigns all fields
    /// once through Initialization, and a subset is handed out through the read-only properties at
    /// the end.
    /// </summary>
    public class FSPSenseStateFactory : StateFactoryBase
    {
        #region Constructor
        /// <summary>
        /// The measurement must be an FSPMeasurement, since the cast throws InvalidCastException
        /// for any other IMeasurement type. It is stored before Initialization runs, because
        /// Initialization reads its DataDictionary and the preset callback forwards to it.
        /// </summary>
        public FSPSenseStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPSenseStateFactory")
        {
            // The field has to be set before the next call, since Initialization dereferences
            // m_fspMeas on its first line.
            m_fspMeas = (FSPMeasurement)theMeas;
            Initialization();
        }

        #endregion Constructor

        #region Member objects
        /// <summary>
        /// Kept for the lifetime of the factory, because DoAcpPresetRlevel calls back into this
        /// measurement whenever the immediate action fires.
        /// </summary>
        FSPMeasurement m_fspMeas;

        private IIntParameter m_powerTrace;
        private IEnumParameter m_egateSource;
        private IEnumParameter m_freqCenterStepLink;
        private IDoubleParameter m_freqCenterStepLinkFactor;
        /// <summary>
        /// The parameters named Previous are saved with SaverRecaller.Numeric, while most other
        /// parameters here use BooleanEnumNumeric.
        /// </summary>
        private IFrequencyParameter m_CFStepPrevious;        
        private IIntParameter m_acpAcPairsNumber;
        private IEnumParameter m_acpMode;
        private IEnumParameter m_acpPreset;
        /// <summary>
        /// An action rather than a stored value: it holds no default, and its callback runs
        /// DoAcpPresetRlevel each time it is triggered.
        /// </summary>
        private ImmediateAction m_acpPresetRlevel;
        private IEnumParameter m_acpRefTxCHannelAuto;
        private IIntParameter m_macpTxCHannelCount;
        private IBooleanParameter m_powerNCorrection;
        private IBooleanParameter m_powerHSpeed;
        private IEnumParameter m_acpRefAuto;
        private IBooleanParameter m_acpPowResPhz;
        private IFrequencyParameter m_acpChannelBandwidth;
        private IFrequencyParameter m_acpAdjChannelBandwidth;
        /// <summary>
        /// The alternate-channel bandwidths and spacings are arrays of five entries, while the main
        /// and adjacent values are single parameters.
        /// </summary>
        private IFrequencyParameterArray m_acpAltChannelBandwidth;
        private IIntParameter m_acpRefTxCHannelManual;
        private IFrequencyParameter m_acpChannelSpacing;
        private IFrequencyParameter m_acpAdjChannelSpacing;
        private IFrequencyParameterArray m_acpAltChannelSpacing;
        private IEnumParameter m_averageTypePrevious;
        private IBooleanParameterArray m_averageStateArray;
        private IEnumParameterArray m_traceMode;
        private IEnumParameterArray m_detector;
        private IEnumParameter m_freqMode;
        private IFrequencyParameter m_spanPrevious;
        private IDoubleParameter m_rbwSpanRatio;
        private IEnumParameter m_rbwType;
        private IIntParameter m_averageCount;
        private IEnumParameter m_traceType4TDF;
        private IEnumParameter m_invalidCharacterDetection;
        private IEnumParameter m_dataOutOfRangeDetection;
        private IEnumParameter m_bandTypeFftAuto;
        private IEnumParameter m_fftLimitWidthSel;
        private IFrequencyParameter m_fftLimitWidth; 
        private IBooleanParameter m_fftLimitWidthAuto;
            
        
        
        /// <summary>
        /// Platform table read from the measurement's data dictionary. Initialization needs it to
        /// hold a List&lt;double&gt; under "FftWidths".
        /// </summary>
        Hashtable m_platform;
        #endregion Member objects

        #region Initialization
        /// <summary>
        /// Every parameter follows the same order: Key, then DefaultValue, then Value =
        /// DefaultValue, so each starts at its default. Reordering so that Value is copied before
        /// DefaultValue is set would start the parameter from a different value.
        /// </summary>
        private void Initialization()
        {
            // This lookup has to come first, since the FFT width limits further down read
            // m_platform["FftWidths"].
            m_platform = m_fspMeas.DataDictionary.SafeGet<Hashtable>("PlatformDatabase");

            m_egateSource = new EnumParameter<EgateSourceEnum>(true, null);
            m_egateSource.Key = FSPNameStrings.FSPEgateSource;
            m_egateSource.CustomerVisible = true;
            m_egateSource.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_egateSource.DefaultValue = EgateSourceEnum.EXTernal;
            m_egateSource.Value = m_egateSource.DefaultValue;
            
            // Integer range 1 to 3 with default 1.
            m_powerTrace = new IntParameter();
            m_powerTrace.Key = FSPNameStrings.FSPpowerTrace;
            m_powerTrace.FormatString = "{0:A4}";
            m_powerTrace.FormattedValue = "0";
            m_powerTrace.MaxValue = 3;
            m_powerTrace.MinValue = 1;
            m_powerTrace.DefaultValue = 1;
            m_powerTrace.Value = m_powerTrace.DefaultValue;
            m_powerTrace.SaveRecallType = SaverRecaller.BooleanEnumNumeric;

            // Default 300000000, restored as a plain Numeric value rather than through
            // BooleanEnumNumeric.
            m_CFStepPrevious = new FrequencyParameter();
            m_CFStepPrevious.Key = FSPNameStrings.FSPCFStepPrevious;
            m_CFStepPrevious.SaveRecallType = SaverRecaller.Numeric;
            m_CFStepPrevious.DefaultValue = 300000000;
            m_CFStepPrevious.Value = m_CFStepPrevious.DefaultValue;
            

            // Range 0 to 6, with the default at the lower bound of 0.
            m_acpAcPairsNumber = new IntParameter();
            m_acpAcPairsNumber.Key = FSPNameStrings.FSPAcpAcPairsNumber;
            m_acpAcPairsNumber.FormatString = "{0:A4}";
            m_acpAcPairsNumber.FormattedValue = "0";
            m_acpAcPairsNumber.MaxValue = 6;
            m_acpAcPairsNumber.MinValue = 0;
            m_acpAcPairsNumber.DefaultValue = 0;
            m_acpAcPairsNumber.Value = m_acpAcPairsNumber.DefaultValue;
            m_acpAcPairsNumber.SaveRecallType = SaverRecaller.BooleanEnumNumeric;

            m_acpMode = new EnumParameter<AcpModeEnum>(true, null);
            m_acpMode.Key = FSPNameStrings.FSPAcpMode;
            m_acpMode.CustomerVisible = true;
            m_acpMode.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpMode.DefaultValue = AcpModeEnum.Absolute;
            m_acpMode.Value = m_acpMode.DefaultValue;

            m_acpPreset = new EnumParameter<AcpPresetEnum>(true, null);
            m_acpPreset.Key =FSPNameStrings.FSPAcpPreset;
            m_acpPreset.CustomerVisible = true;
            m_acpPreset.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpPreset.DefaultValue = AcpPresetEnum.ACPower;
            m_acpPreset.Value = m_acpPreset.DefaultValue;

            // The delegate wraps DoAcpPresetRlevel, so triggering this action ends in
            // m_fspMeas.PowerAchannelPresetRlevUIAction. IsArray is false, so it is one action
            // rather than one per element.
            m_acpPresetRlevel = new ImmediateAction();
            m_acpPresetRlevel.IsArray = false;
            m_acpPresetRlevel.CallbackDelegate = new AcpPresetRlevelDelegate(DoAcpPresetRlevel);

            m_acpRefTxCHannelAuto = new EnumParameter<AcpRefTxCHannelAutoEnum>(true, null);
            m_acpRefTxCHannelAuto.Key = FSPNameStrings.FSPAcpRefTxCHannelAuto;
            m_acpRefTxCHannelAuto.CustomerVisible = true;
            m_acpRefTxCHannelAuto.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpRefTxCHannelAuto.DefaultValue = AcpRefTxCHannelAutoEnum.MAXimum;
            m_acpRefTxCHannelAuto.Value = m_acpRefTxCHannelAuto.DefaultValue;

            m_acpRefAuto = new EnumParameter<AcpRefAutoEnum>(true, null);
            m_acpRefAuto.Key = FSPNameStrings.FSPAcpRefAuto;
            m_acpRefAuto.CustomerVisible = true;
            m_acpRefAuto.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpRefAuto.DefaultValue = AcpRefAutoEnum.ONCE;
            m_acpRefAuto.Value = m_acpRefAuto.DefaultValue;
              
            // Accepts 1 to 4 with default 1, the same range as m_macpTxCHannelCount below, which
            // instead defaults to its maximum of 4.
            m_acpRefTxCHannelManual = new IntParameter();
            m_acpRefTxCHannelManual.Key = FSPNameStrings.FSPAcpRefTxCHannelManual;
            m_acpRefTxCHannelManual.FormatString = "{0:A4}";
            m_acpRefTxCHannelManual.FormattedValue = "0";
            m_acpRefTxCHannelManual.MaxValue = 4;
            m_acpRefTxCHannelManual.MinValue = 1;
            m_acpRefTxCHannelManual.DefaultValue = 1;
            m_acpRefTxCHannelManual.Value = m_acpRefTxCHannelManual.DefaultValue;
            m_acpRefTxCHannelManual.SaveRecallType = SaverRecaller.BooleanEnumNumeric;

            m_macpTxCHannelCount = new IntParameter();
            m_macpTxCHannelCount.Key = FSPNameStrings.FSPMacpTxCHannelCount;
            m_macpTxCHannelCount.FormatString = "{0:A4}";
            m_macpTxCHannelCount.FormattedValue = "0";
            m_macpTxCHannelCount.MaxValue = 4;
            m_macpTxCHannelCount.MinValue = 1;
            m_macpTxCHannelCount.DefaultValue = 4;
            m_macpTxCHannelCount.Value = m_macpTxCHannelCount.DefaultValue;
            m_macpTxCHannelCount.SaveRecallType = SaverRecaller.BooleanEnumNumeric;

            m_powerNCorrection = new BooleanParameter();
            m_powerNCorrection.Key = FSPNameStrings.FSPPowerNCorrection;
            m_powerNCorrection.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_powerNCorrection.DefaultValue = false;
            m_powerNCorrection.Value = m_powerNCorrection.DefaultValue;

            m_acpPowResPhz = new BooleanParameter();
            m_acpPowResPhz.Key = FSPNameStrings.FSPAcpPowResPhz;
            m_acpPowResPhz.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpPowResPhz.DefaultValue = false;
            m_acpPowResPhz.Value = m_acpPowResPhz.DefaultValue;

            m_powerHSpeed = new BooleanParameter();
            m_powerHSpeed.Key = FSPNameStrings.FSPPowerHSpeed;
            m_powerHSpeed.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_powerHSpeed.DefaultValue = false;
            m_powerHSpeed.Value = m_powerHSpeed.DefaultValue;

            // Channel and adjacent-channel bandwidths share the range 100 to 1000000000 and the
            // default 14000.
            m_acpChannelBandwidth = new FrequencyParameter();
            m_acpChannelBandwidth.Key = FSPNameStrings.FSPAcpChannelBandwidth;
            m_acpChannelBandwidth.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpChannelBandwidth.MaxValue = 1000000000; 
            m_acpChannelBandwidth.MinValue = 100;             
            m_acpChannelBandwidth.DefaultValue = 14000;
            m_acpChannelBandwidth.Value = m_acpChannelBandwidth.DefaultValue;

            m_acpAdjChannelBandwidth = new FrequencyParameter();
            m_acpAdjChannelBandwidth.Key = FSPNameStrings.FSPAcpAdjChannelBandwidth;
            m_acpAdjChannelBandwidth.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpAdjChannelBandwidth.MaxValue = 1000000000; 
            m_acpAdjChannelBandwidth.MinValue = 100;             
            m_acpAdjChannelBandwidth.DefaultValue = 14000;
            m_acpAdjChannelBandwidth.Value = m_acpAdjChannelBandwidth.DefaultValue;

            // The array gets Size 5 before its limits and default are set, and one DefaultValue of
            // 14000 is applied to the array as a whole rather than per element.
            m_acpAltChannelBandwidth = new FrequencyParameterArray();
            m_acpAltChannelBandwidth.Key = FSPNameStrings.FSPAcpAltChannelBandwidth;
            m_acpAltChannelBandwidth.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpAltChannelBandwidth.Size = 5;
            m_acpAltChannelBandwidth.MaximumValue = 1000000000; 
            m_acpAltChannelBandwidth.MinimumValue = 100;             
            m_acpAltChannelBandwidth.DefaultValue = 14000;

            // Spacing allows up to 2000000000, twice the bandwidth maximum, with default 20000.
            m_acpChannelSpacing = new FrequencyParameter();
            m_acpChannelSpacing.Key =FSPNameStrings.FSPAcpChannelSpacing; 
            m_acpChannelSpacing.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpChannelSpacing.MaxValue = 2000000000; 
            m_acpChannelSpacing.MinValue = 100;             
            m_acpChannelSpacing.DefaultValue = 20000; 
            m_acpChannelSpacing.Value = m_acpChannelSpacing.DefaultValue;

            m_acpAdjChannelSpacing = new FrequencyParameter();
            m_acpAdjChannelSpacing.Key = FSPNameStrings.FSPAcpAdjChannelSpacing;
            m_acpAdjChannelSpacing.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpAdjChannelSpacing.MaxValue = 2000000000; 
            m_acpAdjChannelSpacing.MinValue = 100;             
            m_acpAdjChannelSpacing.DefaultValue = 20000; 
            m_acpAdjChannelSpacing.Value = m_acpAdjChannelSpacing.DefaultValue;

            // Only elements 0 and 1 get explicit defaults here, 40000 and 60000, which continue
            // the 20000 adjacent spacing in steps of 20000. Size is assigned first so that those
            // indices exist. Elements 2 to 4 get no default in this code.
            m_acpAltChannelSpacing = new FrequencyParameterArray();
            m_acpAltChannelSpacing.Key = FSPNameStrings.FSPAcpAltChannelSpacing;
            m_acpAltChannelSpacing.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_acpAltChannelSpacing.Size = 5;
            m_acpAltChannelSpacing.MaximumValue = 2000000000; 
            m_acpAltChannelSpacing.MinimumValue = 100;
            m_acpAltChannelSpacing[0].DefaultValue = 40000; 
            m_acpAltChannelSpacing[1].DefaultValue = 60000; 

            // One count shared by the detector, average-state and trace-mode arrays, so all three
            // stay the same length. Changing it resizes all three together.
            int traceCount = 6;

            m_detector = new EnumParameterArray();
            // EasyCreateEnumParameterArray builds the array typed to DetectorEnum with AutoPeak,
            // and this result is what the field keeps.
            m_detector = EnumParameterArray<DetectorEnum>.EasyCreateEnumParameterArray(DetectorEnum.AutoPeak, true);
            m_detector.Key = FSPNameStrings.FSPDetector;
            m_detector.CustomerVisible = true;
            m_detector.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_detector.Size = traceCount;
            m_detector.DefaultValue = DetectorEnum.AutoPeak;
            
            // One on/off average flag per trace, all false by default.
            m_averageStateArray = new BooleanParameterArray();
            m_averageStateArray.Key = FSPNameStrings.AverageStateArray;
            m_averageStateArray.CustomerVisible = true;
            m_averageStateArray.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_averageStateArray.Size = traceCount;           
            m_averageStateArray.DefaultValue = false;

            // The default is the AverageType member with numeric value 0. It is saved as Numeric,
            // like the other parameters named Previous.
            m_averageTypePrevious = new EnumParameter<AverageType>(true, null);
            m_averageTypePrevious.Key = FSPNameStrings.FSPAverageTypePrevious;
            m_averageTypePrevious.SaveRecallType = SaverRecaller.Numeric;
            m_averageTypePrevious.DefaultValue = (AverageType)0;
            m_averageTypePrevious.Value = m_averageTypePrevious.DefaultValue;

            m_traceMode = new EnumParameterArray();
            // Built the same way as the detector array, but typed to TraceModeEnum, with every
            // trace starting in Clearwrite.
            m_traceMode = EnumParameterArray<TraceModeEnum>.EasyCreateEnumParameterArray(TraceModeEnum.Clearwrite, true);
            m_traceMode.Key = FSPNameStrings.FSPTraceMode;
            m_traceMode.CustomerVisible = true;
            m_traceMode.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_traceMode.Size = traceCount;
            m_traceMode.DefaultValue = TraceModeEnum.Clearwrite;
            
            m_freqMode = new EnumParameter<FreqModeEnum>(true, null);
            m_freqMode.Key = FSPNameStrings.FSPFreqMode;
            m_freqMode.CustomerVisible = true;
            m_freqMode.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_freqMode.DefaultValue = FreqModeEnum.Sweep;
            m_freqMode.Value = m_freqMode.DefaultValue;

            // Starts at 0 and is saved as Numeric.
            m_spanPrevious = new FrequencyParameter();
            m_spanPrevious.Key = FSPNameStrings.FSPSpanPrevious;
            m_spanPrevious.SaveRecallType = SaverRecaller.Numeric;
            m_spanPrevious.DefaultValue = 0;
            m_spanPrevious.Value = m_spanPrevious.DefaultValue;
            
            // Value is assigned before MinValue and MaxValue here. The default of .02 lies inside
            // the later range of .0001 to 1, so the order does not move it.
            m_rbwSpanRatio = new DoubleParameter();
            m_rbwSpanRatio.Key = FSPNameStrings.FSPRbwSpanRatio;
            m_rbwSpanRatio.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_rbwSpanRatio.DefaultValue = .02;
            m_rbwSpanRatio.Value = m_rbwSpanRatio.DefaultValue;
            m_rbwSpanRatio.MaxValue = 1;
            m_rbwSpanRatio.MinValue = .0001;
            
            m_rbwType = new EnumParameter<RSRbwType>(true, null);
            m_rbwType.Key = FSPNameStrings.FSPRbwType;
            m_rbwType.CustomerVisible = true;
            m_rbwType.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_rbwType.DefaultValue = RSRbwType.NORMal;
            m_rbwType.Value = m_rbwType.DefaultValue;

            m_freqCenterStepLink = new EnumParameter<FreqCenterStepLinkEnum>(true, null);
            m_freqCenterStepLink.Key = FSPNameStrings.FreqCenterStepLink;
            m_freqCenterStepLink.CustomerVisible = true;
            m_freqCenterStepLink.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_freqCenterStepLink.DefaultValue = FreqCenterStepLinkEnum.SPAN;
            m_freqCenterStepLink.Value = m_freqCenterStepLink.DefaultValue;

            // Range 1 to 100 with default 10. It is created alongside m_freqCenterStepLink, whose
            // default is SPAN.
            m_freqCenterStepLinkFactor = new DoubleParameter();
            m_freqCenterStepLinkFactor.Key = FSPNameStrings.FreqCenterStepLinkFactor;
            m_freqCenterStepLinkFactor.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_freqCenterStepLinkFactor.DefaultValue = 10;
            m_freqCenterStepLinkFactor.Value = m_freqCenterStepLinkFactor.DefaultValue;
            m_freqCenterStepLinkFactor.MaxValue = 100;
            m_freqCenterStepLinkFactor.MinValue = 1;

            // Range 0 to 10000 with default 0, and the same "{0:A4}" format string as the other
            // integer parameters.
            m_averageCount = new IntParameter();
            m_averageCount.Key = FSPNameStrings.FSPAverageCount;
            m_averageCount.FormatString = "{0:A4}";
            m_averageCount.FormattedValue = "0";
            m_averageCount.MaxValue = 10000;
            m_averageCount.MinValue = 0;
            m_averageCount.DefaultValue = 0;
            m_averageCount.Value = m_averageCount.DefaultValue;
            m_averageCount.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            
            // Uses the TDFType enum nested in FSPMeasurement, defaulting to its member M.
            m_traceType4TDF = new EnumParameter<FSPMeasurement.TDFType>(true, null);
            m_traceType4TDF.Key = FSPNameStrings.TraceType4TDF;
            m_traceType4TDF.CustomerVisible = true;
            m_traceType4TDF.SaveRecallType = SaverRecaller.BooleanEnumNumeric;
            m_traceType4TDF.DefaultValue = FSPMeasurement.TDFType.M;
            m_traceType4TDF.Value = m_traceType4TDF.DefaultValue;
                        
            // This and the following FFT-related parameters use literal key strings instead of
            // FSPNameStrings constants, and are saved as Int16.
            m_invalidCharacterDetection = new EnumParameter<OnOff>(true, null);
            m_invalidCharacterDetection.Key = "InvalidCharacterDetection";
            m_invalidCharacterDetection.SaveRecallType = SaverRecaller.Int16;
            m_invalidCharacterDetection.DefaultValue = OnOff.On;
            m_invalidCharacterDetection.Value = m_invalidCharacterDetection.DefaultValue;
            
            m_dataOutOfRangeDetection = new EnumParameter<OnOff>(true, null);
            m_dataOutOfRangeDetection.Key = "DataOutOfRangeDetection";
            m_dataOutOfRangeDetection.SaveRecallType = SaverRecaller.Int16;
            m_dataOutOfRangeDetection.DefaultValue = OnOff.On;
            m_dataOutOfRangeDetection.Value = m_dataOutOfRangeDetection.DefaultValue;
                        
            m_bandTypeFftAuto = new EnumParameter<OnOff>(true, null);
            m_bandTypeFftAuto.Key = "BandTypeFftAuto";
            m_bandTypeFftAuto.DefaultValue = OnOff.Off;
            m_bandTypeFftAuto.Value = m_bandTypeFftAuto.DefaultValue;
            m_bandTypeFftAuto.SaveRecallType = SaverRecaller.Int16;

            // Default 28810 is set before the limits are known. The limits are then taken from the
            // platform list, and this default is not checked against them.
            m_fftLimitWidth = new FrequencyParameter();
            m_fftLimitWidth.Key = "FftLimitWidth";
            m_fftLimitWidth.DefaultValue = 28810;
            m_fftLimitWidth.Value = m_fftLimitWidth.DefaultValue;
            // The cast throws if the entry is not a List<double>. An empty list makes fftWidths[0]
            // throw ArgumentOutOfRangeException and Last() throw InvalidOperationException.
            List<double> fftWidths = (List<double>)m_platform["FftWidths"];
            // The first element becomes the minimum and the last the maximum, so the list is
            // expected in ascending order. For example, a list of 100, 1000 and 10000 gives the
            // range 100 to 10000.
            m_fftLimitWidth.MinValue = fftWidths[0];
            m_fftLimitWidth.MaxValue = fftWidths.Last();
            // The allowed widths become an explicit sequence built from a copy of the list.
            ExplicitSequenceNH seq = new ExplicitSequenceNH(fftWidths.ToArray());
            ExplicitSequenceProviderNH stepper = new ExplicitSequenceProviderNH(seq);
            // The same provider object serves as both entry quantizer and step provider, so typed
            // entries and step changes both draw on the one platform list.
            m_fftLimitWidth.EntryQuantizer = stepper;
            m_fftLimitWidth.StepProvider = stepper;
            m_fftLimitWidth.AllowReentrantCalls = true;
            m_fftLimitWidth.SaveRecallType = SaverRecaller.Int16;

            // Paired with m_fftLimitWidth and m_fftLimitWidthAuto, defaulting to the enum member
            // N_10p08M.
            m_fftLimitWidthSel = new EnumParameter<MAXFFTWidth>(true, null);
            m_fftLimitWidthSel.Key = "FftLimitWidthSel";
            m_fftLimitWidthSel.DefaultValue = MAXFFTWidth.N_10p08M;
            m_fftLimitWidthSel.Value = m_fftLimitWidthSel.DefaultValue;
            m_fftLimitWidthSel.SaveRecallType = SaverRecaller.Int16;

            // Starts true.
            m_fftLimitWidthAuto = new BooleanParameter();
            m_fftLimitWidthAuto.Key = "FftLimitWidthAuto";
            m_fftLimitWidthAuto.DefaultValue = true;
            m_fftLimitWidthAuto.Value = m_fftLimitWidthAuto.DefaultValue;
            m_fftLimitWidthAuto.SaveRecallType = SaverRecaller.Int16;
        }


        #endregion Initialization

        #region Call back
        /// <summary>
        /// A parameterless void signature, matching DoAcpPresetRlevel so it can be set as the
        /// action's CallbackDelegate.
        /// </summary>
        private delegate void AcpPresetRlevelDelegate();

        /// <summary>
        /// Runs when m_acpPresetRlevel is triggered and holds no logic of its own, only forwarding
        /// to the measurement supplied to the constructor.
        /// </summary>
        private void DoAcpPresetRlevel()
        {
            m_fspMeas.PowerAchannelPresetRlevUIAction();
        }

        #endregion Call back

        #region Public properties
        /// <summary>
        /// Each getter returns the instance created in Initialization, not a copy. Callers
        /// therefore share and change the same parameter object that this factory configured.
        /// </summary>
        public IEnumParameterArray FspDetectorArray
        {
            get { return m_detector; }
        }

        /// <summary>
        /// Exposes the action whose callback is DoAcpPresetRlevel.
        /// </summary>
        public ImmediateAction AcpPresetRlevel
        {
            get { return m_acpPresetRlevel; }
        }

        /// <summary>
        /// Six flags, one per trace, sized by traceCount in Initialization.
        /// </summary>
        public IBooleanParameterArray AverageStateArray
        {
            get { return m_averageStateArray; }
        }

        /// <summary>
        /// The same length as FspDetectorArray and AverageStateArray, since all three take their
        /// Size from traceCount.
        /// </summary>
        public IEnumParameterArray TraceMode
        {
            get { return m_traceMode; }
        }

        public IEnumParameter FreqMode
        {
            get { return m_freqMode; }
        }

        /// <summary>
        /// Only the main channel bandwidth is exposed here. The adjacent and alternate bandwidths
        /// stay private to this factory.
        /// </summary>
        public IFrequencyParameter ACPChannelBandWidth
        {
            get { return m_acpChannelBandwidth; }
        }

        public IBooleanParameter ACPPowResultsPhz
        {
            get { return m_acpPowResPhz; }
        }

        public IEnumParameter ACPMode
        {
            get { return m_acpMode; }
        }

        /// <summary>
        /// Typed to RSRbwType, defaulting to NORMal.
        /// </summary>
        public IEnumParameter RbwType
        {
            get { return m_rbwType; }
        }
               
        #endregion Public properties
    }
}
