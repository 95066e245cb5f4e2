// Stand-in for the analyzer platform: UI and list helpers (namespace Agilent.SA.Utils).
using System;
using System.Windows.Forms;
using Agilent.Common.MemoryManager;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;

namespace Agilent.SA.Utils
{
    public static class ControlsHelper
    {
        // Runs the update on the control's UI thread: posted when called from another thread,
        // run at once otherwise (also when there is no window handle yet, or no control).
        public static void SafeBeginInvoke(this Control control, MethodInvoker method)
        {
            if (method == null) return;
            if (control == null) { method(); return; }
            if (control.IsDisposed || control.Disposing) return;
            if (control.IsHandleCreated && control.InvokeRequired) control.BeginInvoke(method);
            else method();
        }
    }

    public static class ListValueUtil
    {
        // Copies a list value into a spanned array, replacing the array when its length differs.
        public static void Copy<TSrc, TDst>(SAListValue<TSrc> source, ref SpannedArray<TDst> destination)
        {
            Copy((ListValue)source, ref destination);
        }

        public static void Copy<TDst>(ListValue source, ref SpannedArray<TDst> destination)
        {
            int n = source == null ? 0 : source.Length;
            if (destination == null || destination.Length != n)
                destination = new SpannedArray<TDst>(n);
            for (int i = 0; i < n; i++)
            {
                object v = source[i];
                destination[i] = v is TDst same ? same : (TDst)Convert.ChangeType(v, typeof(TDst));
            }
        }
    }

    // Some views name the refresh kinds as DrawEngine.RefreshType.X without importing the
    // Agilent.SA.Graph.DrawEngine namespace; these constants are the same enum values.
    public static class DrawEngine
    {
        public static class RefreshType
        {
            public const Agilent.SA.Graph.DrawEngine.RefreshType Normal = Agilent.SA.Graph.DrawEngine.RefreshType.Normal;
            public const Agilent.SA.Graph.DrawEngine.RefreshType Fast = Agilent.SA.Graph.DrawEngine.RefreshType.Fast;
            public const Agilent.SA.Graph.DrawEngine.RefreshType Immediate = Agilent.SA.Graph.DrawEngine.RefreshType.Immediate;
            public const Agilent.SA.Graph.DrawEngine.RefreshType PartialData = Agilent.SA.Graph.DrawEngine.RefreshType.PartialData;
            public const Agilent.SA.Graph.DrawEngine.RefreshType FullData = Agilent.SA.Graph.DrawEngine.RefreshType.FullData;
        }
    }

    public static class IoUtils
    {
        // Adds to 20*log10(volts) to give dBm at the 50 ohm input: 10*log10(1000 mW / 50 ohm).
        public static double GetVoltsSqToDbmForInput() { return 10.0 * Math.Log10(1000.0 / 50.0); }
    }

    public static class SaveRecallHelper
    {
        // The user's documents folder, or the temp folder when there is none.
        public static string GetPersonalFolder()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return string.IsNullOrEmpty(folder) ? System.IO.Path.GetTempPath() : folder;
        }
    }

    // Registers an application-level data object in the application's dictionary under its key.
    public static class DataCollector
    {
        public static void Collect(object dataObject, Agilent.SA.Measurements.GPSAApplication app, bool isMeasurementLocal, Keysight.Ccl.Api.UI.Scpi.ScpiExtender scpi)
        {
            string key = (dataObject as ISetting)?.Key;
            if (app?.DataDictionary == null || string.IsNullOrEmpty(key) || app.DataDictionary.Contains(key)) return;
            app.DataDictionary.Add(key, dataObject);
        }
    }
}
