/*
 * Holds the static string keys for occupied bandwidth settings, results and limit parameters.
 */
namespace Agilent.SA.Measurements.FSP
{
    public class OBWMeasNameStrings
    {
        public static readonly string PercentagePwr = "PercentagePwr";
        public static readonly string Xdb = "Xdb";

        public static readonly string OccupiedBWResult = "OccupiedBWResult";
        public static readonly string TotalPowerResult = "TotalPowerResult";
        public static readonly string TransmitFrequencyErrorResult = "TransmitFrequencyErrorResult";
        public static readonly string XdbBandwidthResult = "XdbBandwidthResult";
        public static readonly string CenterOfOBWRange = "CenterOfOBWRange";

        /// <summary>
        /// This value is "Limit State", with a space, and OBWLimit's is "Limit"; both differ from
        /// their field names.
        /// </summary>
        public static readonly string ActivatePassFail = "Limit State";
        public static readonly string PassFailStatus = "PassFailStatus";

        public static readonly string OBWLimit = "Limit";

        public OBWMeasNameStrings()
        {
        }
    }
}
