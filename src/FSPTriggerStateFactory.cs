/*
 * Creates and configures the FSP trigger parameters: source, video, IF and RF power levels,
 * sequence holdoff, a second holdoff with its on/off state, a periodic timer sync holdoff, period
 * and offset, and a second offset parameter under another key. The constructor stores the
 * measurement and the state dictionary, then builds each parameter with its key, limits, default
 * and, for most, save and recall flags. Three of them are exposed through read-only properties.
 * The offset's step and knob providers read the periodic timer period from the state dictionary on
 * every call, so its increments follow the current period.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using System;
using System.Runtime.CompilerServices;

namespace Agilent.SA.Measurements.FSP
{
    public class FSPTriggerStateFactory : StateFactoryBase
    {
        public FSPTriggerStateFactory(IMeasurement theMeas, IDataDictionary state) : base("FSPTriggerStateFactory")
        {
            // The direct cast throws InvalidCastException when theMeas is not an FSPMeasurement.
            m_fspMeas = (FSPMeasurement)theMeas;
            // m_state must be assigned before Initialization runs, because the offset's step and
            // knob providers are constructed with it; reversing the order would hand them null.
            m_state = state;
            Initialization();
        }

        /// <summary>
        /// Video level, sequence holdoff and RF power level are exposed here; the other parameters
        /// are kept in private fields.
        /// </summary>
        public IDoubleParameter TriggerSequenceLevelVideo
        {
            get
            {
                return m_trigSeqLevelVideo;
            }
        }

        public ITimeParameter TriggerSequenceHoldOff
        {
            get
            {
                return m_trigSeqHoldOff;
            }
        }

        public IAmplitudeParameter TrigSequencyLevelRfpower
        {
            get
            {
                return m_trigSeqLevelRfpower;
            }
        }

        /// <summary>
        /// Most parameters set Value equal to DefaultValue right after creation; m_trigHoldOff2 and
        /// m_trigHoldOffState2 set only DefaultValue.
        /// </summary>
        private void Initialization()
        {
            m_triggerSource = new EnumParameter<FSPTriggerSource>(true);
            m_triggerSource.Key = FSPNameStrings.FSPTriggerSource;
            m_triggerSource.CustomerVisible = true;
            m_triggerSource.SaveRecallType = ((SaveRecallType.StateParameter | SaveRecallType.MultipleMeasurement) | SaveRecallType.MultipleChannel);
            m_triggerSource.DefaultValue = FSPTriggerSource.IMMediate;
            m_triggerSource.Value = m_triggerSource.DefaultValue;
            m_trigSeqLevelVideo = new DoubleParameter();
            m_trigSeqLevelVideo.Key = FSPNameStrings.FSPTrigSeqLevelVideo;
            m_trigSeqLevelVideo.Accuracy = AccuracyFactory.Fixed(1);
            m_trigSeqLevelVideo.MaxValue = 100.0;
            m_trigSeqLevelVideo.MinValue = 0.0;
            m_trigSeqLevelVideo.DefaultValue = 50.0;
            m_trigSeqLevelVideo.Value = 50.0;
            m_trigSeqLevelVideo.SaveRecallType = ((SaveRecallType.StateParameter | SaveRecallType.MultipleMeasurement) | SaveRecallType.MultipleChannel);
            m_trigSeqHoldOff = new TimeParameter();
            m_trigSeqHoldOff.Key = FSPNameStrings.FSPTrigSeqHoldOff;
            m_trigSeqHoldOff.Accuracy = AccuracyFactory.Fixed(9);
            // Holdoff may be negative, from -0.15 s up to 0.5 s, with a default of 0.
            m_trigSeqHoldOff.MaxValue = 0.5;
            m_trigSeqHoldOff.MinValue = -0.15;
            m_trigSeqHoldOff.DefaultValue = 0.0;
            m_trigSeqHoldOff.Value = 0.0;
            m_trigSeqHoldOff.SaveRecallType = ((SaveRecallType.StateParameter | SaveRecallType.MultipleMeasurement) | SaveRecallType.MultipleChannel);
            m_trigSeqLevelIfpower = new AmplitudeParameter();
            m_trigSeqLevelIfpower.Key = FSPNameStrings.FSPTrigSeqLevelIFPower;
            // IF power level runs from -70 to 30 with a default of -20; the RF power level below
            // shares the -20 default but has a narrower range of -30 to -10.
            m_trigSeqLevelIfpower.MinValue = -70.0;
            m_trigSeqLevelIfpower.MaxValue = 30.0;
            m_trigSeqLevelIfpower.DefaultValue = -20.0;
            m_trigSeqLevelIfpower.Value = -20.0;
            m_trigSeqLevelIfpower.SaveRecallType = ((SaveRecallType.StateParameter | SaveRecallType.MultipleMeasurement) | SaveRecallType.MultipleChannel);
            m_trigSeqLevelRfpower = new AmplitudeParameter();
            m_trigSeqLevelRfpower.Key = FSPNameStrings.FSPTrigSeqLevelRFPower;
            m_trigSeqLevelRfpower.MaxValue = -10.0;
            m_trigSeqLevelRfpower.MinValue = -30.0;
            m_trigSeqLevelRfpower.DefaultValue = -20.0;
            m_trigSeqLevelRfpower.Value = m_trigSeqLevelRfpower.DefaultValue;
            m_trigSeqLevelRfpower.SaveRecallType = ((SaveRecallType.StateParameter | SaveRecallType.MultipleMeasurement) | SaveRecallType.MultipleChannel);
            // Default 0.1 s within 0 to 0.5 s; the step keys follow a logarithmic sequence, while
            // the knob uses a DigitStepProvider at 48 ticks per revolution.
            m_trigHoldOff2 = new TimeParameter
            {
                Key = FSPNameStrings.FSPTriggerHoldoff2,
                DisplayName = "Trig Holdoff",
                Accuracy = AccuracyFactory.Fixed(7),
                DefaultValue = 0.1,
                MinValue = 0.0,
                MaxValue = 0.5,
                FormatString = "{0:A4} s",
                RpgTicksPerRevolution = 48,
                StepProvider = new LegacyLogarithmicSequenceProvider(LegacyLogarithmicSequenceProvider<double>.Keysight6),
                RpgProvider = new DigitStepProvider(2)
            };
            m_trigHoldOffState2 = new BooleanParameter();
            m_trigHoldOffState2.Key = FSPNameStrings.FSPTriggerHoldoffState2;
            m_trigHoldOffState2.DefaultValue = false;
            m_periodicTimerSyncHoldoff2 = new TimeParameter
            {
                DisplayName = "Sync Holdoff",
                Key = FSPNameStrings.FSPPeriodicTimerSyncHoldoff2,
                DefaultValue = 0,
                MaxValue = 0.5,
                MinValue = 0,
                FormatString = "{0:A4}s",
                StepProvider = new LinearSequenceProvider(.001),
                RpgProvider = new LinearSequenceProvider(.0001)
            };

            m_periodicTimerSyncHoldoffState2 = new BooleanParameter();
            m_periodicTimerSyncHoldoffState2.Key = FSPNameStrings.FSPPeriodicTimerSyncHoldoffState2;
            m_periodicTimerSyncHoldoffState2.DefaultValue = false;
            m_periodicTimerSyncHoldoffState2.Value = false;
            // Period ranges from 100 ns to 559 ms with a 20 ms default; step keys move it by 1 µs
            // and the knob by 1 ns at 160 ticks per revolution. Its value sets the offset's step
            // sizes below.
            m_periodicTimerPeriod2 = new TimeParameter
            {
                Accuracy = AccuracyFactory.Fixed(13),
                AllowReentrantCalls = true,
                CustomerVisible = true,
                DefaultValue = 0.020,
                DisabledErrorMessage = "",
                DisplayName = "Period",
                DynamicMax = null,
                DynamicMin = null,
                FormatString = "{0:A13}s",
                MinValue = 100E-9,
                MaxValue = 559.0E-3,
                Key = FSPNameStrings.FSPPeriodicTimerPeriod2,
                NanAllowed = false,
                RpgProvider = new Keysight.Ccl.Api.UI.LinearSequenceProvider(1E-9),
                RpgTicksPerRevolution = 160,
                StepProvider = new Keysight.Ccl.Api.UI.LinearSequenceProvider(1E-6),
                Value = 0.020
            };

            // Offset spans -10 s to 10 s, and its step and knob sizes come from the nested
            // providers. With the default 20 ms period, one step key press moves it 1 ms and one
            // knob tick moves it 10 µs.
            m_periodicTimerOffsetMUI = new TimeParameter
            {
                Accuracy = AccuracyFactory.Fixed(7),
                AllowReentrantCalls = true,
                CustomerVisible = true,
                DefaultValue = 0,
                DisabledErrorMessage = "",
                DisplayName = "Offset",
                DynamicMax = null,
                DynamicMin = null,
                EntryQuantizer = null,
                FormatString = "{0:A7}s",
                MinValue = -10.0,
                MaxValue = 10.0,
                Key = FSPNameStrings.FSPPeriodicTimerOffsetMUI2,
                NanAllowed = false,
                RpgProvider = new FSPTriggerStateFactory.PTimerOffsetRpgProvider(m_state),
                RpgTicksPerRevolution = 160,
                StepProvider = new FSPTriggerStateFactory.PTimerOffsetStepProvider(m_state),
                Value = 0
            };

            // Same range and format as the offset above, but under a different key, with no step
            // or knob providers and with reentrant calls disallowed.
            m_PeriodicTimerOffsetMUISave = new TimeParameter
            {
                Accuracy = AccuracyFactory.Fixed(7),
                AllowReentrantCalls = false,
                CustomerVisible = true,
                DefaultValue = 0,
                DisabledErrorMessage = "",
                DisplayName = "Offset",
                DynamicMax = null,
                DynamicMin = null,
                EntryQuantizer = null,
                FormatString = "{0:A7}s",
                MinValue = -10.0,
                MaxValue = 10.0,
                Key = FSPNameStrings.FSPPeriodicTimerOffsetMUIsave2,
                NanAllowed = false,
                Value = 0
            };
        }

        /// <summary>
        /// Step key provider for the periodic timer offset: each press moves by one twentieth of
        /// the current period, never less than 100 ns.
        /// </summary>
        public class PTimerOffsetStepProvider : Keysight.Ccl.Api.UI.INumericStepProvider, Keysight.Ccl.Api.UI.INumericStepProvider<double>
            {
                public PTimerOffsetStepProvider(IDataDictionary state)
                {
                    m_state = state;
                }

                public double GetNextValue(double curVal, int stepCount)
                {
                    // The period is looked up by key on each call, so a changed period takes
                    // effect on the next press.
                    Keysight.SA.Data.ITimeParameter timePeriodInst = m_state.SafeGet<Keysight.SA.Data.ITimeParameter>(FSPNameStrings.FSPPeriodicTimerPeriod2);
                    // Example: a period of 0.020 s gives a 0.001 s step; a period of 1 µs gives 50
                    // ns, which is raised to the 100 ns floor.
                    double stepval = Math.Max((timePeriodInst.Value / 20d), 100e-09);

                    // Only the sign of stepCount matters: -3 moves down one step, while 3 or 0
                    // moves up one step.
                    if (stepCount < 0)
                    {
                        return curVal - stepval;
                    }
                    else
                    {
                        return curVal + stepval;
                    }
                }

                /// <summary>
                /// Dictionary the period is read from on each call.
                /// </summary>
                private IDataDictionary m_state;

            }

            /// <summary>
            /// Knob provider for the periodic timer offset: each tick moves by one two-thousandth
            /// of the current period, with the same 100 ns floor.
            /// </summary>
            public class PTimerOffsetRpgProvider : Keysight.Ccl.Api.UI.INumericStepProvider, Keysight.Ccl.Api.UI.INumericStepProvider<double>
            {
                public PTimerOffsetRpgProvider(IDataDictionary state)
                {
                    m_state = state;
                }

                public double GetNextValue(double curVal, int numTicks)
                {
                    Keysight.SA.Data.ITimeParameter timePeriodInst = m_state.SafeGet<Keysight.SA.Data.ITimeParameter>(FSPNameStrings.FSPPeriodicTimerPeriod2);
                    double stepval;
                    // Example: a period of 0.020 s gives 10 µs per tick; any period below 200 µs
                    // hits the 100 ns floor.
                    stepval = Math.Max(timePeriodInst.Value / 2000d, 100e-09);

                    // Unlike the step provider, the tick count scales the move, so 5 ticks at 10
                    // µs add 50 µs and negative counts subtract; no clamping to the offset limits
                    // happens here.
                    return (curVal + (numTicks * stepval));
                }

                private IDataDictionary m_state;
            }

        private FSPMeasurement m_fspMeas;

        /// <summary>
        /// State dictionary passed to the offset providers when they are constructed.
        /// </summary>
        private IDataDictionary m_state;

        private IEnumParameter m_triggerSource;

        private IDoubleParameter m_trigSeqLevelVideo;

        private ITimeParameter m_trigSeqHoldOff;

        private IAmplitudeParameter m_trigSeqLevelIfpower;

        private IAmplitudeParameter m_trigSeqLevelRfpower;

        private ITimeParameter m_trigHoldOff2;

        private IBooleanParameter m_trigHoldOffState2;

        private ITimeParameter m_periodicTimerSyncHoldoff2;

        private IBooleanParameter m_periodicTimerSyncHoldoffState2;

        private ITimeParameter m_periodicTimerPeriod2;

        private ITimeParameter m_periodicTimerOffsetMUI;

        private ITimeParameter m_PeriodicTimerOffsetMUISave;

    }
}
