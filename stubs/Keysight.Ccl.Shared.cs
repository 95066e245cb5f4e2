// Stand-in for the analyzer platform: namespace Keysight.Ccl.Shared (save/recall categories of a setting).
namespace Keysight.Ccl.Shared
{
    public enum SaveRecallType { Instrument = 256, State = 512, Trace = 1024 }
}
