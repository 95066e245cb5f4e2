// Stand-in for the analyzer platform: namespace Agilent.Physics (physics request factory handed to the measurement, LO modes).
namespace Agilent.Physics
{
    public class PhysicsRequestFactory { }
    public enum LOMode { Default }
}
