using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.MAC;
using Agilent.SA.Measurements.FSP;
using FSPStart;
using Keysight.SA.Data;
using Xunit;

namespace FSP.Tests
{
    // Statistics (CCDF/APD), IQ capture and RF envelope, zero-span trace. At 2 GHz only the noise of
    // the test signal is in the capture band.
    public class StatisticsIqTests
    {
        // The test's own input on this thread: a -20 dBm tone at 1 GHz over -150 dBm/Hz of Gaussian noise.
        private static IDisposable Signal() => new TestSignal("tone 1e9 -20\nnoise -150");
        private static string One(FspHost host, string line) => host.Send(line).Single();
        private static double Num(FspHost host, string line) => double.Parse(One(host, line), CultureInfo.InvariantCulture);
        private static double[] List(FspHost host, string line) =>
            One(host, line).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        private static double Dbm(double i, double q) => 10 * Math.Log10((i * i + q * q) / 50 * 1000);

        // The statistics of Gaussian noise in 10 MHz: mean -150 dBm/Hz + 70 dB, and the CCDF points of an
        // exponentially distributed power: x dB with P = exp(-10^(x/10)), so 1 % at 6.63 dB and 10 % at 3.62 dB.
        [Fact]
        public void StatisticsOfNoiseMatchTheory()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                host.App.ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSU;
                host.Send("CF 2GHz");
                host.Send("TRAC:IQ:SET NORM,10MHz,32MHz,IMM,POS,0,1024");
                host.Send("CALC:STAT:CCDF ON");
                host.Send("CALC:STAT:NSAM 200000");
                Assert.Equal(6.25, Num(host, "CALC:STAT:ACQ:CYCL?"), 6);     // 200000 samples in records of 1 ms at 32 MHz
                host.Send("INIT;*WAI");

                double mean = Num(host, "CALC:STAT:RES1? MEAN"), peak = Num(host, "CALC:STAT:RES1? PEAK"), crest = Num(host, "CALC:STAT:RES1? CFAC");
                Assert.InRange(mean, -80.3, -79.7);
                Assert.Equal(peak - mean, crest, 6);
                Assert.InRange(crest, 10.0, 12.5);                            // about 10 log(ln(independent samples))
                Assert.Equal(new[] { mean, peak, crest }, List(host, "CALC:STAT:RES1? ALL"));
                Assert.Equal(10 * Math.Log10(Math.Log(100)), Num(host, "CALC:STAT:CCDF:X1? P1"), 0.15);
                Assert.Equal(10 * Math.Log10(Math.Log(10)), Num(host, "CALC:STAT:CCDF:X1? P10"), 0.15);
                Assert.Equal(10 * Math.Log10(Math.Log(1000)), Num(host, "CALC:STAT:CCDF:X1? P0_1"), 0.3);
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // After the preset the acquisition holds its starting 15000 points, so one cycle of them is
        // asked for, and a sample count given before CCDF or APD is on reads back as given.
        [Fact]
        public void StatisticsAfterThePresetStartFrom15000Points()
        {
            using (var host = new FspHost())
            {
                Assert.Equal("1", One(host, "CALC:STAT:ACQ:CYCL?"));
                host.Send("CALC:STAT:NSAM 200000");
                Assert.Equal("200000", One(host, "CALC:STAT:NSAM?"));
            }
        }

        // The I and Q samples of a -20 dBm tone 1 MHz below the centre, at the sample rate
        // TRAC:IQ:SAMP:RATE sets (8 MHz: a phase step of -45 degrees per sample).
        [Fact]
        public void IqCaptureGivesTheSamplesAtTheSetRate()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                host.Send("CF 1.001GHz");
                host.Send("TRAC:IQ:SET NORM,10MHz,32MHz,IMM,POS,0,100");
                host.Send("TRAC:IQ:SAMP:RATE 8MHz");
                Assert.Equal("8000000", One(host, "TRAC:IQ:SRAT?"));

                double[] iq = List(host, "TRAC:IQ:DATA?");
                Assert.Equal(200, iq.Length);
                for (int n = 0; n < 100; n++) Assert.Equal(-20, Dbm(iq[n], iq[100 + n]), 0.05);
                for (int n = 1; n < 100; n++)
                {
                    double step = Math.Atan2(iq[100 + n], iq[n]) - Math.Atan2(iq[99 + n], iq[n - 1]);
                    Assert.Equal(-Math.PI / 4, Math.IEEERemainder(step, 2 * Math.PI), 0.01);
                }
                Assert.Equal("100", One(host, "TRAC:IQ:DATA:COUN?"));
                Assert.Equal("8000000", One(host, "TRAC:IQ:IFBW:ACT?"));      // a 10 MHz filter is wider than 8 MHz
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // TRAC:IQ:SET takes the sample rate of the doubling series at or above the request, 15.625 kHz the lowest.
        [Fact]
        public void IqSetTakesTheLowestSampleRate()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                host.Send("TRAC:IQ:SET NORM,10MHz,15.625kHz,IMM,POS,0,8");
                Assert.Equal("15625", One(host, "TRAC:IQ:SRAT?"));
                // A rate under the command's lowest is clipped to it and reported.
                host.Send("TRAC:IQ:SET NORM,10MHz,1kHz,IMM,POS,0,8");
                Assert.StartsWith("-222,", One(host, "SYST:ERR?"));
                Assert.Equal("15625", One(host, "TRAC:IQ:SRAT?"));
            }
        }

        // The zero-span trace runs only in window B or the split window, which need the split-window key.
        // Without it window A stays on and a sweep leaves the zero-span holder empty; behind the check the
        // sweep MAC's setup and sweep (called directly) fill it: the tone through the RBW at each time point.
        [Fact]
        public void ZeroSpanTraceBehindTheSplitWindowKey()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                FSPMeasurement meas = host.App.FSPMeasInstance;
                var dd = meas.DataDictionary;
                dd.SafeGet<IBooleanParameter>(FSPNameStrings.DisplayWindowA).Value = false;
                Assert.True(meas.FspDisplayWindowA);
                Assert.False(meas.FspSplitWindowDisplay);
                host.Send("CF 1GHz;:INIT;*WAI");
                Assert.Null(meas.ZeroSpanTraceHolder.Trace);

                dd.SafeGet<IIntParameter>(FSPNameStrings.SweepPoints2).Value = 101;
                dd.SafeGet<ITimeParameter>(FSPNameStrings.GateViewSweepTime2).Value = 1e-3;
                typeof(FSPMeasurement).GetMethod("OnSetupSweepMAC", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(meas, null);
                meas.FspSweepMac.Execute();

                var zs = meas.ZeroSpanTraceHolder;
                Assert.Equal(101, zs.DataAmount);
                Assert.Equal(1e-3, zs.SweepTime, 9);
                Assert.Equal(1e-3, zs.TraceIndex[100], 9);
                Assert.Equal(1e-5, zs.TraceIndex[1], 9);
                Assert.All(zs.Trace, p => Assert.Equal(-20, p, 0.05));
            }
        }

        // CCDF and APD exclude each other, preset their own X range, and with both off the results are NaN;
        // RES? TRACe answers the recorded IQ samples.
        [Fact]
        public void CcdfAndApdExcludeEachOtherAndPresetTheirRange()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                host.Send("CF 2GHz");
                host.Send("CALC:STAT:APD ON");
                host.Send("INIT;*WAI");
                Assert.Equal("0", One(host, "CALC:STAT:CCDF?"));
                host.Send("CALC:STAT:PRES");
                Assert.Equal("100", One(host, "CALC:STAT:SCAL:X:RANG?"));
                Assert.Equal(2 * 32000, List(host, "CALC:STAT:RES2? TRAC").Length);    // 1 ms at 32 MHz, I and Q
                Assert.InRange(Num(host, "CALC:STAT:RES2? MEAN"), -120, -80);

                host.Send("CALC:STAT:CCDF ON");
                Assert.Equal("0", One(host, "CALC:STAT:APD?"));
                host.Send("CALC:STAT:PRES");
                Assert.Equal("20", One(host, "CALC:STAT:SCAL:X:RANG?"));

                host.Send("CALC:STAT:CCDF OFF");
                Assert.All(List(host, "CALC:STAT:RES1? ALL"), v => Assert.Equal(9.91e37, v));
            }
        }

        // Each TRAC:IQ:DATA:SPEC? category: filtered IQ pairs (V), envelope (dBm), ADC pairs, raw pairs, raw |IQ|^2.
        [Fact]
        public void SpecialIqQueriesByCategory()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                host.Send("CF 1GHz");
                host.Send("TRAC:IQ:SET NORM,10MHz,32MHz,IMM,POS,0,8");
                double[] iq = List(host, "TRAC:IQ:DATA:SPEC? IQ");
                Assert.Equal(16, iq.Length);
                Assert.Equal(-20, Dbm(iq[6], iq[7]), 0.05);
                Assert.Equal(iq, List(host, "TRAC:IQ:DATA:SPEC? IF"));
                double[] env = List(host, "TRAC:IQ:DATA:SPEC? IQDbm");
                Assert.Equal(8, env.Length);
                Assert.All(env, p => Assert.Equal(-20, p, 0.05));
                double[] raw = List(host, "TRAC:IQ:DATA:SPEC? RAW");
                Assert.Equal(16, raw.Length);
                Assert.Equal(raw, List(host, "TRAC:IQ:DATA:SPEC? RIQ"));
                double[] magSqr = List(host, "TRAC:IQ:DATA:SPEC? RIQDbm");
                Assert.Equal(8, magSqr.Length);
                Assert.Equal(raw[0] * raw[0] + raw[1] * raw[1], magSqr[0], 1e-9);
            }
        }

        // With the IQ handler off (the swept analyzer) the IQ queries answer an empty list and measure nothing.
        [Fact]
        public void IqQueriesAnswerEmptyWithoutTheIqHandler()
        {
            using (Signal())
            using (var host = new FspHost())
            {
                Assert.Equal("0", One(host, "TRAC:IQ:STAT?"));
                Assert.Equal("", One(host, "TRAC:IQ:DATA?"));
                Assert.Equal("", One(host, "TRAC:IQ:DATA:SPEC? IQ"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }
    }
}
