// Stand-in for the analyzer platform: how the graph controls and result windows paint what they hold
// (traces as lines over a grid, annotations and values as text).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DE = Agilent.SA.Graph.DrawEngine;

namespace Agilent.SA.Graph
{
    internal static class ScreenText
    {
        internal static readonly Color[] TraceColors = { Color.Yellow, Color.Cyan, Color.Magenta, Color.LimeGreen, Color.Orange, Color.White };

        // 1500000 -> "1.5 MHz"; NaN -> "---".
        internal static string Scaled(double v, string unit)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) return "---";
            string[] prefix = { "p", "n", "u", "m", "", "k", "M", "G" };
            int e = v == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(v)) / 3);
            e = Math.Max(-4, Math.Min(3, e));
            return (v / Math.Pow(1000, e)).ToString("0.####", CultureInfo.InvariantCulture) + " " + prefix[e + 4] + unit;
        }

        internal static string Number(double v, string format, string unit)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) return "---";
            return v.ToString(format, CultureInfo.InvariantCulture) + (unit.Length > 0 ? " " + unit : "");
        }

        internal static Color Fore(Control c) => c.BackColor.GetBrightness() < 0.5f ? Color.White : Color.Black;

        // A table of "name  value" lines, with the dirty marker at the top right.
        internal static void PaintTable(Control c, Graphics g, IList<KeyValuePair<string, string>> rows, GraphText dirty)
        {
            g.Clear(c.BackColor);
            using (var brush = new SolidBrush(Fore(c)))
            {
                float h = c.Font.GetHeight(g) + 6, x2 = Math.Max(140, c.Width / 2f);
                for (int i = 0; i < rows.Count; i++)
                {
                    g.DrawString(rows[i].Key, c.Font, brush, 8, 8 + i * h);
                    g.DrawString(rows[i].Value, c.Font, brush, x2, 8 + i * h);
                }
                if (dirty != null && dirty.Visible)
                    using (var d = new SolidBrush(dirty.TextColor)) g.DrawString(dirty.Name, c.Font, d, c.Width - 16, 4);
            }
        }

        internal static KeyValuePair<string, string> Row(string name, string value) => new KeyValuePair<string, string>(name, value);
    }

    public partial class GraphControl
    {
        // What the host's own result windows add: markers (X, Y) and vertical lines at X.
        internal List<Tuple<string, double, double>> Marks { get; set; } = new List<Tuple<string, double, double>>();
        internal List<double> XLines { get; set; } = new List<double>();

        protected override void OnResize(EventArgs e) { base.OnResize(e); Invalidate(); }

        // X range of the plot: the range set up, or the trace's own extent when none is.
        protected virtual void GetXRange(out double min, out double max)
        {
            min = SclXDataMin; max = SclXDataMax;
            if (max > min) return;
            Trace t = Enumerable.Range(0, Traces.Count).Select(i => Traces[i]).FirstOrDefault(x => x.On && x.Values.Length > 1);
            min = t == null ? 0 : XOf(t, 0);
            max = t == null ? 1 : XOf(t, t.Values.Length - 1);
            if (max <= min) max = min + 1;
        }

        protected virtual void GetYRange(out double min, out double max)
        {
            min = SclYMin; max = SclYMax;
            if (max <= min) { min = -100; max = 0; }
        }

        protected virtual bool LogY => SclYCoordinate == DE.YCoordType.Logarithmic;
        // A value as the Y axis plots it (traces and markers).
        protected virtual double PlotY(double y) => y;
        protected virtual string XLabel(double x) => ScreenText.Number(x, "0.###", "");
        protected virtual string YLabel(double y) => LogY ? ScreenText.Number(Math.Pow(10, y), "G4", "") : ScreenText.Number(y, "0.##", "");

        // Lines of text above and below the plot.
        protected virtual IEnumerable<string> TopAnnotation() { if (!string.IsNullOrEmpty(Title)) yield return Title; }
        protected virtual IEnumerable<string> BottomAnnotation() { yield break; }

        private static double XOf(Trace t, int i) => t.XPositions != null && i < t.XPositions.Length ? t.XPositions[i] : t.XStart + i * t.XStep;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Color back = BackColor.A == 0 ? Color.Black : BackColor;
            g.Clear(back);
            Font font = Font;
            float lh = font.GetHeight(g) + 2;
            string[] top = TopAnnotation().Where(s => !string.IsNullOrEmpty(s)).ToArray();
            string[] bottom = BottomAnnotation().Where(s => !string.IsNullOrEmpty(s)).ToArray();
            var plot = new Rectangle(70, 6 + (int)(lh * top.Length), Math.Max(10, Width - 82), 0);
            plot.Height = Math.Max(10, Height - plot.Top - 6 - (int)(lh * (bottom.Length + 1)));
            double x0, x1, y0, y1;
            GetXRange(out x0, out x1);
            GetYRange(out y0, out y1);
            int nx = GridXTicks > 0 ? GridXTicks : 10, ny = GridYTicks > 0 ? GridYTicks : 10;
            using (var grid = new Pen(Color.DimGray))
            using (var text = new SolidBrush(Color.White))
            {
                for (int i = 0; i <= nx; i++) g.DrawLine(grid, plot.Left + plot.Width * i / nx, plot.Top, plot.Left + plot.Width * i / nx, plot.Bottom);
                for (int i = 0; i <= ny; i++) g.DrawLine(grid, plot.Left, plot.Top + plot.Height * i / ny, plot.Right, plot.Top + plot.Height * i / ny);
                for (int i = 0; i <= ny; i++)
                    g.DrawString(YLabel(y1 - (y1 - y0) * i / ny), font, text, 2, plot.Top + plot.Height * i / ny - lh / 2);
                for (int i = 0; i < top.Length; i++) g.DrawString(top[i], font, text, plot.Left, 4 + i * lh);
                string left = XLabel(x0), right = XLabel(x1);
                g.DrawString(left, font, text, plot.Left, plot.Bottom + 2);
                g.DrawString(right, font, text, plot.Right - g.MeasureString(right, font).Width, plot.Bottom + 2);
                for (int i = 0; i < bottom.Length; i++) g.DrawString(bottom[i], font, text, plot.Left, plot.Bottom + 2 + (i + 1) * lh);
                if (DirtyMarker.Visible)
                    using (var d = new SolidBrush(DirtyMarker.TextColor)) g.DrawString(DirtyMarker.Name, font, d, Width - 14, 2);
            }
            g.SetClip(plot);
            for (int t = Traces.Count - 1; t >= 0; t--) // trace 1 on top
            {
                Trace trace = Traces[t];
                int n = trace.ValidPoints > 1 ? trace.ValidPoints : trace.Values.Length;
                if (!trace.On || n < 2) continue;
                var pts = new List<PointF>(n);
                for (int i = 0; i < n; i++)
                {
                    double y = PlotY(trace.Values[i]);
                    if (LogY) y = y > 0 ? Math.Log10(y) : y0 - 1;
                    if (double.IsNaN(y)) continue;
                    y = Math.Max(y0 - 1e3, Math.Min(y1 + 1e3, y));
                    pts.Add(new PointF(plot.Left + (float)(plot.Width * (XOf(trace, i) - x0) / (x1 - x0)),
                                       plot.Top + (float)(plot.Height * (y1 - y) / (y1 - y0))));
                }
                if (pts.Count > 1)
                    using (var pen = new Pen(ScreenText.TraceColors[t % ScreenText.TraceColors.Length])) g.DrawLines(pen, pts.ToArray());
            }
            Func<double, float> px = x => plot.Left + (float)(plot.Width * (x - x0) / (x1 - x0));
            Func<double, float> py = y => plot.Top + (float)(plot.Height * (y1 - Math.Max(y0, Math.Min(y1, y))) / (y1 - y0));
            using (var pen = new Pen(Color.LightGreen) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                foreach (double x in XLines) g.DrawLine(pen, px(x), plot.Top, px(x), plot.Bottom);
            g.ResetClip();
            using (var brush = new SolidBrush(Color.White))
                for (int i = 0; i < Marks.Count; i++)
                {
                    if (double.IsNaN(Marks[i].Item2) || double.IsNaN(Marks[i].Item3)) continue;
                    float x = px(Marks[i].Item2), y = py(PlotY(Marks[i].Item3));
                    g.FillPolygon(brush, new[] { new PointF(x, y), new PointF(x - 5, y - 9), new PointF(x + 5, y - 9) });
                    g.DrawString(Marks[i].Item1, font, brush, x + 5, y - 18);
                }
        }
    }

    public partial class CcdfGraph
    {
        protected override string XLabel(double x) => ScreenText.Number(x, "0.##", "dB");
        protected override string YLabel(double y) => ScreenText.Number(Math.Pow(10, y), "0.####", "%");
        protected override IEnumerable<string> BottomAnnotation()
        {
            yield return InfoBwText.Name + " " + (InfoBwText.UseExternalFormat ? InfoBwText.FormatedString : ScreenText.Scaled(InfoBwText.Value, "Hz"))
                + (ReferenceText.Visible ? "    " + ReferenceText.Name : "") + (GaussianText.Visible ? "    " + GaussianText.Name : "");
        }
    }

    public partial class IQWaveformOrgGraph
    {
        protected override void GetXRange(out double min, out double max)
        {
            if (StopX > StartX) { min = StartX; max = StopX; }
            else base.GetXRange(out min, out max);
        }
        protected override string XLabel(double x) => ScreenText.Scaled(x, "s");
        protected override string YLabel(double y) => ScreenText.Number(y, "0.##", "dBm");
        protected override IEnumerable<string> TopAnnotation()
        {
            foreach (string s in base.TopAnnotation()) yield return s;
            yield return "RF Envelope";
        }
        protected override IEnumerable<string> BottomAnnotation()
        {
            yield return "IF BW " + ScreenText.Scaled(IFBWText, "Hz") + "   Filter " + IFFilterTypeText + "   Samples " + NumOfSamplesText
                + "   Sample interval " + ScreenText.Scaled(SampleIntervalText, "s");
        }
    }

    public partial class IQWaveformTextGraph
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            ScreenText.PaintTable(this, e.Graphics, new[]
            {
                ScreenText.Row("Mean Power", ScreenText.Number(MeanPower, "0.00", "dBm")),
                ScreenText.Row("Peak to Mean", ScreenText.Number(PeakToMean, "0.00", "dB")),
                ScreenText.Row("Max Power", ScreenText.Number(MaxPower, "0.00", "dBm")),
                ScreenText.Row("Min Power", ScreenText.Number(MinPower, "0.00", "dBm")),
            }, DirtyMarker);
        }
    }

    public partial class CcdfResultWindow
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            ScreenText.PaintTable(this, e.Graphics, new[]
            {
                ScreenText.Row("Average Power", ScreenText.Number(AvgPowDbmValue, "0.00", "dBm")),
                ScreenText.Row("Average", ScreenText.Number(AvgPowPercentValue, "0.00", "%")),
                ScreenText.Row("10 %", ScreenText.Number(TenPerValue, "0.00", "dB")),
                ScreenText.Row("1 %", ScreenText.Number(OnePerValue, "0.00", "dB")),
                ScreenText.Row("0.1 %", ScreenText.Number(OneTenthPerValue, "0.00", "dB")),
                ScreenText.Row("0.01 %", ScreenText.Number(OneHundredthPerValue, "0.00", "dB")),
                ScreenText.Row("0.001 %", ScreenText.Number(OneThousandthPerValue, "0.00", "dB")),
                ScreenText.Row("0.0001 %", ScreenText.Number(OneTenThousandthPerValue, "0.00", "dB")),
                ScreenText.Row("Peak", ScreenText.Number(PeakRelValue, "0.00", "dB")),
                ScreenText.Row("Peak Power", ScreenText.Number(PeakAbsValue, "0.00", "dBm")),
            }, DirtyMarker);
        }
    }

}
