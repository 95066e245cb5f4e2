// Stand-in for the analyzer platform: the six limit lines of the swept measurement (data, offsets, relative modes, copy, delete, and the pass/fail check against a trace).
using System;
using System.Linq;
using Agilent.SA.GPSA;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.Ccl.Api.UI.UIAdapters;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    // A limit line n (1..6) is its control (X) list and its upper or lower (Y) list, as stored, plus
    // the centre frequency when relative to the centre (frequency domain only) and the reference
    // level when relative to it (raised to the threshold when the threshold is on), plus the line's
    // offset totals. XOffset and YOffset are steps: UpdateOffset adds each offset written since the
    // last call to the line's total where the line is relative (the points stay as entered) and
    // moves the points by it where not; a total goes back to 0 when its relative setting changes.
    // The Y points are in dBm (dB when relative), so the check reads the trace back from the Y axis
    // unit into dBm.
    // The line is evaluated from these parameters whenever it is used, so nothing is cached and
    // UpdateLimitByThreshold has nothing to recompute.
    public partial class LimitUiFunctionality
    {
        private const int Count = 6;
        private GPSAMeasurement _meas;
        private readonly bool[] _xStep = new bool[Count], _yStep = new bool[Count];
        private readonly double[] _xTotal = new double[Count], _yTotal = new double[Count];

        private void Attach(GPSAMeasurement m)
        {
            _meas = m;
            RelativeToRL.ValueChanged += (s, e) => _yTotal[((ArrayElementEventArgs)e).Index] = 0;
            RelativeToCF.ValueChanged += (s, e) => _xTotal[((ArrayElementEventArgs)e).Index] = 0;
            XOffset.DataTouched += (s, e) => _xStep[((ArrayElementEventArgs)e).Index] = true;
            YOffset.DataTouched += (s, e) => _yStep[((ArrayElementEventArgs)e).Index] = true;
            _dict.Presetting += (s, e) => { Array.Clear(_xTotal, 0, Count); Array.Clear(_yTotal, 0, Count); };
        }

        public static void UpdateOffset(IDataDictionary dict, int limitNum)
        {
            dict.SafeGet<LimitUiFunctionality>("LimitFunctionality").AddSteps(limitNum - 1);
        }

        private void AddSteps(int i)
        {
            if (_xStep[i] && RelativeToCF[i].Value) _xTotal[i] += XOffset[i].Value;
            else if (_xStep[i]) Move(ControlLimit[i], XOffset[i].Value);
            if (_yStep[i] && RelativeToRL[i].Value) _yTotal[i] += YOffset[i].Value;
            else if (_yStep[i]) Move(YList(i), YOffset[i].Value);
            _xStep[i] = _yStep[i] = false;
        }

        private IListParameter YList(int i) { return (LimitType[i].Value == LimitUpperLower.Upper ? UpperLimit : LowerLimit)[i]; }

        private static void Move(IListParameter list, double by) { list.Value = new ListValue(Values(list.Value).Select(v => v + by).ToArray()); }

        public void UpdateLimitByThreshold(int limitNum) { }

        public void LowerCommand(int limitNum, ListValue lv) { LowerLimit[limitNum - 1].Value = Copy(lv); }
        public ListValue LowerQuery(int limitNum) { return Copy(LowerLimit[limitNum - 1].Value); }
        public void UpperCommand(int limitNum, ListValue lv) { UpperLimit[limitNum - 1].Value = Copy(lv); }
        public ListValue UpperQuery(int limitNum) { return Copy(UpperLimit[limitNum - 1].Value); }

        // Settings first and the point lists last, so that rules reacting to a mode change see the
        // lists they belong to before those are replaced.
        private IParameterArray[] Settings => new IParameterArray[]
        {
            LimitType, RelativeToCF, RelativeToRL, XOffset, YOffset, LimitThresholdState, LimitThreshold,
            MarginVal, MarginState, LimitTrace, AmplitudeInterpolate, ControlInterpolate, LimitDisplay,
        };
        private IListParameterArray[] Points => new[] { ControlLimit, UpperLimit, LowerLimit };

        public void CopyLimit(int limitNumFrom, int limitNumTo)
        {
            int from = limitNumFrom - 1, to = limitNumTo - 1;
            foreach (IParameterArray a in Settings) ((IDataObject)a[to]).Value = ((IDataObject)a[from]).Value;
            foreach (IListParameterArray a in Points) a[to].Value = Copy(a[from].Value);
            SetText(Comment, to, Text(Comment, from));
            SetText(Description, to, Text(Description, from));
            _xTotal[to] = _xTotal[from];
            _yTotal[to] = _yTotal[from];
            _xStep[to] = _yStep[to] = false; // the copied totals already hold the copied offsets
        }

        public void DeleteLimit(int limitNum)
        {
            int i = limitNum - 1;
            foreach (IParameterArray a in Settings) a[i].Preset();
            foreach (IListParameterArray a in Points) a[i].Value = new ListValue(new double[0]);
            SetText(Comment, i, "");
            SetText(Description, i, "");
            _xTotal[i] = _yTotal[i] = 0;
        }

        // True when the limit is on and its trace crosses it: above an upper line or below a lower
        // line at any trace point within the line's X range.
        public bool LimitFail(int limitNum)
        {
            int i = limitNum - 1;
            if (!LimitDisplay[i].Value) return false;
            double[] lx = Values(ControlLimit[i].Value);
            bool upper = LimitType[i].Value == LimitUpperLower.Upper;
            double[] ly = Values(YList(i).Value);
            int n = Math.Min(lx.Length, ly.Length);
            if (n == 0) return false;

            bool time = XUnits.Value == EnumFreqTime.Time;
            double xShift = _xTotal[i] + (RelativeToCF[i].Value && !time ? Setting("Center Frequency") : 0);
            double yShift = _yTotal[i] + (RelativeToRL[i].Value ? _meas.AmplitudeFunctionality.RefLevelUI.Value : 0);
            bool floor = RelativeToRL[i].Value && LimitThresholdState[i].Value;
            var points = Enumerable.Range(0, n)
                .Select(k => new { X = lx[k] + xShift, Y = floor ? Math.Max(ly[k] + yShift, LimitThreshold[i].Value) : ly[k] + yShift })
                .OrderBy(p => p.X).ToArray();

            double[] tx, ty;
            Trace(LimitTrace[i].Value, time, out tx, out ty);
            for (int k = 0; k < ty.Length; k++)
            {
                if (tx[k] < points[0].X || tx[k] > points[n - 1].X) continue;
                int j = 1;
                while (j < n - 1 && points[j].X < tx[k]) j++;
                var a = points[Math.Max(0, j - 1)];
                var b = points[j < n ? j : n - 1];
                double line = b.X == a.X ? Math.Max(a.Y, b.Y) : a.Y + (b.Y - a.Y) * (tx[k] - a.X) / (b.X - a.X);
                if (upper ? ty[k] > line : ty[k] < line) return true;
            }
            return false;
        }

        // The trace the engine holds for user trace t (1-based), in dBm; X from the trace or, when it has
        // none, spread over the sweep: centre +- span/2, or 0 .. sweep time in the time domain.
        private void Trace(int t, bool time, out double[] x, out double[] y)
        {
            TraceResult r = _meas.GpsaEngine.UserTraces[Math.Max(1, Math.Min(Count, t)) - 1].Result;
            y = Array.ConvertAll(r.Y ?? new double[0], GPSAMeasurement.TraceDbm);
            x = r.X;
            if (x != null && x.Length == y.Length) return;
            double start = time ? 0 : Setting("Center Frequency") - Setting("Span") / 2;
            double width = time ? Setting("Sweep Time") : Setting("Span");
            x = new double[y.Length];
            for (int k = 0; k < y.Length; k++) x[k] = start + (y.Length > 1 ? width * k / (y.Length - 1) : 0);
        }

        // CALCulate:LIMit<n>:FAIL? answers 1 when the limit fails on the current trace, 0 when it passes.
        internal void AddScpi(ScpiTree tree)
        {
            ScpiNode limit = ScpiUtil.FindOrCreateChildNode(tree, "CALCulate:LIMit<6>");
            var result = new BooleanDataElement(false);
            var fail = new QueryUIAction(new Func<int, bool>(LimitFail), result, limit.NumericSuffix);
            limit.AddChild(new ScpiNode("FAIL", null, new ScpiQuery(null, fail, new BoolParameter(result))));
        }

        private double Setting(string key) { return _dict.SafeGet<IDoubleParameter>(key).Value; }

        private static double[] Values(ListValue lv)
        {
            if (lv == null) return new double[0];
            return lv.ToArray().Cast<object>().Select(o => Convert.ToDouble(o, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        private static ListValue Copy(ListValue lv) { return new ListValue(Values(lv)); }

        private static string Text(IListParameter list, int i)
        {
            ListValue v = list.Value;
            return v != null && i < v.Length ? v[i] as string ?? "" : "";
        }

        private static void SetText(IListParameter list, int i, string text)
        {
            string[] texts = Enumerable.Range(0, Count).Select(k => Text(list, k)).ToArray();
            texts[i] = text;
            list.Value = new ListValue(texts);
        }
    }
}
