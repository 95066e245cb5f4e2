using System;
using System.Globalization;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;
using Agilent.SA.Types;
using FSPStart;
using Keysight.SA.Data;
using Xunit;

namespace FSP.Tests
{
    // ACP and multi-carrier ACP, channel power, occupied bandwidth and the ACP limits,
    // measured on a signal the test makes.
    public class PowerMeasurementTests
    {
        // Carrier at the centre, a tone in the upper adjacent channel (5 MHz) and one in the lower
        // first alternate channel (10 MHz); 1 MHz channels hold -90 dBm of the noise floor.
        private const string AcpSignal = "tone 1e9 -20\ntone 1.005e9 -50\ntone 0.99e9 -60\nnoise -150";
        private const string AcpSetup = "CF 1GHz;SP 30MHz;BAND 100kHz;POW:ACH:ACP 2;POW:ACH:SPAC 5MHz;POW:ACH:SPAC:ALT1 10MHz;"
            + "POW:ACH:BWID 1MHz;POW:ACH:BWID:ACH 1MHz;POW:ACH:BWID:ALT1 1MHz";

        private static void WithSignal(string signal, Action<FspHost> run)
        {
            SimulatedSignal old = SimulatedSignal.Current;
            SimulatedSignal.Current = SimulatedSignal.Parse(signal);
            try
            {
                using (var host = new FspHost())
                    run(host);
            }
            finally { SimulatedSignal.Current = old; }
        }

        private static double[] Numbers(FspHost host, string query)
        {
            return host.Send(query).Single().Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        private static void Near(double[] expected, double[] actual, double tolerance)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.True(Math.Abs(expected[i] - actual[i]) <= tolerance, $"value {i}: expected {expected[i]}, got {actual[i]} in [{string.Join(", ", actual)}]");
        }

        [Fact]
        public void AcpListsTxPowerThenLowerAndUpperChannelPowers()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:SEL ACP;INIT;*WAI");
                Near(new[] { -20, -90, -50, -60, -90.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? ACP"), 1);
                host.Send("POW:ACH:MODE REL");
                Near(new[] { -20, -70, -30, -40, -70.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? ACP"), 1);
                Assert.Equal("0,\"No error\"", host.Send("SYST:ERR?").Single());
            });
        }

        // Two Tx channels 5 MHz apart (-20 and -26 dBm), tones of -70 and -60 dBm in the lower and upper
        // adjacent channels 5 MHz beyond the outer carriers.
        [Fact]
        public void MultiCarrierAcpListsEachTxChannelTotalAndPairsAgainstTheReferenceCarrier()
        {
            WithSignal("tone 997.5e6 -20\ntone 1002.5e6 -26\ntone 992.5e6 -70\ntone 1007.5e6 -60\nnoise -150", host =>
            {
                host.Send("CF 1GHz;SP 30MHz;BAND 100kHz;CALC:MARK:FUNC:POW:SEL MCAC;POW:ACH:TXCH:COUN 2;POW:ACH:SPAC:CHAN 5MHz;"
                    + "POW:ACH:ACP 1;POW:ACH:SPAC 5MHz;POW:ACH:BWID 1MHz;POW:ACH:BWID:ACH 1MHz;POW:ACH:MODE ABS;INIT;*WAI");
                Assert.Equal("2", host.Send("SENS:MCP:CARR:COUN?").Single());
                Near(new[] { -20, -26, -19.03, -70, -60 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? MCAC"), 1);

                host.Send("POW:ACH:MODE REL;POW:ACH:REF:TXCH:AUTO MAX");
                Near(new[] { -20, -26, -19.03, -50, -40 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? MCAC"), 1);
                host.Send("POW:ACH:REF:TXCH:AUTO MIN");
                Near(new[] { -20, -26, -19.03, -44, -34 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? MCAC"), 1);
                // Lower channels against the lowest carrier, upper ones against the highest.
                host.Send("POW:ACH:REF:TXCH:AUTO LHIG");
                Near(new[] { -20, -26, -19.03, -50, -34 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? MCAC"), 1);
                // Single-carrier ACP measures one Tx channel whatever the count.
                host.Send("CALC:MARK:FUNC:POW:SEL ACP");
                Assert.Equal("1", host.Send("SENS:ACP:CARR:COUN?").Single());
            });
        }

        // The native list forms write and answer the per-offset settings the engine measures with;
        // the native carrier count sets the Tx channel count the reply lays out.
        [Fact]
        public void NativeAcpListsAndCarrierCountAreTheSettingsTheEngineMeasuresWith()
        {
            WithSignal(AcpSignal, host =>
            {
                // A short list that changes no element still answers all six offsets.
                host.Send("SENS:ACP:OFFS:LIST:STAT 0,0");
                Assert.Equal("0,0,0,0,0,0", host.Send("SENS:ACP:OFFS:LIST:STAT?").Single());
                host.Send(AcpSetup + ";POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:SEL MCAC;SENS:MCP:CARR:COUN 1");
                Assert.Equal("1,1,0,0,0,0", host.Send("SENS:ACP:OFFS:LIST:STAT?").Single());
                // The adjacent channel on its upper side only: the lower one is not measured.
                host.Send("SENS:ACP:OFFS:LIST:SIDE POS,BOTH,BOTH,BOTH,BOTH,BOTH;INIT;*WAI");
                Near(new[] { -20, -999, -50, -60, -90.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? MCAC"), 1);
                host.Send("CALC:MARK:FUNC:POW:SEL ACP;SENS:ACP:CARR:COUN 3;SENS:ACP:CARR:COUN 1");
                Assert.Equal("1", host.Send("POW:ACH:TXCH:COUN?").Single());
                host.Send("SENS:ACP:OFFS:LIST:BAND:SHAP FLAT,GAUS,GAUS,GAUS,GAUS,GAUS");
                host.Send("SENS:ACP:OFFS:LIST:BAND:SHAP FLAT,GAUS");
                Assert.Equal("FLAT,GAUS,GAUS,GAUS,GAUS,GAUS", host.Send("SENS:ACP:OFFS:LIST:BAND:SHAP?").Single());
                Assert.Equal("0,\"No error\"", host.Send("SYST:ERR?").Single());
            });
        }

        [Fact]
        public void ChannelPowerIsTheTxChannelPowerOrItsDensity()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:SEL CPOW;INIT;*WAI");
                Near(new[] { -20.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? CPOW"), 1);
                // Per Hz: 1 MHz channel, 60 dB less.
                host.Send("CALC:MARK:FUNC:POW:RES:PHZ ON");
                Near(new[] { -80.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? CPOW"), 1);
            });
        }

        // A trace in watts is read back in dBm: ACP, channel power and OBW as in dBm.
        [Fact]
        public void PowerResultsInWattsAreTheResultsInDbm()
        {
            WithSignal(AcpSignal, host =>
            {
                foreach (string meas in new[] { "ACP", "CPOW", "OBW" })
                {
                    host.Send(AcpSetup + ";UNIT:POW DBM;POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:SEL " + meas + ";INIT;*WAI");
                    double[] dbm = Numbers(host, "CALC:MARK:FUNC:POW:RES? " + meas);
                    host.Send("UNIT:POW W;INIT;*WAI");
                    Near(dbm, Numbers(host, "CALC:MARK:FUNC:POW:RES? " + meas), 0.01);
                }
            });
        }

        [Fact]
        public void AcpReferenceLevelPresetTakesTheMeasuredTxChannelPower()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";CALC:MARK:FUNC:POW:SEL ACP;INIT;*WAI;DISP:TRAC:Y:RLEV 10DBM;POW:ACH:PRES:RLEV");
                Near(new[] { -20.0 }, Numbers(host, "DISP:TRAC:Y:RLEV?"), 1);
                Assert.Equal("0,\"No error\"", host.Send("SYST:ERR?").Single());
            });
        }

        // A carrier and a tone 2 MHz above it holding 1 % of its power: 99 % of the power spans both,
        // 90 % stays within the carrier's RBW shape.
        [Fact]
        public void OccupiedBandwidthHoldsTheSetPercentageOfThePower()
        {
            WithSignal("tone 1e9 -20\ntone 1.002e9 -40\nnoise -170", host =>
            {
                host.Send("CF 1GHz;SP 5MHz;BAND 10kHz;SWE:POIN 1001;CALC:MARK:FUNC:POW:SEL OBW;POW:BWID 99PCT;INIT;*WAI");
                double[] all = Numbers(host, "CALC:MARK:FUNC:POW:RES? FOBW");
                Assert.InRange(all[0], 2.0e6, 2.03e6);
                Assert.InRange(all[1], -20.1, -19.8);
                Assert.InRange(all[2], 1.0009e9, 1.0011e9);
                Near(new[] { all[2] - all[0] / 2, all[2] + all[0] / 2 }, new[] { all[3], all[4] }, 1);
                // The OBW view's trace comes with the sweep.
                var result = host.App.FSPMeasInstance.ResultTraceHolder;
                Assert.Equal(1001, result.ResultTrace.Length);
                Assert.Equal(997.5e6, result.StartFrequency);
                // Per-Hz results convert channel powers, not these frequencies.
                host.Send("POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:RES:PHZ ON");
                Assert.Equal(all, Numbers(host, "CALC:MARK:FUNC:POW:RES? FOBW"));

                host.Send("POW:BWID 90PCT;INIT;*WAI");
                Assert.Equal("90", host.Send("POW:BWID?").Single());
                Assert.InRange(Numbers(host, "CALC:MARK:FUNC:POW:RES? OBW").Single(), 10e3, 20e3);
            });
        }

        // Verdicts read the trace at the channel centres: first the channel below the carrier, then
        // the one above.
        [Fact]
        public void AcpLimitResultsJudgeTheLowerThenTheUpperChannel()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";CALC:MARK:FUNC:POW:SEL ACP;INIT;*WAI");
                Assert.Equal("FAILED, FAILED", host.Send("CALC:LIM:ACP:ACH:RES?").Single());
                // Relative limits are dB below the carrier: the upper channel, 30 dB down, fails 40 dB.
                host.Send("CALC:LIM:ACP ON;CALC:LIM:ACP:ACH 40DB,40DB;CALC:LIM:ACP:ACH:STAT ON");
                Assert.Equal("40,40", host.Send("CALC:LIM:ACP:ACH?").Single());
                Assert.Equal("PASSED, FAILED", host.Send("CALC:LIM:ACP:ACH:RES?").Single());

                host.Send("CALC:LIM:ACP:ALT1 30DB,30DB;CALC:LIM:ACP:ALT1:STAT ON");
                Assert.Equal("PASSED, PASSED", host.Send("CALC:LIM:ACP:ALT1:RES?").Single());
                // The lower alternate channel, 40 dB down, fails 45 dB.
                host.Send("CALC:LIM:ACP:ALT1 45DB,45DB");
                Assert.Equal("FAILED, PASSED", host.Send("CALC:LIM:ACP:ALT1:RES?").Single());
                host.Send("CALC:LIM:ACP:ALT1:ABS -65DBM,-65DBM;CALC:LIM:ACP:ALT1:ABS:STAT ON");
                Assert.Equal("FAILED, PASSED", host.Send("CALC:LIM:ACP:ALT1:RES?").Single());
                // The second alternate channel is not measured with two pairs.
                Assert.Equal("FAILED, FAILED", host.Send("CALC:LIM:ACP:ALT2:RES?").Single());
                Assert.Equal("0,\"No error\"", host.Send("SYST:ERR?").Single());
                // A limit outside 0 to 100 dB is clipped to it and reported.
                host.Send("CALC:LIM:ACP:ACH 150DB,-30DB");
                Assert.StartsWith("-222,", host.Send("SYST:ERR?").Single());
                Assert.Equal("100,100", host.Send("CALC:LIM:ACP:ACH?").Single());
            });
        }

        // The native offset limits: the upper adjacent channel is at -50 dBm, 30 dB below the carrier.
        [Fact]
        public void OffsetLimitTestFollowsTheFailCondition()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";CALC:MARK:FUNC:POW:SEL ACP;INIT;*WAI");
                IDataDictionary dd = host.App.FSPMeasInstance.DataDictionary;
                var carrierRelative = (IRelativeAmplitudeParameterArray)dd["AcpOffsetCarrierRelativeLimitArrayBS"];
                var psdRelative = (IRelativeAmplitudeParameterArray)dd["AcpOffsetPsdRelativeLimitArrayBS"];
                var condition = (IEnumParameterArray)dd["AcpOffsetFailConditionArrayBS"];
                carrierRelative[0].Value = -35;
                psdRelative[0].Value = -25;
                ((IAmplitudeParameterArray)dd["AcpOffsetAbsoluteLimitArrayBS"])[0].Value = -45;
                carrierRelative[1].Value = psdRelative[1].Value = 0;
                Func<bool> fails = () =>
                {
                    host.Send("CALC:MARK:FUNC:POW:RES? ACP");
                    return ((IBooleanParameter)dd["Calculate Climits Fail"]).Value;
                };

                Assert.False(fails());
                host.Send("CALC:ACP:LIM:STAT ON");
                Assert.True(fails());
                condition[0].Value = FailCondition.Absolute;
                Assert.False(fails());
                condition[0].Value = FailCondition.AND;
                Assert.False(fails());
                condition[0].Value = FailCondition.OR;
                Assert.True(fails());
                condition[0].Value = FailCondition.Relative;
                host.Send("ACP:TYPE PSDRef");
                Assert.False(fails());
                Assert.True(((IBooleanParameter)dd["AcpLimitTestResult"]).Value);
            });
        }

        // In high-speed mode the ACP engine sweeps the channels itself.
        [Fact]
        public void HighSpeedAcpMeasuresWithItsOwnSweep()
        {
            WithSignal(AcpSignal, host =>
            {
                host.Send(AcpSetup + ";POW:ACH:MODE ABS;CALC:MARK:FUNC:POW:SEL ACP;POW:HSP ON;INIT;*WAI");
                Assert.Equal("1", host.Send("POW:HSP?").Single());
                Near(new[] { -20, -90, -50, -60, -90.0 }, Numbers(host, "CALC:MARK:FUNC:POW:RES? ACP"), 1);
            });
        }
    }
}
