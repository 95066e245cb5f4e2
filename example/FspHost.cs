// The start: the host's part. It builds the stand-in platform, creates the mode, calls it the way the
// platform would, and hands SCPI lines to the platform's SCPI engine.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.FSP;
using Agilent.SA.InstInterfaces;
using Keysight.Ccl.Api.UI.Scpi;

namespace FSPStart
{
    public sealed class FspHost : IDisposable
    {
        // The platform's own identity, answered while the mode sets no custom one.
        public const string SystemIdentity = "Stand-in,Signal Analyzer,000000,1.0";

        // The instrument's one screen: hardcopies (HCOPy) save the window shown, into ScreenFolder.
        private static readonly ScreenImageService s_screen = new ScreenImageService(Environment.CurrentDirectory);

        public FspHost(TextWriter trace = null)
        {
            InstrumentServiceProvider.AddService<IPhysicsRequestFactories>(new PhysicsRequestFactories());
            InstrumentServiceProvider.AddService<IBebopServer>(new BebopServer());
            InstrumentServiceProvider.AddService<ISaveRecallService>(s_screen);
            App = new FSPApplication();
            App.Initialize(new ApplicationInfo(), "GPSA");
            Tree = new ScpiTree();
            App.InstallScpi(Tree);
            App.Start();
            App.Preset(true);
            Engine = new ScpiEngine(Tree)
            {
                Identity = () => App.HasCustomIdn ? App.CustomIdn : SystemIdentity,
                Reset = () => App.Preset(true),
                Wait = () => (App.CurrentMeasurement as Agilent.SA.Measurements.GPSAMeasurement)?.CompletePendingSweeps(),
                Trace = trace,
            };
        }

        public FSPApplication App { get; }
        public ScpiTree Tree { get; }
        public ScpiEngine Engine { get; }

        public IList<string> Send(string line) => Engine.Execute(line);

        // The window option: the mode's display (its view container, the hard keys and the soft panel) in a
        // window, shown at once. Its controls belong to the calling thread, which must run their messages.
        public Form Window { get; private set; }
        public FSPApplicationDisplay Display { get; private set; }

        public Form OpenWindow()
        {
            Display = new FSPApplicationDisplay(new InstrumentStyle(), App) { Dock = DockStyle.Fill };
            Window = new Form { Text = "SCPI Language Compatibility", ClientSize = new Size(1100, 720), StartPosition = FormStartPosition.Manual, Location = Point.Empty };
            Window.Controls.Add(Display);
            Window.Show();
            s_screen.Screen = Window;
            return Window;
        }

        // Where hardcopies go (MMEM:NAME names the file in it); the current directory unless set.
        public string ScreenFolder
        {
            get => s_screen.ScreenDefaultDirectory;
            set => s_screen.ScreenDefaultDirectory = value;
        }

        public void Dispose()
        {
            if (Window != null)
            {
                if (s_screen.Screen == Window) s_screen.Screen = null;
                Window.Dispose();
            }
            App.Stop();
            App.Dispose();
        }

        private sealed class ApplicationInfo : IApplicationInfo { }
    }
}
