// Stand-in for the analyzer platform: the swept measurement's own rules over its settings (namespace Agilent.SA.Measurements).
using System;
using Agilent.SA.GPSA.Deps;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI.Scpi;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements
{
    public partial class GPSAMeasurement
    {
        private bool _coupling;

        // The platform's rules over the settings that the mode's rules name as superiors, added before
        // the mode's own; and the frequency settings kept consistent: centre and span give start and stop,
        // start or stop give centre and span, each "UI" setting equals its setting, and
        // "ZeroSpanBoolean" tells whether the span is zero.
        private void CreatePlatformDependencies()
        {
            IDataDictionary d = _dataDictionary;
            foreach (string key in new[] { "Center Frequency", "Center Frequency UI", "Span" })
                Couple(key, () => FromCenterSpan(Value(key.StartsWith("Center") ? key : "Center Frequency")));
            foreach (string key in new[] { "Start Frequency", "Start Frequency UI" })
                Couple(key, () => FromStartStop(Value(key), Value("Stop Frequency")));
            foreach (string key in new[] { "Stop Frequency", "Stop Frequency UI" })
                Couple(key, () => FromStartStop(Value("Start Frequency"), Value(key)));
            FromCenterSpan(Value("Center Frequency"));

            DependencyResolver.Add(new SpanDepInfo(d));
            DependencyResolver.Add(new RbwDepInfo(d));
            DependencyResolver.Add(new SpanRbwRatioDepInfo(d));
            DependencyResolver.Add(new TraceTypeDepInfo(d));
            DependencyResolver.Add(new TraceUpdateDepInfo(d));
            DependencyResolver.Add(new DetectorDepInfo(d));
            DependencyResolver.Add(new AverageTypeDepInfo(d));
            DependencyResolver.Add(new TriggerSourceDepInfo(d));
            DependencyResolver.Add(new YAxisUnitAntennaDepInfo(d));
        }

        private double Value(string key) { return ((IDoubleParameter)_dataDictionary[key]).Value; }

        private void Couple(string key, Action follow)
        {
            ((IDoubleParameter)_dataDictionary[key]).ValueChanged += (s, e) =>
            {
                if (_coupling) return;
                _coupling = true;
                try { follow(); }
                finally { _coupling = false; }
            };
        }

        private void Set(string key, double value) { ((IDoubleParameter)_dataDictionary[key]).Value = value; }

        private void FromCenterSpan(double center)
        {
            double span = Value("Span");
            Set("Center Frequency", center);
            Set("Center Frequency UI", center);
            Set("Start Frequency", center - span / 2);
            Set("Start Frequency UI", center - span / 2);
            Set("Stop Frequency", center + span / 2);
            Set("Stop Frequency UI", center + span / 2);
            ((IBooleanParameter)_dataDictionary["ZeroSpanBoolean"]).Value = span == 0;
        }

        private void FromStartStop(double start, double stop)
        {
            Set("Span", Math.Max(0, stop - start));
            FromCenterSpan((start + stop) / 2);
        }

        // The platform's own commands that the mode's tree edits look up: the sweep points.
        private void AddPlatformMeasScpi(ScpiTree theTree)
        {
            var platform = new ScpiExtender();
            platform.SetScpiCommand(SweepTimePtsUI.SweepPoints, "[:SENSe]:SWEep:POINts");
            platform.SetScpiQuery(SweepTimePtsUI.SweepPoints, "[:SENSe]:SWEep:POINts");
            ScpiUtil.AddScpiExtender(new SAScpiFactory { ScpiTree = theTree }, platform, Name, "Platform Meas SCPI");
        }
    }
}
