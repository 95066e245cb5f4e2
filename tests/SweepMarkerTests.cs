/*
 * Drives the simulated analyzer through SCPI text and checks sweeps, marker searches, marker
 * functions, delta markers, the fixed reference and phase noise against known tones. Each test
 * installs a signal, builds a host with Swept, which leaves a finished single sweep, then sends
 * commands and parses the single-line replies. The Signal scopes nest, so disposing an inner one
 * restores the outer signal. The tone levels make most expected readings simple arithmetic: the
 * -150 dBm/Hz floor reads -100 dBm in 100 kHz, and a per-hertz reading subtracts 50 dB from a
 * level.
 */
using System;
using System.Globalization;
using System.Linq;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.MAC;
using FSPStart;
using Xunit;

namespace FSP.Tests
{
    // The swept cycle on the simulated signal, markers, marker functions, delta markers,
    // fixed reference and phase noise.
    public class SweepMarkerTests
    {
        // Three tones 2 MHz and 3 MHz apart over a -150 dBm/Hz floor (-100 dBm in a 100 kHz RBW).
        private const string Tones = "tone 1e9 -20\ntone 1.002e9 -40\ntone 0.997e9 -50\nnoise -150";

        /// <summary>
        /// Returns the disposable that restores the previous simulated input, so each test pairs it
        /// with a using block.
        /// </summary>
        private static IDisposable Signal(string text) => new TestSignal(text);

        /// <summary>
        /// Single() makes a query that returns no line or several lines fail the test rather than
        /// pass by accident.
        /// </summary>
        private static string One(FspHost host, string line) => host.Send(line).Single();

        /// <summary>
        /// Invariant culture because replies use '.' as the decimal point whatever the machine's
        /// locale.
        /// </summary>
        private static double Num(FspHost host, string line) => double.Parse(One(host, line), CultureInfo.InvariantCulture);

        /// <summary>
        /// Comma-separated replies such as the peak list arrive as one line and are split here.
        /// </summary>
        private static double[] List(FspHost host, string line) =>
            One(host, line).Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();

        // Single sweep over 995..1005 MHz, 601 points, 100 kHz RBW.
        private static FspHost Swept(FSPRLCType model = FSPRLCType.FSP)
        {
            // The model is switched before any command, since some commands (the auto searches,
            // PNOise:AUTO) are only accepted in the FSU mode.
            var host = new FspHost();
            if (model != FSPRLCType.FSP) host.App.ModeSF.CurrentRSRLCMode.Value = model;
            // INIT:CONT OFF comes first so the final INIT runs exactly one sweep; 10 MHz span over
            // 601 points gives a 1/60 MHz grid that holds 997, 1000, 1002 and 1003 MHz exactly.
            foreach (string line in new[] { "INIT:CONT OFF", "CF 1GHz", "SP 10MHz", "SWE:POIN 601", "BAND 100kHz", "INIT" }) host.Send(line);
            return host;
        }

        [Fact]
        public void SweepTakesTheTraceOfTheSignalAndMarkersFollowIt()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                // The highest peak is the -20 dBm tone, so X compares exactly at 1 GHz.
                host.Send("CALC:MARK1:MAX");
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));
                Assert.Equal(-20, Num(host, "CALC:MARK1:Y?"), 1);

                // The inner signal replaces Tones only until this block ends, so no other test
                // sees it.
                using (Signal("tone 1e9 -33\nnoise -150"))
                {
                    // In single mode *WAI runs no sweep, so the held trace still shows the old -20
                    // dBm.
                    host.Send("*WAI");
                    Assert.Equal(-20, Num(host, "CALC:MARK1:Y?"), 1);   // single mode: no sweep without INIT
                    host.Send("INIT");
                    Assert.Equal(-33, Num(host, "CALC:MARK1:Y?"), 1);
                }
                // No command above may have queued an error.
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void ContinuousModeAveragesOnEachWaitAndConmReturns()
        {
            using (Signal("tone 1e9 -20\nnoise -150"))
            using (var host = Swept())
            {
                // Continuous mode makes each later *WAI run a further sweep into the average.
                host.Send("INIT:CONT ON");
                host.Send("AVER:COUN 2");
                host.Send("AVER ON");
                host.Send("INIT");
                host.Send("CALC:MARK1:MAX");
                Assert.Equal(-20, Num(host, "CALC:MARK1:Y?"), 1);
                using (Signal("tone 1e9 -30\nnoise -150"))
                {
                    host.Send("*WAI");   // one more sweep, averaged over two
                    // The expected -25 is the mean of the -20 and -30 dBm sweeps taken in dB.
                    Assert.Equal(-25, Num(host, "CALC:MARK1:Y?"), 1);
                    host.Send("INIT:CONM");
                    Assert.Equal(4, Num(host, "AVER:COUN?"));   // CONM continues the average over twice the count
                    // *OPC? answering 1 shows that the operation started by CONM reports complete.
                    Assert.Equal("1", One(host, "*OPC?"));
                }
            }
        }

        [Fact]
        public void MaxOrMinAutoSearchesAfterEachSweepWhileMarkerOneIsOn()
        {
            using (Signal(Tones))
            using (var host = Swept(FSPRLCType.FSU))   // the auto searches are FSU commands
            {
                host.Send("CALC:MARK1:MAX:AUTO ON");
                host.Send("INIT");
                // The auto search does not switch marker 1 on by itself, so the INIT leaves it
                // off.
                Assert.Equal("0", One(host, "CALC:MARK1?"));   // marker 1 off: no search ran
                host.Send("CALC:MARK1:X 1.003GHz");
                // 1.003 GHz lies between tones, so the marker reads the floor, -150 + 50 = -100
                // dBm.
                Assert.Equal(-100, Num(host, "CALC:MARK1:Y?"), 1);
                host.Send("INIT");
                // With marker 1 on, the sweep's auto max moves it from the floor to the 1 GHz
                // peak.
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));

                host.Send("CALC:MARK1:MIN:AUTO ON");
                // Switching on the minimum search clears the maximum search; the two are not kept
                // on together.
                Assert.Equal("0", One(host, "CALC:MARK1:MAX:AUTO?"));
                host.Send("INIT");
                Assert.Equal(-100, Num(host, "CALC:MARK1:Y?"), 1);
            }
        }

        [Fact]
        public void MarkersPeakSearchCountAndMoveSettings()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:MARK1 ON");
                Assert.Equal("1", One(host, "CALC:MARK1?"));
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));
                host.Send("CALC:MARK1:MAX:NEXT");
                Assert.Equal(1.002e9, Num(host, "CALC:MARK1:X?"));
                // From 1.002 GHz the nearest peak to the left is the 1 GHz tone.
                host.Send("CALC:MARK1:MAX:LEFT");
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));
                // MAX:NEXT moves the marker between two writes of the same X, so a setter that
                // ignored an unchanged value would leave it at 1.002 GHz.
                foreach (string line in new[] { "CALC:MARK1:X 1GHz", "CALC:MARK1:MAX:NEXT", "CALC:MARK1:X 1GHz" }) host.Send(line);
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));     // the same X again places the marker

                host.Send("CALC:MARK1:Y:PERC 40");
                Assert.Equal(40, Num(host, "CALC:MARK1:Y:PERC?"));
                host.Send("CALC:MARK1:COUN ON");
                // The counter reads the marker frequency of the 1 GHz tone.
                Assert.Equal(1e9, Num(host, "CALC:MARK1:COUN:FREQ?"));

                host.Send("CALC:MARK1:MIN");
                Assert.Equal(-100, Num(host, "CALC:MARK1:Y?"), 1);
                host.Send("CALC:MARK1:MIN:RIGH");
                // MIN found the floor left of the 997 MHz tone; the next minimum to the right lies
                // between that tone and 1 GHz.
                Assert.InRange(Num(host, "CALC:MARK1:X?"), 997e6, 1e9);   // past the 997 MHz tone

                host.Send("CALC:MARK1:MAX");
                host.Send("CALC:MARK1:MAX:NEXT");
                host.Send("CALC:MARK1:FUNC:CENT");
                // CENT sets the centre frequency to the marker's 1.002 GHz, and REF then sets the
                // reference level to its -40 dBm.
                Assert.Equal(1.002e9, Num(host, "CF?"));
                host.Send("CALC:MARK1:FUNC:REF");
                Assert.Equal(-40, Num(host, "DISP:TRAC:Y:RLEV?"), 1);
                host.Send("CALC:MARK:PEXC 70");
                host.Send("CALC:MARK1:MAX");
                // Excursions: -40 dBm is 60 dB and -50 dBm is 50 dB above the -100 dBm floor, both
                // short of 70, so NEXT finds nothing and the marker stays at 1 GHz.
                host.Send("CALC:MARK1:MAX:NEXT");    // the other tones stand less than 70 dB above the floor
                Assert.Equal(1e9, Num(host, "CALC:MARK1:X?"));

                host.Send("CALC:MARK:PEXC 6");       // in watts excursion and threshold stay in dB
                // CENT moved the centre to 1.002 GHz, so the span is reset before the new sweep.
                host.Send("CF 1GHz");                // all three tones inside the span again
                host.Send("UNIT:POW W");
                host.Send("INIT");
                host.Send("CALC:MARK1:MAX:NEXT");
                Assert.Equal(1.002e9, Num(host, "CALC:MARK1:X?"));
                host.Send("CALC:THR -45");
                host.Send("CALC:THR:STAT ON");
                host.Send("CALC:MARK1:MAX:NEXT");    // the -50 dBm tone lies below the threshold
                // The marker was already at 1.002 GHz; the only lower peak lies under -45 dBm, so
                // NEXT leaves it there.
                Assert.Equal(1.002e9, Num(host, "CALC:MARK1:X?"));
            }
        }

        [Fact]
        public void FrequencyLinesSetThePeakSearchLimits()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:MARK:X:SLIM ON");                   // limits (and lines 1, 2) at the span edges
                host.Send("CALC:FLIN2 999MHz");                      // line 2 moves the right limit
                Assert.Equal(999e6, Num(host, "CALC:MARK:X:SLIM:RIGH?"));
                host.Send("CALC:MARK1:MAX");
                // Only the -50 dBm tone at 997 MHz lies within the limits, so it is the maximum.
                Assert.Equal(0.997e9, Num(host, "CALC:MARK1:X?"));
            }
        }

        [Fact]
        public void MarkerOnTakesTheHighestFreePeakOrTheCentre()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:MARK1 ON");
                host.Send("CALC:MARK2 ON");
                host.Send("CALC:MARK3 ON");
                // Each marker switched on takes the highest peak not held by another marker: -20,
                // then -40, then -50 dBm.
                Assert.Equal(new[] { 1e9, 1.002e9, 0.997e9 }, new[] { 1, 2, 3 }.Select(n => Num(host, "CALC:MARK" + n + ":X?")));
                host.Send("CALC:MARK4 ON");                          // no free peak: the centre of the trace
                Assert.Equal(1e9, Num(host, "CALC:MARK4:X?"));
                host.Send("CF 1.001GHz");
                host.Send("CALC:MARK4:FUNC:CENT");
                // No sweep ran after CF changed, so marker 4 still sits at the trace centre of 1
                // GHz and CENT moves CF back there.
                Assert.Equal(1e9, Num(host, "CF?"));
                host.Send("CALC:MARK2 OFF");
                Assert.Equal("0", One(host, "CALC:MARK2?"));
                host.Send("CALC:MARK5:MIN:NEXT");                    // whatever switches it on: the centre
                Assert.Equal(1e9, Num(host, "CALC:MARK5:X?"));
                host.Send("CF 1.001GHz");
                host.Send("CALC:MARK6:FUNC:NOIS OFF");
                host.Send("CALC:MARK6:FUNC:CENT");
                Assert.Equal(1e9, Num(host, "CF?"));
            }
        }

        [Fact]
        public void PeakListSortsByFrequencyOrLevel()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:MARK:FUNC:FPE 5");
                // Five peaks are asked for but the trace holds three tones, so the count is three.
                Assert.Equal(3, Num(host, "CALC:MARK:FUNC:FPE:COUN?"));
                host.Send("CALC:MARK:FUNC:FPE:SORT X");
                Assert.Equal(new[] { 0.997e9, 1e9, 1.002e9 }, List(host, "CALC:MARK:FUNC:FPE:X?"));
                host.Send("CALC:MARK:FUNC:FPE:SORT Y");
                // Sorting by Y orders the peaks from highest level down.
                Assert.Equal(new[] { 1e9, 1.002e9, 0.997e9 }, List(host, "CALC:MARK:FUNC:FPE:X?"));
                Assert.Equal(new[] { -20.0, -40, -50 }, List(host, "CALC:MARK:FUNC:FPE:Y?").Select(y => Math.Round(y)));
                host.Send("UNIT:POW W");                             // in watts the excursion stays in dB
                host.Send("INIT");
                host.Send("CALC:MARK:FUNC:FPE 5");
                // The excursion stays in dB in watts, so the same three peaks are found.
                Assert.Equal(3, Num(host, "CALC:MARK:FUNC:FPE:COUN?"));
            }
        }

        [Fact]
        public void SummaryRmsAveragesTheZeroSpanTrace()
        {
            using (Signal("tone 1e9 -20\nnoise -150"))
            using (var host = Swept())
            {
                // Zero span holds 1 GHz, so every point reads the -20 dBm tone and the RMS of the
                // trace is -20 dBm.
                host.Send("SP 0");
                host.Send("INIT");
                host.Send("CALC:MARK:FUNC:SUMM ON");
                host.Send("CALC:MARK:FUNC:SUMM:RMS ON");
                Assert.Equal(-20, Num(host, "CALC:MARK:FUNC:SUMM:RMS:RES?"), 3);
                // The held trace reads in watts at once; in linear units the mean is scaled by the offset
                // (0 dB: unchanged), not increased by one.
                host.Send("UNIT:POW W");
                // -20 dBm is 10^(-20/10) mW = 1e-5 W.
                Assert.Equal(1e-5, Num(host, "CALC:MARK:FUNC:SUMM:RMS:RES?"), 8);
                host.Send("DISP:TRAC:Y:RLEV:OFFS 10");
                host.Send("INIT");                                   // 10 uW: a power takes the offset ten times
                // A 10 dB offset multiplies the power by 10: 1e-5 W becomes 1e-4 W.
                Assert.Equal(1e-4, Num(host, "CALC:MARK:FUNC:SUMM:RMS:RES?"), 8);
                host.Send("SP 10MHz");
                // Back in a span the summary gives this value instead of a result.
                Assert.Equal(9.91E+37, Num(host, "CALC:MARK:FUNC:SUMM:RMS:RES?"));   // only in zero span
            }
        }

        [Fact]
        public void NoiseMarkerIsTheAddressedMarkerAndReadsPerHertz()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                // Marker 2 takes the highest peak, 1 GHz, so marker 1 is left the 1.002 GHz tone.
                host.Send("CALC:MARK2 ON");
                host.Send("CALC:MARK1:FUNC:NOIS ON");
                Assert.Equal("1", One(host, "CALC:MARK1:FUNC:NOIS?"));
                Assert.Equal(1.002e9, Num(host, "CALC:MARK1:X?"));       // the highest free peak
                // -40 dBm in 100 kHz is -40 - 10*log10(1e5) = -90 dBm/Hz.
                Assert.Equal(-40 - 50, Num(host, "CALC:MARK1:FUNC:NOIS:RES?"), 1);
                Assert.Equal(-20, Num(host, "CALC:MARK2:Y?"), 1);          // marker 2 untouched
                host.Send("CALC:MARK1:X 1.004GHz");
                // At 1.004 GHz only the floor remains, which is -150 dBm/Hz.
                Assert.Equal(-150, Num(host, "CALC:MARK1:FUNC:NOIS:RES?"), 1);
                host.Send("CALC:MARK12:FUNC:NOIS ON");
                // Marker 12 is accepted without an error.
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void DeltaMarkersReadRelativeToMarkerOne()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:DELT1 ON");                         // marker 1 comes on first, at the highest peak
                Assert.Equal("1", One(host, "CALC:DELT1?"));
                Assert.Equal("1", One(host, "CALC:MARK1?"));
                host.Send("CALC:DELT1:MAX:NEXT");
                // Delta 1 moves from 1 GHz to 1.002 GHz: 2 MHz from marker 1 and -40 - (-20) = -20
                // dB.
                Assert.Equal(2e6, Num(host, "CALC:DELT1:X:REL?"));
                Assert.Equal(-20, Num(host, "CALC:DELT1:Y?"), 1);
                host.Send("UNIT:POW W");
                host.Send("INIT");                                  // in watts the ratio in dB
                Assert.Equal(-20, Num(host, "CALC:DELT1:Y?"), 1);
                host.Send("CALC:DELT1:MAX:NEXT");
                Assert.Equal(-3e6, Num(host, "CALC:DELT1:X:REL?"));
                host.Send("CALC:DELT1:MIN");
                // The floor against marker 1 reads -100 - (-20) = -80 dB.
                Assert.Equal(-80, Num(host, "CALC:DELT1:Y?"), 1);
                Assert.Equal("REL", One(host, "CALC:DELT1:MODE?"));
                host.Send("CALC:DELT1:TRAC 2");
                Assert.Equal("2", One(host, "CALC:DELT1:TRAC?"));
                host.Send("CALC:DELT1:SETX 1MHz");                  // SETX places the delta from marker 1
                // SETX takes the value relative to marker 1, so 1 GHz plus 1 MHz.
                Assert.Equal(1e6, Num(host, "CALC:DELT1:X:REL?"));
                host.Send("CALC:DELT1:MIN");
                host.Send("CALC:DELT1:X 1MHz");                     // the same X again places it again
                Assert.Equal(1e6, Num(host, "CALC:DELT1:X:REL?"));

                // Marker 1 holds 1 GHz and delta 1 sits at 1.001 GHz off any peak, so the highest
                // free peak is 1.002 GHz.
                host.Send("CALC:MARK3 ON");                         // marker 3 on the -40 dBm tone
                host.Send("CALC:DELT3 ON");                         // delta 3 takes marker 3's place
                Assert.Equal(2e6, Num(host, "CALC:DELT3:X:REL?"));
                Assert.Equal("0", One(host, "CALC:MARK3?"));
                host.Send("CALC:MARK6 ON");                         // a normal marker 6 is no reference
                // Delta 3 keeps marker 1 as its reference after marker 6 comes on.
                Assert.Equal(2e6, Num(host, "CALC:DELT3:X:REL?"));
                host.Send("CALC:DELT:AOFF");
                Assert.Equal("0", One(host, "CALC:DELT1?"));
                Assert.Equal("0", One(host, "CALC:DELT3?"));
            }
        }

        [Fact]
        public void FixedReferenceHoldsThePointAndDeltasReadFromIt()
        {
            using (Signal(Tones))
            using (var host = Swept())
            {
                host.Send("CALC:DELT1:FUNC:FIX ON");
                Assert.Equal("1", One(host, "CALC:DELT1:FUNC:FIX?"));
                // The point is taken at marker 1's place, the 1 GHz peak at -20 dBm.
                Assert.Equal(1e9, Num(host, "CALC:DELT1:FUNC:FIX:RPO:X?"));
                Assert.Equal(-20, Num(host, "CALC:DELT1:FUNC:FIX:RPO:Y?"), 1);
                host.Send("CALC:DELT1:MAX:NEXT");
                Assert.Equal(-20, Num(host, "CALC:DELT1:Y?"), 1);
                host.Send("CALC:MARK1:X 997MHz");                    // the delta stays 2 MHz from the point
                // Moving marker 1 away does not move the point, so the delta stays 2 MHz above 1
                // GHz.
                Assert.Equal(2e6, Num(host, "CALC:DELT1:X:REL?"));
                Assert.Equal(1.002e9, Num(host, "CALC:DELT1:X?"));
                host.Send("CALC:DELT1:FUNC:FIX:RPO:Y:OFFS 3");
                // The offset raises the point to -17 dBm, so the delta reads -40 - (-17) = -23 dB.
                Assert.Equal(-23, Num(host, "CALC:DELT1:Y?"), 1);
                host.Send("UNIT:POW W");
                host.Send("INIT");                                   // the point keeps the level it was taken at
                Assert.Equal(-23, Num(host, "CALC:DELT1:Y?"), 1);
                host.Send("UNIT:POW DBM");

                using (Signal("tone 1e9 -30\ntone 1.002e9 -40\nnoise -150"))
                {
                    host.Send("INIT");                               // the point stays, the delta follows the trace
                    Assert.Equal(-20, Num(host, "CALC:DELT1:FUNC:FIX:RPO:Y?"), 1);
                    // The point is not resampled and 1.002 GHz still reads -40 dBm, so the delta
                    // keeps -23 dB.
                    Assert.Equal(-23, Num(host, "CALC:DELT1:Y?"), 1);
                    host.Send("CALC:DELT:FUNC:FIX:RPO:MAX");          // marker 1 to the peak, the offset into the point
                    Assert.Equal(-30, Num(host, "CALC:MARK1:Y?"), 1);
                    Assert.Equal(0, Num(host, "CALC:DELT1:FUNC:FIX:RPO:Y:OFFS?"));
                    // The offset is folded into the point's level, -20 + 3 = -17 dBm, and then
                    // reset to 0.
                    Assert.Equal(-17, Num(host, "CALC:DELT1:FUNC:FIX:RPO:Y?"), 1);
                }
                host.Send("CALC:DELT1:FUNC:FIX OFF");
                Assert.Equal("0", One(host, "CALC:DELT1:FUNC:FIX?"));
            }
        }

        [Fact]
        public void PhaseNoiseReadsPerHertzFromTheReferenceAndFollowsItWhenAuto()
        {
            using (Signal(Tones))
            using (var host = Swept(FSPRLCType.FSU))   // PNOise:AUTO is an FSU command
            {
                host.Send("CALC:DELT1:FUNC:PNO ON");
                Assert.Equal("1", One(host, "CALC:DELT1:FUNC:PNO?"));
                // The fixed-reference query reads 0 while phase noise is on.
                Assert.Equal("0", One(host, "CALC:DELT1:FUNC:FIX?"));
                host.Send("CALC:DELT1:MAX:NEXT");                    // the -40 dBm tone, 2 MHz off
                // -40 dBm less 50 dB for 100 kHz, taken against the -20 dBm reference: -90 - (-20)
                // = -70 dBc/Hz.
                Assert.Equal(-40 - 50 + 20, Num(host, "CALC:DELT1:FUNC:PNO:RES?"), 1);

                host.Send("CALC:DELT1:FUNC:PNO:AUTO ON");
                using (Signal("tone 1.001e9 -25\ntone 1.002e9 -40\nnoise -150"))
                {
                    host.Send("INIT");                               // reference point back on the peak
                    // With AUTO on the sweep puts the point on the new peak at 1.001 GHz, -25 dBm.
                    Assert.Equal(1.001e9, Num(host, "CALC:DELT1:FUNC:FIX:RPO:X?"));
                    Assert.Equal(-25, Num(host, "CALC:DELT1:FUNC:FIX:RPO:Y?"), 1);
                }
                host.Send("CALC:DELT1:FUNC:PNO OFF");
                Assert.Equal("0", One(host, "CALC:DELT1:FUNC:PNO?"));
            }
        }
    }
}
