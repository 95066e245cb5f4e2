// Stand-in for the analyzer platform: graph drawing-engine settings (namespace Agilent.SA.Graph.DrawEngine).
namespace Agilent.SA.Graph.DrawEngine
{
    // Designer settings of the graph controls; each spelling src uses, aliases share one value.
    public enum NumberType { Miscellaneous, ITU, SCALED }
    public enum BorderType { None, EDGE }
    public enum BarDrawType { None, Mono, FILLMODE }
    public enum GraphDrawType { Trace, Dot, BAR }
    public enum DrawLimitType { None, Visible, REGION_ABSOLUTE }
    public enum PointDrawType { None, Raw, Square }
    public enum ShapeDrawType { None, Box, CIRCLE }
    public enum StateType { Square, Circle, FILLED }
    public enum SymbolDrawType { None, Mono, NONE = None }
    public enum GridDrawType { Linear, Solid, LIN = Linear }
    public enum MkrShapeType { UpTriangle, UpArrow, CROSS }
    public enum XCoordType { Linear, Log, COORD }
    public enum YCoordType { Linear, Logarithmic, COORD }
    public enum XAxisType { Value, Normal, LINEAR }
    public enum YAxisType { Value, Normal, LINEAR }
    // How much of a graph a Refresh redraws.
    public enum RefreshType { Normal, Fast, PartialData, FullData, Immediate, Data = PartialData, All = FullData, NOW = Immediate }

    // One graph point.
    public struct XYPair
    {
        public XYPair(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }

    // Graph points kept in ascending X order (a pair with an X already present goes after it).
    public class XYList
    {
        private readonly System.Collections.Generic.List<XYPair> _pairs;

        public XYList(int capacity) { _pairs = new System.Collections.Generic.List<XYPair>(System.Math.Max(0, capacity)); }

        public void Add(XYPair pair)
        {
            int i = _pairs.Count;
            while (i > 0 && _pairs[i - 1].X > pair.X) i--;
            _pairs.Insert(i, pair);
        }

        public void toArray(out double[] x, out double[] y)
        {
            x = new double[_pairs.Count];
            y = new double[_pairs.Count];
            for (int i = 0; i < _pairs.Count; i++) { x[i] = _pairs[i].X; y[i] = _pairs[i].Y; }
        }
    }
}
