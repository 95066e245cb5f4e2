// Stand-in for the analyzer platform: namespace Agilent.SA.PlatformDatabase (the platform's LO mapping entry "LOMapping").
namespace Agilent.SA.PlatformDatabase
{
    public interface ILoMapping
    {
        Agilent.Physics.LOMode Mapping(int phaseNoiseOpt, Agilent.SA.Types.AcquisitionTech sweepType, double span, double offset, Agilent.SA.Types.PNOMappingTable table);
    }

    // The value the platform table holds under "LOMapping": one LO mode for every setting.
    public class LoMapping : ILoMapping
    {
        public Agilent.Physics.LOMode Mapping(int phaseNoiseOpt, Agilent.SA.Types.AcquisitionTech sweepType, double span, double offset, Agilent.SA.Types.PNOMappingTable table)
        {
            return Agilent.Physics.LOMode.Default;
        }
    }
}
