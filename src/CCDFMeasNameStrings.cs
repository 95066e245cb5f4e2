/*
 * Holds the string keys that CCDFMeasStateFactory assigns to its parameters' Key properties, so
 * changing a value here changes the key those parameters carry.
 */
namespace Agilent.SA.Measurements.FSP
{
    public class CCDFMeasNameStrings
    {
        public static readonly string AveragePowDbm = "AveragePowDbm";
        public static readonly string AveragePowPercent = "AveragePowPercent";
        public static readonly string OneHundredthPerValue = "OneHundredthPerValue";
        public static readonly string OnePerValue = "OnePerValue";
        public static readonly string OneTenthPerValue = "OneTenthPerValue";
        /// <summary>
        /// The value is "OneTenThousandthPerValue", which does not match the field name; code that
        /// looks a key up by string must use the value.
        /// </summary>
        public static readonly string TenThousandthPerValue = "OneTenThousandthPerValue";
        public static readonly string OneThousandthPerValue = "OneThousandthPerValue";
        public static readonly string PeakAbsValue = "PeakAbsValue";
        public static readonly string PeakRelValue = "PeakRelValue";
        public static readonly string TenPerValue = "TenPerValue";
        public static readonly string TargetCounts = "TargetCounts";
        public static readonly string MeasCycles = "MeasCycles";
        public static readonly string TraceArray = "TraceArray";
        public static readonly string RfEnvelopeTrace = "RfEnvelopeTrace";
        public static readonly string XScalePerDiv = "XScalePerDiv";
        /// <summary>
        /// These two values carry a Ccdf prefix that the field names lack.
        /// </summary>
        public static readonly string RefTraceVisible = "CcdfRefTraceVisible";
        public static readonly string GaussTraceVisible = "CcdfGaussTraceVisible";
        public static readonly string Trace1Visible = "Trace1Visible";
        public static readonly string Trace2Visible = "Trace2Visible";
        public static readonly string Trace3Visible = "Trace3Visible";

        /// <summary>
        /// All members are static, so no instance is needed to read them.
        /// </summary>
        public CCDFMeasNameStrings()
        {
        }
    }
}
