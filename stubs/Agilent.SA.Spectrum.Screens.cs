// Stand-in for the analyzer platform: the spectrum graph's axes and annotations (bandwidths, sweep time,
// trace labels, markers, centre and span). The Y axis is in dBm: traces in another unit are plotted in dBm, the
// marker readout gives the level in the traces' unit, a delta marker's (D<n>) in dB relative to its reference.
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.Measurements;
using Keysight.SA.Data;
using ScreenText = Agilent.SA.Graph.ScreenText;

namespace Agilent.SA.Spectrum
{
    public partial class SpectralGraph
    {
        protected override void GetXRange(out double min, out double max)
        {
            if (StopFreq > StartFreq) { min = StartFreq; max = StopFreq; }
            else base.GetXRange(out min, out max);
        }
        protected override string XLabel(double x) => ScreenText.Scaled(x, "Hz");
        protected override string YLabel(double y) => ScreenText.Number(y, "0.##", "dBm");
        protected override double PlotY(double y) => GPSAMeasurement.TraceDbm(y);

        // The delta markers' levels relative to their references (dB), by their names in Marks ("D2" for delta 2).
        internal Dictionary<string, double> DeltaLevels { get; set; } = new Dictionary<string, double>();

        private static string Level(double y)
        {
            switch (GPSAMeasurement.TraceUnit)
            {
                case AntennaAmplitudeUnit.Watt: return ScreenText.Scaled(y, "W");
                case AntennaAmplitudeUnit.Volt: return ScreenText.Scaled(y, "V");
                case AntennaAmplitudeUnit.Ampere: return ScreenText.Scaled(y, "A");
                case AntennaAmplitudeUnit.DBMV: return ScreenText.Number(y, "0.00", "dBmV");
                case AntennaAmplitudeUnit.DBUV: return ScreenText.Number(y, "0.00", "dBuV");
                case AntennaAmplitudeUnit.DBUA: return ScreenText.Number(y, "0.00", "dBuA");
                case AntennaAmplitudeUnit.DBPW: return ScreenText.Number(y, "0.00", "dBpW");
                default: return ScreenText.Number(y, "0.00", "dBm");
            }
        }
        protected override IEnumerable<string> TopAnnotation()
        {
            foreach (string s in base.TopAnnotation()) yield return s;
            var sweep = Annotation.XAxis.SweepTime;
            yield return Annotation.XAxis.Rbw.Name + " " + ScreenText.Scaled(Rbw, "Hz")
                + "   " + Annotation.XAxis.Vbw.Name + " " + ScreenText.Scaled(Vbw, "Hz")
                + "   " + sweep.Name + " " + (sweep.UseExternalFormat ? sweep.FormatedString : ScreenText.Scaled(SweepTime, "s"));
            string labels = string.Join("   ", Enumerable.Range(0, Traces.Count).Where(i => Traces[i].On && Traces[i].Label.Visible && Traces[i].Values.Length > 0)
                .Select(i => (i + 1) + " " + Traces[i].Label.Name));
            if (labels.Length > 0) yield return labels;
            foreach (var m in Marks)
                yield return DeltaLevels.ContainsKey(m.Item1)
                    ? m.Item1 + " " + ScreenText.Scaled(m.Item2, "Hz") + "  " + ScreenText.Number(DeltaLevels[m.Item1], "0.00", "dB")
                    : "Mkr" + m.Item1 + " " + ScreenText.Scaled(m.Item2, "Hz") + "  " + Level(m.Item3);
        }
        protected override IEnumerable<string> BottomAnnotation()
        {
            if (StopFreq > StartFreq)
                yield return "Center " + ScreenText.Scaled((StartFreq + StopFreq) / 2, "Hz")
                    + "   Span " + ScreenText.Scaled(StopFreq - StartFreq, "Hz");
        }
    }
}
