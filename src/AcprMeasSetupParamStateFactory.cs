/*
 * Builds the ACP measurement setup parameters in two passes and keeps them as private fields.
 * InitializeComponent creates carrier result, limit test, offset method, RRC alpha and noise
 * correction with designer-style keys, ranges and empty SCPI bindings. ConfigureComponent then
 * renames their keys and binds them to SCPI commands and aliases. It also creates the measurement
 * method, reset flag, measurement type and PSD unit parameters, and ends by overriding several
 * defaults. The constructor must run the two passes in this order, because ConfigureComponent
 * dereferences the fields that InitializeComponent creates.
 */
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;
using Agilent.SA.Types;

namespace Agilent.SA.Measurements.FSP
{
    /// <summary>
    /// ACPR Measurement setup state factory.
    /// </summary>
    public class AcprMeasSetupParamStateFactory : StateFactoryBase
    {
        /// <summary>
        /// The Carrier Result number, from 1 to N, for the selected carrier
        /// </summary>
        private IIntParameter m_carrierResult = null;

        /// <summary>
        /// The Measurement Method [IBW|RBW]
        /// </summary>
        private IEnumParameter m_measMethod = null;

        /// <summary>
        /// The Measurement Type [TPRef|PSDRef]
        /// </summary>
        private IEnumParameter m_measType = null;

        /// <summary>
        /// True to turn limit test on, False otherwise
        /// </summary>
        private IBooleanParameter m_limitTest = null;

        /// <summary>
        /// True to enable offset method in ACP measurement measurement
        /// </summary>
        private IBooleanParameter m_offsetMethod = null;

        /// <summary>
        /// Specifies RRC filter roll-off factor (alpha) for when digital RRC filter is enabled.
        /// </summary>
        private IDoubleParameter m_offsetFilterAlpha = null;

        /// <summary>
        /// Enables/disables noise power subtraction
        /// </summary>
        private IBooleanParameter m_noiseCorrection = null;

        /// <summary>
        /// The power spectral density (PSD) unit
        /// </summary>
        private IEnumParameter<PowerSpectralDensityUnit> m_psdUnit = null;

        /// <summary>
        /// A flag to be set for resetting Meas Method
        /// </summary>
        private IBooleanParameter m_resetMeasMethod = null;

        /// <summary>
        /// Creation of AcprStateFactory
        /// </summary>
        /// <param name="data"></param>
        public AcprMeasSetupParamStateFactory(IDataDictionary data)
            : base("AcprMeasSetupParamStateFactory")
        {
            // Creates state
            InitializeComponent();

            // Configures parameter object
            ConfigureComponent(data);
        }


        /// <summary>
        /// Creates the state.
        /// </summary>
        private void InitializeComponent()
        {
            m_carrierResult = new IntParameter();
            m_limitTest = new BooleanParameter();
            m_offsetMethod = new BooleanParameter();
            m_offsetFilterAlpha = new DoubleParameter();
            m_noiseCorrection = new BooleanParameter();

            //
            // m_carrierResult
            //
            m_carrierResult.CustomerVisible = true;
            m_carrierResult.DefaultValue = 1;
            m_carrierResult.DisabledErrorMessage = "";
            m_carrierResult.DisplayName = "Carrier Result";
            m_carrierResult.EntryQuantizer = null;
            m_carrierResult.FormatString = "{0:D}";
            m_carrierResult.FormattedValue = "1";
            m_carrierResult.Key = "m_carrierResult";
            m_carrierResult.MaxValue = 1;
            m_carrierResult.MinValue = 1 ;
            m_carrierResult.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            _scpiExtender.SetScpiCommand(m_carrierResult, null);
            _scpiExtender.SetScpiQuery(m_carrierResult, null); 
            m_carrierResult.Value = 1;
            //
            // m_limitTest
            //
            m_limitTest.CustomerVisible = true;
            m_limitTest.DefaultValue = true;
            m_limitTest.DisabledErrorMessage = "";
            m_limitTest.DisplayName = "";
            m_limitTest.FormatProvider = null;
            m_limitTest.FormattedValue = "On";
            m_limitTest.Key = "m_limitTest";
            m_limitTest.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            _scpiExtender.SetScpiCommand(m_limitTest, null);
            _scpiExtender.SetScpiQuery(m_limitTest, null); 
            m_limitTest.Value = true;
            m_limitTest.WrapAround = true;
            //
            // m_offsetMethod
            //
            m_offsetMethod.CustomerVisible = true;
            m_offsetMethod.DefaultValue = true;
            m_offsetMethod.DisabledErrorMessage = "";
            m_offsetMethod.Key = "m_offsetMethod";
            m_offsetMethod.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            _scpiExtender.SetScpiCommand(m_offsetMethod, null);
            _scpiExtender.SetScpiQuery(m_offsetMethod, null); 
            m_offsetMethod.Value = true;
            m_offsetMethod.WrapAround = true;
            //
            // m_offsetFilterAlpha
            //
            m_offsetFilterAlpha.CustomerVisible = true;
            m_offsetFilterAlpha.DefaultValue = 0.22;
            m_offsetFilterAlpha.DisabledErrorMessage = "";
            m_offsetFilterAlpha.DynamicMax = null;
            m_offsetFilterAlpha.DynamicMin = null;
            m_offsetFilterAlpha.EntryQuantizer = null;
            m_offsetFilterAlpha.Key = "m_offsetFilterAlpha";
            m_offsetFilterAlpha.MaxValue = 1.0;
            m_offsetFilterAlpha.MinValue = 0.01;
            m_offsetFilterAlpha.NanAllowed = false;
            m_offsetFilterAlpha.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            _scpiExtender.SetScpiCommand(m_offsetFilterAlpha, null);
            _scpiExtender.SetScpiQuery(m_offsetFilterAlpha, null); 
            m_offsetFilterAlpha.Value = 0.22;
            //
            // m_noiseCorrection
            //
            m_noiseCorrection.CustomerVisible = true;
            m_noiseCorrection.DisabledErrorMessage = "";
            m_noiseCorrection.DisplayName = "";
            m_noiseCorrection.FormatProvider = null;
            m_noiseCorrection.FormattedValue = "Off";
            m_noiseCorrection.Key = "m_noiseCorrection";
            m_noiseCorrection.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            _scpiExtender.SetScpiCommand(m_noiseCorrection, null);
            _scpiExtender.SetScpiQuery(m_noiseCorrection, null); 
            m_noiseCorrection.Value = false;
            m_noiseCorrection.WrapAround = true;
        }

        /// <summary>
        /// Configures the state.
        /// </summary>
        private void ConfigureComponent(IDataDictionary data)
        {
            //
            // m_carrierResult
            //
            m_carrierResult.Key = "AcpCarrierResult";
            // Knob and key steps both move by one carrier result. MinValue and MaxValue were both
            // set to 1 in InitializeComponent, so as configured here the only reachable value is
            // 1.
            m_carrierResult.RpgProvider = new Keysight.Ccl.Api.UI.LinearSequenceProvider(1);
            m_carrierResult.StepProvider = new Keysight.Ccl.Api.UI.LinearSequenceProvider(1);
            // Replaces the None save/recall type set in InitializeComponent, so the current
            // carrier result is now saved and recalled.
            m_carrierResult.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.CurrentValue;

            //
            // m_measMethod
            //
            m_measMethod = new EnumParameter<MAC.AclrEnum.MeasurementMethod>(false);
            m_measMethod.CustomerVisible = true;
            m_measMethod.DefaultValue = MAC.AclrEnum.MeasurementMethod.IBW;
            m_measMethod.DisabledErrorMessage = "";
            m_measMethod.FormatProvider = null;
            m_measMethod.Key = "AcpMeasurementMethod";
            // Four methods are offered, ordered 1 to 4. IbwRange is shown to the user as Filtered
            // IBW.
            m_measMethod.Members.Add(new EnumMemberInfo(MAC.AclrEnum.MeasurementMethod.IBW, "IBW", "IBW", 1, true, true));
            m_measMethod.Members.Add(new EnumMemberInfo(MAC.AclrEnum.MeasurementMethod.IbwRange, "Filtered IBW", "IBWRange", 2, true, true));
            m_measMethod.Members.Add(new EnumMemberInfo(MAC.AclrEnum.MeasurementMethod.RBW, "RBW", "RBW", 3, true, true));
            m_measMethod.Members.Add(new EnumMemberInfo(MAC.AclrEnum.MeasurementMethod.FAST, "FAST", "FAST", 4, true, true));
            m_measMethod.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            m_measMethod.Value = MAC.AclrEnum.MeasurementMethod.IBW;
            m_measMethod.WrapAround = true;
            // The primary ACPower command plus the ACPR and MCPower aliases let all three command
            // trees read and write this same parameter.
            SetScpiCommand(m_measMethod, "[:SENSe]:ACPower:METHod");
            SetScpiCommandAlias(m_measMethod, "[:SENSe]:ACPR:SWEep:TYPE");
            SetScpiCommandAlias(m_measMethod, "[:SENSe]:MCPower:METHod");

            //
            // m_resetMeasMethod
            //
            m_resetMeasMethod = new BooleanParameter();
            // No SCPI command is bound to this flag here; it defaults to true and is saved and
            // recalled.
            m_resetMeasMethod.CustomerVisible = true;
            m_resetMeasMethod.DefaultValue = true;
            m_resetMeasMethod.DisabledErrorMessage = "";
            m_resetMeasMethod.DisplayName = "";
            m_resetMeasMethod.FormatProvider = null;
            m_resetMeasMethod.FormattedValue = "On";
            m_resetMeasMethod.Key = "AcpResetMeasMethod";
            m_resetMeasMethod.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            m_resetMeasMethod.Value = true;
            m_resetMeasMethod.WrapAround = true;

            //
            // m_measType
            //
            m_measType = new EnumParameter<MeasurementType>(false);
            m_measType.CustomerVisible = true;
            m_measType.DefaultValue = MeasurementType.TPRef;
            m_measType.DisabledErrorMessage = "";
            m_measType.FormatProvider = null;
            m_measType.Key = "AcpMeasurementType";
            // Only two reference types exist, total power and PSD. The value starts at TPRef.
            m_measType.Members.Add(new EnumMemberInfo(MeasurementType.TPRef, "Total Pwr Ref", "TPRef", 1, true, true));
            m_measType.Members.Add(new EnumMemberInfo(MeasurementType.PSDRef, "PSD Ref", "PSDRef", 2, true, true));
            m_measType.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            m_measType.Value = MeasurementType.TPRef;
            m_measType.WrapAround = true;
            SetScpiCommand(m_measType, "[:SENSe]:ACPower:TYPE");

            //
            // m_limitTest
            //
            m_limitTest.Key = "AcpLimitTest";
            // The key is renamed from the designer name m_limitTest to AcpLimitTest before the
            // SCPI command and its two aliases are bound.
            m_limitTest.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            SetScpiCommand(m_limitTest, ":CALCulate:ACPower:LIMit:STATe");
            SetScpiCommandAlias(m_limitTest, "[:SENSe]:ACPower:LIMit[:STATe]");
            SetScpiCommandAlias(m_limitTest, "[:SENSe]:MCPower:LIMit[:STATe]");

            //
            // m_offsetMethod
            //
            m_offsetMethod.Key = "AcpOffsetMethod";
            // Same pattern as the limit test: the key is renamed, then the RRC filter state is
            // bound under the ACPower, ACPR and MCPower trees.
            m_offsetMethod.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            SetScpiCommand(m_offsetMethod, "[:SENSe]:ACPower:FILTer[:RRC][:STATe]");
            SetScpiCommandAlias(m_offsetMethod, "[:SENSe]:ACPR:FILTer[:RRC][:STATe]");
            SetScpiCommandAlias(m_offsetMethod, "[:SENSe]:MCPower:FILTer[:RRC][:STATe]");

            //
            // m_offsetFilterAlpha
            //
            m_offsetFilterAlpha.Accuracy = Keysight.Ccl.Api.UI.AccuracyFactory.Fixed(2);
            // The key and range bindings below work together with this fixed two-decimal accuracy.
            // The knob moves in 0.01 steps within the 0.01 to 1.0 range set earlier, for example
            // 0.22 to 0.23 per tick. Key steps are delegated to AcpFilterAlphaStepProvider, which
            // is given the parameter itself.
            m_offsetFilterAlpha.Key = "AcpOffsetFilterAlpha";
            m_offsetFilterAlpha.RpgProvider = new Keysight.Ccl.Api.UI.LinearSequenceProvider(0.01);
            m_offsetFilterAlpha.StepProvider = new AcpFilterAlphaStepProvider(m_offsetFilterAlpha);
            m_offsetFilterAlpha.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            SetScpiCommand(m_offsetFilterAlpha, "[:SENSe]:ACPower:FILTer[:RRC]:ALPHa");
            SetScpiCommandAlias(m_offsetFilterAlpha, "[:SENSe]:ACPR:FILTer[:RRC]:ALPHa");
            SetScpiCommandAlias(m_offsetFilterAlpha, "[:SENSe]:MCPower:FILTer[:RRC]:ALPHa");

            //
            // m_noiseCorrection
            //
            m_noiseCorrection.Key = "AcpNoiseCorrection";
            // Noise correction keeps the false value from InitializeComponent and gains only a key
            // and a single SCPI command, with no aliases.
            m_noiseCorrection.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            SetScpiCommand(m_noiseCorrection, "[:SENSe]:ACPower:CORRection:NOISe[:AUTO]");

            // The PSD unit exists only from this pass on. It defaults to dBm and is saved and
            // recalled under the key "PSD Unit".
            m_psdUnit = new EnumParameter<PowerSpectralDensityUnit>(true);
            m_psdUnit.Key = "PSD Unit";
            m_psdUnit.DefaultValue = PowerSpectralDensityUnit.dBm;
            m_psdUnit.Value = m_psdUnit.DefaultValue;
            m_psdUnit.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Always;
            SetScpiCommand(m_psdUnit, ":UNIT:ACPower:POWer:PSD");

            // ACP defaultMeas Method Value
            m_measMethod.DefaultValue = MAC.AclrEnum.MeasurementMethod.IBW;
            // Re-asserts IBW as both default and current value after all members and aliases are
            // in place.
            m_measMethod.Value = MAC.AclrEnum.MeasurementMethod.IBW;

            // Limit Test
            m_limitTest.DefaultValue = false;
            // Overrides the true default from InitializeComponent, so limit test starts off after
            // construction.
            m_limitTest.Value = false;

            // Offset Method
            m_offsetMethod.DefaultValue = false;
            // Likewise switches the offset RRC filter from its earlier true default to off.
            m_offsetMethod.Value = false;

            // RRC Alpha
            m_offsetFilterAlpha.DefaultValue = 0.22;
            // Copying DefaultValue into Value keeps both at 0.22, inside the 0.01 to 1.0 range.
            m_offsetFilterAlpha.Value = m_offsetFilterAlpha.DefaultValue;
        }

    }
}
