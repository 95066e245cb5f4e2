using System;
using System.Linq;

using Keysight.Ccl.Api.UI;


namespace Agilent.SA.Measurements.FSP
{
    #region SA specific categories and enums

	/// <summary>
	/// Enum for measurement reference types for relative measurements
	/// </summary>
	public enum MeasurementType
	{
		/// <summary>Total power</summary>
        [GuiName("Total Pwr Ref"), ScpiName("TPRef")]
		TPRef,
        
		/// <summary>PSD</summary>
        [GuiName("PSD Ref"), ScpiName("PSDRef")]
		PSDRef
	}

    /// <summary>
    /// Enum for measurements that use a mechanical attenuator
    /// </summary>
    public enum MechAttenStepSelection
    {
        /// <summary>
        /// Without explicit values DB2 is 0 and DB10 is 1. Neither carries a ScpiName or GuiName.
        /// </summary>
        DB2,
        DB10
    }

	/// <summary>
	/// Offset method
	/// </summary>
	public enum OffsetMethod
	{
		/// <summary>Off, Integration Bandwidth</summary>
        [GuiName("IBW"), ScpiName("OFF")]
		IBW,
		/// <summary>On, RRC Weighted</summary>
        [GuiName("RRC Weighted"), ScpiName("ON")]
		RRC
	}

	/// <summary>
	/// Power Trigger Mode
	/// </summary>
	public enum RFBurstTrigType
	{
		/// <summary>Absolute</summary>
		Absolute,
		/// <summary>Relative</summary>
		Relative
	}

	/// <summary>
	/// Resolution Bandwidth (IBW) selection 
	/// </summary>
	public enum RSRbwType 
	{
		/// <summary>Normal resolution filter</summary>
		[ScpiName("NORMal")]
		NORMal,
		/// <summary>Fast FFT resolution filter using all digital techniques</summary>
		[ScpiName("FFT")]
		FFT,
		/// <summary>Channel filter specified to meet the IS95A mask</summary>
		[ScpiName("CFILter")]
		CFILter,
		/// <summary>Root raised cosine (RRC) filter</summary>
		[ScpiName("RRC")]
		RRC,
		/// <summary>Same as normal filter, but FFT not allowed</summary>
		[ScpiName("NOISe")]
		NOISe,
		/// <summary>Pulse resolution filter</summary>
		[ScpiName("PULSe")]
		PULSe
	}

	/// <summary>
	/// Defines one of the various ACPR standards
	/// </summary>
	public enum SAAcpStandardCategory
	{
		/// <summary>NADC</summary>
		[ScpiName("NADC")]
		NADC,
		/// <summary>TETRA</summary>
		[ScpiName("TETRA")]
		TETRA,
		/// <summary>PDC</summary>
		[ScpiName("PDC")]
		PDC,
		/// <summary>PHS</summary>
		[ScpiName("PHS")]
		PHS,
		/// <summary>CDPD</summary>
		[ScpiName("CDPD")]
		CDPD,
		/// <summary>EDCH 3GPP Rel 5 Uplink, UE (User Equipment) FDD (Frequency Division Duplex)</summary>
		[ScpiName("FWCDma")]
		FWCDma,
		/// <summary>EDCH 3GPP Rel 5 Uplink, node B (Base Transceiver Station) FDD</summary>
		[ScpiName("RWCDma")]
		RWCDma,
		/// <summary>IS2000 Rel 0 Forward, UE/MW FDD</summary>
		[ScpiName("F8CDma")]
		F8CDma,
		/// <summary>IS2000 Rel 0 Reverse, node B FDD</summary>
		[ScpiName("R8CDma")]
		R8CDma,
		/// <summary>IS2000 Rel A Forward, UE/MW FDD</summary>
		[ScpiName("F19Cdma")]
		F19Cdma,
		/// <summary>IS2000 Rel A Reverse, node B FDD</summary>
		[ScpiName("R19Cdma")]
		R19Cdma,
		/// <summary>3GPP Cdma UE</summary>
		[ScpiName("FW3Gppcdma")]
		FW3Gppcdma,
		/// <summary>3GPP Cdma Node B</summary>
		[ScpiName("RW3Gppcdma")]
		RW3Gppcdma,
		/// <summary>
		/// These members have no explicit values, so inserting one here shifts the number of every
		/// later member, from FIS95A through NONE.
		/// </summary>
		[ScpiName("D2CDma")]
		D2CDma,
		[ScpiName("S2CDma")]
		S2CDma,
		[ScpiName("M2CDma")]
		M2CDma,
		/// <summary>IS95A Forward, MS/MW</summary>
		[ScpiName("FIS95A")]
		FIS95A,
		/// <summary>IS95A Reverse, node B</summary>
		[ScpiName("RIS95A")]
		RIS95A,
		/// <summary>IS95C Class 0 Forward, MS/MW</summary>
		[ScpiName("FIS95C0")]
		FIS95C0,
		/// <summary>IS95C Class 0 Reverse, node B</summary>
		[ScpiName("RIS95C0")]
		RIS95C0,
		/// <summary>Japan Std 008 Forward, MS/MW</summary>
		[ScpiName("FJ008")]
		FJ008,
		/// <summary>Japan Std 008 Reverse, node B</summary>
		[ScpiName("RJ008")]
		RJ008,
		/// <summary>IS95C Class 1 Forward, MS</summary>
		[ScpiName("FIS95C1")]
		FIS95C1,
		/// <summary>IS95C Class 1 Reverse, node B</summary>
		[ScpiName("RIS95C1")]
		RIS95C1,
		/// <summary>TD-CDMA UE/NB* (NB*: node B (Base Transceiver Station) for TD-CDMA)</summary>
		[ScpiName("TCDMa")]
		TCDMa,
		/// <summary>
		/// NONE comes last, so its number goes up by one whenever a standard is inserted above it.
		/// Compare against the member, not a number.
		/// </summary>
		[ScpiName("NONE")]
		NONE
	}

	/// <summary>
	/// Enum for CCDF output selection
	/// </summary>
	public enum SACCDFResultCategory
	{
		[ScpiName("MEAN")]
		MEAN,
		[ScpiName("PEAK")]
		PEAK,
		/// <summary>
		/// By SCPI convention the upper-case letters are the short form, so CFAC and CFACTOR both
		/// name this choice.
		/// </summary>
		[ScpiName("CFACtor")]
		CFACtor,
		[ScpiName("ALL")]
		ALL,
		[ScpiName("TRACe")]
		TRACe
	}

	/// <summary>
	/// Enum for supported query types for the CCDF meas
	/// </summary>
	public enum SACCDFXCategory
	{
        #region SCPI 
        /// <summary>
        /// The ScpiName text matches the member name, so renaming the member alone leaves the
        /// command text unchanged.
        /// </summary>
        [ScpiName("P0_01")]
        P0_01, 

        [ScpiName("P0_1")]
        P0_1, 

        [ScpiName("P1")]
        P1,
        
        [ScpiName("P10")]
        P10
        #endregion SCPI
	}

    /// <summary>
    /// Enum for switching between I/Q and I/Q [dBm] traces, used for :TRACe:I/Q:TRACeS
    /// </summary>
    public enum TraceIQSetFilterType
    {
        /// <summary>
        /// NORMal is the only member, so it is also the default value of this type.
        /// </summary>
        [ScpiName("NORMal")]
        NORMal
    }

	/// <summary>
	/// Enum for supported query types for the IQ command
	/// </summary>
	public enum SAIQDataCategory
	{
		/// <summary>I/Q corrected data [mV] will be read out.</summary>
		[ScpiName("IQ")]
		IQ,
		/// <summary>IF data [mV] will be read out.</summary>
		[ScpiName("IF")]
		IF,
		/// <summary>I/Q corrected data [dBm] will be read out.</summary>
		[ScpiName("IQDbm")]
		IQDbm = 2,
		/// <summary>Raw data without any corrections is read out.</summary>
		[ScpiName("RAW")]
		RAW,
		/// <summary>The I/Q corrected data [mV], gathered before the resampling process, will be read out.</summary>
		[ScpiName("RIQ")]
		RIQ,
		/// <summary>The I/Q corrected data [dBm], gathered before the resampling process, will be read out.</summary>
		[ScpiName("RIQDbm")]
		RIQDbm
	}

    /// <summary>
    /// Enum for which side selection for ACPR calculations
    /// </summary>
    public enum OffsetSideSelection
    {
        /// <summary>Negative</summary>
        [ScpiName("NEGative")]
        Neg,
        /// <summary>Both</summary>
        [ScpiName("BOTH")]
        Both,
        /// <summary>Positive</summary>
        [ScpiName("POSitive")]
        Pos
    }

	/// <summary>
	/// Enum for supported query types for the Measure command
	/// </summary>
	public enum SAMeasCategory
	{
		/// <summary>
		/// SANalyzer is 0 and is therefore the default value of this type.
		/// </summary>
		[ScpiName("SANalyzer")]
		SANalyzer,
		/// <summary>Adjacent Channel Power measurement</summary>
		[ScpiName("ACPower")]
		ACPower,
		/// <summary>Channel Power measurement method</summary>
		[ScpiName("CPOWer")]
		CPOWer,
		/// <summary>Multiple Carrier ACP measurement</summary>
		[ScpiName("MCACpower")]
		MCACpower,
		/// <summary>Occupiedbandwidth measurement based on IBW</summary>
		[ScpiName("OBANdwidth")]
		OBANdwidth,
		/// <summary>Occupied Bandwidth measurement</summary>
		[ScpiName("OBWidth")]
		OBWidth,
		/// <summary>Carrier to Noise Ratio measurement using the channel power function (CPOWer).</summary>
		[ScpiName("CN")]
		CN,
		/// <summary>Carrier to Noise Ratio measurement using the normalized noise power density function</summary>
		[ScpiName("CN0")]
		CN0,
		/// <summary>Open-loop Occupied Bandwidth for FSUP only</summary>
        [ScpiName("FOBWidth")]
        FOBWidth
	}

	/// <summary>
	/// Power Aux mimics FSU's power bar
	/// </summary>
	public enum PowerAchannelPresetCategory
	{
		/// <summary>Used to read back settings made from the ACPower interface</summary>
		[ScpiName("ACPower")]
		ACPower,
		/// <summary>Used to read back settings made from the CPOWer interface</summary>
		[ScpiName("CPOWer")]
		CPOWer,
		/// <summary>Used to read back settings made from the MCACpower interface</summary>
		[ScpiName("MCACpower")]
		MCACpower,
		/// <summary>Used to read back settings made from the OBANdwidth interface</summary>
		[ScpiName("OBANdwidth")]
		OBANdwidth,
        /// <summary>Used to read back settings made from the OBWidth interface</summary>
		[ScpiName("OBWidth")]
		OBWidth,
		/// <summary>Used to read back settings made from the CN interface</summary>
		[ScpiName("CN")]
		CN,
		/// <summary>Used to read back settings made from the CN0 interface</summary>
		[ScpiName("CN0")]
		CN0
    }

    /// <summary>
    /// Types of power units
    /// </summary>
    public enum Unit4PowerEnum
    {
        /// <summary>dBm</summary>
        [ScpiName("DBM")]
        DBM,
        /// <summary>dBpW</summary>
        [ScpiName("DBPW")]
        DBPW,
        /// <summary>dBuV</summary>
        [ScpiName("DBUV")]
        DBUV,
        /// <summary>dBmV</summary>
        [ScpiName("DBMV")]
        DBMV,
        /// <summary>dBuA</summary>
        [ScpiName("DBUA")]
        DBUA,
        /// <summary>Volts</summary>
        [ScpiName("V"), ScpiNameAlias("VOLT")]
        VOLT,
        /// <summary>Watts</summary>
        [ScpiName("W"), ScpiNameAlias("WATT")]
        WATT,
        /// <summary>Amps</summary>
        [ScpiName("A"), ScpiNameAlias("AMPere")]
        AMPere
    }

    /// <summary>
    /// Value to state if the setting is Yes or No
    /// </summary>
    public enum YesNoType
    {
        /// <summary>Yes</summary>
        [ScpiName("YES")]
        Yes,

        /// <summary>No</summary>
        [ScpiName("NO")]
        No,
    }

    /// <summary>
    /// Measurement shown and run by the mode
    /// </summary>
    public enum CurMeasEnum
    {
        /// <summary>Swept spectrum</summary>
        SA,
        /// <summary>Adjacent channel power</summary>
        ACP,
        /// <summary>Multi-carrier adjacent channel power</summary>
        MCAC,
        /// <summary>Occupied bandwidth</summary>
        OBW,
        /// <summary>Complementary cumulative distribution function</summary>
        CCDF,
        /// <summary>Amplitude probability distribution</summary>
        APD,
        /// <summary>RF envelope of the IQ capture</summary>
        WAVeform
    }

    /// <summary>
    /// Absolute or relative limit line axis
    /// </summary>
    public enum FSPLimitMode
    {
        /// <summary>Absolute values</summary>
        [ScpiName("ABSolute")]
        ABSolute,
        /// <summary>Values relative to the centre frequency or reference level</summary>
        [ScpiName("RELative")]
        RELative
    }

    /// <summary>
    /// Trace of the emulated instrument read through FSPTraceDataAdapter
    /// </summary>
    public enum FSPTraceMapping
    {
        /// <summary>Trace A, the first user trace (index 0)</summary>
        TraceA = 0
    }

    /// <summary>
    /// Peak search of the legacy MKPK command
    /// </summary>
    public enum FSPR2D2MKPKCategory
    {
        /// <summary>Highest peak</summary>
        [ScpiName("HI")]
        HI,
        /// <summary>Next highest peak</summary>
        [ScpiName("NH")]
        NH,
        /// <summary>Next peak to the right</summary>
        [ScpiName("NR")]
        NR,
        /// <summary>Next peak to the left</summary>
        [ScpiName("NL")]
        NL
    }

    /// <summary>
    /// Sort order of the marker peak list
    /// </summary>
    public enum FSPMarkerFuncFPESortMode
    {
        /// <summary>Sorted by frequency</summary>
        [ScpiName("X")]
        X,
        /// <summary>Sorted by level</summary>
        [ScpiName("Y")]
        Y
    }

    /// <summary>
    /// Delta marker position mode
    /// </summary>
    public enum FSPDeltaMarkerMode
    {
        /// <summary>Delta X relative to the reference marker</summary>
        [ScpiName("RELative")]
        RELative,
        /// <summary>Delta X as an absolute position</summary>
        [ScpiName("ABSolute")]
        DELTA
    }

    /// <summary>
    /// Trigger source of the emulated instrument
    /// </summary>
    public enum FSPTriggerSource
    {
        /// <summary>Free run</summary>
        [ScpiName("IMMediate")]
        IMMediate,
        /// <summary>External trigger</summary>
        [ScpiName("EXTernal")]
        EXTernal,
        /// <summary>Video trigger</summary>
        [ScpiName("VIDeo")]
        VIDeo,
        /// <summary>RF power trigger</summary>
        [ScpiName("RFPower")]
        RFPower
    }

    /// <summary>
    /// Spectrum emission mask limit selection
    /// </summary>
    public enum FSPLimitEspectrumMode
    {
        /// <summary>Limit chosen automatically</summary>
        [ScpiName("AUTO")]
        AUTO,
        /// <summary>Limit set by hand</summary>
        [ScpiName("MANual")]
        MANual
    }

    /// <summary>
    /// Adjacent channel power result mode
    /// </summary>
    public enum AcpModeEnum
    {
        /// <summary>Absolute channel powers</summary>
        [ScpiName("ABSolute")]
        Absolute,
        /// <summary>Channel powers relative to the TX channel</summary>
        [ScpiName("RELative")]
        Relative
    }

    /// <summary>
    /// Automatic choice of the reference TX channel
    /// </summary>
    public enum AcpRefTxCHannelAutoEnum
    {
        /// <summary>TX channel with the highest power</summary>
        [ScpiName("MAXimum")]
        MAXimum,
        /// <summary>TX channel with the lowest power</summary>
        [ScpiName("MINimum")]
        MINimum,
        /// <summary>Lowest and highest TX channels</summary>
        [ScpiName("LHIGhest")]
        LHIGhest
    }

    /// <summary>
    /// Reference level of the adjacent channel measurement
    /// </summary>
    public enum AcpRefAutoEnum
    {
        /// <summary>Set the reference once</summary>
        [ScpiName("ONCE")]
        ONCE
    }

    /// <summary>
    /// Power measurement whose settings a channel preset applies
    /// </summary>
    public enum AcpPresetEnum
    {
        /// <summary>Adjacent channel power</summary>
        [ScpiName("ACPower")]
        ACPower,
        /// <summary>Channel power</summary>
        [ScpiName("CPOWer")]
        CPOWer,
        /// <summary>Multi-carrier adjacent channel power</summary>
        [ScpiName("MCACpower")]
        MCACpower,
        /// <summary>Occupied bandwidth</summary>
        [ScpiName("OBANdwidth")]
        OBANdwidth,
        /// <summary>Occupied bandwidth</summary>
        [ScpiName("OBWidth")]
        OBWidth
    }

    /// <summary>
    /// Coupling of the centre frequency step
    /// </summary>
    public enum FreqCenterStepLinkEnum
    {
        /// <summary>Step follows the span</summary>
        [ScpiName("SPAN")]
        SPAN,
        /// <summary>Step follows the resolution bandwidth</summary>
        [ScpiName("RBW")]
        RBW,
        /// <summary>Step set by hand</summary>
        [ScpiName("OFF")]
        OFF
    }

    /// <summary>
    /// Gate trigger source of the emulated instrument
    /// </summary>
    public enum EgateSourceEnum
    {
        /// <summary>External trigger</summary>
        [ScpiName("EXTernal")]
        EXTernal,
        /// <summary>IF power trigger</summary>
        [ScpiName("IFPower")]
        IFPower,
        /// <summary>RF power trigger</summary>
        [ScpiName("RFPower")]
        RFPower
    }

    /// <summary>
    /// Largest FFT width chosen in Preferences
    /// </summary>
    public enum MAXFFTWidth
    {
        Auto,
        Max4kHz,
        Max30kHz,
        Max200kHz,
        Max500kHz,
        Max7d99MHz,
        Max10MHz,
        N_10p08M,
        Max25MHz,
        Max35MHz,
        Max40MHz,
        MaxXMHz
    }

    /// <summary>
    /// Detector of the emulated instrument
    /// </summary>
    public enum DetectorEnum
    {
        /// <summary>Auto peak</summary>
        [ScpiName("APEak")]
        AutoPeak,
        /// <summary>Positive peak</summary>
        [ScpiName("POSitive")]
        PositivePeak,
        /// <summary>Negative peak</summary>
        [ScpiName("NEGative")]
        Pit,
        /// <summary>Sample</summary>
        [ScpiName("SAMPle")]
        Sample,
        /// <summary>RMS</summary>
        [ScpiName("RMS")]
        RmsAverage,
        /// <summary>Average</summary>
        [ScpiName("AVERage")]
        Average,
        /// <summary>Quasi peak</summary>
        [ScpiName("QPEak")]
        QuasiPeak
    }

    /// <summary>
    /// Frequency axis mode
    /// </summary>
    public enum FreqModeEnum
    {
        /// <summary>Zero span</summary>
        [ScpiName("CW")]
        CW,
        /// <summary>Fixed frequency, zero span</summary>
        [ScpiName("FIXed")]
        Fixed,
        /// <summary>Swept span</summary>
        [ScpiName("SWEep")]
        Sweep
    }

    /// <summary>
    /// Absolute or relative Y scale
    /// </summary>
    public enum AbsoluteRelativeEnum
    {
        /// <summary>Absolute</summary>
        [ScpiName("ABSolute")]
        ABSolute,
        /// <summary>Relative</summary>
        [ScpiName("RELative")]
        RELative
    }

    /// <summary>
    /// One window or two
    /// </summary>
    public enum DisplayFormatEnum
    {
        /// <summary>One window</summary>
        [ScpiName("SINGle")]
        Single,
        /// <summary>Two windows</summary>
        [ScpiName("SPLit")]
        Split
    }

    /// <summary>
    /// Predefined colours, values 0 to 15
    /// </summary>
    public enum HcopyCmapPdefinedEnum
    {
        [ScpiName("BLACk")]
        BLACk,
        [ScpiName("BLUE")]
        BLUE,
        [ScpiName("BROWn")]
        BROWn,
        [ScpiName("GREen")]
        GREen,
        [ScpiName("CYAN")]
        CYAN,
        [ScpiName("RED")]
        RED,
        [ScpiName("MAGenta")]
        MAGenta,
        [ScpiName("YELLow")]
        YELLow,
        [ScpiName("WHITe")]
        WHITe,
        [ScpiName("DGRAy")]
        DGRAy,
        [ScpiName("LGRAy")]
        LGRAy,
        [ScpiName("LBLue")]
        LBLue,
        [ScpiName("LGReen")]
        LGReen,
        [ScpiName("LCYan")]
        LCYan,
        [ScpiName("LRED")]
        LRED,
        [ScpiName("LMAGenta")]
        LMAGenta
    }

    /// <summary>
    /// Window size, values 0 and 1
    /// </summary>
    public enum DispWindSizeEnum
    {
        /// <summary>Full screen</summary>
        [ScpiName("LARGe")]
        LARGe,
        /// <summary>Half screen</summary>
        [ScpiName("SMALl")]
        SMALl
    }

    /// <summary>
    /// Hard copy file format
    /// </summary>
    public enum HcopyDeviceLanguageEnum
    {
        /// <summary>Windows metafile</summary>
        [ScpiName("WMF")]
        WMF
    }

    /// <summary>
    /// Automatic statistics scaling
    /// </summary>
    public enum CalculateStatisticsScaleAutoEnum
    {
        /// <summary>Scale once</summary>
        [ScpiName("ONCE")]
        ONCE
    }

    #endregion SA specific categories and enums

    /// <summary>
    /// Time and Frequency unit categories
    /// </summary>
    [UnitList]
    public enum TimeFreqUnitCategory
    {
        /// <summary>
        /// HZ to GHZ are frequency units and NS to KS are time units, each group in ascending
        /// order. Every member has the same GuiName, so only the ScpiName tells them apart.
        /// </summary>
        [GuiName("%"), ScpiName("HZ")]
        HZ,
        [GuiName("%"), ScpiName("KHZ")]
        KHZ,
        [GuiName("%"), ScpiName("MHZ")]
        MHZ,
        [GuiName("%"), ScpiName("GHZ")]
        GHZ,
        [GuiName("%"), ScpiName("NS")]
        NS,
        [GuiName("%"), ScpiName("US")]
        US,
        [GuiName("%"), ScpiName("MS")]
        MS,
        [GuiName("%"), ScpiName("S") ]
        S,
        [GuiName("%"), ScpiName("KS")]
        KS
    }

    /// <summary>
    /// Percent unit category
    /// </summary>
    [UnitList]
    public enum FSPPctUnitCategory
    {
        [GuiName("%"), ScpiName("PCT")]
        PCT
    }

    /// <summary>
    /// Decibel unit category
    /// </summary>
    [UnitList]
    public enum FSPdBUnitCategory
    {
        [GuiName("dB"), ScpiName("DB")]
        DB
    }

	/// <summary>
	/// Enum for the modes for the measurement data
	/// </summary>
	public enum TraceModeEnum
	{
		/// <summary>All valid trace data from current sequence is put in the trace (Clear/Write)</summary>
		[ScpiName("WRITe")]
		Clearwrite,
		/// <summary>Trace data is displayed but not updated</summary>
		[ScpiName("VIEW")]
		View,
		/// <summary>Trace data is calculated as the average of multiple calculated spectra</summary>
		[ScpiName("AVERage")]
		Average,
		/// <summary>Values that are greater than the previous retained sweeps are put in the trace</summary>
		[ScpiName("MAXHold")]
		Maxhold,
		/// <summary>Values that are lesser than the previous retained sweeps are put in the trace</summary>
		[ScpiName("MINHold")]
		Minhold    
	}

	/// <summary>
	/// Horizontal reference position
	/// </summary>
	enum XRefPosition
	{
		/// <summary>
		/// Left is 0, so an unset field of this type reads as Left. This enum has no access
		/// modifier and is therefore internal.
		/// </summary>
		Left,
		Center,
		Right
	}

	/// <summary>
	/// Vertical reference position
	/// </summary>
	enum YRefPosition
	{
		/// <summary>
		/// Top is 0, so an unset field of this type reads as Top. Like XRefPosition, it is
		/// internal.
		/// </summary>
		Top,
		Center,
		Bottom
	}

    /// <summary>
    /// Page Orientation
    /// </summary>
    public enum HcopyPageOrientationEnum
    {
        /// <summary>Landscape</summary>
        [ScpiName("LANDscape")]
        LANDscape,

        /// <summary>Portrait</summary>
        [ScpiName("PORTrait")]
        PORTrait
    }

	/// <summary>
	/// Enum to select which instrument must run when the user presses the PRESET key
	/// </summary>
	public enum SystPresCompEnum
	{
		/// <summary>
		/// OFF comes last, so a field of this type that is never set holds 0 and reads as FSU, not
		/// OFF.
		/// </summary>
		[ScpiName("FSU")]
		FSU,
		[ScpiName("FSP")]
		FSP,
		[ScpiName("FSE")]
		FSE,
		[ScpiName("OFF")]
		OFF
	}

    /// <summary>
    /// If the end of sweep should be indicated with LF, EOI or both
    /// </summary>
    public enum SystCommGpibSelfRterEnum
    {
        /// <summary>
        /// LFEOI is 0, so a field of this type that is never set selects LFEOI.
        /// </summary>
        [ScpiName("LFEOI")]
        LFEOI,
        [ScpiName("EOI")]
        EOI,
    }
    /// <summary>
    /// Offset channels
    /// </summary>
    public enum Offset
    {
        /// <summary>
        /// Explicit values pin A to F at 0 to 5, so each channel keeps its number even if members
        /// are reordered. Unlike most enums here, this one has a GuiName but no ScpiName.
        /// </summary>
        [GuiName("A")]
        Channel_A = 0,
        [GuiName("B")]
        Channel_B = 1,
        [GuiName("C")]
        Channel_C = 2,
        [GuiName("D")]
        Channel_D = 3,
        [GuiName("E")]
        Channel_E = 4,
        [GuiName("F")]
        Channel_F = 5
    }

    #region Interface

    /// <summary>
    /// IPeakSearch Functionality 
    /// </summary>
    public interface IPeakSearchFunctionality
    {
        /// <summary>Does the search</summary>
        /// <param name="mkrNum">Current Marker Number</param>
        /// <param name="type">Peak Search Type</param>
        /// <returns>True if successful</returns>
        bool DoSearch(int mkrNum, GPSA.PeakSearchType type);
    }

    #endregion
}
