// Stand-in for the analyzer platform: namespace Agilent.SA.Data (result trace holders).
namespace Agilent.SA.Data
{
    // A swept result trace as the views draw it: points from StartFrequency over Span.
    public class DeltaTraceHolder
    {
        public double[] ResultTrace { get; set; }
        public double StartFrequency { get; set; }
        public double Span { get; set; }
        public int NumberOfPoints { get; set; }
        public int ValidNumberOfPoints { get; set; }
    }
}
