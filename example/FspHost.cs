// The start: the host's part. It builds the stand-in platform, creates the mode, calls it the way the
// platform would, and hands SCPI lines to the platform's SCPI engine.
using System;
using System.Collections.Generic;
using System.IO;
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

        public FspHost(TextWriter trace = null)
        {
            InstrumentServiceProvider.AddService<IPhysicsRequestFactories>(new PhysicsRequestFactories());
            InstrumentServiceProvider.AddService<IBebopServer>(new BebopServer());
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
                Trace = trace,
            };
        }

        public FSPApplication App { get; }
        public ScpiTree Tree { get; }
        public ScpiEngine Engine { get; }

        public IList<string> Send(string line) => Engine.Execute(line);

        public void Dispose()
        {
            App.Stop();
            App.Dispose();
        }

        private sealed class ApplicationInfo : IApplicationInfo { }
    }
}
