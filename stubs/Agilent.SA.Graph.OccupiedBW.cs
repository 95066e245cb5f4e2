// Stand-in for the analyzer platform: the OBW result display (namespace Agilent.SA.Graph.OccupiedBW).
using System.Windows.Forms;

namespace Agilent.SA.Graph.OccupiedBW
{
    // Occupied-bandwidth numeric results.
    public partial class ObwResultDisplay : Control
    {
        public double OccupiedBW { get; set; }
        public double TotalPower { get; set; }
        public double TransmitFreqError { get; set; }
        public double XdBBandwidth { get; set; }
        public double OBWPctPwr { get; set; }
        public double XdB { get; set; }
        public bool MaxHoldOn { get; set; }
        public bool AverageStateOn { get; set; }
        public GraphText DirtyMarker { get; } = new GraphText { Visible = false, Name = "*" };
    }
}
