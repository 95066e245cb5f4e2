// Stand-in for the analyzer platform: namespace Agilent.SA.Dsp (digital filter types of the IQ path).
namespace Agilent.SA.Dsp
{
    public enum RBWType { Gaussian, Flattop }
}
