// Stand-in for the analyzer platform: the measurement-algorithm libraries of ACP (Aclr), channel power and
// occupied bandwidth (kind 2, working replacements). Each integrates the trace it is given (one point per bin
// over a start-stop range, in the traces' Y unit, read back in dBm); the ACP engine, when asked to acquire,
// sweeps the simulated signal itself (in dBm).
using System;
using System.Collections;

namespace Agilent.SA.MAC
{
    // Power integration over a trace: each point stands for the bin of one point spacing around it.
    internal static class TracePower
    {
        // Sum of the point powers (mW) weighted by the part of each bin inside [low, high], times the
        // bin width: the integral of the trace density (mW per Hz of noise bandwidth) over the band.
        public static double BandMilliwattHz(double[] dbm, double start, double stop, double low, double high)
        {
            if (dbm == null || dbm.Length < 2 || stop <= start) return 0;
            double df = (stop - start) / (dbm.Length - 1);
            double sum = 0;
            for (int i = 0; i < dbm.Length; i++)
            {
                double f = start + i * df;
                double overlap = Math.Min(high, f + df / 2) - Math.Max(low, f - df / 2);
                if (overlap > 0) sum += Math.Pow(10, dbm[i] / 10) * overlap;
            }
            return sum;
        }

        public static double Db(double mw) { return mw > 0 ? 10 * Math.Log10(mw) : -999.0; }

        // A trace in the traces' Y unit, in dBm.
        public static double[] Dbm(double[] trace)
        {
            return trace == null ? null : Array.ConvertAll(trace, Agilent.SA.Measurements.GPSAMeasurement.TraceDbm);
        }

        public static double Number(object value, double fallback)
        {
            return value == null ? fallback : Convert.ToDouble(value);
        }
    }

    public partial class Aclr
    {
        private double[] _trace = new double[0];

        // The acquisition: a sweep of the simulated input over the measurement's boundary range at the
        // MAC's RBW and point count.
        private void Acquire()
        {
            double[] edges = BoundaryFrequencyArray;
            if (edges == null || edges.Length < 2) return;
            int points = (int)TracePower.Number(Variables["DataAmount"].Value, 1001);
            double rbw = TracePower.Number(Variables["ResolutionBW"].Value, 3e6);
            _trace = SimulatedSignal.Current.Spectrum(edges[0], edges[edges.Length - 1], points, rbw);
            DataAmount = NumberOfValidPoints = _trace.Length;
            SyncTrace = SpectrumTrace = _trace;
        }

        // Channel powers (dBm), their densities (dBm/Hz) and the carrier totals, from the trace over
        // the boundary range: the mode's trace (RawData) when only post-processing, else the acquired one.
        private void Calculate()
        {
            if (ExecutePostProcessOnly && RawData != null)
            {
                _trace = new double[RawData.Count];
                for (int i = 0; i < _trace.Length; i++) _trace[i] = Agilent.SA.Measurements.GPSAMeasurement.TraceDbm(RawData[i]);
                DataAmount = NumberOfValidPoints = _trace.Length;
                SpectrumTrace = _trace;
            }
            double[] edges = BoundaryFrequencyArray;
            double start = edges != null && edges.Length > 0 ? edges[0] : 0;
            double stop = edges != null && edges.Length > 0 ? edges[edges.Length - 1] : 0;
            double noiseBw = (NoiseBandwidth > 0 ? NoiseBandwidth : 1) * TracePower.Number(Variables["ResolutionBW"].Value, 3e6);

            var results = new ArrayList();
            double totalMw = 0, totalBw = 0, refPower = -999.0, refPsd = -999.0;
            int carriers = 0;
            foreach (AcpChannelParameters ch in ChannelParametersTable)
            {
                if (!ch.IsEnable) continue;
                double mw = TracePower.BandMilliwattHz(_trace, start, stop, ch.CenterFrequency - ch.IntegBW / 2, ch.CenterFrequency + ch.IntegBW / 2) / noiseBw;
                var r = new AcpChannelResults { Name = ch.Name, AbsolutePower = TracePower.Db(mw) };
                r.AbsolutePsd = ch.IntegBW > 0 ? r.AbsolutePower - 10 * Math.Log10(ch.IntegBW) : -999.0;
                if (ch.IsCarrier)
                {
                    // The reference carrier, or the first one while none is marked.
                    if (ch.IsReference || carriers == 0)
                    {
                        refPower = r.AbsolutePower;
                        refPsd = r.AbsolutePsd;
                    }
                    carriers++;
                    totalMw += mw;
                    totalBw += ch.IntegBW;
                }
                results.Add(r);
            }

            TotalCarrierPower = TracePower.Db(totalMw);
            TotalCarrierPSD = totalBw > 0 ? TotalCarrierPower - 10 * Math.Log10(totalBw) : -999.0;
            // In auto mode the reference is the measured reference carrier, else the user's values.
            ReferenceCarrierPower = ReferenceAutoMode ? refPower : PowerReference;
            ReferenceCarrierPSD = ReferenceAutoMode ? refPsd : PsdReference;
            foreach (AcpChannelResults r in results)
            {
                r.RelativePower = r.AbsolutePower - ReferenceCarrierPower;
                r.RelativePsd = r.AbsolutePsd - ReferenceCarrierPSD;
            }
            ChannelResultsTable = results;
        }
    }

    public partial class ChannelPowerEngine
    {
        // Power in the integration band around IbwCenterFrequency; NoiseBW is the RBW's noise-bandwidth
        // ratio. The density is that power spread over PsdBW (dBm/Hz).
        public void Execute()
        {
            double mw = TracePower.BandMilliwattHz(TracePower.Dbm(TraceData), TraceStartFrequency, TraceStopFrequency,
                IbwCenterFrequency - IntegrationBW / 2, IbwCenterFrequency + IntegrationBW / 2) / ((NoiseBW > 0 ? NoiseBW : 1) * ResolutionBW);
            ChannelPower = TracePower.Db(mw);
            PowerSpectralDensity = PsdBW > 0 ? ChannelPower - 10 * Math.Log10(PsdBW) : -999.0;
        }
    }

    public partial class OccupiedBWCalcEngine
    {
        private double[] _averaged;

        // Occupied bandwidth: the band holding OBWPercentagePwr percent of the total power, with equal
        // shares left out below and above; x-dB bandwidth: the width around the peak where the trace
        // stays within Xdb of the peak. NoiseBW is the RBW noise bandwidth in Hz.
        public void CalcObw()
        {
            double[] trace = Average(TracePower.Dbm(TraceData ?? new double[0]));
            int n = trace.Length;
            double start = TraceStartFrequency, stop = TraceStopFrequency;
            if (n < 2 || stop <= start)
            {
                OccupiedBW = XdbBandwidth = TransmitFreqError = 0;
                CenterOfOBWRange = (start + stop) / 2;
                TotalPower = -999.0;
                return;
            }
            double df = (stop - start) / (n - 1);

            // Cumulative power at the bin edges: edge i is start + (i - 0.5) df.
            var cumulative = new double[n + 1];
            for (int i = 0; i < n; i++) cumulative[i + 1] = cumulative[i] + Math.Pow(10, trace[i] / 10) * df;
            double total = cumulative[n];
            TotalPower = TracePower.Db(total / (NoiseBW > 0 ? NoiseBW : 1));
            double outside = (1 - OBWPercentagePwr / 100.0) / 2 * total;
            double low = EdgeAt(cumulative, outside, start, df);
            double high = EdgeAt(cumulative, total - outside, start, df);
            OccupiedBW = high - low;
            CenterOfOBWRange = (low + high) / 2;
            TransmitFreqError = CenterOfOBWRange - (start + stop) / 2;

            int peak = 0;
            for (int i = 1; i < n; i++) if (trace[i] > trace[peak]) peak = i;
            double level = trace[peak] - Math.Abs(Xdb);
            int left = peak, right = peak;
            while (left > 0 && trace[left - 1] > level) left--;
            while (right < n - 1 && trace[right + 1] > level) right++;
            double fLeft = left > 0 ? Cross(start + (left - 1) * df, trace[left - 1], start + left * df, trace[left], level) : start;
            double fRight = right < n - 1 ? Cross(start + right * df, trace[right], start + (right + 1) * df, trace[right + 1], level) : stop;
            XdbBandwidth = fRight - fLeft;
        }

        // The frequency where the cumulative power reaches target, linear within the bin.
        private static double EdgeAt(double[] cumulative, double target, double start, double df)
        {
            int i = 0;
            while (i < cumulative.Length - 2 && cumulative[i + 1] < target) i++;
            double bin = cumulative[i + 1] - cumulative[i];
            double part = bin > 0 ? Math.Max(0, Math.Min(1, (target - cumulative[i]) / bin)) : 0;
            return start + (i - 0.5 + part) * df;
        }

        private static double Cross(double f1, double y1, double f2, double y2, double level)
        {
            return y1 == y2 ? f1 : f1 + (level - y1) / (y2 - y1) * (f2 - f1);
        }

        // Trace averaging over successive calls: power average, max hold or min hold; the first count
        // (or a new point count) starts over.
        private double[] Average(double[] trace)
        {
            if (!AverageStateOn || AverageType == AverageTypeSelection.NONE || _averaged == null || _averaged.Length != trace.Length || AverageCount <= 1)
                return _averaged = (double[])trace.Clone();
            for (int i = 0; i < trace.Length; i++)
            {
                if (AverageType == AverageTypeSelection.MAX) _averaged[i] = Math.Max(_averaged[i], trace[i]);
                else if (AverageType == AverageTypeSelection.MIN) _averaged[i] = Math.Min(_averaged[i], trace[i]);
                else
                {
                    double old = Math.Pow(10, _averaged[i] / 10);
                    _averaged[i] = 10 * Math.Log10(old + (Math.Pow(10, trace[i] / 10) - old) / AverageCount);
                }
            }
            return _averaged;
        }
    }
}
