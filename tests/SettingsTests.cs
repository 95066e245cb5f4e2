/*
 * These tests drive an FspHost by sending command lines and reading back the replies. They also
 * read and write platform parameters through host.App.DataDictionary, which shows that each
 * setting carries through in both directions. Errors are checked after the commands that raise
 * them by reading SYST:ERR?, SYST:ERR:LIST? or STAT:QUE?. Each test builds its own host inside a
 * using block, so no state is shared between tests.
 */
using System.Linq;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.FSP;
using Agilent.SA.Types;
using FSPStart;
using Keysight.SA.Data;
using Xunit;

namespace FSP.Tests
{
    // The mode's settings commands and the rules behind them.
    public class SettingsTests
    {
        /// <summary>
        /// Single throws if a line gives no reply or more than one. That is why compound queries
        /// expecting several replies call host.Send directly.
        /// </summary>
        private static string One(FspHost host, string line) => host.Send(line).Single();
        /// <summary>
        /// Parsing with the invariant culture makes a decimal point read the same whatever the
        /// machine's locale is.
        /// </summary>
        private static double Num(FspHost host, string line) => double.Parse(One(host, line), System.Globalization.CultureInfo.InvariantCulture);
        /// <summary>
        /// The cast to T throws InvalidCastException if the entry under this key does not implement
        /// the interface asked for.
        /// </summary>
        private static T P<T>(FspHost host, string key) => (T)host.App.DataDictionary[key];
        /// <summary>
        /// This is the exact reply SYST:ERR? gives once no error is left to report.
        /// </summary>
        private const string NoError = "0,\"No error\"";

        // The detection switches decide whether -101 and -222 are reported.
        [Fact]
        public void ErrorReportingSwitchesFollowDetectionSettings()
        {
            // A fresh host per test starts from the preset, so the later assertions depend only on
            // the commands sent here.
            using (var host = new FspHost())
            {
                // 200 is above the attenuator's top. With detection on after the preset, the value
                // is clipped to 70 and -222 is queued.
                host.Send("INP:ATT 200");
                Assert.StartsWith("-222,", One(host, "SYST:ERR?"));
                Assert.Equal("70", One(host, "INP:ATT?"));
                // The trailing '$' is an invalid character, reported as -101.
                host.Send("CF 1GHz$");
                Assert.StartsWith("-101,", One(host, "SYST:ERR?"));

                // Both switches are turned off through the platform parameters rather than by a
                // command.
                P<IEnumParameter>(host, "InvalidCharacterDetection").Value = OnOff.Off;
                P<IEnumParameter>(host, "DataOutOfRangeDetection").Value = OnOff.Off;
                host.Send("CF 1GHz$");
                host.Send("INP:ATT -5");
                host.Send("SWE:POIN 100000000");
                host.Send("AVER:COUN 0");
                // With both switches off, none of the four lines above queues an error: not the
                // invalid character, the negative attenuation, the excess points or the zero
                // count.
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
                // With detection off, the out-of-range -5 is dropped rather than clipped, so the
                // earlier 70 stays.
                Assert.Equal("70", One(host, "INP:ATT?"));

                P<IEnumParameter>(host, "DataOutOfRangeDetection").Value = OnOff.On;
                // Once range detection is back on, the same -5 is clipped to the bottom of the
                // range, 0, and -222 returns.
                host.Send("INP:ATT -5");
                Assert.StartsWith("-222,", One(host, "SYST:ERR?"));
                Assert.Equal("0", One(host, "INP:ATT?"));
            }
        }

        // A clipped integer or action argument, a header suffix past its range and a failing action
        // each report their own error.
        [Fact]
        public void HarmlessMistakesReportTheirOwnErrors()
        {
            using (var host = new FspHost())
            {
                // 50000 sweep points is past the allowed count, so it is clipped and reported as
                // -222.
                host.Send("SWE:POIN 50000");
                Assert.StartsWith("-222,", One(host, "SYST:ERR?"));
                // A count of 0 is clipped up to 1, which the query below confirms.
                host.Send("AVER:COUN 0");
                Assert.StartsWith("-222,", One(host, "SYST:ERR?"));
                Assert.Equal("1", One(host, "AVER:COUN?"));
                // The header itself is known, but suffix 7 on STAT is outside the suffixes it
                // accepts, giving -114 rather than -113.
                host.Send("AVER:STAT7 ON");
                Assert.Equal("-114,\"Header suffix out of range\"", One(host, "SYST:ERR?"));
                // The action parses but fails when run, so the -200 carries a detail text after
                // the semicolon.
                host.Send("HCOP");
                Assert.Equal("-200,\"Execution error;No screen is shown to save.\"", One(host, "SYST:ERR?"));
            }
        }

        // The mode's bandwidth, sweep, step and averaging commands.
        [Fact]
        public void ModeSenseCommandsSetTheirSettings()
        {
            using (var host = new FspHost())
            {
                // The leading colon after each semicolon restarts at the root. With a 20 % link
                // factor on a 10 MHz span, the centre step becomes 10e6 × 20 / 100 = 2e6.
                host.Send("BAND:TYPE FFT;:SWE:POIN 1001;:SP 10MHz;:FREQ:CENT:STEP:LINK:FACT 20;:AVER:COUN 5");
                Assert.Equal("FFT", One(host, "BAND:TYPE?"));
                Assert.Equal("1001", One(host, "SWE:POIN?"));
                Assert.Equal(2e6, P<IDoubleParameter>(host, "Center Frequency Step").Value);
                Assert.Equal("20", One(host, "FREQ:CENT:STEP:LINK:FACT?"));
                // CF UP adds that 2 MHz step: 1e9 + 2e6 = 1.002e9.
                host.Send("CF 1GHz;CF UP");
                Assert.Equal(1.002e9, Num(host, "CF?"));
                Assert.Equal("5", One(host, "AVER:COUN?"));
                Assert.Equal(5, P<IIntParameter>(host, "Average Number").Value);
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // The legacy short forms read and write the same settings as the long ones.
        [Fact]
        public void LegacyShortFormsSetTheSweptSettings()
        {
            using (var host = new FspHost())
            {
                // The short forms share the long forms' settings. CF 1 GHz with SP 10 MHz gives FA
                // = 1e9 − 5e6 = 995e6 and FB = 1005e6.
                host.Send("CF 1GHz;SP 10MHz;RB 30kHz;AT 20;RL -10;LG 5");
                Assert.Equal(995e6, Num(host, "FA?"));
                Assert.Equal(1005e6, Num(host, "FB?"));
                Assert.Equal("30000", One(host, "BAND?"));
                Assert.Equal("20", One(host, "INP:ATT?"));
                Assert.Equal("-10", One(host, "RL?"));
                Assert.Equal("5", One(host, "LG?"));

                // Setting the edges moves the centre and span: CF = (990 + 1020) / 2 = 1005 MHz
                // and SP = 1020 − 990 = 30 MHz.
                host.Send("FA 990MHz;FB 1020MHz");
                Assert.Equal(1005e6, Num(host, "CF?"));
                Assert.Equal(30e6, Num(host, "SP?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // The trace mode and the platform's trace type follow each other.
        [Fact]
        public void TraceModeAndTraceTypeFollowEachOther()
        {
            using (var host = new FspHost())
            {
                // Element 0 of the array is the entry that DISP:TRAC:MODE without a suffix acts
                // on.
                var type = P<IEnumParameterArray>(host, "Trace Type");
                host.Send("DISP:TRAC:MODE MAXH");
                Assert.True(type[0].Value == TraceType.Maximum);
                // Here the platform side is changed, and the command reply must follow.
                type[0].Value = TraceType.Average;
                Assert.Equal("AVER", One(host, "DISP:TRAC:MODE?"));
                // VIEW has no trace type of its own and shows on the platform as trace update
                // turned off.
                host.Send("DISP:TRAC:MODE VIEW");
                Assert.False(P<IBooleanParameterArray>(host, "Trace Update")[0].Value);
                Assert.Equal("VIEW", One(host, "DISP:TRAC:MODE?"));
            }
        }

        // The power unit and the platform's Y axis unit follow each other.
        [Fact]
        public void PowerUnitAndYAxisUnitFollowEachOther()
        {
            using (var host = new FspHost())
            {
                var unit = P<IAmplitudeUnitParameter>(host, "Y Axis Unit");
                host.Send("UNIT:POW DBUV");
                Assert.Equal(AntennaAmplitudeUnit.DBUV, unit.Value);
                // This is the reverse direction: a platform unit of Watt reads back through the
                // command as W.
                unit.Value = AntennaAmplitudeUnit.Watt;
                Assert.Equal("W", One(host, "CALC:UNIT:POW?"));
            }
        }

        // A reply spells a value as the code names it, whichever alias set it; the RMS
        // detector's averaging gives way to the saved type when another detector is chosen.
        [Fact]
        public void RepliesSpellValuesAsTheCodeNamesThem()
        {
            using (var host = new FspHost())
            {
                // After the preset, the amplitude unit reads as DBM.
                Assert.Equal("DBM", One(host, "AUNITS?"));
                host.Send("CALC:LIM:CONT:SPAC LOG");
                Assert.Equal("LOG", One(host, "CALC:LIM:CONT:SPAC?"));

                var detector = P<IEnumParameterArray>(host, FSPNameStrings.FSPDetector);
                // Choosing the RMS detector forces the RMS average type.
                detector[0].Value = DetectorEnum.RmsAverage;
                Assert.True(P<IEnumParameter>(host, "Average Type").Value == AverageType.Rms);
                // Leaving RMS puts back the average type saved before it, here None.
                detector[0].Value = DetectorEnum.PositivePeak;
                Assert.True(P<IEnumParameter>(host, "Average Type").Value == AverageType.None);
            }
        }

        // Replies and choices are spelled as the instrument's language names them.
        [Fact]
        public void RepliesAndChoicesUseTheScpiNames()
        {
            using (var host = new FspHost())
            {
                host.Send("AUNITS V");
                Assert.Equal("V", One(host, "AUNITS?"));
                // The reply is spelled "Center", exactly as the code names the value, and not
                // upper-cased or shortened.
                Assert.Equal("Center", One(host, "SENS:ACP:OFFS2:TYPE?"));
                host.Send("ACP:OFFS:LIST:BAND:SHAP FLAT,GAUS");
                // StartsWith is used because the reply also lists the offsets that were not given
                // in the set command.
                Assert.StartsWith("FLAT,GAUS", One(host, "ACP:OFFS:LIST:BAND:SHAP?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // A number with a unit multiplier reads exactly.
        [Fact]
        public void UnitMultipliersReadExactly()
        {
            using (var host = new FspHost())
            {
                host.Send("CF 1.003GHz");
                // The reply must be the plain integer, so multiplying 1.003 by the giga multiplier
                // may leave no rounding tail.
                Assert.Equal("1003000000", One(host, "CF?"));
            }
        }

        // In a compound line the next header is relative to the last keyword written, not to
        // an optional one left out; after a header of one keyword, to where that one was found.
        [Fact]
        public void CompoundHeadersFollowTheLastKeywordWritten()
        {
            using (var host = new FspHost())
            {
                // DISP:TRAC:Y? leaves out optional keywords. Y:MODE? resolves beside the written
                // Y, which gives DISP:TRAC:Y:MODE?.
                Assert.Equal(new[] { "100", "ABS" }, host.Send("DISP:TRAC:Y?;Y:MODE?"));
                // CCDF? resolves under CALC:STAT, like APD before it. Both are off after the
                // preset.
                Assert.Equal(new[] { "0", "0" }, host.Send("CALC:STAT:APD?;CCDF?"));
                // After RLEV -10, the one-keyword headers RLEV? and PDIV resolve where RLEV was
                // found, under DISP:TRAC:Y.
                Assert.Equal(new[] { "-10", "5" }, host.Send("DISP:TRAC:Y:RLEV -10;RLEV?;PDIV 5;PDIV?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // After UNIT:POW the trace, and so the marker level, reads in that unit (-20 dBm tone, 50 ohm).
        [Fact]
        public void MarkerLevelReadsInThePowerUnit()
        {
            using (var host = new FspHost())
            {
                // A single sweep (INIT:CONT OFF) holds the trace. The -20 dBm tone is 1e-5 W,
                // which across 50 ohm is about 0.02236 V, or 20·log10(22360 µV) ≈ 87 dBµV.
                foreach (string line in new[] { "INIT:CONT OFF", "CF 1GHz", "SP 10MHz", "BAND 100kHz", "UNIT:POW DBUV", "INIT", "CALC:MARK1:MAX" }) host.Send(line);
                Assert.Equal(87.0, Num(host, "CALC:MARK1:Y?"), 0.1);
                host.Send("UNIT:POW W;:INIT");
                // In watts, the same -20 dBm reads as 1e-5.
                Assert.Equal(1e-5, Num(host, "CALC:MARK1:Y?"), 1e-7);
                host.Send("UNIT:POW DBM");              // the held trace follows without a sweep
                Assert.Equal(-20, Num(host, "CALC:MARK1:Y?"), 0.5);
                host.Send("UNIT:POW W");
                host.Send("CALC:MARK1:FUNC:NOIS ON");   // per hertz of the RBW
                // The noise marker divides the marker's power by the 100 kHz RBW: 1e-5 W / 1e5 Hz
                // = 1e-10 W/Hz.
                Assert.Equal(1e-10, Num(host, "CALC:MARK1:FUNC:NOIS:RES?"), 1e-12);
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // Input and amplitude commands.
        [Fact]
        public void InputAndAmplitudeCommandsSetTheirSettings()
        {
            using (var host = new FspHost())
            {
                // With the electronic attenuator on, the total attenuation is 30 + 6 = 36. Turning
                // the preamp on maps to the platform's Low preamp mode.
                host.Send("INP:ATT 30;:INP:EATT 6;:INP:EATT:STAT ON;:INP:IMP 75;:INP:GAIN:STAT ON;:INP:MIX -20");
                Assert.Equal("36", One(host, "INP:XA:ATT:TOT?"));
                Assert.Equal("75", One(host, "INP:IMP?"));
                Assert.True(P<IEnumParameter>(host, "Preamp Mode").Value == PreampMode.Low);
                Assert.Equal("1", One(host, "INP:GAIN:STAT?"));
                Assert.Equal("-20", One(host, "INP:MIX?"));

                // An 80 dB Y range reads as 8 per division, so the display has ten divisions.
                // Setting 5 per division therefore gives a range of 50.
                host.Send("DISP:TRAC:Y 80;:DISP:TRAC:Y:RLEV -10;:DISP:TRAC:Y:RLEV:OFFS 5;:DISP:TRAC:Y:SPAC LIN;:DISP:TRAC:Y:MODE REL");
                Assert.Equal("8", One(host, "DISP:TRAC:Y:PDIV?"));
                host.Send("DISP:TRAC:Y:PDIV 5");
                Assert.Equal("50", One(host, "DISP:TRAC:Y?"));
                Assert.Equal("-10", One(host, "DISP:TRAC:Y:RLEV?"));
                Assert.Equal("5", One(host, "DISP:TRAC:Y:RLEV:OFFS?"));
                Assert.Equal("LIN", One(host, "DISP:TRAC:Y:SPAC?"));
                Assert.Equal("REL", One(host, "DISP:TRAC:Y:MODE?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // Trigger source, video level in percent, IF/RF power levels, holdoff, gate source.
        [Fact]
        public void TriggerAndGateSettingsReachThePlatform()
        {
            using (var host = new FspHost())
            {
                var source = P<IEnumParameter>(host, "TriggerSource");
                // Each direction is checked: the command sets the platform source, then the
                // platform source is read back by the query.
                host.Send("TRIG:SOUR VID");
                Assert.True(source.Value == TriggerSource.Video);
                source.Value = TriggerSource.External;
                Assert.Equal("EXT", One(host, "TRIG:SOUR?"));

                // RL -10 with 10 dB per division puts the bottom at -110. 80 % of the 100 dB range
                // is -110 + 80 = -30 dBm, in both the platform level and the hardware level.
                host.Send("DISP:TRAC:Y:RLEV -10;:DISP:TRAC:Y:PDIV 10;:TRIG:LEV:VID 80");
                Assert.Equal(-30, P<IDoubleParameter>(host, "Video Trigger Level").Value, 6);
                Assert.Equal(-30, P<IDoubleParameter>(host, "Video Trigger Level HW").Value, 6);
                // The absolute level of -30 is kept, so moving the reference to 0 re-expresses it
                // as (-30 + 100) / 100 = 70 %.
                host.Send("RL 0");
                Assert.Equal(70, Num(host, "TRIG:LEV:VID?"), 6);
                Assert.Equal("0", One(host, "DISP:TRAC:Y:RLEV?"));

                host.Send("TRIG:LEV:IFP -20;:TRIG:LEV:RFP -30");
                Assert.Equal("-20", One(host, "TRIG:LEV:IFP?"));
                Assert.Equal(-30, P<IDoubleParameter>(host, "RFBurst Trigger Level Abs").Value);

                // Setting a holdoff also turns the trigger delay on and copies the holdoff into
                // the delay.
                P<IDoubleParameter>(host, "Trigger Holdoff").Value = 1e-3;
                Assert.True(P<IBooleanParameter>(host, "Trigger Delay State").Value);
                Assert.Equal(1e-3, P<IDoubleParameter>(host, "Trigger Delay").Value);

                // The mode's RFPower gate source maps to the platform's RfPower trigger source.
                P<IEnumParameter>(host, FSPNameStrings.FSPEgateSource).Value = EgateSourceEnum.RFPower;
                Assert.True(P<IEnumParameter>(host, "GateSource").Value == TriggerSource.RfPower);
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // Display settings.
        [Fact]
        public void DisplayCommandsSetTheirSettings()
        {
            using (var host = new FspHost())
            {
                // The text is sent in single quotes and reads back in double quotes.
                host.Send("DISP:ANN:FREQ OFF;:DISP:LOGO OFF;:DISP:PSAV ON;:DISP:PSAV:HOLD 10;:DISP:TEXT 'abc';:DISP:TIME ON;:DISP:SIZE SMAL");
                Assert.Equal("0", One(host, "DISP:ANN:FREQ?"));
                Assert.Equal("0", One(host, "DISP:LOGO?"));
                Assert.Equal("1", One(host, "DISP:PSAV?"));
                Assert.Equal("10", One(host, "DISP:PSAV:HOLD?"));
                Assert.Equal("\"abc\"", One(host, "DISP:TEXT?"));
                Assert.Equal("1", One(host, "DISP:TIME?"));
                Assert.Equal("SMAL", One(host, "DISP:SIZE?"));

                host.Send("DISP:CMAP2:HSL 0.3,0.8,1;:DISP:CMAP3:PDEF GRE;:DISP:PST:XSC 5");
                Assert.Equal("0.3,0.8,1", One(host, "DISP:CMAP2:HSL?"));
                Assert.Equal("GRE", One(host, "DISP:CMAP3:PDEF?"));
                Assert.Equal("5", One(host, "DISP:PST:XSC?"));
                // CMAP:DEF resets every colour map, putting back HSL 1,1,1 and the BLAC predefined
                // colour.
                host.Send("DISP:CMAP:DEF");
                Assert.Equal("1,1,1", One(host, "DISP:CMAP2:HSL?"));
                Assert.Equal("BLAC", One(host, "DISP:CMAP3:PDEF?"));

                // TLIN2 at 1 ms reads back as 0.001 in seconds. THR:STAT ON reaches the platform's
                // peak threshold line state.
                host.Send("CALC:DLIN -30;:CALC:DLIN:STAT ON;:CALC:FLIN 1GHz;:CALC:TLIN2 1ms;:CALC:THR -60;:CALC:THR:STAT ON");
                Assert.Equal("-30", One(host, "CALC:DLIN?"));
                Assert.Equal("1", One(host, "CALC:DLIN:STAT?"));
                Assert.Equal("1000000000", One(host, "CALC:FLIN?"));
                Assert.Equal("0.001", One(host, "CALC:TLIN2?"));
                Assert.Equal("-60", One(host, "CALC:THR?"));
                Assert.True(P<IBooleanParameter>(host, "PeakThreshLineState").Value);
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // Without the split-window key the display stays one window, window A selected.
        [Fact]
        public void SplitDisplayNeedsTheWindowKey()
        {
            using (var host = new FspHost())
            {
                // Without the split-window key, SPL is refused without an error and the format
                // stays SING.
                host.Send("DISP:FORM SPL");
                Assert.Equal("SING", One(host, "DISP:FORM?"));
                // Selecting window 2 is likewise ignored, so window A stays selected.
                host.Send("DISP:WIND2:SEL");
                Assert.True(host.App.MeasSettingsSF.DisplayWindowA.Value);
            }
        }

        // The phase-noise display lines follow the fixed reference point, which starts unset.
        [Fact]
        public void PhaseNoiseLinesFollowTheFixedReference()
        {
            using (var host = new FspHost())
            {
                // 9.91E+37 is SCPI's not-a-number reply. The line has no position while the
                // reference is unset, yet setting it queues no error.
                host.Send("CALC:PNO:DISP:X 1MHz");
                Assert.Equal("9.91E+37", One(host, "CALC:PNO:DISP:X?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // Error list, status queue, clear all, calibration state, byte order.
        [Fact]
        public void SystemAndStatusCommandsWork()
        {
            using (var host = new FspHost())
            {
                host.Send("NOSUCH");
                // STAT:QUE? reads from the same queue that undefined headers (-113) go to.
                Assert.StartsWith("-113,", One(host, "STAT:QUE?"));
                host.Send("NOSUCH;AVER:STAT7 ON");
                // SYST:ERR:LIST? joins every queued error with commas and empties the queue, so
                // the next SYST:ERR? finds nothing.
                Assert.Equal("-113,\"Undefined header\",-114,\"Header suffix out of range\"", One(host, "SYST:ERR:LIST?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
                host.Send("NOSUCH;NOSUCH");
                // Clearing all errors empties the queue of both errors; neither single nor list
                // reads then show an error.
                host.Send("SYST:ERR:CLE:ALL");
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
                Assert.Equal(NoError, One(host, "SYST:ERR:LIST?"));

                var align = P<IEnumParameter>(host, "Auto Align Type");
                // Calibration state and auto-align type follow each other: OFF maps to Off, and
                // the platform's On reads back as 1.
                host.Send("CAL:STAT OFF");
                Assert.True(align.Value == AutoAlignType.Off);
                align.Value = AutoAlignType.On;
                Assert.Equal("1", One(host, "CAL:STAT?"));

                var order = P<IEnumParameter>(host, "ByteOrder");
                // The platform byte order is applied straight to the list sense's endian flag in
                // both directions.
                order.Value = ByteOrderType.BigEndian;
                Assert.False(host.App.FSPMeasInstance.m_listPSense.DoLittleEndian);
                order.Value = ByteOrderType.LittleEndian;
                Assert.True(host.App.FSPMeasInstance.m_listPSense.DoLittleEndian);
            }
        }

        // The platform's byte order and holdoff commands reach the mode's rules; a numeric
        // setting steps UP or DOWN by its step provider (the ACP reference power by one Y division).
        [Fact]
        public void PlatformSettingsAndStepsTakeCommands()
        {
            using (var host = new FspHost())
            {
                // NORM is big-endian, so the list sense's little-endian flag goes off.
                host.Send("FORM:BORD NORM");
                Assert.Equal("NORM", One(host, "FORM:BORD?"));
                Assert.False(host.App.FSPMeasInstance.m_listPSense.DoLittleEndian);
                host.Send("TRIG:HOLD 1ms");
                Assert.Equal("0.001", One(host, "TRIG:HOLD?"));
                Assert.Equal(1e-3, P<IDoubleParameter>(host, "Trigger Delay").Value);
                // The reference power starts at 0 after the preset. DOWN subtracts one Y division,
                // here the 5 just set, giving -5.
                host.Send("DISP:TRAC:Y:PDIV 5;:ACP:CARR:POW DOWN");
                Assert.Equal("-5", One(host, "ACP:CARR:POW?"));
                Assert.Equal(NoError, One(host, "SYST:ERR?"));
            }
        }

        // The summary marker function is allowed only in zero span; RMS only with the summary.
        [Fact]
        public void SummaryFunctionTurnsOffAtNonzeroSpan()
        {
            using (var host = new FspHost())
            {
                // Zero span must come first, because the summary function is only accepted there.
                host.Send("SP 0;:CALC:MARK:FUNC:SUMM:STAT ON;:CALC:MARK:FUNC:SUMM:RMS ON");
                Assert.Equal("1", One(host, "CALC:MARK:FUNC:SUMM:STAT?"));
                // A nonzero span switches off the summary, and with it RMS, which depends on the
                // summary.
                host.Send("SP 1MHz");
                Assert.Equal("0", One(host, "CALC:MARK:FUNC:SUMM:STAT?"));
                Assert.Equal("0", One(host, "CALC:MARK:FUNC:SUMM:RMS?"));
            }
        }
    }
}
