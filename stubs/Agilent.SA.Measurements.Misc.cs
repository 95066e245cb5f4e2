// Stand-in for the analyzer platform: namespace Agilent.SA.Measurements.Misc (trigger, input/output and log helpers the measurement calls).
using System;
using System.Diagnostics;
using Agilent.SA.InstInterfaces;
using Agilent.SA.MAC;

namespace Agilent.SA.Measurements.Misc
{
    // The stand-in MACs take no trigger settings beyond those the mode sets itself, and the stand-in has no
    // RF burst relative trigger, so there is no threshold to adjust.
    public static class TriggerUtils
    {
        public static void SetMacParameters(MacMeasurement mac, IDataDictionary data, double peakPower) { }

        public static bool IsRfBurstRel(IDataDictionary data) { return false; }

        public static void AdjustRfBurstRel(MacMeasurement mac, IDataDictionary data, double peakPower) { }
    }

    // The analyzer's output ports; the stand-in has none to set.
    public static class InputOutputUtility
    {
        public static void SetOutputValues(IDataDictionary data, MacMeasurement mac) { }
    }

    // Writes the messages published to the trace output.
    public class MessageLogger
    {
        public static MessageLogger Instance { get; } = new MessageLogger();

        public void Publish(string source, EventLogEntryType type, string message)
        {
            Trace.WriteLine(type + " " + source + ": " + message);
        }
    }
}
