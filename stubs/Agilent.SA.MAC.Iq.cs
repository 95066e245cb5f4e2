// Stand-in for the analyzer platform: the IQ and zero-span measurement algorithms of namespace Agilent.SA.MAC
// (FSPIqMac with its FspIqEngine, FSPSweepMac's zero-span trace, AutoAttenuator). A small working replacement:
// it takes IQ samples of the simulated input signal and computes the envelope, the powers and the CCDF from them.
using System;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Agilent.SA.MAC
{
    internal static class IqMath
    {
        public const int MaxPoints = 2097152;

        // Power in dBm of a complex sample in volts (50 ohm).
        public static double Dbm(double i, double q) => 10 * Math.Log10((i * i + q * q) / SimulatedSignal.Impedance * 1000);

        public static double Dbm(double milliwatts) => 10 * Math.Log10(milliwatts);

        // Ideal low-pass on a complex record: the spectrum (FFT over the record, zero-padded to a power of two)
        // keeps |f| <= bandwidth/2 and the rest is cleared.
        public static void LowPass(double[] i, double[] q, double bandwidth, double rate)
        {
            int n = 1;
            while (n < i.Length) n <<= 1;
            var re = new double[n];
            var im = new double[n];
            Array.Copy(i, re, i.Length);
            Array.Copy(q, im, q.Length);
            Fft(re, im, false);
            for (int k = 0; k < n; k++)
            {
                double f = (k <= n / 2 ? k : k - n) * rate / n;
                if (Math.Abs(f) > bandwidth / 2) re[k] = im[k] = 0;
            }
            Fft(re, im, true);
            for (int k = 0; k < i.Length; k++) { i[k] = re[k] / n; q[k] = im[k] / n; }
        }

        // In-place radix-2 FFT (inverse without the 1/n scale).
        private static void Fft(double[] re, double[] im, bool inverse)
        {
            int n = re.Length;
            for (int a = 1, b = 0; a < n; a++)
            {
                int bit = n >> 1;
                for (; (b & bit) != 0; bit >>= 1) b ^= bit;
                b ^= bit;
                if (a < b) { double t = re[a]; re[a] = re[b]; re[b] = t; t = im[a]; im[a] = im[b]; im[b] = t; }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = 2 * Math.PI / len * (inverse ? 1 : -1);
                double wr = Math.Cos(ang), wi = Math.Sin(ang);
                for (int s = 0; s < n; s += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int u = s + k, v = s + k + len / 2;
                        double xr = re[v] * cr - im[v] * ci, xi = re[v] * ci + im[v] * cr;
                        re[v] = re[u] - xr; im[v] = im[u] - xi;
                        re[u] += xr; im[u] += xi;
                        double t = cr * wr - ci * wi; ci = cr * wi + ci * wr; cr = t;
                    }
                }
            }
        }
    }

    public partial class FSPIqMac
    {
        private const int CcdfPoints = 5001;      // CCDF curve: 0 to 50 dB above the mean in 0.01 dB steps
        private const double CcdfStepDb = 0.01;

        private double Rate => FspSampleRate > 0 ? FspSampleRate : 32e6;

        // Record length and bandwidth from the settings: an IQ capture (the RF envelope measurement) records its
        // pre- and post-trigger samples, the statistics (CCDF or APD on in the mode's settings) the acquisition
        // time at the sample rate, and at least the number of samples the settings ask for.
        public override void Setup()
        {
            double rate = Rate;
            IDataDictionary settings = InstrumentServiceProvider.GetService<IDataDictionary>();
            bool statistics = settings != null && (settings.SafeGet<IBooleanParameter>("CCDFMeasOnOff")?.Value == true
                || settings.SafeGet<IBooleanParameter>("CalcStatApdStat")?.Value == true);
            int points = !statistics && PreTriggerSamples + AftTriggerSamples > 0
                ? PreTriggerSamples + AftTriggerSamples
                : (int)Math.Round(AcquisitionTime * rate);
            AcquisitionPoints = Math.Max(1, Math.Min(IqMath.MaxPoints, points));
            SampleInterval = 1 / rate;
            ActualIFBw = IFBW > 0 && IFBW < rate ? IFBW : rate;
            FspIqMacEngine.TargetCounts = statistics
                ? Math.Max(settings.SafeGet<IIntParameter>("TargetCounts")?.Value ?? 0, AcquisitionPoints)
                : AcquisitionPoints;
        }

        // One acquisition: IQ samples of the input at the centre frequency, the IF filter, then the results.
        public override void Execute()
        {
            double rate = Rate;
            int count = Math.Min(IqMath.MaxPoints, Math.Max(AcquisitionPoints, FspIqMacEngine.TargetCounts));
            // The filter settles over a few of its time constants; the record keeps clear of both ends.
            int margin = ActualIFBw < rate ? (int)Math.Ceiling(64 * rate / ActualIFBw) : 0;
            double[] ci, cq;
            SimulatedSignal.Current.Capture(CenterFrequency, rate, count + 2 * margin, out ci, out cq);
            // External gain in front of the input is taken out (ExternalAtten is its negative).
            double scale = Math.Pow(10, ExternalAtten / 20);
            for (int n = 0; n < ci.Length; n++) { ci[n] *= scale; cq[n] *= scale; }
            double[] i = new double[count], q = new double[count];
            Array.Copy(ci, margin, i, 0, count);
            Array.Copy(cq, margin, q, 0, count);
            if (margin > 0) IqMath.LowPass(ci, cq, ActualIFBw, rate);
            double[] fi = new double[count], fq = new double[count];
            Array.Copy(ci, margin, fi, 0, count);
            Array.Copy(cq, margin, fq, 0, count);

            lock (FspIqMacEngine)
            {
                int points = Math.Min(AcquisitionPoints, count);
                ActualAcquisitionPoints = points;
                ActualAcqTime = points / rate;

                RawData = Interleave(i, q, count);
                RawIQData = Interleave(i, q, points);
                RawIQDataMagSqr = new float[points];
                for (int n = 0; n < points; n++) RawIQDataMagSqr[n] = (float)(i[n] * i[n] + q[n] * q[n]);
                IQ_Volts = Interleave(fi, fq, points);
                ResampledV = new float[2 * points];
                IQ_dBm_Avg = new float[points];
                double sumMw = 0, maxDbm = double.NegativeInfinity, minDbm = double.PositiveInfinity, maxComponent = 0;
                for (int n = 0; n < points; n++)
                {
                    ResampledV[n] = (float)fi[n];
                    ResampledV[points + n] = (float)fq[n];
                    double dbm = IqMath.Dbm(fi[n], fq[n]);
                    IQ_dBm_Avg[n] = (float)dbm;
                    sumMw += Math.Pow(10, dbm / 10);
                    maxDbm = Math.Max(maxDbm, dbm);
                    minDbm = Math.Min(minDbm, dbm);
                    maxComponent = Math.Max(maxComponent, Math.Max(fi[n] * fi[n], fq[n] * fq[n]));
                }
                MinCurRfEnvPwr = minDbm;
                MaxCurRfEnvPwr = maxDbm;
                MaxCurIQPwr = IqMath.Dbm(maxComponent / SimulatedSignal.Impedance * 1000);
                MeanCurPwr = MeanAvgPwr = IqMath.Dbm(sumMw / points);
                PeakToMeanRatio = maxDbm - MeanCurPwr;

                Statistics(fi, fq, count);
                FspIqMacEngine.Data = Array.ConvertAll(IQ_Volts, v => (double)v);
                FspIqMacEngine.CurrentCounts = count;
            }
            base.Execute();
        }

        // Power statistics over all samples: mean, peak over mean, the CCDF curve (in percent) and its percentage points.
        private void Statistics(double[] fi, double[] fq, int count)
        {
            var p = new double[count];
            double sum = 0;
            for (int n = 0; n < count; n++) { p[n] = fi[n] * fi[n] + fq[n] * fq[n]; sum += p[n]; }
            Array.Sort(p);
            double mean = sum / count;
            AveragePower = IqMath.Dbm(mean / SimulatedSignal.Impedance * 1000);
            PeakResPower = 10 * Math.Log10(p[count - 1] / mean);
            AveragePowerPercent = 100.0 * Above(p, mean) / count;
            TenPercentPower = Point(p, mean, 1e-1);
            OnePercentPower = Point(p, mean, 1e-2);
            OneTenthPercentPower = Point(p, mean, 1e-3);
            OneHundredthPercetPower = Point(p, mean, 1e-4);
            OneThousandthPercentPower = Point(p, mean, 1e-5);
            TenThousandthPercentPower = Point(p, mean, 1e-6);
            var curve = new double[CcdfPoints];
            for (int k = 0; k < CcdfPoints; k++) curve[k] = 100.0 * Above(p, mean * Math.Pow(10, k * CcdfStepDb / 10)) / count;
            CcdfTrace = curve;
        }

        // Number of sorted powers above the level.
        private static int Above(double[] sorted, double level)
        {
            int lo = 0, hi = sorted.Length;
            while (lo < hi) { int mid = (lo + hi) / 2; if (sorted[mid] <= level) lo = mid + 1; else hi = mid; }
            return sorted.Length - lo;
        }

        // The level (dB over the mean) that the given fraction of samples reaches; NaN when too few samples.
        private static double Point(double[] sorted, double mean, double fraction)
        {
            int k = (int)Math.Ceiling(sorted.Length * fraction - 1e-9);
            if (sorted.Length * fraction < 1 - 1e-9 || k < 1) return double.NaN;
            return 10 * Math.Log10(sorted[sorted.Length - k] / mean);
        }

        private static float[] Interleave(double[] i, double[] q, int count)
        {
            var iq = new float[2 * count];
            for (int n = 0; n < count; n++) { iq[2 * n] = (float)i[n]; iq[2 * n + 1] = (float)q[n]; }
            return iq;
        }
    }

    public partial class FSPSweepMac
    {
        // Zero span: the power through the resolution filter at the centre frequency, one sample per trace point
        // (window B's points and sweep time), from the instrument settings the hardware sees.
        private void SweepZeroSpan()
        {
            IDataDictionary settings = InstrumentServiceProvider.GetService<IDataDictionary>();
            if (settings == null) return;
            int points = Math.Max(1, settings.SafeGet<IIntParameter>("SweepPoints2")?.Value ?? 1);
            double center = settings.SafeGet<IFrequencyParameter>("Center Frequency")?.Value ?? 0;
            double rbw = settings.SafeGet<IFrequencyParameter>("Resolution Band Width")?.Value ?? 1;
            double[] i, q;
            SimulatedSignal.Current.Capture(center, rbw, points, out i, out q);
            var trace = new double[points];
            for (int n = 0; n < points; n++) trace[n] = IqMath.Dbm(i[n], q[n]);
            ZeroSpanTrace = trace;
            DataAmount = points;
            ZeroSpanSweepTime = settings.SafeGet<ITimeParameter>("GateViewSweepTime2")?.Value ?? 0;
        }
    }

    public partial class AutoAttenuator
    {
        private const double MixerTarget = -10;   // highest peak level wanted at the mixer, dBm
        private const double AttenStep = 2;

        // Measures the peak power at the centre frequency over the acquisition time and picks the smallest
        // attenuation (in 2 dB steps) that keeps that peak at the mixer below the target.
        private AttenAndMaxPowerValueResult MeasureAndChoose()
        {
            double rate = IfBw > 0 ? IfBw : 10e6;
            int count = Math.Max(1, Math.Min(IqMath.MaxPoints, (int)Math.Round((IqAcqTime > 0 ? IqAcqTime : 1e-3) * rate)));
            double[] i, q;
            SimulatedSignal.Current.Capture(CentFreq, rate, count, out i, out q);
            double peak = double.NegativeInfinity;
            for (int n = 0; n < count; n++) peak = Math.Max(peak, IqMath.Dbm(i[n], q[n]));
            peak -= ExtAttenValue;
            double needed = Math.Max(0, Math.Ceiling((peak - MixerTarget) / AttenStep) * AttenStep);
            double mech = Math.Min(70, needed), elec = 0;
            if (AttenCombination == MeasurementOperation.AttenCombinationType.MechAndElec)
            {
                elec = Math.Min(24, needed);
                mech = Math.Min(70, needed - elec);
            }
            return new AttenAndMaxPowerValueResult { EAttenValue = elec, MAttenValue = mech, PeakPower = peak };
        }
    }
}
