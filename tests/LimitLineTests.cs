/*
 * Drives a simulated analyzer with SCPI text to check limit lines: each test builds an FspHost,
 * sends commands through Send and compares the one reply each query gives. The helpers set up a 1
 * GHz, 10 MHz sweep and write a line's X points, upper points and upper check, in that order. The
 * tests cover readback, copy and delete, pass or fail against the trace, Y and X offsets against
 * shifts, trace units, the time domain, delete-all and the emission-mask restore. Each host is
 * disposed by its using block when the test ends.
 */
using System.Linq;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Measurements;
using FSPStart;
using Xunit;

namespace FSP.Tests
{
    // Limit lines. The simulated input is the default -20 dBm tone at 1 GHz; the preset
    // reference level is -20 dBm.
    public class LimitLineTests
    {
        /// <summary>
        /// Single throws unless exactly one reply came back, so a query that answers nothing, or
        /// more than once, fails the test.
        /// </summary>
        private static string One(FspHost host, string line) => host.Send(line).Single();

        /// <summary>
        /// With a 1 GHz centre and a 10 MHz span, a line from 995 to 1005 MHz lies over the tone.
        /// The caller owns the returned host and disposes it.
        /// </summary>
        private static FspHost Swept()
        {
            var host = new FspHost();
            host.Send("CF 1GHz");
            host.Send("SP 10MHz");
            return host;
        }

        /// <summary>
        /// Writes line n's X points, then its upper Y points, then turns on its upper check. The
        /// lower check is left as it is. Both lists are passed through as written, units included.
        /// </summary>
        private static void Line(FspHost host, int n, string x, string upper)
        {
            host.Send($"CALC:LIM{n}:CONT {x}");
            host.Send($"CALC:LIM{n}:UPP {upper}");
            host.Send($"CALC:LIM{n}:UPP:STAT ON");
        }

        [Fact]
        public void LimitLineAnswersItsDataThenCopiesAndDeletes()
        {
            using (var host = new FspHost())
            {
                host.App.ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSU; // ACTive is an FSU command
                Line(host, 1, "995MHz,1005MHz", "-30,-25");
                host.Send("CALC:LIM1:NAME 'LINE1'");
                // Frequencies read back in Hz with no unit: 995MHz answers 995000000.
                Assert.Equal("995000000,1005000000", One(host, "CALC:LIM1:CONT?"));
                Assert.Equal("-30,-25", One(host, "CALC:LIM1:UPP?"));
                Assert.Equal("1", One(host, "CALC:LIM1:UPP:STAT?"));
                Assert.Equal("0", One(host, "CALC:LIM1:LOW:STAT?"));
                // ACT? answers the names of the active lines in one quoted string.
                Assert.Equal("\"LINE1\"", One(host, "CALC:LIM:ACT?"));

                host.Send("CALC:LIM1:COPY 2"); // the header's limit is the source
                Assert.Equal("-30,-25", One(host, "CALC:LIM2:UPP?"));
                Assert.Equal("995000000,1005000000", One(host, "CALC:LIM2:CONT?"));
                Assert.Equal("\"LINE1 REM2\"", One(host, "CALC:LIM:ACT?"));

                host.Send("CALC:LIM1:DEL");
                Assert.Equal("0", One(host, "CALC:LIM1:UPP:STAT?"));
                // A deleted line answers an empty point list, and its upper check is off.
                Assert.Equal("", One(host, "CALC:LIM1:UPP?"));
                Assert.Equal("\"REM2\"", One(host, "CALC:LIM:ACT?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void LimitCheckFailsWhenTheSweptTraceCrossesTheLine()
        {
            using (var host = Swept())
            {
                // The -20 dBm tone lies above a -30 dBm line and fails it. Raising the line to -10
                // changes the verdict without a new INIT, so the check reads the last sweep's
                // trace.
                Line(host, 1, "995MHz,1005MHz", "-30,-30");
                host.Send("INIT");
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?"));
                host.Send("CALC:LIM1:UPP -10,-10");
                Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));

                host.Send("CALC:LIM2:CONT 995MHz,1005MHz");
                host.Send("CALC:LIM2:LOW -30,-30");
                host.Send("CALC:LIM2:LOW:STAT ON");
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?")); // the noise floor lies below it
                // At -150 dBm the lower line lies under the whole trace, so it passes.
                host.Send("CALC:LIM2:LOW -150,-150");
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
            }
        }

        // OFFSet moves the line only in relative Y mode (whatever the X mode); SHIFt always moves it.
        [Fact]
        public void YOffsetFollowsTheYModeAndShiftMovesTheLine()
        {
            using (var host = Swept())
            {
                host.Send("INIT");
                // The points are absolute, so -5MHz,5MHz only covers the tone once CONT:MODE REL
                // makes them relative to the 1 GHz centre.
                Line(host, 1, "-5MHz,5MHz", "-25,-25");
                host.Send("CALC:LIM1:CONT:MODE REL");
                host.Send("CALC:LIM1:UPP:OFFS 10");
                Assert.Equal("10", One(host, "CALC:LIM1:UPP:OFFS?"));
                // The Y mode is still absolute, so the 10 dB offset is stored but the line stays
                // at -25 dBm, under the tone.
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?"));
                host.Send("CALC:LIM1:UPP:SHIF 7");
                Assert.Equal("7", One(host, "CALC:LIM1:UPP:SHIF?"));
                // The shift moves the line from -25 to -18 dBm, above the -20 dBm tone.
                Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));

                Line(host, 2, "995MHz,1005MHz", "-5,-5");
                // Relative Y values are taken against the -20 dBm reference level.
                host.Send("CALC:LIM2:UPP:MODE REL");
                Assert.Equal("REL", One(host, "CALC:LIM2:UPP:MODE?"));
                Assert.Equal("15,15", One(host, "CALC:LIM2:UPP?")); // the line stays at -5 dBm
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:UPP -5,-5");
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?")); // 5 dB under the -20 dBm reference
                // The offset raises the relative -5 (-25 dBm) to -15 dBm, above the tone.
                host.Send("CALC:LIM2:UPP:OFFS 10");
                Assert.Equal("10", One(host, "CALC:LIM2:UPP:OFFS?"));
                // In relative mode SHIF? answers the same 10 as OFFS?.
                Assert.Equal("10", One(host, "CALC:LIM2:UPP:SHIF?"));
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:UPP:OFFS 13"); // adds the 3 dB step, 13 dB in all; the points stay as entered
                Assert.Equal("-5,-5", One(host, "CALC:LIM2:UPP?"));
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:COPY 3");
                Assert.Equal("0", One(host, "CALC:LIM3:FAIL?")); // the copy keeps the 13 dB
                host.Send("CALC:LIM2:UPP:MODE ABS");
                Assert.Equal("-25,-25", One(host, "CALC:LIM2:UPP?")); // in place without the offset, which ends with the mode
                host.Send("*RST");
                Assert.Equal("0", One(host, "CALC:LIM3:UPP:OFFS?"));
            }
        }

        // On a line that is not relative SHIFt moves the points; an offset lasts only while the line
        // stays relative.
        [Fact]
        public void ShiftMovesAnAbsoluteLineAndAnOffsetEndsWithTheRelativeMode()
        {
            using (var host = Swept())
            {
                host.Send("BAND 10kHz");
                host.Send("INIT");
                // The offset is set while the line is relative; going back to ABS ends it, so the
                // -23 dBm line below is checked without it.
                host.Send("CALC:LIM1:UPP:MODE REL");
                host.Send("CALC:LIM1:UPP:OFFS 10");
                host.Send("CALC:LIM1:UPP:MODE ABS");
                Line(host, 1, "995MHz,1005MHz", "-23,-23");
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?")); // under the -20 dBm tone, without the 10 dB
                host.Send("CALC:LIM1:UPP:SHIF 13");
                // On an absolute line the shift rewrites the points: -23 + 13 = -10.
                Assert.Equal("-10,-10", One(host, "CALC:LIM1:UPP?"));

                Line(host, 2, "995MHz,1005MHz", "-30,-30");
                host.Send("CALC:LIM2:CONT:SHIF -200kHz");
                // Both points move down by 200 kHz: 995 MHz becomes 994.8 MHz.
                Assert.Equal("994800000,1004800000", One(host, "CALC:LIM2:CONT?"));
                host.Send("CALC:LIM2:CONT:SHIF 0");
                host.Send("CALC:LIM2:CONT -100kHz,100kHz");
                host.Send("CALC:LIM2:CONT:MODE REL");
                // Relative points of -100 kHz to 100 kHz put the line over the tone at the 1 GHz
                // centre.
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:CONT:OFFS 200kHz");
                // With the 200 kHz offset the line spans 1000.1 to 1000.3 MHz, clear of the tone.
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                // The second header, MODE REL, resolves under CONT, so both modes land on the X
                // axis.
                host.Send("CALC:LIM2:CONT:MODE ABS;MODE REL");
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));     // the 200 kHz ended with the relative mode
                host.Send("CALC:LIM2:CONT:OFFS 30kHz");
                // A 30 kHz offset still leaves the line failing.
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
            }
        }

        // A copy takes the line's offset records with it; a delete clears them.
        [Fact]
        public void CopyTakesTheOffsetAndDeleteClearsIt()
        {
            using (var host = Swept())
            {
                host.Send("INIT");
                host.Send("CALC:LIM1:UPP:MODE REL");
                Line(host, 1, "995MHz,1005MHz", "-5,-5");
                host.Send("CALC:LIM1:UPP:OFFS 10"); // -15 dBm
                host.Send("CALC:LIM1:COPY 2");
                Assert.Equal("10", One(host, "CALC:LIM2:UPP:OFFS?"));
                host.Send("CALC:LIM2:UPP:OFFS 0"); // -25 dBm
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM1:DEL");
                Assert.Equal("0", One(host, "CALC:LIM1:UPP:OFFS?"));
            }
        }

        // OFFSet moves the line only relative to the centre; SHIFt always moves it.
        [Fact]
        public void XOffsetFollowsTheXModeAndShiftMovesTheLine()
        {
            using (var host = Swept())
            {
                host.Send("INIT");
                Line(host, 1, "995MHz,1005MHz", "-30,-30");
                host.Send("CALC:LIM1:CONT:OFFS 20MHz");
                Assert.Equal("20000000", One(host, "CALC:LIM1:CONT:OFFS?"));
                // The X mode is absolute, so the 20 MHz offset is stored but does not move the
                // line off the tone.
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?"));
                host.Send("CALC:LIM1:CONT:SHIF 20MHz");
                Assert.Equal("20000000", One(host, "CALC:LIM1:CONT:SHIF?"));
                // The shift moves the line to 1015 to 1025 MHz, away from the tone.
                Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));

                Line(host, 2, "-5MHz,5MHz", "-30,-30");
                // As absolute points, -5 to 5 MHz lie far below the 1 GHz tone, so the line
                // passes.
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:CONT:MODE REL");
                Assert.Equal("REL", One(host, "CALC:LIM2:CONT:MODE?"));
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:CONT:OFFS 20MHz");
                // A 20 MHz offset moves the relative line to 1015 to 1025 MHz, so it passes again.
                Assert.Equal("0", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:CONT:OFFS 2MHz"); // adds the -18 MHz step, 2 MHz in all; the points stay as entered
                Assert.Equal("-5000000,5000000", One(host, "CALC:LIM2:CONT?"));
                // A 2 MHz offset puts the line at 997 to 1007 MHz, over the tone again.
                Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
                host.Send("CALC:LIM2:DEL");
                // Deleting the line clears its X offset as well.
                Assert.Equal("0", One(host, "CALC:LIM2:CONT:OFFS?"));
            }
        }

        // The offset is the line's total: points entered under it keep it and read back as entered.
        [Fact]
        public void PointsEnteredUnderAnOffsetKeepIt()
        {
            using (var host = Swept())
            {
                host.Send("INIT");
                Line(host, 1, "995MHz,1005MHz", "0,0");
                host.Send("CALC:LIM1:UPP:MODE REL");
                host.Send("CALC:LIM1:UPP:OFFS 10");
                host.Send("CALC:LIM1:UPP -8,-8"); // -18 dBm with the offset
                Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));
                // Without the offset, the relative -8 is -28 dBm, under the tone, and the points
                // read back unchanged.
                host.Send("CALC:LIM1:UPP:OFFS 0");
                Assert.Equal("-8,-8", One(host, "CALC:LIM1:UPP?"));
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?"));
            }
        }

        // The line's points are in dBm whatever the Y unit of the trace.
        [Fact]
        public void LimitCheckReadsTheTraceInDbmInEveryUnit()
        {
            using (var host = Swept())
            {
                Line(host, 1, "995MHz,1005MHz", "-10,-10");
                Line(host, 2, "995MHz,1005MHz", "-30,-30");
                foreach (string unit in new[] { "DBUV", "W" })
                {
                    // The -10 dBm line passes and the -30 dBm line fails in both dBuV and W, as
                    // they do in dBm.
                    host.Send("UNIT:POW " + unit);
                    host.Send("INIT");
                    Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));
                    Assert.Equal("1", One(host, "CALC:LIM2:FAIL?"));
                }
            }
        }

        [Fact]
        public void TimeDomainLineChecksTheZeroSpanTraceAndSwitchesBack()
        {
            using (var host = new FspHost())
            {
                host.Send("CF 1GHz");
                host.Send("SP 0");
                // The domain is set before the points, so 0s,10ms are read as times.
                host.Send("CALC:LIM1:CONT:DOM TIME");
                Assert.Equal("TIME", One(host, "CALC:LIM1:CONT:DOM?"));
                Line(host, 1, "0s,10ms", "-30,-30");
                host.Send("INIT");
                // Times read back in seconds: 10ms answers 0.01.
                Assert.Equal("0,0.01", One(host, "CALC:LIM1:CONT?"));
                // In zero span the -20 dBm tone stays above the -30 dBm line across the sweep.
                Assert.Equal("1", One(host, "CALC:LIM1:FAIL?"));
                host.Send("CALC:LIM1:CONT:SHIF 50ms"); // past the sweep time
                Assert.Equal("0.05", One(host, "CALC:LIM1:CONT:SHIF?"));
                Assert.Equal("0", One(host, "CALC:LIM1:FAIL?"));

                host.Send("CALC:LIM1:CONT:DOM FREQ");
                host.Send("CALC:LIM1:CONT:SHIF 1MHz");
                // Back in the frequency domain the shift is read as 1 MHz and answers in Hz, with
                // no error queued.
                Assert.Equal("1000000", One(host, "CALC:LIM1:CONT:SHIF?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void DeleteAllClearsEveryLineAndKeepsTheNameAndCommentRules()
        {
            using (var host = new FspHost())
            {
                Line(host, 1, "995MHz,1005MHz", "-30,-30");
                Line(host, 3, "995MHz,1005MHz", "-40,-40");
                host.Send("CALC:LIM1:UPP:OFFS 10");
                host.Send("CALC:LIM1:DEL:ALL");
                Assert.Equal("0", One(host, "CALC:LIM1:UPP:OFFS?"));
                Assert.Equal("0", One(host, "CALC:LIM1:UPP:STAT?"));
                Assert.Equal("0", One(host, "CALC:LIM3:UPP:STAT?"));
                Assert.Equal("", One(host, "CALC:LIM3:UPP?"));

                host.Send("CALC:LIM3:NAME 'NEW'");
                host.Send("CALC:LIM3:COMM 'after delete'");
                var limits = ((GPSAMeasurement)host.App.CurrentMeasurement).LimitFunctionality;
                Assert.Equal("NEW", limits.Description.Value[2]);
                Assert.Equal("after delete", limits.Comment.Value[2]);
            }
        }

        [Fact]
        public void EmissionMaskRestoreReturnsModeAndValueToTheirDefaults()
        {
            using (var host = new FspHost())
            {
                host.Send("CALC:LIM:ESP:MODE MAN");
                host.Send("CALC:LIM:ESP:VAL 20");
                Assert.Equal("MAN", One(host, "CALC:LIM:ESP:MODE?"));
                // REST puts the mode back to AUTO and the value back to 0.
                host.Send("CALC:LIM:ESP:REST");
                Assert.Equal("AUTO", One(host, "CALC:LIM:ESP:MODE?"));
                Assert.Equal("0", One(host, "CALC:LIM:ESP:VAL?"));
            }
        }
    }
}
