// Stand-in for the analyzer platform: result views, result controls and the measurement view container.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.GpsaApp;
using IDataDictionary = Agilent.SA.InstInterfaces.IDataDictionary;

namespace Agilent.SA.Application.Controls
{
    /// <summary>
    /// Result windows are arranged and drawn for a mode's measurement display.
    /// GpsaMeasViewContainer stores named layouts in a LayoutResultsView, and ActiveLayout puts one
    /// layout's controls in place. SizeLayout then positions them by LayoutType: one fills the
    /// view, Graph_Text splits it two thirds to one third, and the rest stack beside a left column.
    /// CreateViewLayout disconnects the events of the previous controls before connecting the new
    /// ones. Once the handle exists, a 250 ms timer calls DrawResults, which copies traces, markers
    /// and frequency lines into the swept graph. ProcessHardKey matches a key name's index in
    /// HardKeys to its virtual handler.
    /// </summary>
    public enum LayoutType { OneResult, Graph_Text, Text_Graph_Graph }
    public enum GpsaViewType { GraphicalView }
    public interface IResultsView { }

    // Designer docking support; layouts here are plain, so it only accepts the calls.
    public class DockingManager : ISupportInitialize
    {
        public MemoryStream DockLayoutStream { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
        public void SetDockLabel(Control c, string label) { }
        public void SetEnableDocking(Control c, bool enable) { }
        public void SetDockIcon(Control c, int icon) { }
        public void SetFloatOnly(Control c, bool value) { }
        public void SetAutoHideOnLoad(Control c, bool value) { }
        public void SetHiddenOnLoad(Control c, bool value) { }
    }

    // One result window: a border, a graph and/or a metrics control it is given.
    public partial class ResultControl : UserControl
    {
        protected Control _border = new Panel { Visible = false }; // the frame; hidden so it never covers the content
        public ResultControl()
        {
            BackColor = Color.Black;
            Controls.Add(_border);
        }
        public string Caption { get; set; }
        public Size DesiredSize { get; set; }
        public int NextWindowOrder { get; set; }
        public string ResultName { get; set; }
        public Control DefaultMetrics { get; set; }
        public Control DefaultGraph { get; set; }
        public EventConnectionManager EventConnectionManager { get; } = new EventConnectionManager();
        public virtual bool TraceAnnotationVisible { get; set; } = true;
        public void DoConnectEvents() { EventConnectionManager.Connect(); }
        public void DoDisconnectEvents() { EventConnectionManager.Disconnect(); }
    }

    // The host's swept result: a spectrum graph showing the traces, markers and display lines it is given.
    internal class SweptResultControl : ResultControl
    {
        internal readonly Agilent.SA.Spectrum.SpectralGraph Graph = new Agilent.SA.Spectrum.SpectralGraph { Dock = DockStyle.Fill, BackColor = Color.Black };
        public SweptResultControl() { Controls.Add(Graph); Graph.BringToFront(); DefaultGraph = Graph; }
    }

    // A view holding result windows side by side.
    public partial class ResultsView : UserControl, IResultsView
    {
        protected DockingManager _dockingManager = new DockingManager();
        private readonly List<ResultControl> _windows = new List<ResultControl>();
        public ResultsView() { BackColor = Color.Black; }
        public string ViewName { get; set; }
        public ResultControl CurrentWindow { get; set; }
        public void AddWindow(ResultControl window)
        {
            if (window == null || _windows.Contains(window)) return;
            _windows.Add(window);
            Controls.Add(window);
            PerformLayout();
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_windows.Count == 0) return;
            int total = _windows.Sum(w => Math.Max(1, w.DesiredSize.Width)), x = 0;
            foreach (ResultControl w in _windows)
            {
                int width = ClientSize.Width * Math.Max(1, w.DesiredSize.Width) / total;
                w.SetBounds(x, 0, width, ClientSize.Height);
                x += width;
            }
        }
        protected virtual void Activate() { }
        protected virtual void InActivate() { }
    }

    public class DualHorzResultView : ResultsView
    {
        private ResultControl _top, _bottom;
        public ResultControl TopResult { get => _top; set { Place(ref _top, value); } }
        public ResultControl BottomResult { get => _bottom; set { Place(ref _bottom, value); } }
        private void Place(ref ResultControl slot, ResultControl value)
        {
            if (slot == value) return;
            if (slot != null) Controls.Remove(slot);
            slot = value;
            if (value != null) Controls.Add(value);
            PerformLayout();
        }
        protected override void OnLayout(LayoutEventArgs e)
        {
            int h = ClientSize.Height / 2;
            _top?.SetBounds(0, 0, ClientSize.Width, h);
            _bottom?.SetBounds(0, h, ClientSize.Width, ClientSize.Height - h);
        }
    }

    // Sub window on top (shown on demand), main window below.
    public class ExpandedSingleResultView : ResultsView
    {
        protected Panel _subView = new Panel { Dock = DockStyle.Top, Height = 120, Visible = false };
        protected Panel _mainView = new Panel { Dock = DockStyle.Fill };
        private ResultControl _sub, _main;
        public ExpandedSingleResultView() { Controls.Add(_mainView); Controls.Add(_subView); }
        public ResultControl SubResult { get => _sub; set { _sub = value; Fill(_subView, value); } }
        public ResultControl MainResult { get => _main; set { _main = value; Fill(_mainView, value); } }
        public bool AdditionalWindowEnable { get => _subView.Visible; set => _subView.Visible = value; }
        internal static void Fill(Panel panel, Control c)
        {
            panel.Controls.Clear();
            if (c == null) return;
            c.Dock = DockStyle.Fill;
            panel.Controls.Add(c);
        }
    }

    // Sub window on top (shown on demand); upper and lower windows split by the given percentages.
    public class ExpandedDualHorzResultView : ResultsView
    {
        protected Panel _subView = new Panel { Dock = DockStyle.Top, Height = 120, Visible = false };
        protected Panel _upperView = new Panel { Dock = DockStyle.Fill };
        protected Panel _lowerView = new Panel { Dock = DockStyle.Bottom };
        private readonly int _upperPct, _lowerPct;
        private ResultControl _sub, _upper, _lower;
        public ExpandedDualHorzResultView(int upperPercent, int lowerPercent)
        {
            _upperPct = Math.Max(1, upperPercent); _lowerPct = Math.Max(1, lowerPercent);
            Controls.Add(_upperView); Controls.Add(_lowerView); Controls.Add(_subView);
        }
        public ResultControl SubResult { get => _sub; set { _sub = value; ExpandedSingleResultView.Fill(_subView, value); } }
        public ResultControl UpperResult { get => _upper; set { _upper = value; ExpandedSingleResultView.Fill(_upperView, value); } }
        public ResultControl LowerResult { get => _lower; set { _lower = value; ExpandedSingleResultView.Fill(_lowerView, value); } }
        public bool AdditionalWindowVisible { get => _subView.Visible; set => _subView.Visible = value; }
        protected override void OnLayout(LayoutEventArgs e)
        {
            _lowerView.Height = (ClientSize.Height - (_subView.Visible ? _subView.Height : 0)) * _lowerPct / (_upperPct + _lowerPct);
            base.OnLayout(e);
        }
    }

    // The results area of the container: named layouts of result controls.
    public class LayoutResultsView : ResultsView
    {
        internal readonly Dictionary<string, KeyValuePair<LayoutType, List<Control>>> Layouts = new Dictionary<string, KeyValuePair<LayoutType, List<Control>>>();
        public bool FindLayout(string name) => name != null && Layouts.ContainsKey(name);
        protected override void OnLayout(LayoutEventArgs e) { }
    }

    // Base of a mode's results container: layouts, hard keys, and the swept result of the measurement.
    public partial class GpsaMeasViewContainer : UserControl, IMeasurementViewContainer
    {
        protected IContainer components = new Container();
        protected LayoutResultsView _resultsView = new LayoutResultsView { Dock = DockStyle.Fill };
        protected IResultsView _activeView;
        protected Keysight.SA.Data.IEnumParameter m_viewType;
        protected ResultControl m_sweptMeasResultControl = new SweptResultControl { Name = "SweptMeasResult" };
        protected ResultControl m_ampcorTableEditorControl = new ResultControl { Name = "AmpcorTableEditor" };
        protected List<Control> m_controls = new List<Control>();
        private readonly Timer _drawTimer = new Timer { Interval = 250 };
        private readonly IMeasurement _measurement;

        public GpsaMeasViewContainer(IMeasurement measurement, GpsaAppDisplay display)
        {
            _measurement = measurement;
            DataDictionary = (measurement as IDataContainer)?.DataDictionary ?? (measurement as Agilent.SA.Measurements.GPSAMeasurement)?.DataDictionary;
            PanelBase = display?.SoftPanel ?? new SoftPanelContainer();
            if (PanelBase.DataDictionary == null) PanelBase.DataDictionary = DataDictionary;
            m_viewType = new Keysight.SA.Data.EnumParameter<GpsaViewType>();
            Dock = DockStyle.Fill;
            Controls.Add(_resultsView);
            _drawTimer.Tick += (s, e) => DrawResults();
            // The platform shows or hides the transducer table editor as its state changes.
            var ampcorTableEditorState = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IBooleanParameter>("AmpcorTableEditorState");
            if (ampcorTableEditorState != null) ampcorTableEditorState.ValueChanged += (s, e) => DoAmpcorState(ampcorTableEditorState.Value);
            ChangeView();
        }

        public IDataDictionary DataDictionary { get; }
        public SoftPanelContainer PanelBase { get; }
        public string ActiveLayoutName { get; private set; }
        public Size ViewClientSize => _resultsView.ClientSize;

        protected void AddLayout(string name, LayoutType type, List<Control> controls)
        {
            _resultsView.Layouts[name] = new KeyValuePair<LayoutType, List<Control>>(type, new List<Control>(controls));
        }
        protected void ActiveLayout(string name)
        {
            if (!_resultsView.FindLayout(name)) return;
            ActiveLayoutName = name;
            _resultsView.Controls.Clear();
            foreach (Control c in _resultsView.Layouts[name].Value.Where(c => c != null)) { c.Dock = DockStyle.None; _resultsView.Controls.Add(c); }
            _activeView = _resultsView;
        }
        protected void SizeLayout()
        {
            if (ActiveLayoutName == null) return;
            var layout = _resultsView.Layouts[ActiveLayoutName];
            List<Control> cs = layout.Value.Where(c => c != null).ToList();
            Size s = ViewClientSize;
            if (cs.Count == 0) return;
            if (layout.Key == LayoutType.OneResult || cs.Count == 1) { cs[0].SetBounds(0, 0, s.Width, s.Height); return; }
            if (layout.Key == LayoutType.Graph_Text)
            {
                int h = s.Height * 2 / 3;
                cs[0].SetBounds(0, 0, s.Width, h);
                cs[1].SetBounds(0, h, s.Width, s.Height - h);
                return;
            }
            int w = (cs[0] as ResultControl)?.DesiredSize.Width ?? 0;
            if (w <= 0 || w >= s.Width) w = s.Width / 3;
            cs[0].SetBounds(0, 0, w, s.Height);
            for (int i = 1; i < cs.Count; i++) cs[i].SetBounds(w, (i - 1) * s.Height / (cs.Count - 1), s.Width - w, s.Height / (cs.Count - 1));
        }
        protected void CreateViewLayout(string name, LayoutType type, List<Control> controls, List<Control> newControls)
        {
            AddLayout(name, type, controls);
            ActiveLayout(name);
            SetSize();
            foreach (Control c in m_controls) (c as ResultControl)?.DoDisconnectEvents();
            m_controls.Clear();
            foreach (Control c in newControls) { m_controls.Add(c); (c as ResultControl)?.DoConnectEvents(); }
        }

        protected virtual void ChangeView()
        {
            var controls = new List<Control> { m_sweptMeasResultControl };
            CreateViewLayout("SweptMeasViewLayout", LayoutType.OneResult, controls, controls);
        }
        public virtual void DoAmpcorState(bool state) { }
        protected virtual void SetSize() { SizeLayout(); }

        // Draws the measurement's displayed traces, its markers and the frequency lines into the swept result.
        protected virtual void DrawResults()
        {
            var meas = _measurement as Agilent.SA.Measurements.GPSAMeasurement;
            var graph = (m_sweptMeasResultControl as SweptResultControl)?.Graph;
            if (meas == null || graph == null) return;
            var cf = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IFrequencyParameter>("Center Frequency");
            var span = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IFrequencyParameter>("Span");
            double start = 0, stop = 0;
            if (cf != null && span != null) { start = cf.Value - span.Value / 2; stop = cf.Value + span.Value / 2; }
            var results = meas.UserTraceUI.UserTraceResults;
            for (int i = 0; i < graph.Traces.Count; i++)
            {
                double[] y = i < results.Size ? results[i].Value.ToArray().Cast<object>().Select(Convert.ToDouble).ToArray() : new double[0];
                graph.Traces[i].On = i < results.Size && meas.UserTraceUI.TraceDisplays[i].Value;
                graph.Traces[i].Update(start, y.Length > 1 ? (stop - start) / (y.Length - 1) : 0, y, y.Length, y.Length);
            }
            graph.StartStopFreq = new[] { start, stop };
            double top = meas.AmplitudeFunctionality.RefLevelUI.Value, pdiv = meas.AmplitudeFunctionality.ScalePdiv.Value;
            graph.SetUpYRange(top - 10 * (pdiv > 0 ? pdiv : 10), top);
            graph.Title = "Ref " + top.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " dBm";
            graph.Rbw = meas.BandUI.Rbw?.Value ?? 0;
            graph.Vbw = meas.BandUI.Vbw?.Value ?? 0;
            graph.SweepTime = meas.SweepTimePtsUI.SweepTime?.Value ?? 0;
            var marks = new List<Tuple<string, double, double>>();
            var deltaLevels = new Dictionary<string, double>();
            var markY = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IDoubleParameterArray>("MarkerYBase");
            var markers = meas.MarkerUI;
            for (int i = 0; markers != null && i < markers.MarkerModes.Size; i++)
                if ((int)markers.MarkerModes[i].Value != (int)Agilent.SA.GPSA.MarkerMode.Off)
                {
                    // the mode keeps delta marker n in slot n + 5; its shown level is in dB relative to its reference
                    bool delta = (int)markers.MarkerModes[i].Value == (int)Agilent.SA.GPSA.MarkerMode.Delta;
                    string name = delta ? "D" + (i - 5) : (i + 1).ToString();
                    marks.Add(Tuple.Create(name, markers.MarkerXBase[i].Value, markY != null ? markY[i].Value : markers.MarkerYPos[i].Value));
                    if (delta) deltaLevels[name] = markers.MarkerYPos[i].Value;
                }
            graph.Marks = marks;
            graph.DeltaLevels = deltaLevels;
            var lines = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IFrequencyParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.FrequencyLineArray);
            var lineOn = DataDictionary?.SafeGetIfExists<Keysight.SA.Data.IBooleanParameterArray>(Agilent.SA.GPSA.DisplayLinesNameStrings.FrequencyLineStateArray);
            graph.XLines = lines == null || lineOn == null ? new List<double>()
                : Enumerable.Range(0, Math.Min(lines.Size, lineOn.Size)).Where(i => lineOn[i].Value).Select(i => lines[i].Value).ToList();
            graph.Refresh(Agilent.SA.Graph.DrawEngine.RefreshType.Normal);
        }

        protected virtual void ProcessFrequencyKey() { }
        protected virtual void ProcessSpanKey() { }
        protected virtual void ProcessAmplitudeKey() { }
        protected virtual void ProcessInputOutputKey() { }
        protected virtual void ProcessViewDisplayKey() { }
        protected virtual void ProcessTraceKey() { }
        protected virtual void ProcessModeSetupKey() { }
        protected virtual void ProcessMeasSetupKey() { }
        protected virtual void ProcessAutoCoupleKey() { }
        protected virtual void ProcessBWKey() { }
        protected virtual void ProcessSourceKey() { }
        protected virtual void ProcessSweepKey() { }
        protected virtual void ProcessMarkerFunctionKey() { }
        protected virtual void ProcessMarkerKey() { }
        protected virtual void ProcessPeakSearchKey() { }
        protected virtual void ProcessNextMarkerKey() { }

        public static readonly string[] HardKeys = { "Frequency", "Span", "Amplitude", "Input/Output", "View/Display", "Trace/Det", "Mode Setup",
            "Meas Setup", "Auto Couple", "BW", "Source", "Sweep/Control", "Marker Function", "Marker", "Peak Search", "Marker ->" };

        // The user pressing a front-panel hard key (one of HardKeys).
        public void ProcessHardKey(string key)
        {
            Action[] handlers = { ProcessFrequencyKey, ProcessSpanKey, ProcessAmplitudeKey, ProcessInputOutputKey, ProcessViewDisplayKey, ProcessTraceKey,
                ProcessModeSetupKey, ProcessMeasSetupKey, ProcessAutoCoupleKey, ProcessBWKey, ProcessSourceKey, ProcessSweepKey,
                ProcessMarkerFunctionKey, ProcessMarkerKey, ProcessPeakSearchKey, ProcessNextMarkerKey };
            int i = Array.IndexOf(HardKeys, key);
            if (i >= 0) handlers[i]();
        }

        // The display refreshing the results now (it also does so on a timer while shown).
        public void RedrawResults() { DrawResults(); }

        protected override void OnResize(EventArgs e) { base.OnResize(e); SetSize(); }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); _drawTimer.Start(); }
        protected override void Dispose(bool disposing)
        {
            if (disposing) { _drawTimer.Dispose(); components?.Dispose(); }
            base.Dispose(disposing);
        }
    }
}
