// Stand-in for the analyzer platform: the amplitude-correction (transducer) settings, the correction they add
// to a sweep, and the bandwidth tables of the platform database.
using System;
using System.Collections.Generic;
using System.Linq;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    public partial class GPSAMeasurement
    {
        // "AmpcorComment": one comment per correction table, all empty at first.
        private static Keysight.Ccl.Api.UI.Scpi.ListParameter AmpcorComments(int tables)
        {
            var empty = new ListValue(Enumerable.Repeat("", tables).ToArray());
            return new Keysight.Ccl.Api.UI.Scpi.ListParameter { DefaultValue = empty, Value = empty };
        }

        // "AmpcorX"/"AmpcorY": one point list per correction table, each empty at first.
        private static ListParameterArray AmpcorPoints(int tables)
        {
            return Sized(new ListParameterArray { DefaultValue = new ListValue(new double[0]) }, tables);
        }

        // The correction a sweep adds at frequency f, in dB: while corrections are applied, every table that is
        // on, linearly interpolated between its points and held at its end values beyond them.
        private double Correction(double f)
        {
            var states = _dataDictionary?["AmpcorState"] as IBooleanParameterArray;
            var xs = _dataDictionary?["AmpcorX"] as IListParameterArray;
            var ys = _dataDictionary?["AmpcorY"] as IListParameterArray;
            if (!(_dataDictionary?["AmpcorApplyCorrections"] is IBooleanParameter apply) || !apply.Value || states == null || xs == null || ys == null) return 0;
            double sum = 0;
            for (int t = 0; t < states.Size; t++)
            {
                ListValue x = xs[t].Value, y = ys[t].Value;
                int n = x == null || y == null ? 0 : Math.Min(x.Length, y.Length);
                if (!states[t].Value || n == 0) continue;
                Func<ListValue, int, double> at = (list, i) => Convert.ToDouble(list[i]);
                if (n == 1 || f <= at(x, 0)) { sum += at(y, 0); continue; }
                if (f >= at(x, n - 1)) { sum += at(y, n - 1); continue; }
                int k = 1;
                while (at(x, k) < f) k++;
                sum += at(y, k - 1) + (at(y, k) - at(y, k - 1)) * (f - at(x, k - 1)) / (at(x, k) - at(x, k - 1));
            }
            return sum;
        }
    }

    public partial class GPSAApplication
    {
        // A ten-percent bandwidth table (the 24 steps of a decade, about 10 % apart) from 1 Hz up to
        // 3 MHz, then the given wide steps; it also holds the given filter widths, so that a width
        // of another table entered through this one stays on it.
        internal static double[] TenPercentTable(double[] filterWidths, params double[] wideSteps)
        {
            int[] steps = { 10, 11, 12, 13, 15, 16, 18, 20, 22, 24, 27, 30, 33, 36, 39, 43, 47, 51, 56, 62, 68, 75, 82, 91 };
            var table = new List<double>();
            for (double decade = 0.1; decade <= 1e4; decade *= 10)
                table.AddRange(steps.Select(s => System.Math.Round(s * decade, 1)));
            table.AddRange(steps.Where(s => s <= 30).Select(s => s * 1e5));
            table.AddRange(wideSteps);
            return table.Union(filterWidths).OrderBy(w => w).ToArray();
        }
    }
}
