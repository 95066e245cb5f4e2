/*
 * Creates the carrier parameters for the ACPower and MCPower SCPI commands and sets their
 * defaults. There are three kinds: two-entry arrays indexed 0 and 1, twelve-entry per-carrier
 * arrays kept separately for BS and MS, and list parameters that show the first N per-carrier
 * values as one list. The constructor runs InitializeComponent to create the value-based objects,
 * then ConfigureComponent, which creates the rest and renames keys. ConfigureComponent also reads
 * frequency limits and the default center frequency from the platform database and overwrites
 * several per-carrier defaults. Last, the SetCarrier methods copy the first m_numberOfCarriers[i]
 * element values into list entry i (entry 0 from the BS arrays, entry 1 from the MS arrays), so
 * each list is a snapshot of the values at that moment.
 */
using System.Collections;
using System.ComponentModel;
using Agilent.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Application;

using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Agilent.SA.Application.ResourceCatalog;


namespace Agilent.SA.Measurements.FSP
{
	/// <summary>
	/// Passes its own name to StateFactoryBase; all state is held in the parameter fields below,
	/// which are built once during construction.
	/// </summary>
	public class AcprCarrierParamStateFactory : StateFactoryBase
	{
		// Constant declaration
		internal const int c_MaxNumberOfCarriers = 12;
		/// <summary>
		/// Carrier spacing defaults in Hz; in the shown code only the SAMS value (20 kHz) ends up
		/// on the elements and the WCDMA value (5 MHz) on the spacing arrays themselves.
		/// </summary>
		internal const double c_DefaultValueForCarrierSpacing_SAMS = 20e3;
		internal const double c_DefaultValueForCarrierSpacing_WCDMA = 5E6;
		internal const double c_DefaultValueForCarrierSpacing_WiMax = 10E6;
		internal const double c_DefaultValueForCarrierSpacing_TDSCDMA = 1.6E6;
		internal const double c_DefaultValueForCarrierSpacing_CDMA2K = 1.25E6; 
		internal const double c_DefaultValueForCarrierSpacing_FDDLTE = 5E6; 
		internal const double c_DefaultValueForCarrierSpacing_TDDLTE_UTRA_128 = 1.6E6; 
		internal const double c_DefaultValueForCarrierSpacing_TDDLTE_UTRA_384 = 5E6; 
		internal const double c_DefaultValueForCarrierSpacing_TDDLTE_UTRA_768 = 10E6;
		internal const double c_DefaultValueForCarrierSpacing_TDDLTE = 5E6;
        internal const double c_DefaultValueForCarrierSpacing_CDMA1XEVDO = 1.25E6; //SA-61483 - Default assumes Band Class 0
		/// <summary>
		/// Spacing range in Hz shared by the array and every element, 0 to 1 GHz.
		/// </summary>
		internal const double c_MaximumValueForCarrierSpacing = 1E9;
		internal const double c_MinimumValueForCarrierSpacing = 0;

		/// <summary>
		/// Measurement noise bandwidth defaults in Hz; after construction every BS and MS element
		/// holds the SAMS value of 14 kHz.
		/// </summary>
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_SAMS = 14e3;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_WCDMA = 3.84E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_WiMax = 10E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDSCDMA = 1.28E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_CDMA2K = 1.23E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_FDDLTE_DL = 4.515E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_FDDLTE_UL = 4.5E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDDLTE_DL = 4.515E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDDLTE_UL = 4.5E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDDLTE_URTA_128 = 1.28E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDDLTE_URTA_384 = 3.84E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_TDDLTE_URTA_768 = 7.68E6;
		internal const double c_DefaultValueForCarrierMeasurementNoiseBw_CDMA1XEVDO = 1.23E6;
		/// <summary>
		/// Noise bandwidth range in Hz, 10 Hz to 1 GHz, applied to both arrays and every element.
		/// </summary>
		internal const double c_MaximumValueForCarrierMeasurementNoiseBw = 1E9;
		internal const double c_MinimumValueForCarrierMeasurementNoiseBw = 10;

        //re-factored channel method
        private IBooleanParameter m_numOfCarriersChangedFlag;
        /// <summary>
        /// Two carrier counts: entry 0 sizes the BS-derived list entries and entry 1 the MS-derived
        /// ones in every SetCarrier method.
        /// </summary>
        private IIntParameterArray m_numberOfCarriers;

        //reference carrier
        private IIntParameterArray m_referenceCarrierArray;
        /// <summary>
        /// Reference-carrier settings are two-entry arrays, using the same 0 and 1 indexes as the
        /// carrier counts.
        /// </summary>
        private IBooleanParameterArray m_referenceCarrierModeArray;
        private IFrequencyParameterArray m_referenceCarrierFrequencyArray;
        private IBooleanParameterArray m_referenceCarrierFrequencyStateArray;

        /// <summary>
        /// Power reference pair: value and mode, each with two entries; the PSD reference below
        /// follows the same layout.
        /// </summary>
        private IAmplitudeParameterArray m_powerReferenceArray;
        private IBooleanParameterArray m_powerReferenceModeArray;
        private IDoubleParameterArray m_psdReferenceArray;

		/// <summary>
		/// Selected carrier index, not saved or recalled; its range is fixed at 1 to 1 by
		/// InitializeComponent.
		/// </summary>
		private IIntParameter m_selectedCarrier;
        /// <summary>
        /// Each setting below comes as a two-entry list parameter plus a BS and an MS per-carrier
        /// array of c_MaxNumberOfCarriers elements that the list is built from.
        /// </summary>
        private IListParameterArray m_carrierCouplingListArray;
		private IBooleanParameterArray m_carrierCouplingArrayBS;
		private IBooleanParameterArray m_carrierCouplingArrayMS;
        private IListParameterArray m_carrierPwrPresentListArray;
        private IEnumParameterArray m_carrierPwrPresentArrayBS;
        private IEnumParameterArray m_carrierPwrPresentArrayMS;
		private IFrequencyParameterArray m_carrierSpacingArrayBS;
		private IFrequencyParameterArray m_carrierSpacingArrayMS;
		private IFrequencyParameterArray m_carrierMeasurementNoiseBwArrayBS;
		private IFrequencyParameterArray m_carrierMeasurementNoiseBwArrayMS;
		private IListParameterArray m_carrierMethodListArray;
		private IEnumParameterArray m_carrierMethodArrayBS;
		private IEnumParameterArray m_carrierMethodArrayMS;
		/// <summary>
		/// Filter alpha uses SAListParameterArray&lt;double&gt; rather than ListParameterArray, so
		/// its entries are filled with SAListValue&lt;double&gt; in SetCarrierFilterAlpha.
		/// </summary>
		private SAListParameterArray<double> m_carrierFilterAlphaListArray;
		private IDoubleParameterArray m_carrierFilterAlphaArrayBS;
		private IDoubleParameterArray m_carrierFilterAlphaArrayMS;

        /// <summary>
        /// Builds the whole parameter set eagerly; the data dictionary must hold a PlatformDatabase
        /// Hashtable, which ConfigureComponent reads.
        /// </summary>
        public AcprCarrierParamStateFactory(IDataDictionary data)
            : base("AcprCarrierParamStateFactory")
		{
			// Must run before ConfigureComponent, which sets keys and limits on fields created
			// here and would hit NullReferenceException on them otherwise.
			InitializeComponent();
            ConfigureComponent(data);
		}

        /// <summary>
        /// Creates the value-based parameter objects and gives each its first default, range,
        /// save/recall type, key and SCPI hookup through _scpiExtender. The reference and power
        /// arrays get Size 2, and the BS and MS per-carrier arrays get Size c_MaxNumberOfCarriers.
        /// ConfigureComponent replaces many of these settings: keys are renamed to Acp-prefixed
        /// names, reference carrier mode elements default to true, and BS spacing ends at 20 kHz
        /// rather than 5 MHz. Treat this method as the first pass, not the final defaults.
        /// </summary>
        private void InitializeComponent()
        {
            //Value based factory objects
            m_numOfCarriersChangedFlag = new BooleanParameter();
            m_referenceCarrierModeArray = new BooleanParameterArray();
            m_referenceCarrierFrequencyArray = new FrequencyParameterArray();
            m_referenceCarrierFrequencyStateArray = new BooleanParameterArray();
            m_powerReferenceArray = new AmplitudeParameterArray();
            m_powerReferenceModeArray = new BooleanParameterArray();
            m_psdReferenceArray = new DoubleParameterArray();
            m_selectedCarrier = new IntParameter();
            m_carrierCouplingArrayBS = new BooleanParameterArray();
            m_carrierCouplingArrayMS = new BooleanParameterArray();
            m_carrierSpacingArrayBS = new FrequencyParameterArray();
            m_carrierSpacingArrayMS = new FrequencyParameterArray();
            m_carrierMeasurementNoiseBwArrayBS = new FrequencyParameterArray();
            m_carrierMeasurementNoiseBwArrayMS = new FrequencyParameterArray();
            m_carrierFilterAlphaArrayBS = new DoubleParameterArray();
            m_carrierFilterAlphaArrayMS = new DoubleParameterArray();
        
            //-----------------------------------------------------------
            m_numOfCarriersChangedFlag.Key = "NumberOfCarriersChangedFlag";
            m_numOfCarriersChangedFlag.DefaultValue = false;
            m_numOfCarriersChangedFlag.Value = false;

            _scpiExtender.SetArrayScpiCommand(m_referenceCarrierModeArray);
            _scpiExtender.SetArrayScpiQuery(m_referenceCarrierModeArray);
            m_referenceCarrierModeArray.CustomerVisible = true;
            m_referenceCarrierModeArray.DefaultValue = false;
            m_referenceCarrierModeArray.DisabledErrorMessage = "";
            m_referenceCarrierModeArray.Key = "m_referenceCarrierModeArray";
            m_referenceCarrierModeArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_referenceCarrierModeArray.Size = 2;

            _scpiExtender.SetArrayScpiCommand(m_referenceCarrierFrequencyArray);
            _scpiExtender.SetArrayScpiQuery(m_referenceCarrierFrequencyArray);
            m_referenceCarrierFrequencyArray.CustomerVisible = true;
            m_referenceCarrierFrequencyArray.DefaultValue = 1e9;
            m_referenceCarrierFrequencyArray.DisabledErrorMessage = "";
            m_referenceCarrierFrequencyArray.Key = "m_referenceCarrierFrequencyArray";
            m_referenceCarrierFrequencyArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_referenceCarrierFrequencyArray.Size = 2;

            _scpiExtender.SetArrayScpiCommand(m_referenceCarrierFrequencyStateArray);
            _scpiExtender.SetArrayScpiQuery(m_referenceCarrierFrequencyStateArray);
            m_referenceCarrierFrequencyStateArray.CustomerVisible = true;
            m_referenceCarrierFrequencyStateArray.DefaultValue = true;
            m_referenceCarrierFrequencyStateArray.DisabledErrorMessage = "";
            m_referenceCarrierFrequencyStateArray.Key = "m_referenceCarrierFrequencyStateArray";
            m_referenceCarrierFrequencyStateArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_referenceCarrierFrequencyStateArray.Size = 2;
           
            _scpiExtender.SetArrayScpiCommand(m_powerReferenceArray);
            _scpiExtender.SetArrayScpiQuery(m_powerReferenceArray);
            m_powerReferenceArray.CustomerVisible = true;
            m_powerReferenceArray.DefaultValue = 0;
            m_powerReferenceArray.DisabledErrorMessage = "";
            m_powerReferenceArray.Key = "m_powerReferenceArray";
            m_powerReferenceArray.MaximumValue = 200;
            m_powerReferenceArray.MinimumValue = -200;
            m_powerReferenceArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_powerReferenceArray.Size = 2;

            _scpiExtender.SetArrayScpiCommand(m_powerReferenceModeArray);
            _scpiExtender.SetArrayScpiQuery(m_powerReferenceModeArray);
            m_powerReferenceModeArray.CustomerVisible = true;
            m_powerReferenceModeArray.DefaultValue = true;
            m_powerReferenceModeArray.DisabledErrorMessage = "";
            m_powerReferenceModeArray.Key = "m_powerReferenceModeArray";
            m_powerReferenceModeArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_powerReferenceModeArray.Size = 2;

            _scpiExtender.SetArrayScpiCommand(m_psdReferenceArray);
            _scpiExtender.SetArrayScpiQuery(m_psdReferenceArray);
            m_psdReferenceArray.CustomerVisible = true;
            m_psdReferenceArray.DefaultValue = 0;
            m_psdReferenceArray.DisabledErrorMessage = "";
            m_psdReferenceArray.Key = "m_psdReferenceArray";
            m_psdReferenceArray.MaximumValue = 999;
            m_psdReferenceArray.MinimumValue = -999;
            m_psdReferenceArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_psdReferenceArray.Size = 2;
       
            m_selectedCarrier.CustomerVisible = true;
            m_selectedCarrier.DefaultValue = 1;
            m_selectedCarrier.DisabledErrorMessage = "";
            m_selectedCarrier.DisplayName = "Carrier";
            m_selectedCarrier.EntryQuantizer = null;
            m_selectedCarrier.FormatString = "{0:D}";
            m_selectedCarrier.FormattedValue = "1";
            m_selectedCarrier.Key = "m_selectedCarrier";
            m_selectedCarrier.MaxValue = 1;
            m_selectedCarrier.MinValue = 1;
            m_selectedCarrier.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            _scpiExtender.SetScpiCommand(m_selectedCarrier);
            _scpiExtender.SetScpiQuery(m_selectedCarrier);
            m_selectedCarrier.Value = 1;

            _scpiExtender.SetArrayScpiCommand(m_carrierCouplingArrayBS);
            _scpiExtender.SetArrayScpiQuery(m_carrierCouplingArrayBS);
            m_carrierCouplingArrayBS.CustomerVisible = true;
            m_carrierCouplingArrayBS.DefaultValue = true;
            m_carrierCouplingArrayBS.DisabledErrorMessage = "";
            m_carrierCouplingArrayBS.Key = "m_carrierCouplingArrayBS";    
            m_carrierCouplingArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierCouplingArrayBS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierCouplingArrayMS);
            _scpiExtender.SetArrayScpiQuery(m_carrierCouplingArrayMS);
            m_carrierCouplingArrayMS.CustomerVisible = true;
            m_carrierCouplingArrayMS.DefaultValue = true;
            m_carrierCouplingArrayMS.DisabledErrorMessage = "";
            m_carrierCouplingArrayMS.Key = "m_carrierCouplingArrayMS";
            m_carrierCouplingArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierCouplingArrayMS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierSpacingArrayBS);
            _scpiExtender.SetArrayScpiQuery(m_carrierSpacingArrayBS);
            m_carrierSpacingArrayBS.CustomerVisible = true;
            m_carrierSpacingArrayBS.DefaultValue = c_DefaultValueForCarrierSpacing_WCDMA;
            m_carrierSpacingArrayBS.DisabledErrorMessage = "";
            m_carrierSpacingArrayBS.Key = "m_carrierSpacingArrayBS";
            m_carrierSpacingArrayBS.MaximumValue = c_MaximumValueForCarrierSpacing;
            m_carrierSpacingArrayBS.MinimumValue = c_MinimumValueForCarrierSpacing;
            m_carrierSpacingArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierSpacingArrayBS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierSpacingArrayMS);
            _scpiExtender.SetArrayScpiQuery(m_carrierSpacingArrayMS);
            m_carrierSpacingArrayMS.CustomerVisible = true;
            m_carrierSpacingArrayMS.DefaultValue = c_DefaultValueForCarrierSpacing_WCDMA;
            m_carrierSpacingArrayMS.DisabledErrorMessage = "";
            m_carrierSpacingArrayMS.Key = "m_carrierSpacingArrayMS";
            m_carrierSpacingArrayMS.MaximumValue = c_MaximumValueForCarrierSpacing;
            m_carrierSpacingArrayMS.MinimumValue = c_MinimumValueForCarrierSpacing;
            m_carrierSpacingArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierSpacingArrayMS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierMeasurementNoiseBwArrayBS);
            _scpiExtender.SetArrayScpiQuery(m_carrierMeasurementNoiseBwArrayBS);
            m_carrierMeasurementNoiseBwArrayBS.CustomerVisible = true;
            m_carrierMeasurementNoiseBwArrayBS.DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_WCDMA;
            m_carrierMeasurementNoiseBwArrayBS.DisabledErrorMessage = "";
            m_carrierMeasurementNoiseBwArrayBS.Key = "m_carrierMeasurementNoiseBwArrayBS";
            m_carrierMeasurementNoiseBwArrayBS.MaximumValue = c_MaximumValueForCarrierMeasurementNoiseBw;
            m_carrierMeasurementNoiseBwArrayBS.MinimumValue = c_MinimumValueForCarrierMeasurementNoiseBw;
            m_carrierMeasurementNoiseBwArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierMeasurementNoiseBwArrayBS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierMeasurementNoiseBwArrayMS);
            _scpiExtender.SetArrayScpiQuery(m_carrierMeasurementNoiseBwArrayMS);
            m_carrierMeasurementNoiseBwArrayMS.CustomerVisible = true;
            m_carrierMeasurementNoiseBwArrayMS.DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_WCDMA;
            m_carrierMeasurementNoiseBwArrayMS.DisabledErrorMessage = "";
            m_carrierMeasurementNoiseBwArrayMS.Key = "m_carrierMeasurementNoiseBwArrayMS";
            m_carrierMeasurementNoiseBwArrayMS.MaximumValue = c_MaximumValueForCarrierMeasurementNoiseBw;
            m_carrierMeasurementNoiseBwArrayMS.MinimumValue = c_MinimumValueForCarrierMeasurementNoiseBw;
            m_carrierMeasurementNoiseBwArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierMeasurementNoiseBwArrayMS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierFilterAlphaArrayBS);
            _scpiExtender.SetArrayScpiQuery(m_carrierFilterAlphaArrayBS);
            m_carrierFilterAlphaArrayBS.CustomerVisible = true;
            m_carrierFilterAlphaArrayBS.DefaultValue = 0.22;
            m_carrierFilterAlphaArrayBS.DisabledErrorMessage = "";
            m_carrierFilterAlphaArrayBS.Key = "m_carrierFilterAlphaArrayBS";
            m_carrierFilterAlphaArrayBS.MaximumValue = 1;
            m_carrierFilterAlphaArrayBS.MinimumValue = 0.01;
            m_carrierFilterAlphaArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierFilterAlphaArrayBS.Size = c_MaxNumberOfCarriers;

            _scpiExtender.SetArrayScpiCommand(m_carrierFilterAlphaArrayMS);
            _scpiExtender.SetArrayScpiQuery(m_carrierFilterAlphaArrayMS);
            m_carrierFilterAlphaArrayMS.CustomerVisible = true;
            m_carrierFilterAlphaArrayMS.DefaultValue = 0.22;
            m_carrierFilterAlphaArrayMS.DisabledErrorMessage = "";
            m_carrierFilterAlphaArrayMS.Key = "m_carrierFilterAlphaArrayMS";
            m_carrierFilterAlphaArrayMS.MaximumValue = 1;
            m_carrierFilterAlphaArrayMS.MinimumValue = 0.01;
            m_carrierFilterAlphaArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierFilterAlphaArrayMS.Size = c_MaxNumberOfCarriers;
        }

        /// <summary>
        /// Second construction pass. It creates the carrier-count, reference-carrier, list and enum
        /// arrays, and assigns final keys and SCPI commands. It then configures each element in two
        /// loops (2 entries, then 12 carriers), applies platform and SAMS/IBW defaults, and finally
        /// builds the list values from the element values.
        /// </summary>
        private void ConfigureComponent(IDataDictionary data)
        {
            // Casting to Hashtable and unboxing the entries with (double) means a missing key (the
            // Hashtable returns null) throws NullReferenceException, and a value of another type
            // throws InvalidCastException. Construction therefore fails unless FreqMax, FreqMin
            // and CFDefault are present as doubles.
            Hashtable pps = (Hashtable)data["PlatformDatabase"];

            //-----------------------------------------------------------

            m_numberOfCarriers = new IntParameterArray();

            m_numberOfCarriers.CustomerVisible = true;
            // Array-level default of 4 carriers; each element gets the same default and value in
            // the first loop below.
            m_numberOfCarriers.DefaultValue = 4;
            m_numberOfCarriers.DisabledErrorMessage = "";
            m_numberOfCarriers.Key = "AcpNumberOfCarriers";
            // Keeps each count within 1..c_MaxNumberOfCarriers, which is also the length of the BS
            // and MS arrays the SetCarrier methods index.
            m_numberOfCarriers.MaximumValue = c_MaxNumberOfCarriers;
            m_numberOfCarriers.MinimumValue = 1;
            m_numberOfCarriers.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            // Two entries, matching the two-entry loop below and the two list entries each
            // SetCarrier method fills.
            m_numberOfCarriers.Size = 2;

            SetScpiCommand(m_numberOfCarriers, "[:SENSe]:ACPower:CARRier<2>:COUNt");
            // Each two-entry parameter is registered under an ACPower command plus an MCPower
            // alias that maps to the same object.
            SetScpiCommandAlias(m_numberOfCarriers, "[:SENSe]:MCPower:CARRier<2>:COUNt");
            
            m_referenceCarrierArray = new IntParameterArray();

            m_referenceCarrierArray.CustomerVisible = true;
            m_referenceCarrierArray.DefaultValue = 1;
            m_referenceCarrierArray.DisabledErrorMessage = "";
            m_referenceCarrierArray.Key = "AcpReferenceCarrierArray";
            // Each element is also bound by DynamicMax to the carrier count with the same index in
            // the loop below.
            m_referenceCarrierArray.MaximumValue = 1;
            m_referenceCarrierArray.MinimumValue = 1;
            m_referenceCarrierArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_referenceCarrierArray.Size = 2;

            SetScpiCommand(m_referenceCarrierArray, "[:SENSe]:ACPower:CARRier<2>:RCARrier");
            SetScpiCommandAlias(m_referenceCarrierArray, "[:SENSe]:MCPower:RCARrier<2>");

            // Replaces the key set in InitializeComponent; the value from InitializeComponent does
            // not survive construction.
            m_referenceCarrierModeArray.Key = "AcpReferenceCarrierModeArray";
            m_referenceCarrierModeArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            SetScpiCommand(m_referenceCarrierModeArray, "[:SENSe]:ACPower:CARRier<2>:RCARrier:AUTO");
            SetScpiCommandAlias(m_referenceCarrierModeArray, "[:SENSe]:MCPower:RCARrier<2>:AUTO");

            m_referenceCarrierFrequencyArray.Key = "AcpReferenceCarrierFrequencyArray";
            // The reference frequency stays 5 Hz inside the platform range; for example FreqMin 10
            // Hz and FreqMax 3.6 GHz give 15 Hz up to 3.6 GHz minus 5 Hz. The same limits are set
            // again on each element.
            m_referenceCarrierFrequencyArray.MaximumValue = (double)pps["FreqMax"] - 5;
            m_referenceCarrierFrequencyArray.MinimumValue = (double)pps["FreqMin"] + 5;
            m_referenceCarrierFrequencyArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            SetScpiCommand(m_referenceCarrierFrequencyArray, "[:SENSe]:ACPower:CARRier<2>:RCFRequency");
            SetScpiCommandAlias(m_referenceCarrierFrequencyArray, "[:SENSe]:MCPower:RCFRequency<2>");

            m_referenceCarrierFrequencyStateArray.Key = "AcpReferenceCarrierFrequencyStateArray";
            m_referenceCarrierFrequencyStateArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            SetScpiCommand(m_referenceCarrierFrequencyStateArray, "[:SENSe]:ACPower:CARRier<2>:RCFRequency:AUTO");
            SetScpiCommandAlias(m_referenceCarrierFrequencyStateArray, "[:SENSe]:MCPower:RCFRequency<2>:AUTO");

            m_powerReferenceArray.Key = "AcpPowerReferenceArray";
            m_powerReferenceArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            SetScpiCommand(m_powerReferenceArray, "[:SENSe]:ACPower:CARRier<2>[:POWer]");
            SetScpiCommandAlias(m_powerReferenceArray, "[:SENSe]:MCPower:CARRier<2>[:POWer]");

            m_powerReferenceModeArray.Key = "AcpPowerReferenceModeArray";
            m_powerReferenceModeArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            SetScpiCommand(m_powerReferenceModeArray, "[:SENSe]:ACPower:CARRier<2>:AUTO[:STATe]");
            SetScpiCommandAlias(m_powerReferenceModeArray, "[:SENSe]:MCPower:CARRier<2>:AUTO[:STATe]");

            m_psdReferenceArray.Key = "AcpPsdReferenceArray";
            m_psdReferenceArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            // The PSD reference is registered only under the ACPower command, with no MCPower
            // alias.
            SetScpiCommand(m_psdReferenceArray, "[:SENSe]:ACPower:CARRier<2>:CPSD");

            m_selectedCarrier.Key = "AcpSelectedCarrier";
            // Knob and step both move the selected carrier by 1.
            m_selectedCarrier.RpgProvider = new LinearSequenceProvider(1);
            m_selectedCarrier.StepProvider = new LinearSequenceProvider(1);
            m_selectedCarrier.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;

            //-----------------------------------------------------------

            m_carrierCouplingListArray = new ListParameterArray();

            m_carrierCouplingListArray.CustomerVisible = true;
            // Lists start with no default value; their content comes only from the SetCarrier
            // methods, which build it from the per-carrier arrays.
            m_carrierCouplingListArray.DefaultValue = null;
            m_carrierCouplingListArray.DisabledErrorMessage = "";
            m_carrierCouplingListArray.Key = "AcpCarrierCouplingListArray";
            // The list itself is not saved; the per-carrier values it is built from are saved with
            // Immediate type.
            m_carrierCouplingListArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            
			// Entry 0 is built from the BS array and entry 1 from the MS array, each sized by the
			// carrier count with the same index.
			m_carrierCouplingListArray.Size = 2;

            SetScpiCommand(m_carrierCouplingListArray, "[:SENSe]:ACPower:CARRier<2>:LIST:COUPle");

			m_carrierCouplingArrayBS.Key = "AcpCarrierCouplingArrayBS";
			m_carrierCouplingArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

			m_carrierCouplingArrayMS.Key = "AcpCarrierCouplingArrayMS";
			m_carrierCouplingArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            //-----------------------------------------------------------

            m_carrierPwrPresentListArray = new ListParameterArray();

            m_carrierPwrPresentListArray.CustomerVisible = true;
            m_carrierPwrPresentListArray.DefaultValue = null;
            m_carrierPwrPresentListArray.DisabledErrorMessage = "";
            m_carrierPwrPresentListArray.Key = "AcpCarrierPowerPresentListArray";
            m_carrierPwrPresentListArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            
            m_carrierPwrPresentListArray.Size = 2;


            // Unlike the coupling list, the power-present list also gets an MCPower alias.
            SetScpiCommand(m_carrierPwrPresentListArray, "[:SENSe]:ACPower:CARRier<2>:LIST:PPResent");
            SetScpiCommandAlias(m_carrierPwrPresentListArray, "[:SENSe]:MCPower:CARRier<2>:LIST:PPResent");

            // Created with Yes as its default; each element's key, default and value are set again
            // in the per-carrier loop.
            m_carrierPwrPresentArrayBS = EnumParameterArray<YesNoType>.EasyCreateEnumParameterArray(YesNoType.Yes, true);
            m_carrierPwrPresentArrayBS.Key = "AcpCarrierPowerPresentArrayBS";
            m_carrierPwrPresentArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierPwrPresentArrayBS.Size = c_MaxNumberOfCarriers;

            m_carrierPwrPresentArrayMS = EnumParameterArray<YesNoType>.EasyCreateEnumParameterArray(YesNoType.Yes, true);
            m_carrierPwrPresentArrayMS.Key = "AcpCarrierPowerPresentArrayMS"; 
            m_carrierPwrPresentArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierPwrPresentArrayMS.Size = c_MaxNumberOfCarriers;

            //-----------------------------------------------------------

            m_carrierSpacingArrayBS.Key = "AcpCarrierSpacingArray_BS";
			m_carrierSpacingArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            m_carrierSpacingArrayMS.Key = "AcpCarrierSpacingArray_MS";
			m_carrierSpacingArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            m_carrierMeasurementNoiseBwArrayBS.Key = "AcpCarrierMeasurementNoiseBandwidthArray_BS";
			m_carrierMeasurementNoiseBwArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            m_carrierMeasurementNoiseBwArrayMS.Key = "AcpCarrierMeasurementNoiseBandwidthArray_MS";
			m_carrierMeasurementNoiseBwArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            //-----------------------------------------------------------

            m_carrierMethodListArray = new ListParameterArray();

            m_carrierMethodListArray.CustomerVisible = true;
            m_carrierMethodListArray.DefaultValue = null;
            m_carrierMethodListArray.DisabledErrorMessage = "";
            m_carrierMethodListArray.Key = "AcpCarrierMethodListArray";
            m_carrierMethodListArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            
			m_carrierMethodListArray.Size = 2;

            SetScpiCommand(m_carrierMethodListArray, "[:SENSe]:ACPower:CARRier<2>:LIST:METHod");

            // Created with RRC as the default, but the last per-carrier loop in this method sets
            // every element's default and value to IBW, so RRC does not remain on any element
            // after construction.
            m_carrierMethodArrayBS = EnumParameterArray<CarrierMethod>.EasyCreateEnumParameterArray(CarrierMethod.RRC, true);
			m_carrierMethodArrayBS.Key = "AcpCarrierMethodArray_BS";
			m_carrierMethodArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
        	m_carrierMethodArrayBS.Size = c_MaxNumberOfCarriers;

            m_carrierMethodArrayMS = EnumParameterArray<CarrierMethod>.EasyCreateEnumParameterArray(CarrierMethod.RRC, true);
			m_carrierMethodArrayMS.Key = "AcpCarrierMethodArray_MS";
			m_carrierMethodArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;
            m_carrierMethodArrayMS.Size = c_MaxNumberOfCarriers;

            //-----------------------------------------------------------// filter

            m_carrierFilterAlphaListArray = new SAListParameterArray<double>();

            m_carrierFilterAlphaListArray.CustomerVisible = true;
            m_carrierFilterAlphaListArray.DefaultValue = null;
            m_carrierFilterAlphaListArray.DisabledErrorMessage = "";
            m_carrierFilterAlphaListArray.Key = "AcpCarrierFilterAlphaListArray";
            m_carrierFilterAlphaListArray.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.None;
            
            // Two entries, filled by SetCarrierFilterAlpha from the BS and MS alpha arrays.
            m_carrierFilterAlphaListArray.Size = 2;

            SetScpiCommand(m_carrierFilterAlphaListArray, "[:SENSe]:ACPower:CARRier<2>:LIST:FILTer:ALPHa");

            m_carrierFilterAlphaArrayBS.Key = "AcpCarrierFilterAlphaArray_BS";
            m_carrierFilterAlphaArrayBS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            m_carrierFilterAlphaArrayMS.Key = "AcpCarrierFilterAlphaArray_MS";
            m_carrierFilterAlphaArrayMS.SaveRecallType = Agilent.SA.InstInterfaces.SaveRecallType.Immediate;

            //-----------------------------------------------------------

            for (int cnt = 0; cnt < 2; ++cnt)
            {
                // First loop: configures the two entries of each two-entry array; index 0 and
                // index 1 are handled identically.
                m_numberOfCarriers[cnt].DefaultValue = 4;
                m_numberOfCarriers[cnt].DisabledErrorMessage = "";
                m_numberOfCarriers[cnt].DisplayName = "Carriers";
                m_numberOfCarriers[cnt].EntryQuantizer = null;
                m_numberOfCarriers[cnt].FormatString = "{0:D}";
                m_numberOfCarriers[cnt].FormattedValue = "1";
                // Element keys add the index as a suffix, e.g. "m_numberOfCarriers_0" and
                // "m_numberOfCarriers_1".
                m_numberOfCarriers[cnt].Key = string.Format("m_numberOfCarriers_{0}", cnt.ToString());
                // c_MaxNumberOfCarriers also sizes the per-carrier arrays, so the SetCarrier methods
                // never read past their ends.
                m_numberOfCarriers[cnt].MaxValue = c_MaxNumberOfCarriers;
                m_numberOfCarriers[cnt].MinValue = 1;
                m_numberOfCarriers[cnt].StepProvider = new LinearSequenceProvider(1);
                m_numberOfCarriers[cnt].RpgProvider = new LinearSequenceProvider(1);
                // Starting at 4 carriers means the SetCarrier calls at the end of this method
                // build 4-item lists for both entries.
                m_numberOfCarriers[cnt].Value = 4;
                
                m_referenceCarrierArray[cnt].DefaultValue = 1;
                m_referenceCarrierArray[cnt].DisabledErrorMessage = "";
                m_referenceCarrierArray[cnt].DisplayName = "Ref Carrier";
                // Ties the reference carrier's upper limit to the carrier count with the same
                // index, so with 4 carriers it can be 1 through 4.
                m_referenceCarrierArray[cnt].DynamicMax = m_numberOfCarriers[cnt];
                m_referenceCarrierArray[cnt].EntryQuantizer = null;
                m_referenceCarrierArray[cnt].FormatString = "{0:D}";
                m_referenceCarrierArray[cnt].FormattedValue = "1";
                m_referenceCarrierArray[cnt].Key = string.Format("m_referenceCarrierArray_{0}", cnt.ToString());
                m_referenceCarrierArray[cnt].MinValue = 1;
                m_referenceCarrierArray[cnt].RpgProvider = new LinearSequenceProvider(1);
                m_referenceCarrierArray[cnt].StepProvider = new LinearSequenceProvider(1);
                m_referenceCarrierArray[cnt].Value = 1;

                m_referenceCarrierModeArray[cnt].DefaultValue = true;
                m_referenceCarrierModeArray[cnt].DisabledErrorMessage = "";
                m_referenceCarrierModeArray[cnt].Key = string.Format("m_referenceCarrierModeArray_{0}", cnt.ToString());
                m_referenceCarrierModeArray[cnt].Value = true;

				// The accuracy argument reuses c_MaxNumberOfCarriers, so changing the carrier
				// limit also changes this setting.
				m_referenceCarrierFrequencyArray[cnt].Accuracy = AccuracyFactory.Complex(c_MaxNumberOfCarriers, 0);
                m_referenceCarrierFrequencyArray[cnt].AllowReentrantCalls = false;
                m_referenceCarrierFrequencyArray[cnt].DefaultValue = 1E9;
                m_referenceCarrierFrequencyArray[cnt].DisabledErrorMessage = "";
                m_referenceCarrierFrequencyArray[cnt].DisplayName = "Ref Car Freq";
                m_referenceCarrierFrequencyArray[cnt].EntryQuantizer = null;
                m_referenceCarrierFrequencyArray[cnt].FormatString = "{0:A11}Hz";
                m_referenceCarrierFrequencyArray[cnt].FormattedValue = "1.0000 GHz";
                m_referenceCarrierFrequencyArray[cnt].Key = string.Format("m_referenceCarrierFrequencyArray_{0}", cnt.ToString());
                // Same 5 Hz margin as the array-level limits above, applied to each element.
                m_referenceCarrierFrequencyArray[cnt].MaxValue = (double)pps["FreqMax"] - 5;
                m_referenceCarrierFrequencyArray[cnt].MinValue = (double)pps["FreqMin"] + 5;
                m_referenceCarrierFrequencyArray[cnt].NanAllowed = false;
                m_referenceCarrierFrequencyArray[cnt].RpgProvider = new AcpFrequencyRpgProvider(data);
                m_referenceCarrierFrequencyArray[cnt].StepProvider = new AcpCenterFrequencyStepProvider(data);
                // Temporary start value; it is replaced by the platform's CFDefault after the
                // per-carrier loop.
                m_referenceCarrierFrequencyArray[cnt].Value = 1E9;

                // Power reference range is -200 to 200, shown with two fixed decimals and a dBm
                // format string, while its InternalUnit is Watt.
                m_powerReferenceArray[cnt].Accuracy = AccuracyFactory.Fixed(2);
                m_powerReferenceArray[cnt].CustomerVisible = true;
                m_powerReferenceArray[cnt].DefaultValue = 0;
                m_powerReferenceArray[cnt].DisabledErrorMessage = "";
                m_powerReferenceArray[cnt].DisplayName = "Total Power Ref";
                m_powerReferenceArray[cnt].EntryQuantizer = null;
                m_powerReferenceArray[cnt].FormatString = "{0:A5}dBm";
                m_powerReferenceArray[cnt].FormattedValue = "0.00 dBm";
                m_powerReferenceArray[cnt].InternalUnit = AntennaAmplitudeUnit.Watt;
                m_powerReferenceArray[cnt].Key = string.Format("m_powerReferenceArray_{0}", cnt.ToString());
                m_powerReferenceArray[cnt].MaxValue = 200;
                m_powerReferenceArray[cnt].MinValue = -200;
                m_powerReferenceArray[cnt].NanAllowed = false;
                m_powerReferenceArray[cnt].RpgProvider = new A1RpgProvider(data);
                m_powerReferenceArray[cnt].StepProvider = new A1StepProvider(data);
                m_powerReferenceArray[cnt].Value = 0;

                m_powerReferenceModeArray[cnt].DefaultValue = true;
                m_powerReferenceModeArray[cnt].DisabledErrorMessage = "";
                m_powerReferenceModeArray[cnt].Key = string.Format("m_powerReferenceModeArray_{0}", cnt.ToString());
                m_powerReferenceModeArray[cnt].Value = true;

                m_psdReferenceArray[cnt].Accuracy = AccuracyFactory.Fixed(2);
                m_psdReferenceArray[cnt].CustomerVisible = true;
                m_psdReferenceArray[cnt].DefaultValue = 0;
                m_psdReferenceArray[cnt].DisabledErrorMessage = "";
                m_psdReferenceArray[cnt].DisplayName = "PSD Ref";
                m_psdReferenceArray[cnt].EntryQuantizer = null;
                m_psdReferenceArray[cnt].FormatString = "{0:A5}";
                // PSD puts its unit in FormattedValueSuffix rather than in FormatString as the
                // power reference does.
                m_psdReferenceArray[cnt].FormattedValueSuffix = "dBm/Hz";
                m_psdReferenceArray[cnt].Key = string.Format("m_psdReferenceArray_{0}", cnt.ToString());
                m_psdReferenceArray[cnt].MaxValue = 999;
                m_psdReferenceArray[cnt].MinValue = -999;
                m_psdReferenceArray[cnt].NanAllowed = false;
                m_psdReferenceArray[cnt].RpgProvider = new A1RpgProvider(data);
                m_psdReferenceArray[cnt].StepProvider = new A1StepProvider(data);
                m_psdReferenceArray[cnt].Value = 0;
            }

            // Second loop: configures all c_MaxNumberOfCarriers slots, including those beyond the
            // current count, so raising the count later exposes elements that already hold
            // defaults.
            for (int cnt = 0; cnt < c_MaxNumberOfCarriers; ++cnt)
            {
                m_carrierCouplingArrayBS[cnt].CustomerVisible = true;
                m_carrierCouplingArrayBS[cnt].DefaultValue = true;
                m_carrierCouplingArrayBS[cnt].DisabledErrorMessage = "";
                m_carrierCouplingArrayBS[cnt].DisplayName = "";
                m_carrierCouplingArrayBS[cnt].FormatProvider = null;
                m_carrierCouplingArrayBS[cnt].Key = string.Format("m_carrierCouplingArrayBS_{0}", cnt.ToString());
                m_carrierCouplingArrayBS[cnt].Value = true;
                m_carrierCouplingArrayBS[cnt].WrapAround = true;

				m_carrierCouplingArrayMS[cnt].CustomerVisible = true;
				m_carrierCouplingArrayMS[cnt].DefaultValue = true;
				m_carrierCouplingArrayMS[cnt].DisabledErrorMessage = "";
				m_carrierCouplingArrayMS[cnt].DisplayName = "";
				m_carrierCouplingArrayMS[cnt].FormatProvider = null;
				m_carrierCouplingArrayMS[cnt].Key = string.Format("m_carrierCouplingArrayMS_{0}", cnt.ToString());
				m_carrierCouplingArrayMS[cnt].Value = true;
				m_carrierCouplingArrayMS[cnt].WrapAround = true;

                // Every carrier starts with power present set to Yes for both BS and MS.
                m_carrierPwrPresentArrayBS[cnt].DefaultValue = YesNoType.Yes;
                m_carrierPwrPresentArrayBS[cnt].Key = string.Format("m_carrierPwrPresentArrayBS_{0}", cnt.ToString());   
                m_carrierPwrPresentArrayBS[cnt].Value = YesNoType.Yes;

                m_carrierPwrPresentArrayMS[cnt].DefaultValue = YesNoType.Yes;
                m_carrierPwrPresentArrayMS[cnt].Key = string.Format("m_carrierPwrPresentArrayMS_{0}", cnt.ToString());   
                m_carrierPwrPresentArrayMS[cnt].Value = YesNoType.Yes;

                // BS spacing starts at the SAMS value and MS at the WCDMA value; the final loop
                // below sets both to SAMS.
                m_carrierSpacingArrayBS[cnt].DefaultValue = c_DefaultValueForCarrierSpacing_SAMS;
                m_carrierSpacingArrayBS[cnt].DisabledErrorMessage = "";
                m_carrierSpacingArrayBS[cnt].DisplayName = "Carrier Spacing";
                m_carrierSpacingArrayBS[cnt].EntryQuantizer = null;
                m_carrierSpacingArrayBS[cnt].FormatString = "{0:A8}Hz";
                m_carrierSpacingArrayBS[cnt].FormattedValue = "5.0000 MHz";
                m_carrierSpacingArrayBS[cnt].MaxValue = c_MaximumValueForCarrierSpacing;
                m_carrierSpacingArrayBS[cnt].MinValue = c_MinimumValueForCarrierSpacing;
                // Element keys use the prefix m_carrierWidth, not the field name; the noise
                // bandwidth elements likewise use m_carrierIntegrationBandWidth.
                m_carrierSpacingArrayBS[cnt].Key = string.Format("m_carrierWidthBS_{0}", cnt.ToString());
                m_carrierSpacingArrayBS[cnt].StepProvider = new CarrierSpacingStepProvider();
                // The start value is copied from the element default just set, 20 kHz for BS.
                m_carrierSpacingArrayBS[cnt].Value = m_carrierSpacingArrayBS[cnt].DefaultValue;

                m_carrierSpacingArrayMS[cnt].DefaultValue = c_DefaultValueForCarrierSpacing_WCDMA;
                m_carrierSpacingArrayMS[cnt].DisabledErrorMessage = "";
                m_carrierSpacingArrayMS[cnt].DisplayName = "Carrier Spacing";
                m_carrierSpacingArrayMS[cnt].EntryQuantizer = null;
                m_carrierSpacingArrayMS[cnt].FormatString = "{0:A8}Hz";
                m_carrierSpacingArrayMS[cnt].FormattedValue = "5.0000 MHz";
                m_carrierSpacingArrayMS[cnt].MaxValue = c_MaximumValueForCarrierSpacing;
                m_carrierSpacingArrayMS[cnt].MinValue = c_MinimumValueForCarrierSpacing;
                m_carrierSpacingArrayMS[cnt].Key = string.Format("m_carrierWidthMS_{0}", cnt.ToString());
                m_carrierSpacingArrayMS[cnt].StepProvider = new CarrierSpacingStepProvider();
                m_carrierSpacingArrayMS[cnt].Value = c_DefaultValueForCarrierSpacing_WCDMA;

                // BS noise bandwidth starts at 14 kHz and MS at 3.84 MHz; both become 14 kHz in
                // the final loop below.
                m_carrierMeasurementNoiseBwArrayBS[cnt].DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;
                m_carrierMeasurementNoiseBwArrayBS[cnt].DisabledErrorMessage = "";
                m_carrierMeasurementNoiseBwArrayBS[cnt].DisplayName = "Meas Noise BW";
                m_carrierMeasurementNoiseBwArrayBS[cnt].EntryQuantizer = null;
                m_carrierMeasurementNoiseBwArrayBS[cnt].FormatString = "{0:A8}Hz";
                m_carrierMeasurementNoiseBwArrayBS[cnt].FormattedValue = "1.0000 MHz";
                m_carrierMeasurementNoiseBwArrayBS[cnt].MaxValue = c_MaximumValueForCarrierMeasurementNoiseBw;
                m_carrierMeasurementNoiseBwArrayBS[cnt].MinValue = c_MinimumValueForCarrierMeasurementNoiseBw;
                m_carrierMeasurementNoiseBwArrayBS[cnt].Key = string.Format("m_carrierIntegrationBandWidthBS_{0}", cnt.ToString());
                m_carrierMeasurementNoiseBwArrayBS[cnt].StepProvider = new MeasNoiseBwStepProvider();
                m_carrierMeasurementNoiseBwArrayBS[cnt].Value = m_carrierMeasurementNoiseBwArrayBS[cnt].DefaultValue;

                m_carrierMeasurementNoiseBwArrayMS[cnt].DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_WCDMA;
                m_carrierMeasurementNoiseBwArrayMS[cnt].DisabledErrorMessage = "";
                m_carrierMeasurementNoiseBwArrayMS[cnt].DisplayName = "Meas Noise BW";
                m_carrierMeasurementNoiseBwArrayMS[cnt].EntryQuantizer = null;
                m_carrierMeasurementNoiseBwArrayMS[cnt].FormatString = "{0:A8}Hz";
                m_carrierMeasurementNoiseBwArrayMS[cnt].FormattedValue = "1.0000 MHz";
                m_carrierMeasurementNoiseBwArrayMS[cnt].MaxValue = c_MaximumValueForCarrierMeasurementNoiseBw;
                m_carrierMeasurementNoiseBwArrayMS[cnt].MinValue = c_MinimumValueForCarrierMeasurementNoiseBw;
                m_carrierMeasurementNoiseBwArrayMS[cnt].Key = string.Format("m_carrierIntegrationBandWidthMS_{0}", cnt.ToString());
                m_carrierMeasurementNoiseBwArrayMS[cnt].StepProvider = new MeasNoiseBwStepProvider();
                m_carrierMeasurementNoiseBwArrayMS[cnt].Value = c_DefaultValueForCarrierMeasurementNoiseBw_WCDMA;
                
                // Method elements only get keys here; their default and value are set in the final
                // loop.
                m_carrierMethodArrayBS[cnt].Key = string.Format("m_carrierMethodArrayBS_{0}", cnt.ToString());
                m_carrierMethodArrayMS[cnt].Key = string.Format("m_carrierMethodArrayMS_{0}", cnt.ToString());

                //----------------------------------------------------------// filter
                m_carrierFilterAlphaArrayBS[cnt].Accuracy = AccuracyFactory.Fixed(2);
                // Alpha is shown with two fixed decimals of accuracy but formatted with "{0:F3}"
                // (three decimals).
                m_carrierFilterAlphaArrayBS[cnt].CustomerVisible = true;
                m_carrierFilterAlphaArrayBS[cnt].DefaultValue = 0.22;
                m_carrierFilterAlphaArrayBS[cnt].DisplayName = SoftpanelResources.FilterAlpha;
                m_carrierFilterAlphaArrayBS[cnt].DisabledErrorMessage = "";
                m_carrierFilterAlphaArrayBS[cnt].DynamicMax = null;
                m_carrierFilterAlphaArrayBS[cnt].DynamicMin = null;
                m_carrierFilterAlphaArrayBS[cnt].EntryQuantizer = null;
                m_carrierFilterAlphaArrayBS[cnt].FormatString = "{0:F3}";
                m_carrierFilterAlphaArrayBS[cnt].FormattedValue = "0.02";
                m_carrierFilterAlphaArrayBS[cnt].Key = string.Format("m_carrierFilterAlphaArrayBS_{0}", cnt.ToString());
                // Alpha range 0.01 to 1 with a knob step of 0.01, e.g. 0.22 to 0.23; the 0.22
                // default lies inside this range.
                m_carrierFilterAlphaArrayBS[cnt].MaxValue = 1;
                m_carrierFilterAlphaArrayBS[cnt].MinValue = 0.01;
                m_carrierFilterAlphaArrayBS[cnt].NanAllowed = false;
                m_carrierFilterAlphaArrayBS[cnt].RpgProvider = new LinearSequenceProvider(0.01);
                m_carrierFilterAlphaArrayBS[cnt].Value = 0.22;

                m_carrierFilterAlphaArrayMS[cnt].Accuracy = AccuracyFactory.Fixed(2);
                m_carrierFilterAlphaArrayMS[cnt].CustomerVisible = true;
                m_carrierFilterAlphaArrayMS[cnt].DefaultValue = 0.22;
                m_carrierFilterAlphaArrayMS[cnt].DisplayName = SoftpanelResources.FilterAlpha;
                m_carrierFilterAlphaArrayMS[cnt].DisabledErrorMessage = "";
                m_carrierFilterAlphaArrayMS[cnt].DynamicMax = null;
                m_carrierFilterAlphaArrayMS[cnt].DynamicMin = null;
                m_carrierFilterAlphaArrayMS[cnt].EntryQuantizer = null;
                m_carrierFilterAlphaArrayMS[cnt].FormatString = "{0:F3}";
                m_carrierFilterAlphaArrayMS[cnt].FormattedValue = "0.02";
                m_carrierFilterAlphaArrayMS[cnt].Key = string.Format("m_carrierFilterAlphaArrayMS_{0}", cnt.ToString());
                m_carrierFilterAlphaArrayMS[cnt].MaxValue = 1;
                m_carrierFilterAlphaArrayMS[cnt].MinValue = 0.01;
                m_carrierFilterAlphaArrayMS[cnt].NanAllowed = false;
                m_carrierFilterAlphaArrayMS[cnt].RpgProvider = new LinearSequenceProvider(0.01);
                m_carrierFilterAlphaArrayMS[cnt].Value = 0.22;
            }

            //-----------------------------------------------------------

            m_carrierCouplingListArray[0].ElementType = m_carrierCouplingArrayBS[0];
			// Element 0 of each BS and MS array is given as the ElementType of list entries 0 and
			// 1.
			m_carrierCouplingListArray[1].ElementType = m_carrierCouplingArrayMS[0];

            m_carrierPwrPresentListArray[0].ElementType = m_carrierPwrPresentArrayBS[0];
            m_carrierPwrPresentListArray[1].ElementType = m_carrierPwrPresentArrayMS[0];

            m_carrierMethodListArray[0].ElementType = m_carrierMethodArrayBS[0];
            m_carrierMethodListArray[1].ElementType = m_carrierMethodArrayMS[0];

            // The platform's default center frequency replaces the 1 GHz default on the array and
            // on both elements, and also becomes their current value.
            m_referenceCarrierFrequencyArray.DefaultValue = (double)pps["CFDefault"];
            for (int cnt = 0; cnt < 2; ++cnt)
            {
                m_referenceCarrierFrequencyArray[cnt].DefaultValue = (double)pps["CFDefault"];
                m_referenceCarrierFrequencyArray[cnt].Value = (double)pps["CFDefault"];
            }

            // The array-level noise bandwidth default changes to 14 kHz, matching the element
            // values set next; the spacing arrays keep their array-level 5 MHz default.
            m_carrierMeasurementNoiseBwArrayBS.DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;
            m_carrierMeasurementNoiseBwArrayMS.DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;

            // Final pass over all slots: both BS and MS end with 20 kHz spacing, 14 kHz noise
            // bandwidth and method IBW, overriding the earlier WCDMA and RRC values.
            for (int cnt = 0; cnt < c_MaxNumberOfCarriers; ++cnt)
            {
                m_carrierSpacingArrayBS[cnt].DefaultValue = c_DefaultValueForCarrierSpacing_SAMS;
                m_carrierSpacingArrayBS[cnt].Value = c_DefaultValueForCarrierSpacing_SAMS;

                m_carrierSpacingArrayMS[cnt].DefaultValue = c_DefaultValueForCarrierSpacing_SAMS;
                m_carrierSpacingArrayMS[cnt].Value = c_DefaultValueForCarrierSpacing_SAMS;

                m_carrierMeasurementNoiseBwArrayBS[cnt].DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;
                m_carrierMeasurementNoiseBwArrayBS[cnt].Value = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;

                m_carrierMeasurementNoiseBwArrayMS[cnt].DefaultValue = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;
                m_carrierMeasurementNoiseBwArrayMS[cnt].Value = c_DefaultValueForCarrierMeasurementNoiseBw_SAMS;

                m_carrierMethodArrayBS[cnt].DefaultValue = CarrierMethod.IBW;
                m_carrierMethodArrayBS[cnt].Value = CarrierMethod.IBW;

                m_carrierMethodArrayMS[cnt].DefaultValue = CarrierMethod.IBW;
                m_carrierMethodArrayMS[cnt].Value = CarrierMethod.IBW;
            }

            // The lists are built last because each SetCarrier method copies element values at
            // call time; calling them before the loop above would store WCDMA spacing and RRC
            // methods in the lists.
            SetCarrierCoupling();
            SetCarrierPwrPresent();
            SetCarrierMethod();
            SetCarrierFilterAlpha();
        }

        /// <summary>
        /// Rebuilds both coupling list entries from the first N elements of the BS and MS coupling
        /// arrays, where N is the carrier count for that entry.
        /// </summary>
        private void SetCarrierCoupling()
        {
            {
                // The count was configured with range 1..c_MaxNumberOfCarriers, so the array has 1
                // to 12 items and the loop stays within the 12-element source array.
                int noCarrier = m_numberOfCarriers[0].Value;
                bool[] values = new bool[noCarrier];

                // With a count of 4, elements 0 to 3 are copied; elements 4 to 11 keep their
                // values but are left out of the list.
                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = m_carrierCouplingArrayBS[cnt].Value;

                // A new ListValue replaces the previous entry. Values were copied into the local
                // array, so later element changes appear in the list only when this method runs
                // again.
                m_carrierCouplingListArray[0].Value = new ListValue(values);
            }

			{
				// MS counterpart: count entry 1 and the MS array feed list entry 1.
				int noCarrier = m_numberOfCarriers[1].Value;
				bool[] values = new bool[noCarrier];

				for (int cnt = 0; cnt < noCarrier; ++cnt)
					values[cnt] = m_carrierCouplingArrayMS[cnt].Value;

				m_carrierCouplingListArray[1].Value = new ListValue(values);
			}
        }

        /// <summary>
        /// Same count-driven copy as SetCarrierCoupling, applied to the power-present YesNoType
        /// arrays.
        /// </summary>
        private void SetCarrierPwrPresent()
        {
            {
                int noCarrier = m_numberOfCarriers[0].Value;
                YesNoType[] values = new YesNoType[noCarrier];

                // Element values are cast to YesNoType, the enum type the arrays were created
                // with.
                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = (YesNoType)m_carrierPwrPresentArrayBS[cnt].Value;

                m_carrierPwrPresentListArray[0].Value = new ListValue(values);
            }

            {
                int noCarrier = m_numberOfCarriers[1].Value;
                YesNoType[] values = new YesNoType[noCarrier];

                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = (YesNoType)m_carrierPwrPresentArrayMS[cnt].Value;

                m_carrierPwrPresentListArray[1].Value = new ListValue(values);
            }
        }

        /// <summary>
        /// Builds the method list entries from the first N BS and MS method elements; after
        /// construction each copied item is IBW.
        /// </summary>
        private void SetCarrierMethod()
        {
            {
                int noCarrier = m_numberOfCarriers[0].Value;
                CarrierMethod[] values = new CarrierMethod[noCarrier];

                // Element values are cast to CarrierMethod, the enum type of these arrays.
                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = (CarrierMethod)m_carrierMethodArrayBS[cnt].Value;

                m_carrierMethodListArray[0].Value = new ListValue(values);
            }

            {
                int noCarrier = m_numberOfCarriers[1].Value;
                CarrierMethod[] values = new CarrierMethod[noCarrier];

                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = (CarrierMethod)m_carrierMethodArrayMS[cnt].Value;

                m_carrierMethodListArray[1].Value = new ListValue(values);
            }
        }

        /// <summary>
        /// Builds the filter alpha list entries; after construction each copied item is 0.22 unless
        /// an element has been changed.
        /// </summary>
        private void SetCarrierFilterAlpha()
        {
            {
                int noCarrier = m_numberOfCarriers[0].Value;
                double[] values = new double[noCarrier];

                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = m_carrierFilterAlphaArrayBS[cnt].Value;

                // Uses SAListValue<double> to match the SAListParameterArray<double> type of this
                // list, unlike the ListValue used by the other three lists.
                m_carrierFilterAlphaListArray[0].Value = new SAListValue<double>(values);
            }

            {
                // MS counterpart: count entry 1 controls how many MS alpha values are copied into
                // list entry 1.
                int noCarrier = m_numberOfCarriers[1].Value;
                double[] values = new double[noCarrier];

                for (int cnt = 0; cnt < noCarrier; ++cnt)
                    values[cnt] = m_carrierFilterAlphaArrayMS[cnt].Value;

                m_carrierFilterAlphaListArray[1].Value = new SAListValue<double>(values);
            }
        }
	}
}
