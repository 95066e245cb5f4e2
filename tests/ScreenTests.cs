/*
 * Drives the mode's screens through a window opened on an FspHost. Each fact sends SCPI lines,
 * calls Draw so the current measurement view redraws, and then inspects what is on screen: visible
 * controls found by Shown, soft-key text read by Keys, and graph annotations read by TopLines.
 * Press works the soft panel the way a user would, by moving to the key's page and then pressing
 * its slot. Each host lives in a using block, so its window is disposed at the end of the fact.
 * The hardcopy facts write into a temporary folder with a unique name and delete it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.SA.AppCommon;
using Agilent.SA.Application;
using Agilent.SA.Graph;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Spectrum;
using Agilent.SA.Types;
using FSPStart;
using Keysight.SA.Data;
using Xunit;

namespace FSP.Tests
{
    // The mode's screens through the start's window: result views by measurement,
    // the Mode Setup panels and the model switch they make, and the hardcopy of the screen.
    public class ScreenTests
    {
        /// <summary>
        /// The message argument is built before Assert.True runs, so SYST:ERR? is sent on every
        /// call, even when the check passes. That send removes one entry from the error queue. When
        /// the check fails, the message shows the line, the reply count and the error text.
        /// </summary>
        private static string One(FspHost host, string line)
        {
            IList<string> replies = host.Send(line);
            Assert.True(replies.Count == 1, line + " answered " + replies.Count + " replies; " + string.Join("|", host.Send("SYST:ERR?")));
            return replies[0];
        }

        /// <summary>
        /// The caller owns the returned host and must dispose it; every fact here does so with a
        /// using block.
        /// </summary>
        private static FspHost Open()
        {
            var host = new FspHost();
            host.OpenWindow();
            return host;
        }

        // The visible controls of type T on the screen.
        private static IEnumerable<T> Shown<T>(Control c) where T : Control
        {
            // Walks the tree depth first. A hidden child is skipped together with its whole
            // subtree, because the continue comes before the recursion. A match that also contains
            // matches is yielded before its descendants.
            foreach (Control child in c.Controls)
            {
                if (!child.Visible) continue;
                if (child is T t) yield return t;
                foreach (T inner in Shown<T>(child)) yield return inner;
            }
        }

        private static SoftPanelContainer Panel(FspHost host) => host.Display.SoftPanel;

        // The keys of the panel shown, as the panel shows them (labels and readbacks).
        private static List<string> Keys(FspHost host)
        {
            // Flattens all pages in order and turns each empty slot into "", so callers filter
            // with k != "". KeyText also gets the panel's one-of-N lists, so a selector key shows
            // its current choice; the lines of a key come back joined by newlines.
            SoftPanelInfo panel = Panel(host).CurrentPanel;
            return panel.Pages.SelectMany(p => p).Select(k => k == null ? "" : SoftPanelContainer.KeyText(k, panel.OneOfNInfoListCollection)).ToList();
        }

        // The user pressing the soft key whose label starts with the text (on the panel's first page or a later one).
        private static void Press(FspHost host, string label)
        {
            SoftPanelInfo panel = Panel(host).CurrentPanel;
            // Pages are searched in order, and slots in order within each page, so the first
            // visible key matches. Its two label lines are joined with a space before the prefix
            // test, which lets "Mode IDN" match across both lines.
            for (int page = 0; page < panel.Pages.Count; page++)
                for (int slot = 0; slot < SoftPanelInfo.KeysPerPage; slot++)
                {
                    ISoftKeyInfo key = panel.Pages[page][slot];
                    if (key != null && key.Visible && (key.LabelText1 + " " + key.LabelText2).StartsWith(label))
                    {
                        // PressKey takes only a slot, so the panel is first advanced page times;
                        // this counts on the panel being on page 0. For example, a key at page 1,
                        // slot 3 gets one NextPage and then PressKey(3).
                        for (int i = 0; i < page; i++) Panel(host).NextPage();
                        Panel(host).PressKey(slot);
                        return;
                    }
                }
            // The exception names the panel title, so a missing key fails with the panel it was
            // looked for in.
            throw new InvalidOperationException("No key " + label + " in " + panel.Title);
        }

        private static void Draw(FspHost host)
        {
            // Redraws from the last results and then pumps the message queue once, so layout and
            // paint messages are handled before the assertions read the controls.
            host.Display.CurrentMeasView.RedrawResults();
            Application.DoEvents();
        }

        // The lines the graph draws above its plot (the marker readouts among them).
        private static List<string> TopLines(SpectralGraph graph) => ((IEnumerable<string>)typeof(SpectralGraph)
            .GetMethod("TopAnnotation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(graph, null)).ToList();

        [Fact]
        public void ResultViewFollowsTheMeasurement()
        {
            using (FspHost host = Open())
            {
                var view = host.Display.CurrentMeasView;
                // With a 10 MHz span over 601 points the step is 10e6/600 ≈ 16666.67 Hz and the
                // start is 995 MHz. The tone at index 300 therefore gives 995e6 + 300 × 16666.67 =
                // 1e9, which is the check made two lines below.
                host.Send("CF 1GHz;SP 10MHz;INIT;*WAI");
                Draw(host);
                Assert.Equal("SweptMeasViewLayout", view.ActiveLayoutName);
                SpectralGraph swept = Shown<SpectralGraph>(view).Single();
                Trace trace = swept.Traces[0];
                Assert.Equal(601, trace.Values.Length);
                Assert.Equal(1e9, trace.XStart + trace.XStep * Array.IndexOf(trace.Values, trace.Values.Max()), 0);
                Assert.Equal(-20, trace.Values.Max(), 0);
                // Delta 2 reads as D2 with its level relative to its reference, in dB.
                host.Send("CALC:MARK1:MAX;:CALC:DELT2 ON;:CALC:DELT2:X 1MHz");
                Draw(host);
                double delta = double.Parse(One(host, "CALC:DELT2:Y?"), System.Globalization.CultureInfo.InvariantCulture);
                string readout = delta.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " dB";
                Assert.Contains(TopLines(swept), s => s.StartsWith("D2 ") && s.EndsWith("  " + readout));

                // Turning CCDF on replaces the swept layout with the CCDF view. After INIT, that
                // view shows the tone's average power of -20 dBm.
                host.Send("CALC:STAT:CCDF ON;:INIT;*WAI");
                Draw(host);
                Assert.Equal("FSPCCDFView", view.ActiveLayoutName);
                Assert.NotEmpty(Shown<CcdfGraph>(view).Single().Traces[0].Values);
                Assert.Equal(-20, Shown<CcdfResultWindow>(view).Single().AvgPowDbmValue, 0);

                // CCDF must be turned off before IQ is turned on for the RF envelope view to
                // become active.
                host.Send("CALC:STAT:CCDF OFF;:TRAC:IQ:STAT ON;:INIT;*WAI");
                Draw(host);
                Assert.Equal("FSPRfEnvView", view.ActiveLayoutName);
                Assert.True(Shown<IQWaveformOrgGraph>(view).Single().Traces[0].Values.Length > 1);
                Assert.Equal(-20, Shown<IQWaveformTextGraph>(view).Single().MeanPower, 0);

                // INIT:CONT OFF makes the next INIT a single sweep, so *WAI returns once the OBW
                // result exists.
                host.Send("TRAC:IQ:STAT OFF;:CALC:MARK:FUNC:POW:SEL OBW;:INIT:CONT OFF;:INIT;*WAI");
                Draw(host);
                Assert.Equal("FSPObwView", view.ActiveLayoutName);
                var obw = Shown<Agilent.SA.Measurements.FSP.ObwMeasurementView>(view).Single();
                ChpSpectrumGraph graph = obw.GraphControl.ChpSpectrumGraph;
                Assert.Equal(601, graph.Traces[0].Values.Length);
                Assert.Equal(-20, graph.SclYMax, 0);
                // The OBW value from SCPI must match the one the result display shows, rounded to
                // whole hertz.
                double occupied = double.Parse(One(host, "CALC:MARK:FUNC:POW:RES? OBW"), System.Globalization.CultureInfo.InvariantCulture);
                Assert.True(occupied > 0);
                Assert.Equal(occupied, Shown<Agilent.SA.Graph.OccupiedBW.ObwResultDisplay>(obw).Single().OccupiedBW, 0);
                // A new reference level is drawn at once, with no sweep.
                double drawnTop = double.NaN;
                // The handler records the top of the scale at paint time. drawnTop staying NaN
                // therefore means no paint happened. The handler stays attached until the host is
                // disposed.
                graph.Paint += (s, e) => drawnTop = graph.SclYMax;
                host.Send("DISP:TRAC:Y:RLEV -5dBm");
                // No INIT is sent here, so the -5 dBm top can only come from the repaint the
                // setting causes. Three passes give the queued invalidation time to reach Paint.
                for (int i = 0; i < 3; i++) Application.DoEvents();
                Assert.Equal(-5, drawnTop, 0);
                // Selecting a window keeps the OBW view.
                host.Send("DISP:WIND2:SEL");
                Draw(host);
                Assert.Equal("FSPObwView", view.ActiveLayoutName);
                // Reading "No error" here shows that no command in the whole sequence was refused.
                Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
            }
        }

        // The transducer table command shows the table editor beside the swept graph.
        [Fact]
        public void TransducerTableShowsTheTableEditor()
        {
            using (FspHost host = Open())
            {
                var view = host.Display.CurrentMeasView;
                // The table command switches the swept layout to the editor layout. Exactly one
                // visible control named AmpcorTableEditor must then appear.
                host.Send("SENS:CORR:TRAN:TABL ON");
                Draw(host);
                Assert.Equal("AmpcorTableEditorViewLayout", view.ActiveLayoutName);
                Assert.Single(Shown<Control>(view).Where(c => c.Name == "AmpcorTableEditor"));
                host.Send("SENS:CORR:TRAN:TABL OFF");
                Draw(host);
                Assert.Equal("SweptMeasViewLayout", view.ActiveLayoutName);
                // OBW has no editor pane: the command leaves its view.
                host.Send("CALC:MARK:FUNC:POW:SEL OBW;:SENS:CORR:TRAN:TABL ON");
                Draw(host);
                Assert.Equal("FSPObwView", view.ActiveLayoutName);
                host.Send("SENS:CORR:TRAN:TABL OFF");
                Draw(host);
                Assert.Equal("FSPObwView", view.ActiveLayoutName);
            }
        }

        [Fact]
        public void ModeSetupOpensModelIdnAndPreferences()
        {
            using (FspHost host = Open())
            {
                // The hard key opens the Mode Setup panel. "&&" in key text is how WinForms writes
                // a single ampersand in a label.
                host.Display.CurrentMeasView.ProcessHardKey("Mode Setup");
                Assert.Equal("Mode Setup", Panel(host).CurrentPanel.Title);
                List<string> keys = Keys(host);
                Assert.Contains("Compatibility\nModel\nR&&S FSP", keys);
                Assert.Contains(keys, k => k.StartsWith("Mode IDN\nResponse\nSystem"));
                Assert.Contains(keys, k => k.StartsWith("Preferences"));

                Press(host, "Compatibility");
                // With the empty slots filtered out, the model choices must appear in exactly this
                // order.
                Assert.Equal(new[] { "R&&S FSE", "R&&S FSP", "R&&S FSU", "R&&S ESU", "R&&S FSL" }, Keys(host).Where(k => k != "").ToArray());
                // Choosing a model returns to Mode Setup, where the selector's readback now shows
                // the new model. The compatibility *IDN? answer follows that model.
                Press(host, "R&&S FSL");
                Assert.Equal("Mode Setup", Panel(host).CurrentPanel.Title);
                Assert.Contains("Compatibility\nModel\nR&&S FSL", Keys(host));
                Assert.Equal("Rohde&Schwarz,FSL-00,000000/000,00.00", CompatIdn(host));

                host.Display.CurrentMeasView.ProcessHardKey("Frequency");
                Assert.Equal("Frequency", Panel(host).CurrentPanel.Title);
                // Every key on the Frequency panel reads "", so this panel shows no key text at
                // all.
                Assert.All(Keys(host), k => Assert.Equal("", k));
            }
        }

        /// <summary>
        /// Sets the IDN mode directly on its parameter rather than through the panel, then queries.
        /// The answer depends on whichever model is current.
        /// </summary>
        private static string CompatIdn(FspHost host)
        {
            host.App.ModeSF.CurrentIDNMode.Value = IDNResponseModeEnum.Compatibility;
            return One(host, "*IDN?");
        }

        [Fact]
        public void IdnUserStringIsEditedInThePanel()
        {
            using (FspHost host = Open())
            {
                host.Display.CurrentMeasView.ProcessHardKey("Mode Setup");
                Press(host, "Mode IDN");
                Press(host, "User");
                // The cast throws if the panel opened no editor or a different editor type.
                var editor = (AlphaEditorPanel)Panel(host).CurrentEditor;
                editor.EditText = "My Analyzer,1";
                // Done closes the editor, which leaves CurrentEditor null. The text is stored in
                // RSRLCFSPString, which the user IDN answer then uses.
                editor.Done();
                Assert.Null(Panel(host).CurrentEditor);
                Assert.Equal("My Analyzer,1", One(host, "*IDN?"));
                Assert.Equal("My Analyzer,1", host.App.ModeSF.RSRLCFSPString.Value);
                // Pressing Compatibility on the IDN panel changes the IDN mode, so the reply
                // switches to the compatibility string for the current model.
                Press(host, "Compatibility");
                Assert.Equal("Rohde&Schwarz,FSP-00,000000/000,00.00", One(host, "*IDN?"));
            }
        }

        [Fact]
        public void PreferencesKeysSetTheirParameters()
        {
            using (FspHost host = Open())
            {
                IDataDictionary data = host.App.FSPMeasInstance.DataDictionary;
                host.Display.CurrentMeasView.ProcessHardKey("Mode Setup");
                Press(host, "Preferences");
                // Only a change of value is asserted after the press, so this check holds
                // whichever value the parameter starts from.
                var fftAuto = data.SafeGet<IEnumParameter>("BandTypeFftAuto");
                int before = (int)fftAuto.Value;
                Press(host, "Band Type");
                Assert.NotEqual(before, (int)fftAuto.Value);

                Press(host, "Max FFT");
                // Choosing the 28.81 key sets FftLimitWidth to 28810 and turns its auto flag off.
                // The key's readback then shows the value.
                Press(host, "<28.81");
                Assert.Equal(28810, data.SafeGet<IFrequencyParameter>("FftLimitWidth").Value);
                Assert.False(data.SafeGet<IBooleanParameter>("FftLimitWidthAuto").Value);
                Assert.Contains(Keys(host), k => k.StartsWith("Max FFT") && k.Contains("28.81"));

                Press(host, "Config Error");
                var invalidChar = data.SafeGet<IEnumParameter>("InvalidCharacterDetection");
                before = (int)invalidChar.Value;
                Press(host, "Invalid");
                Assert.NotEqual(before, (int)invalidChar.Value);

                // After *RST the FFT width and its auto flag still hold their chosen values, so
                // these preferences survive the preset.
                host.Send("*RST");
                Assert.False(data.SafeGet<IBooleanParameter>("FftLimitWidthAuto").Value);
                Assert.Equal(28810, data.SafeGet<IFrequencyParameter>("FftLimitWidth").Value);
            }
        }

        [Fact]
        public void ModelSwitchSetsSweepPointsFrequencyAndCommands()
        {
            using (FspHost host = Open())
            {
                string center = One(host, "CF?");
                // The default model has no CALC:DELT:LINK header, so the query gets no reply and
                // queues -113.
                Assert.Empty(host.Send("CALC:DELT:LINK?"));
                Assert.StartsWith("-113,", One(host, "SYST:ERR?"));

                host.Send("CF 1GHz");
                host.Display.CurrentMeasView.ProcessHardKey("Mode Setup");
                Press(host, "Compatibility");
                Press(host, "R&&S FSU");
                // The center frequency was set to 1 GHz before the switch, yet afterwards it reads
                // the default captured at the start. This shows that the switch presets the
                // measurement.
                Assert.Equal(center, One(host, "CF?"));
                // The FSU model starts at 625 sweep points and accepts 40001. The two headers that
                // were missing before now answer.
                Assert.Equal("625", One(host, "SWE:POIN?"));
                host.Send("SWE:POIN 40001");
                Assert.Equal("40001", One(host, "SWE:POIN?"));
                Assert.Single(host.Send("CALC:DELT:LINK?"));
                Assert.Single(host.Send("CALC:MARK:Y:PERC?"));

                Press(host, "Compatibility");
                Press(host, "R&&S FSE");
                // On the FSE model the points are fixed at 601, which is also their maximum.
                // SWE:POIN and the two other headers are unknown there, so each query returns
                // nothing.
                IIntParameter points = host.App.FSPMeasInstance.SweepTimePtsUI.SweepPoints;
                Assert.Equal(601, points.Value);
                Assert.Equal(601, points.MaxValue);
                Assert.Empty(host.Send("SWE:POIN?"));
                Assert.Empty(host.Send("CALC:DELT:LINK?"));
                Assert.Empty(host.Send("CALC:MARK:Y:PERC?"));
                Assert.StartsWith("-113,", One(host, "SYST:ERR?"));
            }
        }

        [Fact]
        public void HardcopySavesTheScreenAsPng()
        {
            // The GUID in "N" format gives a folder name that is unique per run. The finally block
            // deletes it recursively even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "fsp-hcopy-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (FspHost host = Open())
                {
                    host.ScreenFolder = folder;
                    host.Send("CF 1GHz;SP 10MHz;INIT;*WAI");
                    // MMEM:NAME is behind the disk-access licence; the name is given to its parameter.
                    host.App.FSPMeasInstance.MmemorySF.MmemoryName.Value = "screen";
                    host.Send("HCOP");
                    Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
                    // The bitmap is disposed inside the try, so the file is released before
                    // Directory.Delete runs.
                    using (var image = new Bitmap(Path.Combine(folder, "screen.png")))
                    {
                        Assert.Equal(host.Window.ClientSize, image.Size);
                        // More than two distinct colours along the row at a third of the height
                        // show that the screen's content was captured, not an empty fill.
                        Assert.True(Enumerable.Range(0, image.Width).Select(x => image.GetPixel(x, image.Height / 3).ToArgb()).Distinct().Count() > 2);
                    }

                    host.Send("HCOP:CMAP2:HSL 0.5,0.25,0.75;:HCOP:CMAP3:PDEF RED;:HCOP:DEST2 'SYST:COMM:CLIP';:HCOP:ITEM:WIND2:TEXT 'NOTE';:HCOP:DEV:COL ON;:HCOP:PAGE:ORI PORT");
                    Assert.Equal("0.5,0.25,0.75", One(host, "HCOP:CMAP2:HSL?"));
                    Assert.Equal("RED", One(host, "HCOP:CMAP3:PDEF?"));
                    Assert.Equal("\"SYST:COMM:CLIP\"", One(host, "HCOP:DEST2?"));
                    Assert.Equal("\"NOTE\"", One(host, "HCOP:ITEM:WIND2:TEXT?"));
                    Assert.Equal("1", One(host, "HCOP:DEV:COL?"));
                    Assert.Equal("PORT", One(host, "HCOP:PAGE:ORI?"));
                    // CMAP:DEF restores the colour map and ITEM:ALL turns every item back on,
                    // which the queries after it read back.
                    host.Send("HCOP:CMAP:DEF;:HCOP:ITEM:ALL");
                    Assert.Equal("1,1,1", One(host, "HCOP:CMAP2:HSL?"));
                    Assert.Equal("BLAC", One(host, "HCOP:CMAP3:PDEF?"));
                    Assert.Equal("1", One(host, "HCOP:ITEM:WIND:TABL:STAT?"));
                    Assert.Equal("1", One(host, "HCOP:ITEM:WIND:TRAC:STAT?"));
                    Assert.Equal("0,\"No error\"", One(host, "SYST:ERR?"));
                }
            }
            finally { Directory.Delete(folder, true); }
        }
        [Fact]
        public void HardcopyNameIsCompletedAndKeptInTheScreenFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "fsp-hcopy-" + Guid.NewGuid().ToString("N"));
            // Files are saved into a sub-folder, so a file that lands in root would show that a
            // name escaped the screen folder.
            string folder = Path.Combine(root, "screens");
            Directory.CreateDirectory(folder);
            try
            {
                using (FspHost host = Open())
                {
                    host.ScreenFolder = folder;
                    IStringParameter name = host.App.FSPMeasInstance.MmemorySF.MmemoryName;
                    // A bare name gets ".png" appended, is written back to the parameter, and is
                    // saved in the screen folder.
                    name.Value = "trace";
                    host.Send("HCOP:IMM");
                    Assert.Equal("trace.png", name.Value);
                    Assert.True(File.Exists(Path.Combine(folder, "trace.png")));

                    name.Value = "abc";
                    host.Send("HCOP");
                    // A name like "abc" is not kept: after HCOP the parameter holds a generated
                    // Screen<number>.png, and that file exists in the folder.
                    Assert.Matches(@"^Screen\d+\.png$", name.Value);
                    Assert.True(File.Exists(Path.Combine(folder, name.Value)));

                    // A name that climbs out of the folder is refused with -200, and no file
                    // appears in root.
                    name.Value = "../outside.png";
                    host.Send("HCOP");
                    Assert.StartsWith("-200,", One(host, "SYST:ERR?"));
                    Assert.False(File.Exists(Path.Combine(root, "outside.png")));
                }
            }
            finally { Directory.Delete(root, true); }
        }
    }
}
