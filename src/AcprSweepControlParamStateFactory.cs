/*
 * Sets up the sweep-control parameters for the ACPR measurement in one pass, run from the
 * constructor. It takes the existing Sweep Time, Sweep Time Auto and Sweep Points parameters from
 * the shared data dictionary, gives Sweep Time its own knob, step-key and entry-quantizer
 * providers, and sets their defaults. It then creates new parameters for the auto sweep-time
 * rules, gate delay compensation, compensated gate timing and the frame sync holdoff, and
 * registers SCPI commands for four of them. The three sweep-time providers hold the same
 * dictionary and look up Sweep Points on each call, so they follow later changes to the point
 * count.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// Sets the sweep time state of the ACPR measurement
    /// </summary>
    public class AcprSweepControlParamStateFactory : StateFactoryBase
    {
        //================================================================================================
        //Public Instance Methods

        #region Public Instance Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public AcprSweepControlParamStateFactory(IDataDictionary data,  FSPMeasurement acpMeasurement)
            : base("AcprSweepControlParamStateFactory")
        {
            // All setup happens here, so the dictionary must already hold Sweep Time, Sweep Time
            // Auto and Sweep Points as time, boolean and integer parameters; each as-cast result
            // is used right away, and a null would throw on the next member access.
            this.ConfigureComponent(data, acpMeasurement);
        }

        #endregion //Public Instance Methods
        //================================================================================================
        //Non-Public Instance Methods

        #region Non-Public Instance Methods

        /// <summary>
        /// Configures the state factory
        /// </summary>
        private void ConfigureComponent(IDataDictionary data, FSPMeasurement acpMeasurement)
        {
            // We get references to parameters that already exist in the data dictionary.  The concept of
            // States in the GPSA is handled by the IStateFactory.  A measurement module uses concrete
            // StateFactory's and for ACP each measurement will implement a unique derived class from
            // StateFactoryBase.  In these classes, we create additional parameters that the module needs
            // and register their SCPI commands with the SetScpiCommand method.
            //-------------------------------------------------------------------------------------------------------
            
            m_sweepTime = data["Sweep Time"] as ITimeParameter;
            // The knob provider steps by the power of ten one digit below the value's leading
            // digit (0.02 s steps by 0.001 s), the step-key provider follows a six-per-decade
            // sequence, and both round their result with SweepTimeRule.CalcQuantizedSweepTime.
            m_sweepTime.RpgProvider = new AcpSweepTimeRpgProvider(data);
            m_sweepTime.StepProvider = new AcpSweepTimeStepProvider(data);
            // Auto is switched off here and switched on again further down, so after construction
            // both its default and its value are true.
            m_sweepTimeAutoState = data["Sweep Time Auto"] as IBooleanParameter;
            m_sweepTimeAutoState.DefaultValue = false;
			m_sweepTimeAutoState.Value = false;
            // User-facing rules selector with Accy as both default and value; WrapAround is set,
            // and it can be reached through its SCPI command.
            m_autoSweepTimeRules = new EnumParameter<AutoSweepTimeRulesSelection>(true, null);
            m_autoSweepTimeRules.CustomerVisible = true;
            m_autoSweepTimeRules.DefaultValue = AutoSweepTimeRulesSelection.Accy;
            m_autoSweepTimeRules.DisabledErrorMessage = "";
            m_autoSweepTimeRules.FormatProvider = null;
            m_autoSweepTimeRules.Key = "AcpAutoSweepTimeRules";
            m_autoSweepTimeRules.SaveRecallType = 22;
            m_autoSweepTimeRules.Value = AutoSweepTimeRulesSelection.Accy;
            m_autoSweepTimeRules.WrapAround = true;
            this.SetScpiCommand(m_autoSweepTimeRules, "[:SENSe]:ACPower:SWEep:TIME:AUTO:RULes");
            // Hidden companion to the rules selector: same default, not customer visible, no SCPI
            // command, and SaveRecallType 0 instead of 22.
            m_autoSweepTimeRulesSaved = new EnumParameter<AutoSweepTimeRulesSelection>(true, null);
            m_autoSweepTimeRulesSaved.CustomerVisible = false;
            m_autoSweepTimeRulesSaved.DefaultValue = AutoSweepTimeRulesSelection.Accy;
            m_autoSweepTimeRulesSaved.DisabledErrorMessage = "";
            m_autoSweepTimeRulesSaved.FormatProvider = null;
            m_autoSweepTimeRulesSaved.Key = "AcpAutoSweepTimeRulesSaved";
            m_autoSweepTimeRulesSaved.SaveRecallType = 0;
            m_autoSweepTimeRulesSaved.Value = m_autoSweepTimeRulesSaved.DefaultValue;
            m_autoSweepTimeRulesSaved.WrapAround = true;

            m_sweepPoints = data["Sweep Points"] as IIntParameter;
            // With 1001 points the quantization step is 1000 / 15e6 s, about 66.7 microseconds,
            // and 0.02 / step = 300, so the 0.02 s default is already a whole step count and
            // quantizing keeps it. A MinValue of 1 still gives a nonzero step because GetSTQM
            // floors pts - 1 at 1.
            m_sweepPoints.DefaultValue = 1001;
            m_sweepPoints.MinValue = 1;
			m_sweepPoints.Value = 1001;
			m_sweepTime.DefaultValue = .02;
			m_sweepTime.Value = .02;
			m_sweepTimeAutoState.DefaultValue = true;
			m_sweepTimeAutoState.Value = true;

            // The entry quantizer returns a typed value unchanged while the parent application is
            // recalling state or when Sweep Points is not an integer parameter; otherwise it
            // rounds up to the next whole quantization step unless the value already lies within a
            // tiny margin above one.
            m_sweepTime.EntryQuantizer = new AcpSweepTimeEntryQuantizer(data, acpMeasurement);

            m_gateDelayCompensation = new EnumParameter<GateDelayCompensation>(true, null);
            m_gateDelayCompensation.DefaultValue = GateDelayCompensation.On;
            m_gateDelayCompensation.Key = "GateDelayCompensation";
            m_gateDelayCompensation.SaveRecallType = 22;
            m_gateDelayCompensation.Value = GateDelayCompensation.On;
            this.SetScpiCommand(m_gateDelayCompensation, "[:SENSe]:SWEep<>:EGATe:DELay:COMPensation:TYPE");
            // The compensated gate delay and length get only a key and SaveRecallType 0 here; no
            // limits, defaults or SCPI commands are set for them in this class.
            m_compensatedGateDelay = new TimeParameter();
            m_compensatedGateDelay.Key = "CompensatedGateDelay";
            m_compensatedGateDelay.SaveRecallType = 0;
            m_compensatedGateLength = new TimeParameter();
            m_compensatedGateLength.Key = "CompensatedGateLength";
            m_compensatedGateLength.SaveRecallType = 0;

			m_periodicTimerSyncHoldoff = new TimeParameter();
			m_periodicTimerSyncHoldoff.DisplayName = "Sync Holdoff";
            m_periodicTimerSyncHoldoff.Key = "GateFrameSyncHoldoff";
            m_periodicTimerSyncHoldoff.DefaultValue = 0.0;
			// Holdoff is limited to 0 through 0.5 s with 0 as its default; its step-key and knob
			// providers are built with different arguments, 1e-3 and 0.1e-3.
			m_periodicTimerSyncHoldoff.MaxValue = 0.5;
            m_periodicTimerSyncHoldoff.MinValue = 0.0;
			m_periodicTimerSyncHoldoff.FormatString = "{0:A4}s";
			m_periodicTimerSyncHoldoff.StepProvider = new LinearSequenceProvider(1e-3);
			m_periodicTimerSyncHoldoff.RpgProvider = new LinearSequenceProvider(0.1e-3);
            this.SetScpiCommand(m_periodicTimerSyncHoldoff, "TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff");

			// On/off state for the holdoff, default false, with its own :STATe SCPI command;
			// nothing in this class links it to the holdoff time.
			m_periodicTimerSyncHoldoffState = new BooleanParameter();
            m_periodicTimerSyncHoldoffState.Key = "GateFrameSyncHoldoffState";
            m_periodicTimerSyncHoldoffState.DefaultValue = false;
            m_periodicTimerSyncHoldoffState.Value = false;
			this.SetScpiCommand(m_periodicTimerSyncHoldoffState, "TRIGger[:SEQuence]:FRAMe:SYNC:HOLDoff:STATe");
        }
        #endregion //Non-Public Instance Methods

        //================================================================================================
        //Non-Public Instance Data Members

        #region Non-Public Instance Data Members

        private ITimeParameter m_sweepTime;
        private IBooleanParameter m_sweepTimeAutoState;
        private IEnumParameter m_autoSweepTimeRules;
        private IEnumParameter m_autoSweepTimeRulesSaved;
        private IIntParameter m_sweepPoints;
        private IEnumParameter m_gateDelayCompensation;
        private ITimeParameter m_compensatedGateDelay;
        private ITimeParameter m_compensatedGateLength;
        private ITimeParameter m_periodicTimerSyncHoldoff;
        private IBooleanParameter m_periodicTimerSyncHoldoffState;

        #endregion //Non-Public Instance Data Members    
    }
}
