// Stand-in for the analyzer platform: shared instrument services (namespace Agilent.SA.Instrument.Shared).
namespace Agilent.SA.Instrument.Shared
{
    // Licence check: disk access (MMEMory commands) is not licensed in the stand-in.
    public static class LicenseUtil
    {
        public static bool IsDiskAccessAllowed { get { return false; } }
    }
}
