// Stand-in for the analyzer platform: the dependency resolver (namespace Common.DR).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Common.DR
{
    // A rule. Its superiors name (by type or by name) the rules whose change makes it Adjust.
    public class DependencyInfo
    {
        protected DependencyResolver _dependencyResolver;
        private readonly Type[] _supTypes;
        private readonly string[] _supNames;
        private readonly string _name;

        public DependencyInfo(Type[] superiors) { _supTypes = superiors ?? new Type[0]; _supNames = new string[0]; }
        public DependencyInfo(string[] superiors) { _supNames = superiors ?? new string[0]; _supTypes = new Type[0]; }
        protected DependencyInfo(Type[] superiors, string name) : this(superiors) { _name = name; }

        public virtual string Name { get { return _name ?? GetType().Name; } }
        public virtual void FirstChange() { }
        public virtual void Adjust() { }

        internal bool DependsOn(DependencyInfo other)
        {
            foreach (Type t in _supTypes) if (t != null && t.IsInstanceOfType(other)) return true;
            foreach (string n in _supNames) if (n == other.Name) return true;
            return false;
        }
        internal virtual void Attach(DependencyResolver r) { _dependencyResolver = r; }
        internal virtual void Detach() { _dependencyResolver = null; }
    }

    // A rule that owns one data object (a parameter or a parameter array).
    public class DataObjDepInfo : DependencyInfo
    {
        protected object _externalObj;
        protected IDataDictionary _data;
        private bool _touched;
        private readonly EventHandler _handler;

        public DataObjDepInfo(object externalObj, IDataDictionary data) : this(externalObj, data, (Type[])null) { }
        public DataObjDepInfo(object externalObj, IDataDictionary data, Type[] superiors) : this(externalObj, data, superiors, null) { }
        public DataObjDepInfo(object externalObj, IDataDictionary data, Type[] superiors, string name) : base(superiors, name)
        {
            _externalObj = externalObj;
            _data = data;
            _handler = (s, e) => OnObjectChanged(e is ArrayElementEventArgs a ? a.Index : -1);
        }

        public object ExternalObject { get { return _externalObj; } }

        // The rule then reacts to every write (DataTouched), not only to changes of value.
        protected void ConnectDataTouchedEvent()
        {
            if (_touched) return;
            if (_dependencyResolver != null) { Hook(false); _touched = true; Hook(true); }
            else _touched = true;
        }

        internal override void Attach(DependencyResolver r) { base.Attach(r); Hook(true); }
        internal override void Detach() { Hook(false); base.Detach(); }

        internal virtual void OnObjectChanged(int index) { _dependencyResolver?.Changed(this, -1); }

        private void Hook(bool on)
        {
            if (_externalObj is IParameter p)
            {
                if (_touched) { if (on) p.DataTouched += _handler; else p.DataTouched -= _handler; }
                else { if (on) p.ValueChanged += _handler; else p.ValueChanged -= _handler; }
            }
            else if (_externalObj is IParameterArray a)
            {
                if (_touched) { if (on) a.DataTouched += _handler; else a.DataTouched -= _handler; }
                else { if (on) a.ValueChanged += _handler; else a.ValueChanged -= _handler; }
            }
            else if (_externalObj is IDataObject d) { if (on) d.ValueChanged += _handler; else d.ValueChanged -= _handler; }
        }
    }

    // A rule that owns a parameter array and hears which element changed.
    public class ParameterArrayDepInfo : DataObjDepInfo
    {
        public ParameterArrayDepInfo(object array, IDataDictionary data) : base(array, data) { }
        public ParameterArrayDepInfo(object array, IDataDictionary data, Type[] superiors) : base(array, data, superiors) { }

        public virtual void ElementFirstChanged(int indexThatChanged) { }
        public virtual void ElementChanged(int indexThatChanged) { }

        internal override void OnObjectChanged(int index) { _dependencyResolver?.Changed(this, index); }
    }

    // Runs the rules: a change runs the owner's FirstChange once in a pass (for an array element also
    // ElementFirstChanged the first time that element changes, and ElementChanged each time), then Adjust
    // of every rule naming a changed rule among its superiors, in order.
    public class DependencyResolver
    {
        private readonly List<DependencyInfo> _rules = new List<DependencyInfo>();
        private readonly HashSet<DependencyInfo> _changed = new HashSet<DependencyInfo>();
        private readonly HashSet<KeyValuePair<DependencyInfo, int>> _elements = new HashSet<KeyValuePair<DependencyInfo, int>>();
        private readonly HashSet<DependencyInfo> _adjusted = new HashSet<DependencyInfo>();
        private readonly List<DependencyInfo> _pending = new List<DependencyInfo>();
        private bool _inPass;
        private int _defer;

        public DependencyInfo Instigator { get; private set; }
        public bool IsDeferResolve { get { return _defer > 0; } }

        public void Add(DependencyInfo info)
        {
            if (info == null) return;
            _rules.Add(info);
            info.Attach(this);
        }

        public void Remove(string name)
        {
            foreach (DependencyInfo d in _rules.Where(r => r.Name == name).ToList()) { d.Detach(); _rules.Remove(d); }
        }

        public void DeferResolve() { _defer++; }

        // A write the platform makes itself (a marker following its trace): the rules that depend on the
        // written objects adjust, but their owners take it for no user change.
        public void RunInternal(Action write)
        {
            if (_inPass) write();
            else Run(write);
        }

        public void Resolve()
        {
            if (_defer > 0) _defer--;
            if (_defer == 0 && !_inPass) Run(null);
        }

        // Only a change from outside the pass (the user's) runs FirstChange; a rule's own writes
        // during the pass only make the rules that depend on it Adjust.
        internal void Changed(DependencyInfo rule, int index)
        {
            if (!_inPass && _defer == 0)
            {
                Instigator = rule;
                Run(() => Record(rule, index, true));
            }
            else Record(rule, index, !_inPass);
        }

        private void Record(DependencyInfo rule, int index, bool user)
        {
            bool first = _changed.Add(rule);
            if (index < 0) { if (first && user) rule.FirstChange(); }
            else if (!user) { }
            else if (rule is ParameterArrayDepInfo pa)
            {
                if (first) rule.FirstChange();
                if (_elements.Add(new KeyValuePair<DependencyInfo, int>(rule, index))) pa.ElementFirstChanged(index);
                pa.ElementChanged(index);
            }
            if (first && !_pending.Contains(rule)) _pending.Add(rule);
        }

        private void Run(Action start)
        {
            _inPass = true;
            try
            {
                start?.Invoke();
                for (int guard = 0; _pending.Count > 0 && guard < 1000; guard++)
                {
                    // every rule reached from the changed ones, adjusted after its affected superiors
                    List<DependencyInfo> affected = new List<DependencyInfo>();
                    Queue<DependencyInfo> q = new Queue<DependencyInfo>(_pending);
                    _pending.Clear();
                    while (q.Count > 0)
                    {
                        DependencyInfo s = q.Dequeue();
                        foreach (DependencyInfo d in _rules)
                            if (d != s && !_adjusted.Contains(d) && !affected.Contains(d) && d.DependsOn(s)) { affected.Add(d); q.Enqueue(d); }
                    }
                    foreach (DependencyInfo d in Order(affected))
                    {
                        if (!_adjusted.Add(d)) continue;
                        d.Adjust();
                    }
                }
            }
            finally
            {
                _inPass = false;
                Instigator = null;
                _changed.Clear(); _elements.Clear(); _adjusted.Clear(); _pending.Clear();
            }
        }

        private static List<DependencyInfo> Order(List<DependencyInfo> set)
        {
            List<DependencyInfo> done = new List<DependencyInfo>();
            List<DependencyInfo> left = new List<DependencyInfo>(set);
            while (left.Count > 0)
            {
                DependencyInfo next = left.FirstOrDefault(d => !left.Any(o => o != d && d.DependsOn(o))) ?? left[0];
                left.Remove(next);
                done.Add(next);
            }
            return done;
        }
    }
}
