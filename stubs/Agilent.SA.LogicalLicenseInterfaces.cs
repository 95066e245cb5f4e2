// Stand-in for the analyzer platform: licence-side types (namespace Agilent.SA.LogicalLicenseInterfaces).
namespace Agilent.SA.LogicalLicenseInterfaces
{
    // Emulated model (the "Current RSRLC Mode" parameter holds FSE..FSL). The other members name
    // licensed variants that no setting selects, so the code behind them stays off.
    public enum FSPRLCType
    {
        FSE = 0, FSP = 1, FSU = 2, ESU = 3, FSL = 4,
        POWer, EMC, SpectrumAnalysis, SaOption, MarkerMode, ModeRSA, NFSP, LICENSEE_002_0104
    }
}
