// Stand-in for the analyzer platform: the base measurement's swept cycle and its hardware (namespace
// Agilent.SA.Measurements). Setup reads centre, span, points, RBW, sweep time and each trace's detector;
// acquisition takes the trace from the simulated input signal (SimulatedSignal), adds the correction tables that
// are on and gives it in the Y axis unit (a change of that unit or the impedance gives the held traces in the
// new one at once); processing applies the trace
// type (clear/write, average, max hold, min hold) over the average count, publishes the user traces and moves
// the markers' levels. The cycle is synchronous: INIT runs one measurement (the average count of sweeps when
// averaging is on) from a cleared count; a wait (*WAI, *OPC?) runs the sweeps still due, and in continuous mode
// one more sweep.
using System;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.GPSA;
using Agilent.SA.MAC;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Detector = Agilent.SA.Types.Detector;

namespace Agilent.SA.Measurements
{
    public partial class GPSAMeasurement
    {
        private const int MaxSweepsPerWait = 100000;
        private readonly object _cycleLock = new object();
        private bool _running, _aborted, _swept;
        private SweepSetup _setup;
        private readonly double[][] _acquired = new double[6][];
        private readonly Dictionary<string, double[]> _hardwareCache = new Dictionary<string, double[]>();

        // What a sweep is taken with, read at setup.
        private sealed class SweepSetup
        {
            public double Start, Stop, Rbw, SweepTime;
            public int Points;
            public bool ZeroSpan;
            public readonly Detector[] Detectors = new Detector[6];
        }

        // Sweeps needed for one measurement: the average count while averaging is on, else one.
        private int SweepsDue
        {
            get { return AverageState != null && AverageState.Value && _averageNumber != null ? Math.Max(1, _averageNumber.Value) : 1; }
        }

        private bool MeasurementDone { get { return _averageCounter == null || _averageCounter.Value >= SweepsDue; } }

        // INIT: one measurement from a cleared count (averages and holds start again).
        public void InitiateMeasurement()
        {
            lock (_cycleLock)
            {
                if (_running) return;
                if (_averageCounter != null) _averageCounter.Value = 0;
                Run(false);
            }
        }

        // The host's wait (*WAI, *OPC?): the sweeps still due; in continuous mode at least one more sweep.
        public void CompletePendingSweeps()
        {
            lock (_cycleLock)
            {
                if (_running) return;
                if (!MeasurementDone || (ContinuousMode != null && ContinuousMode.Value)) Run(true);
            }
        }

        private void Run(bool atLeastOne)
        {
            _running = true;
            _aborted = false;
            try
            {
                OnSetup();
                for (int n = 0; n < MaxSweepsPerWait && !_aborted; n++)
                {
                    _swept = false;
                    OnReady();
                    OnAcquisition();
                    OnProcessResults();
                    ExitProcessResults();
                    // a cycle that did not sweep (IQ or another engine) is one pass
                    if (!_swept || MeasurementDone) break;
                }
            }
            finally { _running = false; }
        }

        public void Abort()
        {
            _aborted = true;
            if (_running) OnAbort(MeasStateMachine.MeasState.Acquisition);
        }

        // The cycle is synchronous: when InitiateMeasurement returns, the measurement is done.
        public void WaitMeasureDone() { }

        public override void AbortAndRestart(bool forceRestart)
        {
            Abort();
            if (forceRestart || (ContinuousMode != null && ContinuousMode.Value)) InitiateMeasurement();
        }

        protected virtual void OnSetup()
        {
            double center = (_dataDictionary?["Center Frequency"] as IDoubleParameter)?.Value ?? 0;
            double span = SpanUI.Span?.Value ?? 0;
            var s = new SweepSetup
            {
                Start = center - span / 2,
                Stop = center + span / 2,
                Points = Math.Max(1, SweepTimePtsUI.SweepPoints?.Value ?? 1001),
                Rbw = BandUI.Rbw?.Value ?? 1e6,
                SweepTime = SweepTimePtsUI.SweepTime?.Value ?? 0,
                ZeroSpan = span == 0,
            };
            for (int t = 0; t < 6; t++)
            {
                bool auto = DetectorUI.DetectorAuto == null || DetectorUI.DetectorAuto[t].Value;
                s.Detectors[t] = auto || DetectorUI.DetectorFunction == null ? Detector.Auto : (Detector)(int)DetectorUI.DetectorFunction[t].Value;
            }
            _setup = s;
        }

        protected virtual void OnReady() { }

        // The hardware: each updating trace is taken from the simulated signal with its detector.
        protected virtual void OnAcquisition()
        {
            SweepSetup s = _setup;
            if (s == null) return;
            for (int t = 0; t < 6; t++)
                _acquired[t] = Updating(t) ? Shown(s, Acquire(s, s.Detectors[t])) : null;
        }

        // What the trace shows: the detected level plus the correction at each point's frequency, in the Y axis unit.
        private double[] Shown(SweepSetup s, double[] dbm)
        {
            var unit = _dataDictionary?["Y Axis Unit"] as IAmplitudeUnitParameter;
            double z = (_dataDictionary?["Impedance"] as IDoubleParameter)?.Value ?? 50;
            TraceUnit = unit == null ? AntennaAmplitudeUnit.DBM : unit.Value;
            TraceImpedance = z;
            double[] y = new double[dbm.Length];
            for (int i = 0; i < y.Length; i++)
            {
                double f = s.ZeroSpan ? s.Start : (s.Points > 1 ? s.Start + (s.Stop - s.Start) * i / (s.Points - 1) : (s.Start + s.Stop) / 2);
                y[i] = InUnit(dbm[i] + Correction(f), TraceUnit, z);
            }
            return y;
        }

        // The unit and impedance the traces were last given in: what reads a trace in dB (the power engines,
        // the peak search, the graph) takes it back to dBm with TraceDbm.
        internal static AntennaAmplitudeUnit TraceUnit { get; private set; } = AntennaAmplitudeUnit.DBM;
        internal static double TraceImpedance { get; private set; } = 50;

        // A change of the Y axis unit or the impedance gives the held traces in the new one at once, so that
        // TraceUnit holds for every trace; the markers read them again.
        internal void FollowUnit()
        {
            foreach (string key in new[] { "Y Axis Unit", "Impedance" })
                if (_dataDictionary?[key] is IDataObject p) p.ValueChanged += (s, e) => ToUnit();
        }

        private void ToUnit()
        {
            var unit = _dataDictionary?["Y Axis Unit"] as IAmplitudeUnitParameter;
            AntennaAmplitudeUnit u = unit == null ? AntennaAmplitudeUnit.DBM : unit.Value;
            double z = (_dataDictionary?["Impedance"] as IDoubleParameter)?.Value ?? 50;
            lock (GpsaEngine)
            {
                for (int t = 0; t < 6; t++)
                {
                    TraceResult r = GpsaEngine.UserTraces[t].Result;
                    if (r.Y.Length == 0) continue;
                    double[] y = Array.ConvertAll(r.Y, v => InUnit(TraceDbm(v), u, z));
                    GpsaEngine.UserTraces[t].Result = new TraceResult { X = r.X, Y = y };
                    if (UserTraceUI.UserTraceResults != null) UserTraceUI.UserTraceResults[t].Value = new ListValue(y);
                }
                TraceUnit = u;
                TraceImpedance = z;
            }
            MarkerUI?.Update();
        }

        // A trace value in dBm: the inverse of InUnit.
        internal static double TraceDbm(double y) { return Dbm(y, TraceUnit, TraceImpedance); }

        // A level in the given unit across z (ohm), in dBm.
        internal static double Dbm(double y, AntennaAmplitudeUnit unit, double z)
        {
            switch (unit)
            {
                case AntennaAmplitudeUnit.DBMV: return y - 30 - 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBUV: return y - 90 - 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBUA: return y - 90 + 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBPW: return y - 90;
                case AntennaAmplitudeUnit.Watt: return 10 * Math.Log10(y) + 30;
                case AntennaAmplitudeUnit.Volt: return 10 * Math.Log10(y * y / z) + 30;
                case AntennaAmplitudeUnit.Ampere: return 10 * Math.Log10(y * y * z) + 30;
                default: return y;
            }
        }

        // A level in dBm in the given unit, across the input impedance z (ohm).
        private static double InUnit(double dbm, AntennaAmplitudeUnit unit, double z)
        {
            double watt = Math.Pow(10, (dbm - 30) / 10);
            switch (unit)
            {
                case AntennaAmplitudeUnit.DBMV: return dbm + 30 + 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBUV: return dbm + 90 + 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBUA: return dbm + 90 - 10 * Math.Log10(z);
                case AntennaAmplitudeUnit.DBPW: return dbm + 90;
                case AntennaAmplitudeUnit.Watt: return watt;
                case AntennaAmplitudeUnit.Volt: return Math.Sqrt(watt * z);
                case AntennaAmplitudeUnit.Ampere: return Math.Sqrt(watt / z);
                default: return dbm;
            }
        }

        private bool Updating(int t) { return UserTraceUI.TraceUpdates == null || UserTraceUI.TraceUpdates[t].Value; }

        // One point per bucket: the bucket is sampled finely (a quarter of the RBW apart, up to 16 samples)
        // and the detector reduces the samples. Zero span measures the centre frequency over time.
        private double[] Acquire(SweepSetup s, Detector detector)
        {
            SimulatedSignal signal = SimulatedSignal.Current;
            string key = string.Join("|", s.Start, s.Stop, s.Points, s.Rbw, s.ZeroSpan, detector, signal.NoiseDensity,
                string.Join(";", signal.Tones.Select(tone => tone.Key + "@" + tone.Value)));
            lock (_hardwareCache)
            {
                if (_hardwareCache.TryGetValue(key, out double[] cached)) return cached;
                if (_hardwareCache.Count > 64) _hardwareCache.Clear();
                int n = s.Points;
                double[] y = new double[n];
                if (s.ZeroSpan)
                {
                    double level = signal.Spectrum(s.Start, s.Start, 1, s.Rbw)[0];
                    for (int i = 0; i < n; i++) y[i] = level;
                }
                else
                {
                    double step = n > 1 ? (s.Stop - s.Start) / (n - 1) : 0;
                    int k = step > 0 ? Math.Min(16, Math.Max(1, (int)Math.Ceiling(step / (s.Rbw / 4)))) : 1;
                    double fine = step / k;
                    double[] f = signal.Spectrum(s.Start - step / 2 + fine / 2, s.Stop + step / 2 - fine / 2, n * k, s.Rbw);
                    for (int i = 0; i < n; i++) y[i] = Detect(f, i * k, k, detector);
                }
                _hardwareCache[key] = y;
                return y;
            }
        }

        private static double Detect(double[] f, int first, int count, Detector detector)
        {
            switch (detector)
            {
                case Detector.Sample: return f[first + count / 2];
                case Detector.NegativePeak: return Reduce(f, first, count, Math.Min);
                case Detector.Average:
                    {
                        double sum = 0;
                        for (int j = 0; j < count; j++) sum += f[first + j];
                        return sum / count;
                    }
                case Detector.Rms:
                    {
                        double mw = 0;
                        for (int j = 0; j < count; j++) mw += Math.Pow(10, f[first + j] / 10);
                        return 10 * Math.Log10(mw / count);
                    }
                default: return Reduce(f, first, count, Math.Max);
            }
        }

        private static double Reduce(double[] f, int first, int count, Func<double, double, double> pick)
        {
            double v = f[first];
            for (int j = 1; j < count; j++) v = pick(v, f[first + j]);
            return v;
        }

        // Trace math over the average count, then the user traces, the count and the markers.
        protected virtual void OnProcessResults()
        {
            SweepSetup s = _setup;
            if (s == null) return;
            int number = Math.Max(1, _averageNumber?.Value ?? 1);
            int count = _averageCounter?.Value ?? 0;
            if (count >= number && _averageMode != null && _averageMode.Value == ExpRepeatParameter.ExpRepeat.Repeat) count = 0;
            int k = Math.Min(count + 1, number);
            double[] x = new double[s.Points];
            for (int i = 0; i < s.Points; i++)
                x[i] = s.ZeroSpan ? (s.Points > 1 ? s.SweepTime * i / (s.Points - 1) : 0) : (s.Points > 1 ? s.Start + (s.Stop - s.Start) * i / (s.Points - 1) : (s.Start + s.Stop) / 2);
            lock (GpsaEngine)
            {
                for (int t = 0; t < 6; t++)
                {
                    double[] fresh = _acquired[t];
                    if (fresh == null) continue;
                    double[] old = GpsaEngine.UserTraces[t].Result.Y;
                    bool restart = k == 1 || old.Length != fresh.Length;
                    double[] y = new double[fresh.Length];
                    TraceType type = UserTraceUI.TraceTypes == null ? TraceType.ClearWrite : (TraceType)(int)UserTraceUI.TraceTypes[t].Value;
                    for (int i = 0; i < y.Length; i++)
                    {
                        if (restart) { y[i] = fresh[i]; continue; }
                        switch (type)
                        {
                            case TraceType.Average: y[i] = old[i] + (fresh[i] - old[i]) / k; break;
                            case TraceType.Maximum: y[i] = Math.Max(old[i], fresh[i]); break;
                            case TraceType.Minimum: y[i] = Math.Min(old[i], fresh[i]); break;
                            default: y[i] = fresh[i]; break;
                        }
                    }
                    GpsaEngine.UserTraces[t].Result = new TraceResult { X = x, Y = y };
                    if (UserTraceUI.UserTraceResults != null) UserTraceUI.UserTraceResults[t].Value = new ListValue(y);
                }
            }
            _swept = true;
            if (_averageCounter != null) _averageCounter.Value = k;
            MarkerUI?.Update();
            if (_measResultReady != null) _measResultReady.Value = true;
        }

        protected virtual void ExitProcessResults() { }
        protected virtual void OnAbort(MeasStateMachine.MeasState lastState) { }

        // Marker to reference level: the reference level takes the marker's absolute level.
        internal void MarkerToRefLevel(int mkrNum)
        {
            IDoubleParameterArray levels = MarkerUI?.MarkerYBase;
            if (levels == null || mkrNum < 1 || mkrNum > levels.Size || AmplitudeFunctionality.RefLevelUI == null) return;
            double y = levels[mkrNum - 1].Value;
            if (!double.IsNaN(y) && !double.IsInfinity(y)) AmplitudeFunctionality.RefLevelUI.Value = y;
        }
    }
}
