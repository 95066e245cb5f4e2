/*
 * Builds and holds the parameter objects for an IQ acquisition measurement: input settings such as
 * acquisition time and points, info bandwidth, IF gain, dither, sample rates and
 * pre-trigger/sample counts, the RF envelope display axes, two float traces, and power-statistics
 * results. The constructor stores the measurement and then runs Initialization, which creates
 * every parameter with its key, limits, default, step providers and save/recall type. Some
 * parameters read others while being built, so the order of creation inside Initialization
 * matters. The nested ScalePdivRpgProvider supplies proportional knob steps for both
 * scale-per-division parameters, and read-only properties expose a subset of the parameters to
 * callers.
 */
using Agilent.SA.Measurements;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Dsp;
using Keysight.Ccl.Api.UI;
using Agilent.SA.Application.ResourceCatalog;

using Agilent.SA.MAC.PhysicsEnums;




namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// All state lives in protected fields, so derived classes can reach every parameter, including
    /// those without a public property here.
    /// </summary>
    public class FSPIQStateFactory : StateFactoryBase
    {
        /// <summary>
        /// The measurement given to the constructor, held as its concrete FSPMeasurement type.
        /// </summary>
        FSPMeasurement m_fspMeas;

        ///////////////////////////////////////////////////
        //        SETTINGS
        ///////////////////////////////////////////////////
        protected static int m_refLevelRpgRate = 24;  // to scale how wide is amplitude step (10 ticks -> 100 dB)
        /// <summary>
        /// Both rates are static, so every instance shares them; they feed RpgTicksPerRevolution of
        /// the X and Y reference levels and scales, and changing one changes the knob feel of all
        /// of them at once.
        /// </summary>
        protected static int m_scalePdivRpgRate = 24; // to scale how wide is Scale per div step (10 ticks -> 10 dB)
#region Parameters - lots ...

        /// <summary>
        /// IF Gain Setting to control whether the instrument has IF gain on or not
        /// </summary>
        protected IBooleanParameter m_ifGainState;
        /// <summary>
        /// Trace Settings
        /// </summary>
        protected IBooleanParameter m_saveRawData;
        /// <summary>
        /// Requested acquisition settings; the Actual pair below holds values of the same kind in
        /// separate parameters, each with its own key.
        /// </summary>
        protected IIntParameter m_acqPoints; 
        protected ITimeParameter m_acqTime;
        /// <summary>
        /// The actual acquisition points start at 15000 and the actual time at 1 ms, the same as
        /// the requested values at start-up.
        /// </summary>
        protected IIntParameter m_actualAcqPoints;
        protected ITimeParameter m_actualAcqTime;
        

        /// <summary>
        /// IF Gain Auto Setting to control whether the instrument has IF gain Auto or not
        /// </summary>        
        protected IBooleanParameter m_IFGainAuto;
        /// <summary>
        /// InfoBW Setting to control
        /// </summary>
        protected IFrequencyParameter m_infoBw;
        /// <summary>
        /// Actual InfoBW Setting
        /// </summary>
        protected IFrequencyParameter m_actualInfoBw;

        // Sample interval and sample rate
        protected ITimeParameter m_SampleInterval;
        protected IFrequencyParameter m_SampleRate;
        // FSP built in SampleRate
        protected IFrequencyParameter m_FspSampleRate;


        // RF Env Display parameters
        protected ITimeParameter m_StartTime;
        /// <summary>
        /// Start, stop and delta time bound the portion of the acquisition shown on the RF envelope
        /// display.
        /// </summary>
        protected ITimeParameter m_StopTime;
        protected ITimeParameter m_DeltaTime;
        // ADC DIther parameter
        protected IBooleanParameter m_AdcDither;
        /// <summary>
        /// Dither and its Auto flag are separate booleans, and both start off.
        /// </summary>
        protected IBooleanParameter m_AdcDitherAuto;
        /// <summary>
        /// Shared impedance instance, attached to the Y reference level so amplitude values are
        /// interpreted against it (50 Ω by default).
        /// </summary>
        protected IImpedanceParameter m_CommonImpedance;

        // RF Env Display parameters
        protected ITimeParameter m_XRefLevel_RfEnv;   // AKA X Offset
        /// <summary>
        /// The X axis of the RF envelope display is in seconds and the Y axis in dBm and dB; each
        /// axis has a reference level, a scale per division and a reference position.
        /// </summary>
        protected ITimeParameter m_XScalePerDiv_RfEnv;
        protected IEnumParameter m_XRefPosition_RfEnv;

        protected IAmplitudeParameter m_YRefLevel_RfEnv; // AKA Y Offset
        protected IRelativeAmplitudeParameter m_YScalePerDiv_RfEnv;
        protected IEnumParameter m_YRefPosition_RfEnv;

        // Trace objects
        protected SAListParameter<float> m_RfEnvelopeTrace;
        /// <summary>
        /// Traces use SaveRecallTypes.None, so their contents are not stored with instrument state;
        /// both start as empty lists.
        /// </summary>
        protected SAListParameter<float> m_RawIQDataTrace;

        /// <summary>
        /// May be an instance shared under the "IQCommon_IFFilterType" key rather than one owned by
        /// this factory; see Initialization.
        /// </summary>
        protected IEnumParameter m_IFFilterType;
        //
        // Power Statistics
        //
        protected IAmplitudeParameter m_MaxPwr;  // whole measure
        protected IAmplitudeParameter m_MinPwr; // whole measure
        protected IAmplitudeParameter m_MeanPwr; // whole measure
        protected IRelativeAmplitudeParameter m_PeakToMean; // whole measure
        protected IAmplitudeParameter m_MeanCurrentPwr;   //_this_ measure
        /// <summary>
        /// Unlike the other power results, this one has no finite range and starts at -999.999.
        /// </summary>
        protected IAmplitudeParameter m_MaxCurrentIQPwr;   //_this_ measure

        protected StringParameter m_blank;

        /// <summary>
        /// Pre-trigger samples are limited to 0..65536 and the sample count to 0..524288.
        /// </summary>
        protected IIntParameter m_iqSetPretrgSamples;
        protected IIntParameter m_iqSetSamplesCount;

        /// <summary>
        /// Starts false and is saved with instrument state.
        /// </summary>
        protected IBooleanParameter m_fspMathState;

#endregion
        #region - RPG Step clasess

        /// <summary>
        /// Step provider whose step grows with the current value, so each knob tick changes the
        /// scale by a tenth of what it shows now.
        /// </summary>
        public class ScalePdivRpgProvider : INumericStepProvider, INumericStepProvider<double>
        {
            /// <summary>
            /// The dictionary argument is accepted but not kept; GetNextValue needs only the
            /// current value and tick count.
            /// </summary>
            public ScalePdivRpgProvider(IDataDictionary state)
            {
            }

            #region INumericStepProvider<double> Members

            /// <summary>
            /// Works for both directions of the knob: negative numTicks lower the value, positive
            /// ones raise it.
            /// </summary>
            public double GetNextValue(double curVal, int numTicks)
            {
                // One tick moves the value by a tenth of itself, e.g. 10 dB gives a 1 dB step and
                // 200 µs gives a 20 µs step.
                double leastSignificantDigitValue = curVal / 10.0;
                double toSub = numTicks * leastSignificantDigitValue;
                // Ticks are applied linearly to the step taken from the starting value, not
                // compounded: from 10 dB, +2 ticks gives 12 dB, -3 gives 7 dB, and -10 would reach
                // 0.
                return curVal + toSub;
            }

            #endregion
        }

        #endregion

        #region - constructor, Initialization();


        /// <summary>
        /// Fact State Class constructor
        /// </summary>
        /// <param name="theMeas"></param>
        /// <param name="data"></param>
        public FSPIQStateFactory(IMeasurement theMeas, IDataDictionary data)
            : base("FSPIQStateFactory")
        {
            // The explicit cast throws InvalidCastException if theMeas is another IMeasurement
            // type.
            m_fspMeas = (FSPMeasurement)theMeas;
            // Runs after the base constructor, so DataDictionary from the base class is available
            // to Initialization.
            Initialization();
        }
        /// <summary>
        /// Creates every parameter. Several statements depend on earlier ones: stop time copies the
        /// acquisition time limits, the Y reference level uses the common impedance, and the
        /// Auto/default assignments after some initializers rely on DefaultValue being set first.
        /// </summary>
        private void Initialization()
        {
            // FormattedValue "Off" matches the false starting value.
            m_ifGainState = new BooleanParameter
            {
                CustomerVisible = true,
                DisabledErrorMessage = "",
                DisplayName = "",
                FormatProvider = null,
                FormattedValue = "Off",
                Key = "IFGain",
                Value = false,
                WrapAround = true,
                DefaultValue = false,
                SaveRecallType = SaveRecallTypes.InstrumentState 
            };

            // Value is copied from DefaultValue after the initializer, so both start false.
            m_saveRawData = new BooleanParameter
            {
                Key = FSPNameStrings.SaveRawData,
                DefaultValue = false
            };
            m_saveRawData.Value = m_saveRawData.DefaultValue;
            m_saveRawData.SaveRecallType = SaveRecallTypes.InstrumentState;

            m_IFGainAuto = new BooleanParameter
            {
                Key = "IFGainAuto",
                DefaultValue = true
            };
            m_IFGainAuto.Value = m_IFGainAuto.DefaultValue;
            m_IFGainAuto.SaveRecallType = SaveRecallTypes.InstrumentState;

             // Info bandwidth is limited to 10 kHz..1 GHz and starts at 3 MHz; step keys use a 10
             // kHz step and the knob a 1 kHz step.
             m_infoBw = new FrequencyParameter
             {
                 CustomerVisible = true,
                 DisabledErrorMessage = "",
                 Key = "Info BW",
                 DisplayName = "Info BW",
                 DefaultValue = 3e6,
                 DynamicMax = null,
                 DynamicMin = null,
                 FormatString = "{0:A5}Hz",
                 FormattedValue = "0.0000 Hz",
                 NanAllowed = false,
                 MinValue = 10.0e3,
                 MaxValue = 1e9,
                 StepProvider = new ConstantStepProvider(10.0e3),
                 RpgProvider = new ConstantStepProvider(1.0e3),
                 RpgTicksPerRevolution = 24,
                 AllowReentrantCalls = true,
                 SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Same limits, default and steps as the requested info bandwidth, under its own key.
            m_actualInfoBw = new FrequencyParameter
            {
                CustomerVisible = true,
                DisabledErrorMessage = "",
                Key = FSPNameStrings.ActualInfoBw,
                DisplayName = FSPNameStrings.ActualInfoBw,
                DefaultValue = 3e6,
                DynamicMax = null,
                DynamicMin = null,
                FormatString = "{0:A5}Hz",
                FormattedValue = "0.0000 Hz",
                NanAllowed = false,
                MinValue = 10.0e3,
                MaxValue = 1e9,
                StepProvider = new ConstantStepProvider(10.0e3),
                RpgProvider = new ConstantStepProvider(1.0e3),
                RpgTicksPerRevolution = 24,
                AllowReentrantCalls = true,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Looks up a parameter already registered under this key and reuses it; the null check
            // covers the case where none exists yet.
            m_IFFilterType = DataDictionary.SafeGetIfExists<IEnumParameter>("IQCommon_IFFilterType");
            if (m_IFFilterType == null)
            {
                // New instance: members, key, default, value and save/recall type are all set
                // here.
                m_IFFilterType = new EnumParameter<RBWType>();

                m_IFFilterType.Key = FSPNameStrings.IFFilterShape;
                // The third argument uses the SCPI mixed-case style, where the capital letters
                // form the short mnemonic.
                m_IFFilterType.Members.Add(new EnumMemberInfo(RBWType.Gaussian, SoftpanelResources.Gaussian, "GAUSsian", 0, true, true));
                m_IFFilterType.Members.Add(new EnumMemberInfo(RBWType.Flattop, SoftpanelResources.Flattop, "FLATtop", 1, true, true));
                m_IFFilterType.DefaultValue = RBWType.Gaussian;
                m_IFFilterType.Value = m_IFFilterType.DefaultValue;
                m_IFFilterType.SaveRecallType = SaveRecallTypes.InstrumentState;
            }
            else
            {
                // Reused instance: its members and save/recall type are left as they are, but its
                // key is replaced and its value is reset to Gaussian, so any earlier value is
                // overwritten.
                m_IFFilterType.Key = FSPNameStrings.IFFilterShape;
                m_IFFilterType.DefaultValue = RBWType.Gaussian;
                m_IFFilterType.Value = m_IFFilterType.DefaultValue;
            }
            m_AdcDither = new BooleanParameter
            {
                Key = FSPNameStrings.AdcDitherState,
                DefaultValue = false,
                Value = false,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_AdcDitherAuto = new BooleanParameter
            {
                Key = FSPNameStrings.AdcDitherAuto,
                DefaultValue = false,
                Value = false,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // DefaultValue is 0 while the starting Value is 15000.
            m_acqPoints = new IntParameter
            {
                Key = FSPNameStrings.AcquisitionPoints,
                DefaultValue = 0,
                Value = 15000,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            // Acquisition time is limited to 50 µs..10 ms with a 1 ms default; step keys move 1 ms
            // and the knob 1 µs.
            m_acqTime = new TimeParameter()
            {
                Accuracy = AccuracyFactory.Relative(6),
                Key = FSPNameStrings.AcquisitionTime,
                DisplayName = FSPNameStrings.AcquisitionTime,
                FormatString = "{0:A6}s",
                DefaultValue = 1.0e-3,
                MinValue = 50.0e-6,
                MaxValue = 10.0e-3,
                StepProvider = new LinearSequenceProvider(1.0e-3),
                RpgProvider = new LinearSequenceProvider(1.0e-6),
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            // Value is set from DefaultValue after the initializer, giving 1 ms.
            m_acqTime.Value = m_acqTime.DefaultValue;

            m_actualAcqPoints = new IntParameter
            {
                Key = FSPNameStrings.ActualAcquisitionPoints,
                DefaultValue = 15000,
                Value = 15000,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_actualAcqTime = new TimeParameter()
            {
                Accuracy = AccuracyFactory.Relative(6),
                Key = FSPNameStrings.ActualAcquisitionTime,
                DisplayName = FSPNameStrings.ActualAcquisitionTime,
                FormatString = "{0:A6}s",
                DefaultValue = 1.0e-3,
                MinValue = 50.0e-6,
                MaxValue = 10.0e-3,
                StepProvider = new LinearSequenceProvider(1.0e-3),
                RpgProvider = new LinearSequenceProvider(1.0e-6),
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_actualAcqTime.Value = m_actualAcqTime.DefaultValue;


            // Starts at 0 with a range of 0 to 1e10 s.
            m_SampleInterval = new TimeParameter
            {
                Key = FSPNameStrings.SampleInterval,
                FormatString = "{0:A5}s",
                DisplayName = "@",
                FormattedValue = "0.0 s",
                MaxValue = 10000000000.0,
                MinValue = 0,
                DefaultValue = 0,
                Value = 0,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // The sample rate the IQ engine runs at (set from its sample interval) starts at 15 MHz and has a lower limit of 0.
            m_SampleRate = new FrequencyParameter
            {
                Key = FSPNameStrings.SampleRate,
                MinValue = 0.0e6,
                DefaultValue = 15e6,
                Value = 15e6,
                SaveRecallType = SaveRecallTypes.InstrumentState,
            };

            // The requested sample rate (TRACe:IQ:SRATe, TRACe:IQ:SAMPles:RATE) is kept separate from m_SampleRate and starts at 32 MHz.
            m_FspSampleRate = new FrequencyParameter
            {
                Key = FSPNameStrings.FspSampleRate,
                MinValue = 0.0e6,
                DefaultValue = 32.0e6,
                Value = 32.0e6,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Start time may go down to -1 s and up to 1000 s, and starts at 0.
            m_StartTime = new TimeParameter
            {
                Key = FSPNameStrings.StartTime,
                FormatString = "{0:A5}s",
                DisplayName = "Start Time",
                FormattedValue = "0.0 s",
                MaxValue = 1000,
                MinValue = -1,
                DefaultValue = 0,
                Value = 0,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Limits and value are read from m_acqTime at this point, so it must be created after
            // m_acqTime; at start-up this gives 50 µs..10 ms and 1 ms.
            m_StopTime = new TimeParameter
            {
                Key = FSPNameStrings.StopTime,
                FormatString = "{0:A5}s",
                DisplayName = "Stop Time",
                FormattedValue = "0.0 s",
                MaxValue = m_acqTime.MaxValue,
                MinValue = m_acqTime.MinValue,
                DefaultValue = m_acqTime.DefaultValue,
                Value = m_acqTime.Value,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Only a lower bound of 0 is set; no maximum is given.
            m_DeltaTime = new TimeParameter
            {
                Key = FSPNameStrings.DeltaTime,
                FormatString = "{0:A5}s",
                FormattedValue = "1.0000",
                MinValue = 0,
                DefaultValue = 0,
                Value = 0,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Both trace parameters start with an empty float array as their default.
            m_RfEnvelopeTrace = new SAListParameter<float>
            {
                Key = FSPNameStrings.RfEnvelopeTrace,
                CustomerVisible = true,
                DisabledErrorMessage = "",
                DisplayName = "",
                FormatProvider = null,
                SaveRecallType = SaveRecallTypes.None,
                DefaultValue = new SAListValue<float>(new float[] { })
            };

            m_RawIQDataTrace = new SAListParameter<float>
            {
                Key = FSPNameStrings.RawIQDataTrace,
                CustomerVisible = true,
                DisabledErrorMessage = "",
                DisplayName = "",
                FormatProvider = null,
                SaveRecallType = SaveRecallTypes.None,
                DefaultValue = new SAListValue<float>(new float[] { })
            };

            m_fspMathState = new BooleanParameter
            {
                Key = FSPNameStrings.FspMathState,
                SaveRecallType = SaveRecallTypes.InstrumentState,
                DefaultValue = false
            };
            m_fspMathState.Value = m_fspMathState.DefaultValue;

            m_blank = new StringParameter
            {
                Key = "WAV_Blank"
            };
            // Value and DefaultValue are assigned in one chained statement.
            m_blank.Value = m_blank.DefaultValue = string.Empty;
            m_blank.SaveRecallType = SaveRecallTypes.None;

            // Power results are limited to ±1e6 and start at 0, with FormattedValue text set
            // separately from that value.
            m_MaxPwr = new AmplitudeParameter // whole measure
            {
                Key = FSPNameStrings.MaxCurPwr,
                MinValue = -1000000.0,
                MaxValue = 1000000.0,
                DefaultValue = 0.0,
                Value = 0.0,
                FormatString = "{0:A4}dBm",
                FormattedValue = "-10 dBm",
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_MinPwr = new AmplitudeParameter // whole measure
            {
                Key = FSPNameStrings.MinCurPwr,
                MinValue = -1000000.0,
                MaxValue = 1000000.0,
                DefaultValue = 0.0,
                Value = 0.0,
                FormatString = "{0:A4}dBm",
                FormattedValue = "-10 dBm",
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_MeanPwr = new AmplitudeParameter // whole measure
            {
                Key = FSPNameStrings.MeanPwr,
                MinValue = -1000000.0,
                MaxValue = 1000000.0,
                DefaultValue = 0.0,
                Value = 0.0,
                FormatString = "{0:A4}dBm",
                FormattedValue = "-10 dBm",
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Peak-to-mean is a relative amplitude in dB and cannot go below 0.
            m_PeakToMean = new RelativeAmplitudeParameter
            {
                Key = FSPNameStrings.PeakToMean,
                MinValue = 0.0,
                MaxValue = 1000000.0,
                DefaultValue = 0.0,
                Value = 0.0,
                FormatString = "{0:A4} dB",
                FormattedValue = "10 dB",
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            m_MeanCurrentPwr = new AmplitudeParameter // _this_measure
            {
                Key = FSPNameStrings.MeanCurrentPwr,
                MinValue = -1000000.0,
                MaxValue = 1000000.0,
                DefaultValue = 0.0,
                Value = 0.0,
                FormatString = "{0:A4}dBm",
                FormattedValue = "-10 dBm",
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // The range spans the whole double range, so any computed value is accepted.
            m_MaxCurrentIQPwr = new AmplitudeParameter // _this_measure
            {
                Key = FSPNameStrings.MaxCurrentIQPwr,
                MinValue = double.MinValue,
                MaxValue = double.MaxValue,
                DefaultValue = -999.999
            };
            // Value and save/recall type are set after the initializer, so Value picks up the
            // -999.999 default.
            m_MaxCurrentIQPwr.Value = m_MaxCurrentIQPwr.DefaultValue;
            m_MaxCurrentIQPwr.SaveRecallType = SaveRecallTypes.InstrumentState;

            // Pre-trigger samples start at 0.
            m_iqSetPretrgSamples = new IntParameter
            {
                Key = FSPNameStrings.IQSetPretriggerSamples,
                DefaultValue = 0,
                Value = 0,
                MinValue = 0,
                MaxValue = 65536,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            // Sample count starts at 1024.
            m_iqSetSamplesCount = new IntParameter
            {
                Key = FSPNameStrings.IQSetSampleCount,
                DefaultValue = 1024,
                Value = 1024,
                MinValue = 0,
                MaxValue = 524288,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };
            // Must be created before the Y reference level, which takes this instance as its
            // Impedance.
            m_CommonImpedance = new ImpedanceParameter
            {
                Key = FSPNameStrings.CommonImpedance,
                FormatString = "{0:A5}Ω",
                DefaultValue = 50.0,
                Value = 50.0
            };

            // RF Env display parameters
            m_XRefLevel_RfEnv = new TimeParameter
            {
                Key = FSPNameStrings.XRefLevel_RfEnv,
                FormatString = "{0:A4}s",
                FormattedValue = "-10.000 s",
                DisplayName = "X Ref",
                MaxValue = 10.0,
                MinValue = -1,
                StepProvider = new LinearSequenceProvider(.0002), // 200us
                RpgProvider = new LinearSequenceProvider(.0002), // 200us
                RpgTicksPerRevolution = m_refLevelRpgRate,
                DefaultValue = 0,
                Value = 0,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // all values picked from Spectrum SA.
            m_XScalePerDiv_RfEnv = new TimeParameter
            {
                Key = FSPNameStrings.XScalePerDiv_RfEnv,
                DisplayName = "X Scale/Div",
                FormatString = "{0:A4}s",
                FormattedValue = "1.0 s",
                MaxValue = 1,
                MinValue = .000000001,
                StepProvider = new ThreePPDStepProvider(),
                RpgProvider = new FSPIQStateFactory.ScalePdivRpgProvider(DataDictionary),
                RpgTicksPerRevolution = m_scalePdivRpgRate,
                DefaultValue = .0002, // 200us
                Value = .0002, // 200us
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Reference position for the X axis starts at Left; members are added in the order
            // Left, Center, Right with indices 0..2.
            m_XRefPosition_RfEnv = new EnumParameter<XRefPosition>
            {
                Key = FSPNameStrings.XRefPosition_RfEnv
            };
            m_XRefPosition_RfEnv.Members.Add(new EnumMemberInfo(XRefPosition.Left, "Left", "LEFT", 0, true, true));
            m_XRefPosition_RfEnv.Members.Add(new EnumMemberInfo(XRefPosition.Center, "Center", "CENTer", 1, true, true));
            m_XRefPosition_RfEnv.Members.Add(new EnumMemberInfo(XRefPosition.Right, "Right", "RIGHt", 2, true, true));
            m_XRefPosition_RfEnv.DefaultValue = XRefPosition.Left;
            m_XRefPosition_RfEnv.Value = XRefPosition.Left;
            m_XRefPosition_RfEnv.SaveRecallType = SaveRecallTypes.InstrumentState;

            // Y reference level is limited to ±250 dBm and starts at 10; it has no explicit step
            // providers, only the shared tick rate.
            m_YRefLevel_RfEnv = new AmplitudeParameter
            {
                Key = FSPNameStrings.YRefLevel_RfEnv,
                DisplayName = SoftpanelResources.RefValue,
                Impedance = m_CommonImpedance,
                FormatString = "{0:A4}dBm",
                FormattedValue = "-10.000 dBm",
                MaxValue = 250.0,
                MinValue = -250.0,
                RpgTicksPerRevolution = m_refLevelRpgRate,
                DefaultValue = 10,
                Value = 10,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // all values picked from Spectrum SA.
            m_YScalePerDiv_RfEnv = new RelativeAmplitudeParameter
            {
                Key = FSPNameStrings.YScalePerDiv_RfEnv,
                DisplayName = SoftpanelResources.ScalePerDiv,
                FormatString = "{0:A4}dB",
                MaxValue = 20.0,
                MinValue = 0.1,
                StepProvider = new ThreePPDStepProvider(),
                RpgProvider = new FSPIQStateFactory.ScalePdivRpgProvider(DataDictionary),
                RpgTicksPerRevolution = m_scalePdivRpgRate,
                DefaultValue = 10,
                Value = 10,
                SaveRecallType = SaveRecallTypes.InstrumentState
            };

            // Built with separate statements instead of an initializer; starts at Top, with
            // members Top, Center and Bottom at indices 0..2.
            m_YRefPosition_RfEnv = new EnumParameter<YRefPosition>();
            m_YRefPosition_RfEnv.Key = FSPNameStrings.YRefPosition_RfEnv;
            m_YRefPosition_RfEnv.Members.Add(new EnumMemberInfo(YRefPosition.Top, "Top", "TOP", 0, true, true));
            m_YRefPosition_RfEnv.Members.Add(new EnumMemberInfo(YRefPosition.Center, "Center", "CENTer", 1, true, true));
            m_YRefPosition_RfEnv.Members.Add(new EnumMemberInfo(YRefPosition.Bottom, "Bottom", "BOTTom", 2, true, true));
            m_YRefPosition_RfEnv.DefaultValue = YRefPosition.Top;
            m_YRefPosition_RfEnv.Value = YRefPosition.Top;
            m_YRefPosition_RfEnv.SaveRecallType = SaveRecallTypes.InstrumentState;
        }
        #endregion

        #region - Input parms

        /// <summary>
        /// Each property returns the same field instance on every call, so callers share and change
        /// the factory's own parameter objects.
        /// </summary>
        public IIntParameter AcquisitionPoint
        {
            get { return m_acqPoints; }
        }
        public ITimeParameter AcquisitionTime
        {
            get { return m_acqTime; }
        }
        public IIntParameter ActualAcquisitionPoint
        {
            get { return m_actualAcqPoints; }
        }
        public IFrequencyParameter SampleRate
        {
            get { return m_SampleRate; }
        }
        public ITimeParameter ActualAcquisitionTime
        {
            get { return m_actualAcqTime; }
        }

        public IBooleanParameter SaveRawData
        {
            get { return m_saveRawData; }
        }
        // Since the IF Gain parameters will probably never change via Soft Keyboard  etc, they do not need limits etc.
        public IBooleanParameter IFGainState
        {
            get { return m_ifGainState; }
        }
        public IBooleanParameter IFGainAuto
        {
            get { return m_IFGainAuto; }
        }

        /// <summary>
        /// Exposes the requested info bandwidth only; the actual value stays reachable through the
        /// protected field.
        /// </summary>
        public IFrequencyParameter InfoBW
        {
            get { return m_infoBw; }
        }
        //preTrigger samples
        public IIntParameter IQSetPreTriggerSamples
        {
            get { return m_iqSetPretrgSamples; }
        }
        //sample count
        public IIntParameter IQSetSamplesCount
        {
            get { return m_iqSetSamplesCount; }
        }
        #endregion

        #region - Output parms
        /// <summary>
        /// Result parameters; Initialization seeds them with defaults, and the getters expose the
        /// same instances.
        /// </summary>
        public IAmplitudeParameter MaxPower
        {
            get { return m_MaxPwr; }
        }
        public IAmplitudeParameter MinPower
        {
            get { return m_MinPwr; }
        }
        public IAmplitudeParameter MeanPower
        {
            get { return m_MeanPwr; }
        }
        public IRelativeAmplitudeParameter PeakToMean
        {
            get { return m_PeakToMean; }
        }
        public IAmplitudeParameter MeanCurrentPower
        {
            get { return m_MeanCurrentPwr; }
        }
        /// <summary>
        /// Reads -999.999 until a value is written to it.
        /// </summary>
        public IAmplitudeParameter MaxCurrentIQPower
        {
            get { return m_MaxCurrentIQPwr; }
        }

        #endregion
    }
}
