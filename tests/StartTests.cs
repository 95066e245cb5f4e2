/*
 * Starts the mode in an FspHost without opening a window and checks its SCPI answers: the identity
 * string, the error queue, how the parser reports mistakes, *IDN? for each model and IDN mode, and
 * *RST. Each fact owns its host in a using block.
 */
using System.Linq;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using FSPStart;
using Xunit;

namespace FSP.Tests
{
    // The mode starts in the stand-in host, answers *IDN? as its IDN mode says, and presets.
    public class StartTests
    {
        /// <summary>
        /// Single throws unless there is exactly one reply. Unlike the helper in ScreenTests, this
        /// one sends nothing else, so the error queue is left as the commands left it.
        /// </summary>
        private static string One(FspHost host, string line) => host.Send(line).Single();

        [Fact]
        public void StartAnswersScpiAndReportsErrors()
        {
            using (var host = new FspHost())
            {
                Assert.Equal(FspHost.SystemIdentity, One(host, "*IDN?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
                // An unknown header gets no reply and queues -113.
                Assert.Empty(host.Send("NOSUCH:HEADer 1"));
                Assert.StartsWith("-113,", One(host, "SYST:ERR?"));
            }
        }

        // A value clipped by its command and by the mode is reported once; a second
        // value to a one-value setting is not allowed; after an implied keyword in the middle, the next
        // header is relative to the keywords written.
        [Fact]
        public void ParserReportsEachMistakeOnceAndFollowsTheWrittenPath()
        {
            using (var host = new FspHost())
            {
                host.Send("INP:ATT 5000");
                // The attenuation of 5000 is clipped. The two reads of the queue give one -222 and
                // then "No error", so the clip was queued only once.
                Assert.Equal(new[] { "-222,\"Data out of range\"", "0,\"No error\"" }, host.Send("SYST:ERR?;SYST:ERR?"));
                string center = One(host, "CF?");
                // The comma makes "1,5GHz" two values, which gives -108. The center frequency
                // stays at its earlier value.
                host.Send("CF 1,5GHz");
                Assert.Equal(new[] { "-108,\"Parameter not allowed\"", center }, host.Send("SYST:ERR?;:CF?"));
                // After ACH:STAT, the header ABS:STAT? is read as CALC:LIM:ACP:ACH:ABS:STAT?,
                // because it continues from the keywords written before it.
                Assert.Equal("0", One(host, "CALC:LIM:ACP:ACH:STAT ON;ABS:STAT?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void IdnFollowsModelAndIdnMode()
        {
            using (var host = new FspHost())
            {
                var mode = host.App.ModeSF;
                mode.CurrentIDNMode.Value = IDNResponseModeEnum.Compatibility;
                Assert.Equal("Rohde&Schwarz,FSP-00,000000/000,00.00", One(host, "*IDN?"));
                mode.CurrentRSRLCMode.Value = FSPRLCType.FSU;
                Assert.Equal("Rohde&Schwarz,FSU-00,000000/000,00.00", One(host, "*IDN?"));

                // In User mode each model has its own string, and only the current model's string
                // is answered. A string of only spaces falls back to the system identity.
                mode.CurrentIDNMode.Value = IDNResponseModeEnum.User;
                mode.RSRLCFSUString.Value = "My FSU";
                Assert.Equal("My FSU", One(host, "*IDN?"));
                mode.CurrentRSRLCMode.Value = FSPRLCType.ESU;
                mode.RSRLCESUString.Value = "My ESU";
                Assert.Equal("My ESU", One(host, "*IDN?"));
                mode.RSRLCESUString.Value = "  ";
                Assert.Equal(FspHost.SystemIdentity, One(host, "*IDN?"));

                mode.CurrentIDNMode.Value = IDNResponseModeEnum.System;
                Assert.Equal(FspHost.SystemIdentity, One(host, "*IDN?"));
            }
        }

        [Fact]
        public void PresetRestoresTheModelDefaults()
        {
            using (var host = new FspHost())
            {
                string center = One(host, "CF?");
                host.Send("CF 1.234GHz");
                Assert.Equal("1234000000", One(host, "CF?"));
                host.Send("*RST");
                Assert.Equal(center, One(host, "CF?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // *RST brings the measurement's settings back to their defaults (the start's preset gives the IQ IF
        // bandwidth its default); the mode setup (model, IDN mode) stays.
        [Fact]
        public void PresetRestoresMeasurementSettingsAndKeepsTheModeSetup()
        {
            using (var host = new FspHost())
            {
                // The start's preset gives the IQ IF bandwidth 3 MHz.
                Assert.Equal("3000000", One(host, "TRAC:IQ:IFBW:ACT?"));
                host.App.ModeSF.CurrentRSRLCMode.Value = FSPRLCType.FSU;
                host.App.ModeSF.CurrentIDNMode.Value = IDNResponseModeEnum.Compatibility;
                host.Send("SWE:POIN 1001;:INP:ATT 30;:DISP:TRAC:Y:RLEV -10;:AVER:COUN 5;:CALC:STAT:CCDF ON;:CALC:MARK:MAX:AUTO ON");
                host.Send("*RST");
                // The answers are compared with the queries in order, so 625 points goes with
                // SWE:POIN?, 10 with INP:ATT?, and so on. The FSU compatibility IDN afterwards
                // shows that the model and the IDN mode survived *RST.
                Assert.Equal(new[] { "625", "10", "-20", "1", "0", "0" },
                    new[] { "SWE:POIN?", "INP:ATT?", "DISP:TRAC:Y:RLEV?", "AVER:COUN?", "CALC:STAT:CCDF?", "CALC:MARK:MAX:AUTO?" }.Select(q => One(host, q)));
                Assert.Equal("Rohde&Schwarz,FSU-00,000000/000,00.00", One(host, "*IDN?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }
    }
}
