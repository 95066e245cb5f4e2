// Stand-in for the analyzer platform: namespace Agilent.SA.Physics (physics-side constants).
namespace Agilent.SA.Physics
{
    public static class AmpcorPhysicsUtil
    {
        // Number of amplitude-correction (transducer) tables the platform keeps.
        public const int AmpcorDefaultNumber = 6;
    }
}
