// Stand-in for the analyzer platform: the channel display lines of the power measurements (main and
// sub-channel vertical lines the swept view draws for ACP and multi-carrier ACP).
using Agilent.SA.GPSA;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    public partial class DisplayLinesStateFactory
    {
        // Up to four Tx channels (two edges each) and three offset pairs (four edges each).
        private readonly BooleanParameterArray _mainChannelLineStates = Lines(new BooleanParameterArray(), "MainChVertDLStates", 8);
        private readonly DoubleParameterArray _mainChannelLines = Lines(new DoubleParameterArray(), "MainChVertDLFreqs", 8);
        private readonly BooleanParameterArray _subChannelLineStates = Lines(new BooleanParameterArray(), "SubChVertDLStates", 12);
        private readonly DoubleParameterArray _subChannelLines = Lines(new DoubleParameterArray(), "SubChVertDLFreqs", 12);
    }
}
