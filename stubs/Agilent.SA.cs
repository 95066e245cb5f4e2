// Stand-in for the analyzer platform: platform dictionary key names (namespace Agilent.SA).
namespace Agilent.SA
{
    public static class Names
    {
        public const string EmcStandard = "EmcStandard";
    }
}
