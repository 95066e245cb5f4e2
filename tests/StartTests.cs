using System.Linq;
using Agilent.SA.LogicalLicenseInterfaces;
using Agilent.SA.Types;
using FSPStart;
using Xunit;

namespace FSP.Tests
{
    // Jobs 1, 2 and 4: the mode starts in the stand-in host, answers *IDN? as its IDN mode says, and presets.
    public class StartTests
    {
        private static string One(FspHost host, string line) => host.Send(line).Single();

        [Fact]
        public void StartAnswersScpiAndReportsErrors()
        {
            using (var host = new FspHost())
            {
                Assert.Equal(FspHost.SystemIdentity, One(host, "*IDN?"));
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
                Assert.Empty(host.Send("NOSUCH:HEADer 1"));
                Assert.StartsWith("-113,", One(host, "SYST:ERR?"));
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
    }
}
