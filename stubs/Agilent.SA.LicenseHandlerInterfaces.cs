// Stand-in for the analyzer platform: the licence handler (namespace Agilent.SA.LicenseHandlerInterfaces).
namespace Agilent.SA.LicenseHandlerInterfaces
{
    public interface ILicenseHandler
    {
        string GetModelNumber();
    }

    // Licence check: the stand-in has no licence handler to give.
    public static class LicenseHandlerHelper
    {
        public static ILicenseHandler GetLicenseHandler() { return null; }
    }
}
