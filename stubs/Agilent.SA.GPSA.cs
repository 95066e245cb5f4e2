// Stand-in for the analyzer platform: the swept-analyzer engine, its UI groups and keys (namespace Agilent.SA.GPSA).
using System;
using System.Collections;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    public enum PeakSearchType
    {
        Peak, NextPeak, PeakLeft, PeakRight, MinPeak, NextMinPeak, MinPeakLeft, MinPeakRight, MinimumSearch, NextMinRight, NextMinLeft,
        MarkerMaxSearch = Peak, MarkerNextPeakSearch = NextPeak, MarkerNextLeftPeakSearch = PeakLeft, MarkerNextRightPeakSearch = PeakRight,
    }

    public enum TraceType
    {
        ClearWrite, Average, Maximum, Minimum,
        Clear = ClearWrite, Clear_Write = ClearWrite, Normal = ClearWrite, Normal_1 = ClearWrite, Max_Hold = Maximum, Min_Hold = Minimum,
    }

    public enum MarkerMode
    {
        Off, Normal, Delta, Fixed, Band, Manual,
        OFF = Off, MarkerOff = Off, NORMal = Normal, NORMAL = Normal, DELta = Delta, DELTA = Delta, RELative = Delta,
        DeltaToFixed = Fixed, DELTAMARKERFIXEDRPT = Fixed,
    }

    public enum BandFunctionMode { Off, Noise, PhaseNoise, Pnoise = PhaseNoise }

    public enum PeakCriteriaType { Amplitude }

    public enum RbwFilterBw { Auto, BW_1000kHz, BW_5000kHz, AUTO = Auto }

    public enum LegacyTraceMapping { }

    // Dictionary keys of the display-lines group.
    public static class DisplayLinesNameStrings
    {
        public const string PeakSearchLimitState = "PeakSearchLimitState";
        public const string PeakSearchLimitLeft = "PeakSearchLimitLeft";
        public const string PeakSearchLimitRight = "PeakSearchLimitRight";
        public const string PnoiseHorzVertStates = "PnoiseHorzVertStates";
        public const string PnoiseVertLine = "PnoiseVertLine";
        public const string PnoiseHorzLine = "PnoiseHorzLine";
        public const string DefinedLineArray = "DefinedLineArray";
        public const string DefinedLineStateArray = "DefinedLineStateArray";
        public const string FrequencyLineArray = "FrequencyLineArray";
        public const string FrequencyLineStateArray = "FrequencyLineStateArray";
        public const string TimeLineArray = "TimeLineArray";
        public const string TimeLineStateArray = "TimeLineStateArray";
    }

    // ---- engine ----
    public class SweepParms { public GateDelayCompensation GateDelayCompensation { get; set; } }
    public class SweepEngine { public SweepParms Inputs { get; } = new SweepParms(); }

    public partial class TraceResult
    {
        public double[] X { get; set; } = new double[0];
        public double[] Y { get; set; } = new double[0];
    }

    public class UserTrace { public TraceResult Result { get; set; } = new TraceResult(); }

    public class PeakSearchResults
    {
        public bool Valid { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public interface IPeakSearch
    {
        bool EnableLoExclude { get; set; }
        PeakSearchResults Results { get; }
        double CurrentPosX { get; set; }
        double CurrentPosY { get; set; }
        void CalcMax();
        void CalcNextLower();
    }

    public interface IPeakTableSearch
    {
        bool EnableLoExclude { get; set; }
        double LOFreq { get; }
    }

    // The swept engine: user traces (six), peak search handler, sweep inputs (peak search in Agilent.SA.GPSA.Markers.cs).
    public partial class GpsaEngine
    {
        public SweepEngine Sweep { get; } = new SweepEngine();
        public UserTrace[] UserTraces { get; } = new UserTrace[] { new UserTrace(), new UserTrace(), new UserTrace(), new UserTrace(), new UserTrace(), new UserTrace() };
    }

    public interface ISpectrum { }

    // ---- UI groups of the swept measurement ----
    public class BandGroup
    {
        public IFrequencyParameter Rbw { get; set; }
        public IEnumParameter RbwFilterBw { get; set; }
        public IBooleanParameter RbwMode { get; set; }
        public IFrequencyParameter Vbw { get; set; }
        public IBooleanParameter VbwMode { get; set; }
        public IBooleanParameter VbwRbwMode { get; set; }
        public IDoubleParameter VbwRbwRatio { get; set; }
    }

    public class SpanGroup
    {
        public IFrequencyParameter Span { get; set; }
        public IDoubleParameter SpanRbwRatio { get; set; }
        public IBooleanParameter SpanRbwRatioMode { get; set; }
    }

    public class SweepTimePtsGroup
    {
        public ITimeParameter SweepTime { get; set; }
        public IBooleanParameter SweepTimeAuto { get; set; }
        public IIntParameter SweepPoints { get; set; }
    }

    public class SweepTypeGroup
    {
        public SweepTypeUIEnumParam SweepTypeUI { get; set; }
        public IBooleanParameter SweepTypeMode { get; set; }
    }

    public class AmplitudeGroup
    {
        public IAmplitudeParameter RefLevelUI { get; set; }
        public IRelativeAmplitudeParameter ScalePdiv { get; set; }
        public ScaleTypeEnumParam YScaleType { get; set; }
        public PreampModeEnumParam PreampMode { get; set; }
        public IBooleanParameter MechAttenAuto { get; set; }
        public IRelativeAmplitudeParameter ElecAttenuation { get; set; }
        public IBooleanParameter ElecAttenOn { get; set; }
    }

    public class PeakSearchGroup
    {
        private readonly GPSAMeasurement _meas;
        public PeakSearchGroup(GPSAMeasurement meas, GpsaEngine engine) { _meas = meas; Engine = engine; }
        public GpsaEngine Engine { get; }
        public IAmplitudeParameter Threshold { get; set; }
        public IBooleanParameter ThresholdOn { get; set; }
        public IRelativeAmplitudeParameter Excursion { get; set; }
        public IBooleanParameter ExcursionOn { get; set; }
        public IEnumParameter PeakSearchCriteria { get; set; }

        public bool DoPeak(int mkrNum) { return Engine.PeakSearch(mkrNum, PeakSearchType.Peak); }
        public bool DoMinSearch(int mkrNum) { return Engine.PeakSearch(mkrNum, PeakSearchType.MinimumSearch); }
        public bool DoSearchLock(Agilent.SA.Application.IMeasurement meas, int mkrNum, PeakSearchType type)
        {
            lock (_meas.StateLock) return Engine.PeakSearch(mkrNum, type);
        }
    }

    public class DetectorGroup
    {
        public IEnumParameterArray DetectorFunction { get; set; }
        public IBooleanParameterArray DetectorAuto { get; set; }
    }

    public class UserTraceGroup
    {
        public IEnumParameterArray TraceTypes { get; set; }
        public IBooleanParameterArray TraceUpdates { get; set; }
        public IBooleanParameterArray TraceDisplays { get; set; }
        public IIntParameter SelectedTrace { get; set; }
        public IListParameterArray UserTraceResults { get; set; }
    }

    public class MarkerFuncGroup
    {
        public IEnumParameterArray MarkerFuncMode { get; set; }
        public IDoubleParameterArray MarkerWidth { get; set; }
    }

    public class MarkerToGroup
    {
        private readonly GPSAMeasurement _meas;
        public MarkerToGroup(GPSAMeasurement meas) { _meas = meas; }
        public void MkrToRefLvl(int mkrNum) { _meas.MarkerToRefLevel(mkrNum); }
    }

    public class GateGroup { public IBooleanParameter GateView { get; set; } }

    // Twelve markers (0-5 normal, 6-11 delta); every array registered under its platform key.
    public partial class MarkerGroup
    {
        public const int Count = 12;
        public IEnumParameterArray MarkerModes { get; set; }
        public IBooleanParameterArray State { get; set; }
        public ITimeFreqParameterArray MarkerXPos { get; set; }
        public IDoubleParameterArray MarkerXBase { get; set; }
        public IMarkerYParameterArray MarkerYPos { get; set; }
        public IBooleanParameterArray MarkerLines { get; set; }
        public IIntParameterArray RefMarker { get; set; }
        public IIntParameterArray MarkerTrace { get; set; }
        public IFrequencyParameterArray MarkerCountResolution { get; set; }
        public IBooleanParameter MarkerTableState { get; set; }
        public IIntParameter SelectMarker { get; set; }

        public MarkerGroup(IDataDictionary dict)
        {
            MarkerModes = GPSAMeasurement.Reg(dict, "MarkerMode", () => Sized(new EnumParameterArray<MarkerMode>()));
            State = GPSAMeasurement.Reg(dict, "MarkerState", () => Sized(new BooleanParameterArray()));
            MarkerXPos = GPSAMeasurement.Reg(dict, "MarkerXPos", () => Sized(new TimeFreqParameterArray { MinimumValue = double.NegativeInfinity, MaximumValue = double.PositiveInfinity, DefaultValue = double.NaN }));
            GPSAMeasurement.Reg(dict, "MarkerX", () => Sized(new TimeFreqParameterArray { MinimumValue = double.NegativeInfinity, MaximumValue = double.PositiveInfinity, DefaultValue = double.NaN }));
            MarkerXBase = GPSAMeasurement.Reg(dict, "MarkerXBase", () => Sized(new DoubleParameterArray { MinimumValue = double.NegativeInfinity, MaximumValue = double.PositiveInfinity, DefaultValue = double.NaN }));
            MarkerYPos = GPSAMeasurement.Reg(dict, "MarkerY", () => Sized(new MarkerYParameterArray { MinimumValue = double.NegativeInfinity, MaximumValue = double.PositiveInfinity, DefaultValue = double.NaN }));
            GPSAMeasurement.Reg(dict, "MarkerYBase", () => Sized(new DoubleParameterArray { MinimumValue = double.NegativeInfinity, MaximumValue = double.PositiveInfinity, DefaultValue = double.NaN }));
            MarkerLines = GPSAMeasurement.Reg(dict, "MarkerLines", () => Sized(new BooleanParameterArray()));
            RefMarker = GPSAMeasurement.Reg(dict, "MarkerRef", () => Sized(new IntParameterArray { MinimumValue = 1, MaximumValue = Count, DefaultValue = 1 }));
            MarkerTrace = GPSAMeasurement.Reg(dict, "MarkerTraceNum", () => Sized(new IntParameterArray { MinimumValue = 1, MaximumValue = 6, DefaultValue = 1 }));
            MarkerCountResolution = GPSAMeasurement.Reg(dict, "MarkerCountResolution", () => Sized(new FrequencyParameterArray { MinimumValue = 0.001, MaximumValue = 100e3, DefaultValue = 1000 }));
            GPSAMeasurement.Reg(dict, "MarkerCountState", () => Sized(new BooleanParameterArray()));
            MarkerTableState = GPSAMeasurement.Reg(dict, "MarkerTableState", () => new BooleanParameter());
            SelectMarker = GPSAMeasurement.Reg(dict, "SelectedMarker", () => new IntParameter { MinValue = 1, MaxValue = Count, DefaultValue = 1, Value = 1 });
            Link(dict);
        }

        public void MarkerAllOff()
        {
            for (int i = 0; i < State.Size; i++) { MarkerModes[i].Value = MarkerMode.Off; State[i].Value = false; }
        }

        private static T Sized<T>(T a) where T : IParameterArray { a.Size = Count; return a; }

        // Knob/step providers of the marker X and Y values (step: a tenth of the span / one division).
        public class MarkerXStepProvider : INumericStepProvider
        {
            protected readonly IDataDictionary _dict;
            public MarkerXStepProvider(int index, IDataDictionary dict) { _dict = dict; }
            // A step is a tenth of the span (a millihertz at zero span).
            protected virtual double Step
            {
                get { double span = (_dict?["Span"] as IFrequencyParameter)?.Value ?? 0; return span > 0 ? span / 10 : 1e-3; }
            }
            public double GetNextValue(double currentValue, int steps) { return currentValue + steps * Step; }
        }
        public class MarkerXRpgProvider : MarkerXStepProvider
        {
            public MarkerXRpgProvider(int index, IDataDictionary dict) : base(index, dict) { }
            protected override double Step { get { return base.Step / 100; } }
        }
        public class MarkerYStepProvider : INumericStepProvider
        {
            public MarkerYStepProvider(int index, IDataDictionary dict) { }
            public double GetNextValue(double currentValue, int steps) { return currentValue + steps * 10; }
        }
        public class MarkerYRpgProvider : INumericStepProvider
        {
            public MarkerYRpgProvider(int index, IDataDictionary dict) { }
            public double GetNextValue(double currentValue, int steps) { return currentValue + steps * 0.1; }
        }
    }
}
