// Stand-in for the analyzer platform: application framework (state factories, soft panels and soft keys, resources).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Keysight.Ccl.Api.UI;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;
using Agilent.SA.InstInterfaces;
using Agilent.SA.AppCommon;
using IDataDictionary = Agilent.SA.InstInterfaces.IDataDictionary;

namespace Agilent.SA.Application
{
    /// <summary>
    /// Models analyzer state factories, soft keys and soft panels with WinForms controls. A
    /// factory's RegisterInto copies its own dictionary entries into the manager's dictionary,
    /// skipping keys already there, and then uses that dictionary. It also copies, by reflection,
    /// each field value whose type belongs to Keysight.SA.Data and has a string Key.
    /// SoftPanelInfo.Add places keys into pages of seven slots. SoftPanelContainer builds a panel
    /// through its (IDataDictionary, object[]) or one-argument constructor and keeps earlier panels
    /// on a history stack. On a key press it steps rotary values, writes one-of-N ButtonData to the
    /// bound enum parameter, runs Click and follows a branch, while a 300 ms timer redraws labels
    /// and highlights.
    /// </summary>
    public interface IApplicationInfo { }
    public interface IMeasurement { }
    public interface IApplication { IMeasurement CurrentMeasurement { get; } }
    public interface IDataContainer { IDataDictionary DataDictionary { get; } }
    public enum MeasControlEv { Stop, Completed }

    // A factory holds parameters in its fields and actions in its own small dictionary until a manager registers them.
    public class StateFactoryBase
    {
        private readonly string _name;
        protected ScpiExtender _scpiExtender = new ScpiExtender();
        public StateFactoryBase(string name) { _name = name; DataDictionary = new DataDictionary(); }
        public IDataDictionary DataDictionary { get; private set; }

        // Binds a parameter (or parameter array) to a header as command and query; an alias is one more header.
        protected void SetScpiCommand(object parameter, string path, bool generateSuffixes = true) { Bind(parameter, path, true, true, generateSuffixes); }
        protected void SetScpiCommand(object parameter, string path, bool callOnSet, bool callOnQuery, bool isCompoundCommand)
        {
            Bind(parameter, path, callOnSet, callOnQuery, true);
        }
        private void Bind(object parameter, string path, bool command, bool query, bool generateSuffixes)
        {
            bool isArray = parameter != null && parameter.GetType().GetProperty("Size") != null
                && parameter.GetType().GetProperties().Any(p => p.GetIndexParameters().Length == 1);
            if (isArray && command) _scpiExtender.SetArrayScpiCommand(parameter, path, generateSuffixes);
            if (isArray && query) _scpiExtender.SetArrayScpiQuery(parameter, path, generateSuffixes);
            if (!isArray && command) _scpiExtender.SetScpiCommand(parameter, path);
            if (!isArray && query) _scpiExtender.SetScpiQuery(parameter, path);
        }
        protected void SetScpiCommandAlias(object parameter, string path, bool generateSuffixes = true) { SetScpiCommand(parameter, path, generateSuffixes); }
        internal ScpiExtender Scpi => _scpiExtender;

        internal void RegisterInto(IDataDictionary target)
        {
            if (target == null || ReferenceEquals(target, DataDictionary)) return;
            foreach (object e in (IEnumerable)DataDictionary ?? new object[0])
                if (e is KeyValuePair<string, object> kv) Put(target, kv.Key, kv.Value);
                else if (e is DictionaryEntry de) Put(target, de.Key as string, de.Value);
            for (Type t = GetType(); t != null && t != typeof(StateFactoryBase); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(this);
                    if (v is Array a) { foreach (object o in a) Put(target, KeyOf(o), o); }
                    else Put(target, KeyOf(v), v);
                }
            DataDictionary = target;
        }

        private static void Put(IDataDictionary target, string key, object value)
        {
            if (!string.IsNullOrEmpty(key) && value != null && !target.Contains(key)) target.Add(key, value);
        }

        // Data objects (parameters, arrays, actions) are the Keysight.SA.Data types carrying a string Key.
        private static string KeyOf(object v)
        {
            if (v == null || v is string || v is StateFactoryBase) return null;
            Type t = v.GetType();
            bool data = t.GetInterfaces().Any(i => i.Namespace == "Keysight.SA.Data");
            for (Type b = t; !data && b != null; b = b.BaseType) data = b.Namespace == "Keysight.SA.Data";
            if (!data) return null;
            PropertyInfo p = t.GetProperties().FirstOrDefault(x => x.Name == "Key" && x.PropertyType == typeof(string) && x.GetIndexParameters().Length == 0);
            return p?.GetValue(v) as string;
        }
    }

    public class StateFactoryManager : IDisposable
    {
        private readonly IDataDictionary _data;
        private readonly ScpiExtender _scpi;
        public StateFactoryManager(IDataDictionary data, ScpiExtender scpi) { _data = data; _scpi = scpi; }
        public void Add(StateFactoryBase factory, bool register)
        {
            if (factory == null) return;
            factory.RegisterInto(_data);
            if (register && _scpi != null && !ReferenceEquals(_scpi, factory.Scpi)) _scpi.Registered.Add(factory.Scpi);
        }
        public void Dispose() { }
    }

    // Keeps parameter event hookups so they can be connected and disconnected together.
    public class EventConnectionManager
    {
        private readonly List<KeyValuePair<object, EventHandler>> _items = new List<KeyValuePair<object, EventHandler>>();
        private bool _connected = true;
        public void Add(object parameter, EventHandler handler)
        {
            if (parameter == null || handler == null) return;
            _items.Add(new KeyValuePair<object, EventHandler>(parameter, handler));
            if (_connected) Hook(parameter, handler, true);
        }
        internal void Connect() { if (!_connected) { _connected = true; foreach (var i in _items) Hook(i.Key, i.Value, true); } }
        internal void Disconnect() { if (_connected) { _connected = false; foreach (var i in _items) Hook(i.Key, i.Value, false); } }
        private static void Hook(object p, EventHandler h, bool add)
        {
            EventInfo ev = p.GetType().GetEvent("ValueChanged") ?? p.GetType().GetInterfaces().Select(i => i.GetEvent("ValueChanged")).FirstOrDefault(e => e != null);
            if (ev == null) return;
            Delegate d = ev.EventHandlerType == typeof(EventHandler) ? h : Delegate.CreateDelegate(ev.EventHandlerType, h.Target, h.Method);
            if (add) ev.AddEventHandler(p, d); else ev.RemoveEventHandler(p, d);
        }
    }

    #region Soft keys
    public enum RotaryStyle { Normal, TwoLine }
    public enum OneOfNBranchStyle { Many }
    public enum BranchStyle { Normal, Fixed }
    public enum ImmediateActionStyle { OneOfN, Fixed }
    public enum ActiveFunctionStyle { ValueOnly, OnOff }
    public enum SoftKeyStates { Default, Active, Selected, NotSelectable }

    public interface ISoftKeyInfo
    {
        string Name { get; set; }
        string LabelText1 { get; set; }
        string LabelText2 { get; set; }
        string Readback1 { get; set; }
        int Position { get; set; }
        int HelpContext { get; set; }
        bool Visible { get; set; }
        SoftKeyStates KeyState { get; set; }
        EventHandler Click { get; set; }
        void SetMultilineLabels(string text);
        void SetMultilineReadback(string text);
    }
    public interface IBranchInfo { SoftPanelActivationInfo BranchContext { get; set; } }
    public interface IOneOfNSelectionInfo { object ButtonData { get; set; } }
    public interface IRotarySoftKeyInfo : ISoftKeyInfo
    {
        RotaryStyle ButtonStyle { get; set; }
        IEnumParameter SelectedEnumParameter { get; set; }
        void AddElement(string label, object value);
    }
    public interface IBranchSoftKeyInfo : ISoftKeyInfo, IBranchInfo { BranchStyle ButtonStyle { get; set; } }
    public interface IOneOfNBranchSoftKeyInfo : ISoftKeyInfo, IBranchInfo { OneOfNBranchStyle ButtonStyle { get; set; } }
    public interface IAutoOneOfNSoftKeyInfo : ISoftKeyInfo, IBranchInfo { IEnumParameter SelectedEnumParameter { get; set; } }
    public interface IImmediateActionSoftKeyInfo : ISoftKeyInfo { ImmediateActionStyle ButtonStyle { get; set; } }
    public interface IOneOfNSelectionSoftKeyInfo : IImmediateActionSoftKeyInfo, IBranchInfo, IOneOfNSelectionInfo { }
    public interface IActiveFunctionSoftKeyInfo : ISoftKeyInfo
    {
        ActiveFunctionStyle ButtonStyle { get; set; }
        object SelectedDataParameter { get; set; }
    }
    public interface IActiveOneOfNSelectionSoftKeyInfo : IActiveFunctionSoftKeyInfo, IOneOfNSelectionInfo { }

    // One key class serves every key interface; Kind remembers which one the panel asked for.
    internal sealed class SoftKeyInfo : IRotarySoftKeyInfo, IBranchSoftKeyInfo, IOneOfNBranchSoftKeyInfo, IAutoOneOfNSoftKeyInfo,
        IOneOfNSelectionSoftKeyInfo, IActiveOneOfNSelectionSoftKeyInfo
    {
        internal readonly Type Kind;
        internal readonly List<KeyValuePair<string, object>> Elements = new List<KeyValuePair<string, object>>();
        internal object Style;
        internal SoftKeyInfo(Type kind) { Kind = kind; }
        internal bool Is<T>() => typeof(T).IsAssignableFrom(Kind);
        public string Name { get; set; }
        public string LabelText1 { get; set; }
        public string LabelText2 { get; set; }
        public string Readback1 { get; set; }
        public int Position { get; set; } = -1;
        public int HelpContext { get; set; }
        public bool Visible { get; set; } = true;
        public SoftKeyStates KeyState { get; set; }
        public EventHandler Click { get; set; }
        public SoftPanelActivationInfo BranchContext { get; set; }
        public object ButtonData { get; set; }
        public IEnumParameter SelectedEnumParameter { get; set; }
        public object SelectedDataParameter { get; set; }
        public void AddElement(string label, object value) { Elements.Add(new KeyValuePair<string, object>(label, value)); }
        public void SetMultilineLabels(string text)
        {
            string[] l = (text ?? "").Split('\n');
            LabelText1 = l[0]; LabelText2 = l.Length > 1 ? l[1] : null;
        }
        public void SetMultilineReadback(string text) { Readback1 = text; }
        RotaryStyle IRotarySoftKeyInfo.ButtonStyle { get => Style is RotaryStyle s ? s : default; set => Style = value; }
        BranchStyle IBranchSoftKeyInfo.ButtonStyle { get => Style is BranchStyle s ? s : default; set => Style = value; }
        OneOfNBranchStyle IOneOfNBranchSoftKeyInfo.ButtonStyle { get => Style is OneOfNBranchStyle s ? s : default; set => Style = value; }
        ImmediateActionStyle IImmediateActionSoftKeyInfo.ButtonStyle { get => Style is ImmediateActionStyle s ? s : default; set => Style = value; }
        ActiveFunctionStyle IActiveFunctionSoftKeyInfo.ButtonStyle { get => Style is ActiveFunctionStyle s ? s : default; set => Style = value; }
    }

    public static class SoftKeyInfoFactory
    {
        public static T CreateInstance<T>(T typedNull) where T : class => (T)(object)new SoftKeyInfo(typeof(T));
    }

    // A one-of-N group; pressing one of its keys writes the key's ButtonData to the bound parameter.
    public class OneOfNInfoList
    {
        internal readonly IOneOfNSelectionInfo[] Keys;
        public OneOfNInfoList(IOneOfNSelectionInfo[] keys) { Keys = keys ?? new IOneOfNSelectionInfo[0]; }
        public IEnumParameter BindParameter { get; set; }
    }

    internal static class EnumValue
    {
        internal static int? Get(IEnumParameter p) => p == null ? (int?)null : (int)p.Value;
        internal static void Set(IEnumParameter p, object value) { if (p != null && value != null) p.Value = new EnumParamValue(value); }
    }
    #endregion

    #region Soft panels
    // Names a panel type and the arguments its (IDataDictionary, object[]) constructor receives.
    public class SoftPanelActivationInfo
    {
        public SoftPanelActivationInfo(Type panelType, params object[] args) { PanelType = panelType; Args = args ?? new object[0]; }
        public SoftPanelActivationInfo(Type panelType, EventHandler activated) { PanelType = panelType; Args = new object[0]; Activated = activated; }
        internal Type PanelType { get; }
        internal object[] Args { get; }
        internal EventHandler Activated { get; }
    }

    public class SoftPanelInfo
    {
        public const int KeysPerPage = 7;
        private static readonly SoftPanelActivationInfo s_returnToPrevious = new SoftPanelActivationInfo(null);
        protected IDataDictionary _dataDictionary;
        private readonly List<ISoftKeyInfo[]> _pages = new List<ISoftKeyInfo[]> { new ISoftKeyInfo[KeysPerPage] };
        private int _next;

        public SoftPanelInfo(IDataDictionary data) { _dataDictionary = data; }
        public SoftPanelInfo(IDataDictionary data, object[] args) : this(data) { }

        public string Name { get; set; }
        public string Title { get; set; }
        public int HelpContext { get; set; }
        public EventHandler ActiveContext { get; set; }
        public IActiveFunctionSoftKeyInfo ActiveFunction { get; set; }
        public List<OneOfNInfoList> OneOfNInfoListCollection { get; } = new List<OneOfNInfoList>();
        public SoftPanelActivationInfo ReturnToPrevious => s_returnToPrevious;
        public Control ParentControl { get; internal set; }
        public Control SoftPanel => ParentControl;
        public IList<ISoftKeyInfo[]> Pages => _pages;

        public void Add(ISoftKeyInfo key)
        {
            int slot = key.Position >= 0 ? key.Position : _next;
            if (slot >= KeysPerPage) { AddPageBreak(); slot = 0; }
            _pages[_pages.Count - 1][slot] = key;
            _next = slot + 1;
        }
        public void AddBlankKey() { if (++_next > KeysPerPage) { AddPageBreak(); _next = 1; } }
        public void AddPageBreak() { _pages.Add(new ISoftKeyInfo[KeysPerPage]); _next = 0; }
        public void Previous() { (ParentControl as SoftPanelContainer)?.SetContext(ReturnToPrevious); }

        protected virtual void ConnectEvents() { }
        protected virtual void DisconnectEvents() { }
        internal void Connect() => ConnectEvents();
        internal void Disconnect() => DisconnectEvents();
        internal static bool IsReturn(SoftPanelActivationInfo info) => ReferenceEquals(info, s_returnToPrevious);
    }

    public class ActiveFunctionArea { public bool ParameterVisible { get; set; } = true; }

    // Shows the current soft panel: its title and seven keys with labels and readbacks.
    public partial class SoftPanelContainer : Panel
    {
        private readonly Stack<SoftPanelInfo> _history = new Stack<SoftPanelInfo>();
        private readonly Label _title = new Label { Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleCenter };
        private readonly Button[] _buttons = new Button[SoftPanelInfo.KeysPerPage];
        private readonly Button _more = new Button { Text = "More", Dock = DockStyle.Bottom, Height = 30, Visible = false };
        private readonly Timer _timer = new Timer { Interval = 300 };
        private int _page;

        public SoftPanelContainer()
        {
            Width = 150;
            for (int i = SoftPanelInfo.KeysPerPage - 1; i >= 0; i--)
            {
                int slot = i;
                _buttons[i] = new Button { Dock = DockStyle.Top, Height = 60, UseMnemonic = true };
                _buttons[i].Click += (s, e) => PressKey(slot);
                Controls.Add(_buttons[i]);
            }
            _more.Click += (s, e) => NextPage();
            Controls.Add(_more);
            Controls.Add(_title);
            _timer.Tick += (s, e) => Render();
        }

        public IDataDictionary DataDictionary { get; set; }
        public ActiveFunctionArea ActiveFunction { get; } = new ActiveFunctionArea();
        public SoftPanelInfo CurrentPanel { get; private set; }
        public Control CurrentEditor { get; private set; }

        public void SetContext(SoftPanelActivationInfo info)
        {
            if (info == null) return;
            if (SoftPanelInfo.IsReturn(info))
            {
                if (_history.Count == 0) return;
                Close(CurrentPanel);
                Show(_history.Pop());
                return;
            }
            object[] args = info.Args;
            ConstructorInfo[] ctors = info.PanelType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo two = ctors.FirstOrDefault(c => c.GetParameters().Length == 2 && c.GetParameters()[1].ParameterType == typeof(object[]));
            var panel = (SoftPanelInfo)(two != null ? two.Invoke(new object[] { DataDictionary, args })
                : ctors.First(c => c.GetParameters().Length == 1).Invoke(new object[] { DataDictionary }));
            panel.ParentControl = this;
            if (_history.Any(p => p.GetType() == panel.GetType()))
            {
                Close(CurrentPanel);
                while (_history.Count > 0) { SoftPanelInfo p = _history.Pop(); Close(p); if (p.GetType() == panel.GetType()) break; }
            }
            else if (CurrentPanel != null && CurrentPanel.GetType() == panel.GetType()) Close(CurrentPanel);
            else if (CurrentPanel != null) _history.Push(CurrentPanel);
            panel.Connect();
            info.Activated?.Invoke(panel, EventArgs.Empty);
            Show(panel);
        }

        public void SetContext(Control editor)
        {
            CurrentEditor = editor;
            editor.Dock = DockStyle.Fill;
            editor.Disposed += (s, e) => { if (CurrentEditor == editor) CurrentEditor = null; Render(); };
            Controls.Add(editor);
            editor.BringToFront();
        }

        // The user pressing soft key 'slot' (0..6) of the page shown.
        public void PressKey(int slot)
        {
            SoftPanelInfo panel = CurrentPanel;
            if (panel == null || _page >= panel.Pages.Count) return;
            var key = panel.Pages[_page][slot] as SoftKeyInfo;
            if (key == null || !key.Visible || key.KeyState == SoftKeyStates.NotSelectable) return;
            if (key.Is<IRotarySoftKeyInfo>() && key.Elements.Count > 0)
            {
                int cur = key.Elements.FindIndex(e => Convert.ToInt32(e.Value) == EnumValue.Get(key.SelectedEnumParameter));
                EnumValue.Set(key.SelectedEnumParameter, key.Elements[(cur + 1) % key.Elements.Count].Value);
            }
            if (key.Is<IOneOfNSelectionInfo>() && key.ButtonData != null)
                foreach (OneOfNInfoList list in panel.OneOfNInfoListCollection)
                    if (list.BindParameter != null && list.Keys.Contains(key)) EnumValue.Set(list.BindParameter, key.ButtonData);
            if (key.Is<IActiveFunctionSoftKeyInfo>()) panel.ActiveFunction = key;
            key.Click?.Invoke(key, EventArgs.Empty);
            if (key.Is<IBranchInfo>() && key.BranchContext != null && CurrentPanel == panel) SetContext(key.BranchContext);
            Render();
        }

        public void NextPage() { if (CurrentPanel != null) { _page = (_page + 1) % CurrentPanel.Pages.Count; Render(); } }

        private void Show(SoftPanelInfo panel)
        {
            CurrentPanel = panel;
            _page = 0;
            panel.ActiveContext?.Invoke(panel, EventArgs.Empty);
            Render();
        }

        private static void Close(SoftPanelInfo panel) { panel?.Disconnect(); }

        // Label text of a key as the panel shows it: two label lines and the readback.
        public static string KeyText(ISoftKeyInfo key, IEnumerable<OneOfNInfoList> lists)
        {
            var k = key as SoftKeyInfo;
            if (k == null || !k.Visible) return "";
            string text = k.LabelText1 + (string.IsNullOrEmpty(k.LabelText2) ? "" : "\n" + k.LabelText2);
            if (k.Is<IRotarySoftKeyInfo>() && k.Elements.Count > 0)
            {
                int? cur = EnumValue.Get(k.SelectedEnumParameter);
                text += "\n" + string.Join(" ", k.Elements.Select(e => Convert.ToInt32(e.Value) == cur ? "[" + e.Key + "]" : e.Key));
            }
            if (!string.IsNullOrEmpty(k.Readback1)) text += "\n" + k.Readback1;
            return text;
        }

        internal static bool IsSelected(SoftKeyInfo k, IEnumerable<OneOfNInfoList> lists)
        {
            if (k.KeyState == SoftKeyStates.Selected || k.KeyState == SoftKeyStates.Active) return true;
            if (k.ButtonData == null) return false;
            return lists.Any(l => l.BindParameter != null && l.Keys.Contains(k) && EnumValue.Get(l.BindParameter) == Convert.ToInt32(k.ButtonData));
        }

        private void Render()
        {
            SoftPanelInfo panel = CurrentPanel;
            _title.Text = panel?.Title ?? "";
            _more.Visible = panel != null && panel.Pages.Count > 1;
            for (int i = 0; i < _buttons.Length; i++)
            {
                var k = panel == null || _page >= panel.Pages.Count ? null : panel.Pages[_page][i] as SoftKeyInfo;
                _buttons[i].Text = k == null ? "" : KeyText(k, panel.OneOfNInfoListCollection);
                _buttons[i].BackColor = k != null && k.Visible && IsSelected(k, panel.OneOfNInfoListCollection) ? Color.LightSkyBlue : SystemColors.Control;
                _buttons[i].UseVisualStyleBackColor = false;
            }
        }

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); _timer.Start(); }
        protected override void Dispose(bool disposing) { if (disposing) _timer.Dispose(); base.Dispose(disposing); }
    }

    // Gain panel of the platform: auto, high and low IF gain.
    public class IfGainPanelInfo : SoftPanelInfo
    {
        public IfGainPanelInfo(IDataDictionary data, object[] args) : base(data, args)
        {
            Title = "IF Gain";
            Name = "IfGainPanelInfo";
            IfGainAuto = Key("Auto", true, null);
            HighGain = Key("High Gain", false, true);
            LowGain = Key("Low Gain", false, false);
        }
        public IOneOfNSelectionSoftKeyInfo IfGainAuto { get; }
        public IOneOfNSelectionSoftKeyInfo HighGain { get; }
        public IOneOfNSelectionSoftKeyInfo LowGain { get; }

        private IOneOfNSelectionSoftKeyInfo Key(string label, bool auto, bool? high)
        {
            IOneOfNSelectionSoftKeyInfo key = SoftKeyInfoFactory.CreateInstance<IOneOfNSelectionSoftKeyInfo>(null);
            key.LabelText1 = label;
            key.Click = (s, e) =>
            {
                IBooleanParameter a = _dataDictionary.SafeGetIfExists<IBooleanParameter>("IFGainAuto");
                IBooleanParameter g = _dataDictionary.SafeGetIfExists<IBooleanParameter>("IFGain");
                if (a != null) a.Value = auto;
                if (g != null && high.HasValue) g.Value = high.Value;
                Previous();
            };
            Add(key);
            return key;
        }

        public static string GetReadback(IDataDictionary data)
        {
            IBooleanParameter a = data?.SafeGetIfExists<IBooleanParameter>("IFGainAuto");
            IBooleanParameter g = data?.SafeGetIfExists<IBooleanParameter>("IFGain");
            if (a != null && a.Value) return "Auto";
            return g != null && g.Value ? "High" : "Low";
        }
    }
    #endregion

    #region Resources
    public static class ApplicationResourceHelper
    {
        public enum SoftpanelKeys { Bw, InfoBw }
        public static string GetMessage(SoftpanelKeys key) => key == SoftpanelKeys.Bw ? "BW" : "Info BW";
        public static string GetMessage(string message) => message;
    }

    public class CommonResources
    {
        public const string SettingDisabledInBandMode = "Setting is disabled in band mode";
        public const string RecallTypeTElementShared = "Setting is shared and recalled with the state";
    }
    #endregion
}
