// Stand-in for the analyzer platform: the base measurement's markers and peak search (namespace Agilent.SA.GPSA).
// Twelve marker slots: a marker is on when its mode is not Off (State follows the mode and the mode the State);
// MarkerXBase/MarkerYBase hold the absolute position and level, MarkerXPos/MarkerYPos what is shown (a delta
// marker's X relative to the marker MarkerRef names, its level in dB relative to the fixed reference point when
// one is on, else to that marker).
// A marker's Y follows its trace at its X after every sweep and every move; a fixed reference point keeps its
// position and level (in the unit it was taken in). Every write of a marker's X places it. Peak search works
// on the marker's trace with threshold and excursion (in dB whatever the trace's unit), LO exclusion and the
// peak-search limits.
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Measurements;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    public partial class MarkerGroup
    {
        private GpsaEngine _engine;
        private IDataDictionary _dict;
        private IDoubleParameterArray _markerX;
        private IDoubleParameterArray _yBase;
        private IBooleanParameterArray _countState;
        private IFrequencyParameterArray _countResults;
        private int _linking;

        public IDoubleParameterArray MarkerYBase { get { return _yBase; } }

        private void Link(IDataDictionary dict)
        {
            _dict = dict;
            _markerX = dict?["MarkerX"] as IDoubleParameterArray;
            _yBase = dict?["MarkerYBase"] as IDoubleParameterArray;
            _countState = dict?["MarkerCountState"] as IBooleanParameterArray;
            _countResults = dict?["MarkerCountResults"] as IFrequencyParameterArray;
            for (int i = 0; i < Count; i++)
            {
                int m = i;
                MarkerModes[i].ValueChanged += (s, e) => OnMode(m);
                State[i].ValueChanged += (s, e) => OnState(m);
                MarkerXBase[i].ValueChanged += (s, e) => OnXBase(m);
                MarkerXPos[i].ValueChanged += (s, e) => OnXPos(m);
                if (_markerX != null) _markerX[i].DataTouched += (s, e) => OnMarkerX(m);   // every write places
                if (_countState != null) _countState[i].ValueChanged += (s, e) => { if (_linking == 0) Update(); };
            }
        }

        internal void Attach(GpsaEngine engine)
        {
            _engine = engine;
            // a band function changes what the marker reads
            if (_dict?["MarkerFunction"] is IEnumParameterArray func)
                for (int i = 0; i < func.Size; i++) func[i].ValueChanged += (s, e) => { if (_linking == 0) Update(); };
        }

        // The platform's marker commands the mode's jobs use: the X entry and the peak searches.
        public void AddScpi(Keysight.Ccl.Api.UI.Scpi.ScpiExtender platform)
        {
            if (_markerX != null) platform.SetArrayScpiCommand(_markerX, "CALCulate:MARKer<12>:X");
            platform.SetImmediateActionCommand(Search(PeakSearchType.Peak), "CALCulate:MARKer<12>:MAXimum[:PEAK]");
            platform.SetImmediateActionCommand(Search(PeakSearchType.NextPeak), "CALCulate:MARKer<12>:MAXimum:NEXT");
            platform.SetImmediateActionCommand(Search(PeakSearchType.PeakLeft), "CALCulate:MARKer<12>:MAXimum:LEFT");
            platform.SetImmediateActionCommand(Search(PeakSearchType.PeakRight), "CALCulate:MARKer<12>:MAXimum:RIGHt");
            platform.SetImmediateActionCommand(Search(PeakSearchType.MinimumSearch), "CALCulate:MARKer<12>:MINimum[:PEAK]");
        }

        private ImmediateAction Search(PeakSearchType type)
        {
            return new ImmediateAction
            {
                IsArray = true,
                MethodParameters = new Keysight.Ccl.Api.UI.DataElement[] { new Keysight.Ccl.Api.UI.IntDataElement(1) },
                CallbackDelegate = new Action<int>(n => _engine?.PeakSearch(n, type)),
            };
        }

        private MarkerMode Mode(int i) { return (MarkerMode)(int)MarkerModes[i].Value; }
        public bool IsOn(int i) { return Mode(i) != MarkerMode.Off; }

        private void OnMode(int i)
        {
            bool on = IsOn(i);
            if (State[i].Value != on) State[i].Value = on;
            // a marker that becomes the fixed reference point keeps the position and level it has now
            if (Mode(i) == MarkerMode.DeltaToFixed) Fix(i);
            if (_linking == 0) { Place(i, false); Update(); }
        }

        // A fixed reference point takes the position and level of its base X now and keeps them, the level in
        // the unit and impedance the trace has now.
        private readonly AntennaAmplitudeUnit[] _fixedUnit = new AntennaAmplitudeUnit[Count];
        private readonly double[] _fixedImpedance = new double[Count];

        internal void Fix(int i)
        {
            _fixedUnit[i] = GPSAMeasurement.TraceUnit;
            _fixedImpedance[i] = GPSAMeasurement.TraceImpedance;
            Internal(() =>
            {
                double x = MarkerXBase[i].Value, y = Level(i, x);
                if (_yBase != null) _yBase[i].Value = y;
                MarkerXPos[i].Value = x;
                MarkerYPos[i].Value = y;
            });
        }

        // The platform's own writes: rules adjust to them, but take them for no user change.
        private void Internal(Action write)
        {
            _linking++;
            try
            {
                global::Common.DR.DependencyResolver resolver = _engine?.Measurement?.DependencyResolver;
                if (resolver != null) resolver.RunInternal(write); else write();
            }
            finally { _linking--; }
        }

        private void OnState(int i)
        {
            if (State[i].Value && !IsOn(i)) MarkerModes[i].Value = MarkerMode.Normal;
            else if (!State[i].Value && IsOn(i)) MarkerModes[i].Value = MarkerMode.Off;
        }

        private void OnXBase(int i)
        {
            if (_linking != 0) return;
            Place(i, true);
            Update();
        }

        // A marker that is on with no X (NaN) falls to the centre of its trace: when it comes on, and when its
        // X is cleared (the mode does so before it searches the peaks) while no peak is free for it: none that
        // its peak search finds (highest, then each next lower) and no marker that is on holds.
        private void Place(int i, bool search)
        {
            if (!double.IsNaN(MarkerXBase[i].Value) || !IsOn(i) || (search && FreePeak(i))) return;
            TraceResult t = _engine?.TraceOfMarker(i);
            if (t != null && t.X.Length > 0) Internal(() => MarkerXBase[i].Value = (t.X[0] + t.X[t.X.Length - 1]) / 2);
        }

        private bool FreePeak(int i)
        {
            if (_engine == null) return false;
            BasePeakSearch ps = (BasePeakSearch)_engine.PkSearchHandler.Items[i];
            for (ps.CalcMax(); ps.Results.Valid; ps.CalcNextLower())
            {
                bool taken = false;
                for (int j = 0; j < Count; j++) taken |= State[j].Value && MarkerXBase[j].Value == ps.Results.X;
                if (!taken) return true;
                ps.CurrentPosX = ps.Results.X;
                ps.CurrentPosY = ps.Results.Y;
            }
            return false;
        }

        // A shown position written from outside moves the marker: a delta's shown X is relative to its reference.
        private void OnXPos(int i)
        {
            if (_linking != 0) return;
            double x = MarkerXPos[i].Value;
            int r = Mode(i) == MarkerMode.Delta ? Reference(i) : -1;
            MarkerXBase[i].Value = r >= 0 ? x + MarkerXBase[r].Value : x;
            Update();
        }

        private void OnMarkerX(int i)
        {
            if (_linking != 0) return;
            double x = _markerX[i].Value;
            if (!double.IsNaN(x) && !double.IsInfinity(x)) MarkerXPos[i].Value = x;
        }

        // The reference of a delta marker's X: the MarkerRef slot (the mode keeps it at marker 1).
        public int Reference(int i)
        {
            int r = RefMarker[i].Value - 1;
            return r >= 0 && r < Count && r != i ? r : (i == 0 ? -1 : 0);
        }

        // The reference of a delta marker's level: a fixed reference point that is on, else its X reference.
        private int LevelReference(int i)
        {
            for (int j = 0; j < Count; j++)
                if (j != i && Mode(j) == MarkerMode.DeltaToFixed) return j;
            return Reference(i);
        }

        // Recomputes every marker that is on: level at its X on its trace, shown position and level.
        public void Update() { Internal(Refresh); }

        private void Refresh()
        {
            for (int i = 0; i < Count; i++)
            {
                if (!IsOn(i) || Mode(i) == MarkerMode.DeltaToFixed) continue;
                double y = Level(i, MarkerXBase[i].Value);
                if (_yBase != null) _yBase[i].Value = y;
            }
            for (int i = 0; i < Count; i++)
            {
                if (!IsOn(i) || Mode(i) == MarkerMode.DeltaToFixed) continue;
                double x = MarkerXBase[i].Value, y = YBase(i);
                if (Mode(i) == MarkerMode.Delta)
                {
                    int r = Reference(i), l = LevelReference(i);
                    x = r < 0 ? double.NaN : x - MarkerXBase[r].Value;
                    y = l < 0 ? double.NaN : GPSAMeasurement.TraceDbm(y) - Dbm(l);   // in dB
                }
                MarkerXPos[i].Value = x;
                MarkerYPos[i].Value = y;
                if (_countState != null && _countResults != null && _countState[i].Value)
                    _countResults[i].Value = Counted(MarkerXBase[i].Value, MarkerCountResolution[i].Value);
            }
        }

        private double YBase(int i)
        {
            if (Mode(i) == MarkerMode.DeltaToFixed) return MarkerYPos[i].Value;
            return _yBase != null ? _yBase[i].Value : MarkerYPos[i].Value;
        }

        // A marker's level in dBm: a fixed reference point's in the unit it was taken in.
        private double Dbm(int i)
        {
            if (Mode(i) == MarkerMode.DeltaToFixed) return GPSAMeasurement.Dbm(YBase(i), _fixedUnit[i], _fixedImpedance[i]);
            return GPSAMeasurement.TraceDbm(YBase(i));
        }

        // Trace value at the point nearest x; a noise or phase-noise marker gives the level per hertz of the RBW.
        private double Level(int i, double x)
        {
            TraceResult t = _engine?.TraceOfMarker(i);
            if (t == null || double.IsNaN(x)) return double.NaN;
            int k = t.IndexOf(x);
            if (k < 0) return double.NaN;
            double y = t.Y[k];
            BandFunctionMode f = BandFunctionMode.Off;
            if (_dict?["MarkerFunction"] is IEnumParameterArray func && i < func.Size) f = (BandFunctionMode)(int)func[i].Value;
            if (f == BandFunctionMode.Noise || f == BandFunctionMode.PhaseNoise)
            {
                double rbw = Math.Max((_dict?["Resolution Band Width"] as IDoubleParameter)?.Value ?? 1, 1e-3);
                // in the trace's unit: a power is divided by the RBW, a voltage or a current by its root
                AntennaAmplitudeUnit unit = GPSAMeasurement.TraceUnit;
                if (unit == AntennaAmplitudeUnit.Watt) y /= rbw;
                else if (unit == AntennaAmplitudeUnit.Volt || unit == AntennaAmplitudeUnit.Ampere) y /= Math.Sqrt(rbw);
                else y -= 10 * Math.Log10(rbw);
            }
            return y;
        }

        // The counter: the frequency of the strongest input tone within the RBW around x, in steps of the resolution.
        private double Counted(double x, double resolution)
        {
            double rbw = (_dict?["Resolution Band Width"] as IDoubleParameter)?.Value ?? 1;
            double f = x, best = double.NegativeInfinity;
            foreach (var tone in Agilent.SA.MAC.SimulatedSignal.Current.Tones)
                if (Math.Abs(tone.Key - x) <= rbw && tone.Value > best) { best = tone.Value; f = tone.Key; }
            return resolution > 0 ? Math.Round(f / resolution) * resolution : f;
        }
    }

    public partial class TraceResult
    {
        // Index of the point nearest x, -1 for an empty trace.
        public int IndexOf(double x)
        {
            int n = Y.Length;
            if (n == 0) return -1;
            if (X.Length != n || n == 1 || X[n - 1] == X[0]) return 0;
            int k = (int)Math.Round((x - X[0]) / (X[n - 1] - X[0]) * (n - 1));
            return Math.Max(0, Math.Min(n - 1, k));
        }
    }

    // Peak search over one marker's trace. Peaks and minima honour the threshold (a lower limit for peaks,
    // an upper one for minima), the excursion (the signal must fall by it on both sides), the LO exclusion
    // and the peak-search limits; the highest point and the lowest point honour all but the excursion.
    public partial class BasePeakSearch : IPeakSearch, IPeakTableSearch
    {
        private readonly GpsaEngine _engine;
        private readonly int _slot;
        public BasePeakSearch(GpsaEngine engine, int slot) { _engine = engine; _slot = slot; }

        public bool EnableLoExclude { get; set; } = true;
        public PeakSearchResults Results { get; } = new PeakSearchResults();
        public double CurrentPosX { get; set; }
        public double CurrentPosY { get; set; }
        public bool ThresholdOn { get; set; }
        public bool ExcursionOn { get; set; }
        public TraceResult TargetTrace { get { return _engine.TraceOfMarker(_slot) ?? new TraceResult(); } }
        public int[] Peaks { get; private set; } = new int[0];
        public int PeaksLength { get { return Peaks.Length; } }

        // Peaks below this frequency are the LO feedthrough: three resolution bandwidths above 0 Hz.
        public double LOFreq { get { return 3 * _engine.Number("Resolution Band Width", 0); } }

        private double Threshold { get { return _engine.Number("Peak Threshold", double.NegativeInfinity); } }
        private double Excursion { get { return _engine.Number("Peak Excursion", 0); } }

        // The qualifying peaks, in trace order.
        public void BuildPeakList() { Peaks = Extremes(1).ToArray(); }

        public void CalcMax() { Set(Best(1)); }
        public void CalcMin() { Set(Best(-1)); }
        public void CalcNextLower() { Set(Next(1, (i, y) => y[i] < CurrentPosY, (a, b, y) => y[a] > y[b])); }
        public void CalcNextHigherMin() { Set(Next(-1, (i, y) => y[i] > CurrentPosY, (a, b, y) => y[a] < y[b])); }
        public void CalcNextLeft(int sign) { Set(Next(sign, (i, y) => X(i) < CurrentPosX, (a, b, y) => X(a) > X(b))); }
        public void CalcNextRight(int sign) { Set(Next(sign, (i, y) => X(i) > CurrentPosX, (a, b, y) => X(a) < X(b))); }

        private double X(int i) { TraceResult t = TargetTrace; return i < t.X.Length ? t.X[i] : i; }

        private bool Allowed(int i, int sign, bool withThreshold)
        {
            double[] y = TargetTrace.Y;
            double x = X(i);
            if (_engine.Flag("PeakSearchLimitState") && (x < _engine.Number("PeakSearchLimitLeft", double.MinValue) || x > _engine.Number("PeakSearchLimitRight", double.MaxValue))) return false;
            if (EnableLoExclude && _engine.Number("Span", 0) > 0 && x < LOFreq) return false;
            if (withThreshold && _engine.Flag("PeakThresholdOn") && sign * (GPSAMeasurement.TraceDbm(y[i]) - Threshold) < 0) return false;
            return true;
        }

        // Highest (sign 1) or lowest (sign -1) allowed point.
        private int Best(int sign)
        {
            double[] y = TargetTrace.Y;
            int best = -1;
            for (int i = 0; i < y.Length; i++)
                if (Allowed(i, sign, true) && (best < 0 || sign * (y[i] - y[best]) > 0)) best = i;
            return best;
        }

        private int Next(int sign, Func<int, double[], bool> wanted, Func<int, int, double[], bool> better)
        {
            double[] y = TargetTrace.Y;
            int best = -1;
            foreach (int i in Extremes(sign))
                if (wanted(i, y) && (best < 0 || better(i, best, y))) best = i;
            return best;
        }

        // Local maxima (sign 1) or minima (sign -1) that qualify; the excursion in dB.
        private List<int> Extremes(int sign)
        {
            double[] y = Array.ConvertAll(TargetTrace.Y, GPSAMeasurement.TraceDbm);
            int n = y.Length;
            var list = new List<int>();
            bool excursionOn = _engine.Flag("PeakExcursionOn");
            double exc = Excursion;
            for (int i = 0; i < n; i++)
            {
                double v = sign * y[i];
                bool left = i == 0 ? n > 1 && v > sign * y[1] : v > sign * y[i - 1];
                bool right = i == n - 1 ? n > 1 && v > sign * y[i - 1] : v >= sign * y[i + 1];
                if (i == 0) right = true;
                if (i == n - 1) left = true;
                if (!left || !right || !Allowed(i, sign, true)) continue;
                if (excursionOn && !(Falls(y, i, -1, sign) >= exc && Falls(y, i, 1, sign) >= exc)) continue;
                list.Add(i);
            }
            return list;
        }

        // How far the trace falls from point i (a rise for minima) before it passes it, going one way.
        private static double Falls(double[] y, int i, int step, int sign)
        {
            double v = sign * y[i], low = v;
            for (int j = i + step; j >= 0 && j < y.Length && sign * y[j] <= v; j += step) low = Math.Min(low, sign * y[j]);
            return v - low;
        }

        private void Set(int i)
        {
            TraceResult t = TargetTrace;
            Results.Valid = i >= 0 && i < t.Y.Length;
            if (Results.Valid) { Results.X = X(i); Results.Y = t.Y[i]; }
        }
    }

    public partial class PeakSearchHandler
    {
        private readonly GpsaEngine _engine;
        public PeakSearchHandler(GpsaEngine engine)
        {
            _engine = engine;
            for (int i = 0; i < MarkerGroup.Count; i++) Items.Add(new BasePeakSearch(engine, i));
            PeakTableSearch = (BasePeakSearch)Items[6];
        }
        public List<object> Items { get; } = new List<object>();
        public IList<IPeakSearch> PeakSearchArray { get { return Items.ConvertAll(o => (IPeakSearch)o); } }
        public IPeakTableSearch PeakTableSearch { get; private set; }
        public PeakSearchType LastSearchType { get; set; }

        // The search the peak-search key makes: the highest peak.
        public PeakSearchType DeterminePeakSearchType() { return PeakSearchType.Peak; }
        public void SetThresholdOn(bool on) { foreach (BasePeakSearch p in Items) p.ThresholdOn = on; }
        public void SetExcursionOn(bool on) { foreach (BasePeakSearch p in Items) p.ExcursionOn = on; }
    }

    public partial class GpsaEngine
    {
        private GPSAMeasurement _meas;

        public GpsaEngine() { PkSearchHandler = new PeakSearchHandler(this); }
        public PeakSearchHandler PkSearchHandler { get; }

        internal GPSAMeasurement Measurement { get { return _meas; } }

        internal void Attach(GPSAMeasurement meas)
        {
            _meas = meas;
            meas.MarkerUI?.Attach(this);
            meas.FollowUnit();
        }

        internal double Number(string key, double otherwise)
        {
            return _meas?.DataDictionary?[key] is IDoubleParameter p ? p.Value : otherwise;
        }

        internal bool Flag(string key)
        {
            return _meas?.DataDictionary?[key] is IBooleanParameter p && p.Value;
        }

        // The trace a marker reads: the user trace its MarkerTraceNum names (1 to 6).
        internal TraceResult TraceOfMarker(int marker)
        {
            MarkerGroup markers = _meas?.MarkerUI;
            int t = markers != null && marker >= 0 && marker < markers.MarkerTrace.Size ? markers.MarkerTrace[marker].Value - 1 : 0;
            return UserTraces[t >= 0 && t < UserTraces.Length ? t : 0].Result;
        }

        // Moves marker mkrNum (1-based) to what the search type names, switching it on; false when there is none.
        public bool PeakSearch(int mkrNum, PeakSearchType type)
        {
            PkSearchHandler.LastSearchType = type;
            MarkerGroup markers = _meas?.MarkerUI;
            if (markers == null || mkrNum < 1 || mkrNum > MarkerGroup.Count) return false;
            int i = mkrNum - 1;
            BasePeakSearch ps = (BasePeakSearch)PkSearchHandler.Items[i];
            ps.CurrentPosX = markers.MarkerXBase[i].Value;
            TraceResult trace = TraceOfMarker(i);
            int at = double.IsNaN(ps.CurrentPosX) ? -1 : trace.IndexOf(ps.CurrentPosX);
            ps.CurrentPosY = at < 0 ? double.NaN : trace.Y[at];
            switch (type)
            {
                case PeakSearchType.NextPeak: ps.CalcNextLower(); break;
                case PeakSearchType.PeakLeft: ps.CalcNextLeft(1); break;
                case PeakSearchType.PeakRight: ps.CalcNextRight(1); break;
                case PeakSearchType.MinPeak:
                case PeakSearchType.MinimumSearch: ps.CalcMin(); break;
                case PeakSearchType.NextMinPeak: ps.CalcNextHigherMin(); break;
                case PeakSearchType.MinPeakLeft:
                case PeakSearchType.NextMinLeft: ps.CalcNextLeft(-1); break;
                case PeakSearchType.MinPeakRight:
                case PeakSearchType.NextMinRight: ps.CalcNextRight(-1); break;
                default: ps.CalcMax(); break;
            }
            if (!ps.Results.Valid) return false;
            ps.CurrentPosX = ps.Results.X;
            ps.CurrentPosY = ps.Results.Y;
            if (!markers.IsOn(i)) markers.MarkerModes[i].Value = MarkerMode.Normal;
            markers.MarkerXBase[i].Value = ps.Results.X;
            if (markers.MarkerModes[i].Value == MarkerMode.DeltaToFixed) markers.Fix(i);   // a searched reference point moves
            markers.Update();
            return true;
        }
    }
}
