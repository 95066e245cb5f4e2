// Stand-in for the analyzer platform: rules of the swept measurement that the mode's rules name (namespace Agilent.SA.GPSA.Deps).
using System;
using Agilent.SA.InstInterfaces;
using Common.DR;
using Keysight.SA.Data;

namespace Agilent.SA.GPSA.Deps
{
    public class AverageTypeDepInfo : DataObjDepInfo { public AverageTypeDepInfo(IDataDictionary dict) : base(dict.SafeGet("Average Type"), dict) { } }
    public class TraceUpdateDepInfo : ParameterArrayDepInfo { public TraceUpdateDepInfo(IDataDictionary dict) : base(dict.SafeGet("Trace Update"), dict) { } }
    public class MarkerStateDepInfo : ParameterArrayDepInfo { public MarkerStateDepInfo(IDataDictionary dict) : base(dict.SafeGet("MarkerState"), dict) { } }
    public class PresetEventDepInfo : DependencyInfo { public PresetEventDepInfo() : base(new System.Type[0]) { } }

    // Rule over a marker array that knows the marker states and whether marker rules are enabled.
    public class SelectMarkerBaseDepInfo : ParameterArrayDepInfo
    {
        protected IBooleanParameterArray _state;
        protected IBooleanParameter _enable;
        public SelectMarkerBaseDepInfo(object array, IDataDictionary dict, Type[] superiors) : base(array, dict, superiors)
        {
            _state = dict?.SafeGetIfExists<IBooleanParameterArray>("MarkerState");
            _enable = new BooleanParameter { DefaultValue = true, Value = true };
        }
    }
}
