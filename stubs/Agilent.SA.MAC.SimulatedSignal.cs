// Stand-in for the analyzer platform: the hardware's input signal. The user gives it in a text file named by
// the environment variable FSP_SIGNAL ("tone <Hz> <dBm>" and "noise <dBm/Hz>" lines, '#' starts a comment);
// without one, a -20 dBm tone at 1 GHz over a -150 dBm/Hz noise floor. Sweeps and IQ captures read it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Agilent.SA.MAC
{
    public class SimulatedSignal
    {
        public const double Impedance = 50.0;
        private static SimulatedSignal s_current;

        public List<KeyValuePair<double, double>> Tones { get; } = new List<KeyValuePair<double, double>>();
        public double NoiseDensity { get; set; } = -150;

        // The signal at the input: the file FSP_SIGNAL names, else the default.
        public static SimulatedSignal Current
        {
            get
            {
                if (s_current == null)
                {
                    string file = Environment.GetEnvironmentVariable("FSP_SIGNAL");
                    s_current = !string.IsNullOrEmpty(file) && File.Exists(file) ? Parse(File.ReadAllText(file)) : Parse("tone 1e9 -20\nnoise -150");
                }
                return s_current;
            }
            set { s_current = value; }
        }

        public static SimulatedSignal Parse(string text)
        {
            var signal = new SimulatedSignal();
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (f[0] == "tone" && f.Length >= 3)
                    signal.Tones.Add(new KeyValuePair<double, double>(Number(f[1]), Number(f[2])));
                else if (f[0] == "noise" && f.Length >= 2)
                    signal.NoiseDensity = Number(f[1]);
                else
                    throw new FormatException("Signal line not understood: " + line);
            }
            return signal;
        }

        private static double Number(string s) => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);

        // The trace a swept analyzer shows: power in dBm per point, tones shaped by a Gaussian RBW filter.
        public double[] Spectrum(double start, double stop, int points, double rbw)
        {
            var trace = new double[Math.Max(points, 1)];
            double sigma = Math.Max(rbw, 1e-3) / 2.3548;
            double noiseMw = Math.Pow(10, NoiseDensity / 10) * Math.Max(rbw, 1e-3);
            for (int i = 0; i < trace.Length; i++)
            {
                double f = trace.Length == 1 ? (start + stop) / 2 : start + (stop - start) * i / (trace.Length - 1);
                double mw = noiseMw;
                foreach (var tone in Tones)
                {
                    double d = (f - tone.Key) / sigma;
                    if (Math.Abs(d) < 40) mw += Math.Pow(10, tone.Value / 10) * Math.Exp(-d * d / 2);
                }
                trace[i] = 10 * Math.Log10(mw);
            }
            return trace;
        }

        // Complex baseband samples (volts) around the centre frequency: |I+jQ|^2 / 50 ohm is the power.
        public void Capture(double center, double sampleRate, int count, out double[] i, out double[] q)
        {
            i = new double[count];
            q = new double[count];
            var random = new Random(1);
            double noiseSigma = Math.Sqrt(Math.Pow(10, NoiseDensity / 10) * 1e-3 * sampleRate * Impedance / 2);
            for (int n = 0; n < count; n++)
            {
                double re = noiseSigma * Gauss(random), im = noiseSigma * Gauss(random);
                foreach (var tone in Tones)
                {
                    double offset = tone.Key - center;
                    if (Math.Abs(offset) > sampleRate / 2) continue;
                    double a = Math.Sqrt(Math.Pow(10, tone.Value / 10) * 1e-3 * Impedance);
                    double phase = 2 * Math.PI * offset * n / sampleRate;
                    re += a * Math.Cos(phase);
                    im += a * Math.Sin(phase);
                }
                i[n] = re;
                q[n] = im;
            }
        }

        private static double Gauss(Random r) =>
            Math.Sqrt(-2 * Math.Log(1 - r.NextDouble())) * Math.Cos(2 * Math.PI * r.NextDouble());
    }
}
