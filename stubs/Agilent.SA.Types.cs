// Stand-in for the analyzer platform: platform setting enums (namespace Agilent.SA.Types).
// Every spelling src uses is a member; spellings of one state share its value.
namespace Agilent.SA.Types
{
    public enum Detector
    {
        Normal, Average, Peak, NegativePeak, Sample, Quasi, Rms, Auto,
        DetectorUnknown, DetectorIdle_NoForceUpdate, Auto_NoForceUpdate, Positive_NoForceUpdate, V_NoForceUpdate,
        NORMal = Normal, AutoPeak = Normal, AVERage = Average, V = Average,
        POSitivePEAK = Peak, Positive = Peak, PosPeak = Peak, Pit = NegativePeak,
        Average_RMS = Rms, RmsLog = Rms
    }

    public enum TriggerSource
    {
        Immediate, External, External2, ExternReverse, Video, Line, Frame, RfPower,
        IMMediate = Immediate, EXTernal = External, Extern = External, External1 = External,
        VIDeo = Video, RFPower = RfPower, RF = RfPower, RFBurst = RfPower, rfBurst = RfPower
    }

    public enum Slope { POSitive }

    // Per-device index of the ACP arrays: 0 base station, 1 mobile.
    public enum RadioDevice { BS = 0, RadioDevMS = 1, BTS = BS, BbSa = BS, MmSa = RadioDevMS }

    // Swept or FFT acquisition.
    public enum AcquisitionTech { Standard, Fft, SWP = Standard, Analog = Standard, FFT = Fft, MerSweep = Fft }

    // Resolution bandwidth filter shape; its SCPI names are those of the IF filter and RBW types (GAUSsian, FLATtop, FFT).
    public enum FilterType
    {
        [Keysight.Ccl.Api.UI.ScpiName("GAUSsian")] Gaussian = 0, [Keysight.Ccl.Api.UI.ScpiName("FLATtop")] Flattop = 1,
        [Keysight.Ccl.Api.UI.ScpiName("FFT")] NativeFFT = 2, FlatTop = Flattop, Flatten = Flattop
    }

    public enum RbwShape { GAUSSIAN = FilterType.Gaussian }

    // *IDN? answer: the emulated model's string, the analyzer's own, or the user's.
    public enum IDNResponseModeEnum { Compatibility = 0, System = 1, User = 2, Compat = Compatibility, Standard = Compatibility, Custom = User }

    public enum PNOMappingTable { }

    public enum SweepTypeUI { AUTO_FFT_SWEEP, FFT_SWEEP, Accuracy = AUTO_FFT_SWEEP, Fft = FFT_SWEEP }

    // Rms is the averaging the RMS detector forces; RmsAveraging the user's own choice, which the mode
    // records and restores when another detector is chosen.
    public enum AverageType { None, Rms, RmsAveraging }

    public enum EmcStandard { None, CISPR, MIL, CISPR16 = CISPR, CISPR16_Auto = MIL }

    public enum OnOff { Off, On }

    public enum LegacyEmulationMode { PSA, SWEPT }

    // FORMat:BORDer: NORMal sends the most significant byte first, SWAPped the least.
    public enum ByteOrderType { [Keysight.Ccl.Api.UI.ScpiName("SWAPped")] LittleEndian, [Keysight.Ccl.Api.UI.ScpiName("NORMal")] BigEndian }

    public enum PreampMode { Off, Low }

    public enum AutoAlignType { Off, On }

    public enum DataFormatType { Ascii, Float32, Float64, FloatOrInt32 }

    public enum ExtGain { Preamp, Ms, Bts, BTS = Bts }

    // Y scale of the swept measurement (the "Y Scale Type" parameter).
    public enum ScaleType { [Keysight.Ccl.Api.UI.ScpiName("LOGarithmic")] Log, [Keysight.Ccl.Api.UI.ScpiName("LINear")] Linear }

    // ACP offset frequency reference; Center (the default) measures carrier centre to offset centre.
    public enum OffsetFreqDefineType { Center, LstartOffset, CenterOffset, CstartOffset, OffsetOnly = Center }

    // ACP method whose carriers are integrated from the swept spectrum: the RBW method
    // (value 3 of the "AcpMeasurementMethod" parameter, Agilent.SA.MAC.AclrEnum.MeasurementMethod.RBW).
    public enum AclrMeasurementMethod { Spectrum = 3 }

    // ACP offset fail condition: the absolute limit, the relative limit, both, or either.
    public enum FailCondition { [Keysight.Ccl.Api.UI.ScpiName("ABSolute")] Absolute, [Keysight.Ccl.Api.UI.ScpiName("RELative")] Relative, AND, OR }

    // ACP auto sweep-time rule: normal speed or accuracy.
    public enum AutoSweepTimeRulesSelection { [Keysight.Ccl.Api.UI.ScpiName("NORMal")] Norm, [Keysight.Ccl.Api.UI.ScpiName("ACCuracy")] Accy }

    // How the attenuation is adjusted before a measurement.
    public enum PreAdjustAttenMethod { Off }

    // Internal preamplifier band ("Internal Preamp Band").
    public enum PreampBand { PreampBandLow, PreampBandFull }

    // Settings the mode only hands on (SCPI bindings, panels); their choices as the instrument offers them.
    public enum GateControl { EDGE, LEVel }
    public enum InputCoupling { AC, DC }
    public enum RfInput { RF1, RF2 }
    public enum ReferenceOscillator { INTernal, EXTernal }
    public enum AmpcorTable { Table1, Table2, Table3, Table4, Table5, Table6 }
}
