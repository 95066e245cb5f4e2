// Stand-in for the analyzer platform: how the OBW result display paints its values (as text).
using System.Windows.Forms;

namespace Agilent.SA.Graph.OccupiedBW
{
    public partial class ObwResultDisplay
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            ScreenText.PaintTable(this, e.Graphics, new[]
            {
                ScreenText.Row("Occupied Bandwidth", ScreenText.Scaled(OccupiedBW, "Hz")),
                ScreenText.Row("Total Power", ScreenText.Number(TotalPower, "0.00", "dBm")),
                ScreenText.Row("Transmit Freq Error", ScreenText.Scaled(TransmitFreqError, "Hz")),
                ScreenText.Row("x dB Bandwidth", ScreenText.Scaled(XdBBandwidth, "Hz")),
                ScreenText.Row("OBW Power", ScreenText.Number(OBWPctPwr, "0.00", "%")),
                ScreenText.Row("x dB", ScreenText.Number(XdB, "0.00", "dB")),
            }, DirtyMarker);
        }
    }
}
