// Stand-in for the analyzer platform: the spectrum graph control (namespace Agilent.SA.Spectrum).
using Agilent.SA.Graph;

namespace Agilent.SA.Spectrum
{
    // Swept-spectrum graph: frequency axis, bandwidth and sweep annotations, six traces.
    public partial class SpectralGraph : GraphControl
    {
        public SpectralGraph() : base(6) { }

        public GraphText RefOffset { get; } = new GraphText();
        public GraphAnnotation Annotation { get; } = new GraphAnnotation();
        public double StartFreq { get; set; }
        public double StopFreq { get; set; }
        public double Rbw { get; set; }
        public double Vbw { get; set; }
        public double SweepTime { get; set; }
        public double Attenuation { get; set; }
        public int NumPoints { get; set; }
        public ScaleType XScale { get; set; }
        public ScaleType YScale { get; set; }

        public double[] StartStopFreq
        {
            get { return new[] { StartFreq, StopFreq }; }
            set { StartFreq = value[0]; StopFreq = value[1]; }
        }
    }
}
