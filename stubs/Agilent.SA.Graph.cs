// Stand-in for the analyzer platform: graph controls of the result views (namespace Agilent.SA.Graph).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Common.MemoryManager;
using Agilent.SA.Application.Controls;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using DE = Agilent.SA.Graph.DrawEngine;

namespace Agilent.SA.Graph
{
    public enum ScaleType { Log, Linear }

    // One annotation item of a graph (label, value or marker text).
    public class GraphText
    {
        public bool Visible { get; set; } = true;
        public string Name { get; set; } = "";
        public double Value { get; set; } = double.NaN;
        public bool UseExternalFormat { get; set; }
        public string FormatedString { get; set; } = "";
        public Color TextColor { get; set; } = Color.White;
    }

    public class XAxisAnnotation
    {
        public GraphText FreqOffset { get; } = new GraphText();
        public GraphText Rbw { get; } = new GraphText { Name = "RBW" };
        public GraphText Vbw { get; } = new GraphText { Name = "VBW" };
        public GraphText SweepTime { get; } = new GraphText { Name = "Sweep" };
    }

    public class GraphAnnotation
    {
        public XAxisAnnotation XAxis { get; } = new XAxisAnnotation();
    }

    public class GraphCoordinate
    {
        public bool VertClip { get; set; }
    }

    // One trace of a graph: the points it was last given and how to show them.
    public partial class Trace
    {
        public bool On { get; set; } = true;
        public bool ViewMode { get; set; }
        public Color ViewColor { get; set; } = Color.Yellow;
        public GraphText Label { get; } = new GraphText { Visible = false };
        public double XStart { get; private set; }
        public double XStep { get; private set; }
        public double[] XPositions { get; private set; }
        public int NumberOfPoints => Values.Length;
        public int ValidPoints { get; private set; }
        public double[] Values { get; private set; } = new double[0];

        public void Update(double xStart, double xStep, SpannedArray<float> data, int numPoints, int validPoints)
        {
            int n = data == null ? 0 : System.Math.Min(System.Math.Max(numPoints, 0), data.Length);
            double[] v = new double[n];
            for (int i = 0; i < n; i++) v[i] = data[i];
            Store(xStart, xStep, v, numPoints, validPoints);
        }

        public void Update(double xStart, double xStep, double[] data, int numPoints, int validPoints)
        {
            Store(xStart, xStep, Head(data, numPoints), numPoints, validPoints);
        }

        // Zero-span form: each point at its own time position (xPositions, evenly spaced).
        public void Update(double[] xPositions, double[] data, int numPoints, int validPoints)
        {
            Store(xPositions, Head(data, numPoints), numPoints, validPoints);
        }

        // A copy of the first numPoints values (fewer when data is shorter).
        private static double[] Head(double[] data, int numPoints)
        {
            int n = data == null ? 0 : System.Math.Min(System.Math.Max(numPoints, 0), data.Length);
            double[] v = new double[n];
            if (n > 0) System.Array.Copy(data, v, n);
            return v;
        }

        private void Store(double[] xPositions, double[] values, int numPoints, int validPoints)
        {
            bool hasX = xPositions != null && xPositions.Length > 0;
            Store(hasX ? xPositions[0] : 0.0, hasX && xPositions.Length > 1 ? xPositions[1] - xPositions[0] : 0.0, values, numPoints, validPoints);
            XPositions = xPositions;
        }

        private void Store(double xStart, double xStep, double[] values, int numPoints, int validPoints)
        {
            XStart = xStart; XStep = xStep; XPositions = null; Values = values;
            ValidPoints = System.Math.Min(System.Math.Max(validPoints, 0), values.Length);
        }

        internal void Release()
        {
            Values = new double[0]; ValidPoints = 0;
        }
    }

    public class TraceCollection
    {
        private readonly List<Trace> _traces = new List<Trace>();
        public TraceCollection(int count) { for (int i = 0; i < count; i++) _traces.Add(new Trace()); }
        public Trace this[int index] { get { return _traces[index]; } }
        public int Count { get { return _traces.Count; } }
        public void ReleaseResources() { foreach (Trace t in _traces) t.Release(); }
    }

    // Common part of the graph controls: designer settings, axes, traces and annotations.
    public partial class GraphControl : Control
    {
        public GraphControl(int traceCount) { Traces = new TraceCollection(traceCount); }

        public TraceCollection Traces { get; }
        public GraphText DirtyMarker { get; } = new GraphText { Visible = false, Name = "*", TextColor = Color.Yellow };
        public GraphText YCenter { get; set; } = new GraphText();
        public string Title { get; set; } = "";
        public DE.RefreshType LastRefresh { get; private set; }

        // Stores the kind and repaints.
        public void Refresh(DE.RefreshType type)
        {
            LastRefresh = type;
            Repaint();
        }

        // Repaints (posted to the UI thread when called from another one).
        protected void Repaint()
        {
            if (IsHandleCreated && InvokeRequired) BeginInvoke((MethodInvoker)(() => Invalidate()));
            else Invalidate();
        }

        // A new range repaints at once.
        public void SetUpXRange(double min, double max) { SclXDataMin = min; SclXDataMax = max; Repaint(); }
        public void SetUpYRange(double min, double max) { SclYMin = min; SclYMax = max; Repaint(); }

        public bool AnnIsLinesTopAuto { get; set; }
        public bool AnnotationOn { get; set; }
        public Color AnnXColor { get; set; }
        public DE.NumberType AnnXNumberType { get; set; }
        public string AnnXTitle { get; set; } = "";
        public bool AnnXVisible { get; set; }
        public bool AnnXYIsForeColor { get; set; }
        public Color AnnYColor { get; set; }
        public DE.NumberType AnnYNumberType { get; set; }
        public string AnnYTitle { get; set; } = "";
        public bool AnnYVisible { get; set; }
        public DE.BorderType BorderStyle { get; set; }
        public string[] DataAsStrings { get; set; }
        public int DataCount { get; set; }
        public string DataXUnit { get; set; } = "";
        public string DataYUnit { get; set; } = "";
        public int DebugMask { get; set; }
        public string DebugName { get; set; } = "";
        public Color DrawAltColor { get; set; }
        public DE.BarDrawType DrawBarType { get; set; }
        public Color DrawColor { get; set; }
        public DE.GraphDrawType DrawGraphType { get; set; }
        public DE.DrawLimitType DrawLimit { get; set; }
        public float DrawLineWidth { get; set; }
        public DE.PointDrawType DrawPointType { get; set; }
        public int DrawShapeSize { get; set; }
        public DE.ShapeDrawType DrawShapeType { get; set; }
        public Color DrawSymColor { get; set; }
        public DE.StateType DrawSymPilotShape { get; set; }
        public float DrawSymPilotSize { get; set; }
        public DE.StateType DrawSymStateShape { get; set; }
        public float DrawSymStateSize { get; set; }
        public DE.SymbolDrawType DrawSymType { get; set; }
        public bool GraticuleOn { get; set; }
        public Color GridBackColor { get; set; }
        public Color GridBorderColor { get; set; }
        public float GridBorderLineWidth { get; set; }
        public DE.BorderType GridBorderStyle { get; set; }
        public Color GridColor { get; set; }
        public float GridLineWidth { get; set; }
        public string[] GridText { get; set; }
        public bool GridVisible { get; set; }
        public DE.GridDrawType GridXLineType { get; set; }
        public double GridXMaxDecades { get; set; }
        public short GridXTicks { get; set; } = 10;
        public DE.GridDrawType GridYLineType { get; set; }
        public short GridYTicks { get; set; } = 10;
        public bool IsChanged { get; set; }
        public bool IsCustomerMarker { get; set; }
        public bool IsKeyTranslateEnable { get; set; }
        public bool IsRefreshOnChanged { get; set; }
        public Color MkrColor { get; set; }
        public bool MkrIsOnDataPoint { get; set; }
        public int MkrsCount { get; set; }
        public DE.MkrShapeType MkrShape { get; set; }
        public bool MkrsIsAnnotVisible { get; set; }
        public bool MkrsIsCustom { get; set; }
        public bool MkrsIsKeyEnable { get; set; }
        public bool MkrsIsMouseEnable { get; set; }
        public float MkrsLineWidth { get; set; }
        public bool MkrVisible { get; set; }
        public int NumHDisplayLines { get; set; }
        public DE.XCoordType SclXCoordinate { get; set; }
        public double SclXDataMax { get; set; }
        public double SclXDataMin { get; set; }
        public DE.XAxisType SclXStyle { get; set; }
        public DE.YCoordType SclYCoordinate { get; set; }
        public double SclYMax { get; set; }
        public double SclYMin { get; set; }
        public DE.YAxisType SclYStyle { get; set; }
        public int SelectedMarker { get; set; }
        public int SelectedTrace { get; set; }
        public Font TitleFont { get; set; }
        public Font ValueFont { get; set; }
    }

    // CCDF graph: X in dB above average power, Y the probability on a log axis.
    public partial class CcdfGraph : GraphControl
    {
        public CcdfGraph() : base(3) { }

        public bool DirtyFlag { get; set; }
        public GraphCoordinate Coordinate { get; } = new GraphCoordinate();
        public GraphText InfoBwText { get; } = new GraphText { Name = "Info BW" };
        public GraphText ReferenceText { get; } = new GraphText { Name = "Ref", Visible = false };
        public GraphText GaussianText { get; } = new GraphText { Name = "Gaussian", Visible = false };
        public GraphText XRightText { get; } = new GraphText();

        // The designer names the draw-engine settings through the graph type.
        public static class NumberType { public const DE.NumberType ITU = DE.NumberType.ITU; }
        public static class BorderType { public const DE.BorderType None = DE.BorderType.None; }
        public static class BarDrawType { public const DE.BarDrawType Mono = DE.BarDrawType.Mono; }
        public static class GraphDrawType { public const DE.GraphDrawType Dot = DE.GraphDrawType.Dot; }
        public static class DrawLimitType { public const DE.DrawLimitType None = DE.DrawLimitType.None; }
        public static class PointDrawType { public const DE.PointDrawType Raw = DE.PointDrawType.Raw; }
        public static class ShapeDrawType { public const DE.ShapeDrawType Box = DE.ShapeDrawType.Box; }
        public static class StateType { public const DE.StateType Circle = DE.StateType.Circle; }
        public static class SymbolDrawType { public const DE.SymbolDrawType Mono = DE.SymbolDrawType.Mono; }
        public static class GridDrawType { public const DE.GridDrawType Solid = DE.GridDrawType.Solid; }
        public static class MkrShapeType { public const DE.MkrShapeType UpArrow = DE.MkrShapeType.UpArrow; }
        public static class XCoordType { public const DE.XCoordType Linear = DE.XCoordType.Linear; }
        public static class YCoordType { public const DE.YCoordType Logarithmic = DE.YCoordType.Logarithmic; }
        public static class XAxisType { public const DE.XAxisType Normal = DE.XAxisType.Normal; }
        public static class YAxisType { public const DE.YAxisType Normal = DE.YAxisType.Normal; }
    }

    // RF envelope (IQ waveform) graph with its capture annotations.
    public partial class IQWaveformOrgGraph : GraphControl
    {
        public IQWaveformOrgGraph() : base(1) { }

        public double StartX { get; set; }
        public double StopX { get; set; }
        public double IFBWText { get; set; }
        public string IFFilterTypeText { get; set; } = "";
        public string NumOfSamplesText { get; set; } = "";
        public double SampleIntervalText { get; set; }
    }

    // RF envelope numeric results.
    public partial class IQWaveformTextGraph : Control
    {
        public double MeanPower { get; set; }
        public double PeakToMean { get; set; }
        public double MaxPower { get; set; }
        public double MinPower { get; set; }
        public GraphText DirtyMarker { get; } = new GraphText { Visible = false, Name = "*" };
    }

    // CCDF numeric results: average power and the power levels at the listed probabilities.
    public partial class CcdfResultWindow : Control
    {
        public double AvgPowDbmValue { get; set; }
        public double AvgPowPercentValue { get; set; }
        public double TenPerValue { get; set; }
        public double OnePerValue { get; set; }
        public double OneTenthPerValue { get; set; }
        public double OneHundredthPerValue { get; set; }
        public double OneThousandthPerValue { get; set; }
        public double OneTenThousandthPerValue { get; set; }
        public double PeakAbsValue { get; set; }
        public double PeakRelValue { get; set; }
        public GraphText DirtyMarker { get; } = new GraphText { Visible = false, Name = "*" };
    }

    // One bar/arrow of the channel bar graph: centred on X, ReferenceBw wide.
    public class ResultsPerCarrier
    {
        public double X { get; set; }
        public double ReferenceBw { get; set; }
    }

    public class BarGraph
    {
        public List<ResultsPerCarrier> ResultsPerCarrierList { get; } = new List<ResultsPerCarrier>();
        public bool Visible { get; set; }
        public bool ArrowVisible { get; set; }
        public bool BarVisible { get; set; } = true;
    }

    // Spectrum graph of the channel power and OBW views, with the channel bar.
    public class ChpSpectrumGraph : Agilent.SA.Spectrum.SpectralGraph
    {
        public GraphText YRef { get; } = new GraphText();
        public BarGraph DrawBarGraph { get; } = new BarGraph();

        public void SetStartStopFreq(double[] range) { StartStopFreq = range; Repaint(); }
    }

    public partial class ChpGraphControl : ResultControl
    {
        public ChpGraphControl(IDataDictionary data)
        {
            ChpSpectrumGraph = new ChpSpectrumGraph { Dock = DockStyle.Fill, BackColor = Color.Black };
            Controls.Add(ChpSpectrumGraph);
        }

        public ChpSpectrumGraph ChpSpectrumGraph { get; }
    }

    // Zero-span (gate) graph: trace 0 is the selected trace, trace 1 the unseen one.
    public class GateGraph : GraphControl
    {
        public GateGraph() : base(2) { }

        public double SweepTime { get; set; }
        public Trace SelectedTraceData { get { return Traces[0]; } }
    }

    public class CommonGateResultControl : ResultControl
    {
        public GateGraph m_gateGraph;

        public CommonGateResultControl(IDataDictionary data)
        {
            m_gateGraph = new GateGraph { Dock = DockStyle.Fill, BackColor = Color.Black };
            Controls.Add(m_gateGraph);
        }
    }
}
