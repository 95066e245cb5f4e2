// Stand-in for the analyzer platform: namespace Agilent.SA.InstInterfaces (data dictionary interface, save/recall type, instrument services).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Agilent.SA.InstInterfaces
{
    public class InstrumentStyle { }

    // The one dictionary shared by application, measurement and panels (Keysight.SA.Data.DataDictionary).
    public interface IDataDictionary : ICollection
    {
        object this[string key] { get; set; }
        object SafeGet(string key);
        T SafeGet<T>(string key);
        T SafeGetIfExists<T>(string key);
        void Add(string key, object value);
        bool Contains(string key);
        event EventHandler Presetting;
    }

    [Flags]
    public enum SaveRecallType
    {
        None = 0, Immediate = 1, Always = 2, CurrentValue = 4, Factory = 8, StateFile = 16, FactoryColdStart = 32,
        SweepRecallOnly = 64, Recallable = 128, Instrument = 256, State = 512, Trace = 1024, Window = 2048,
        ExecuteCommand = 4096, ForApplication = 8192, MeasurementLocalState = 16384, DerivedState = 32768,
        TypeT = 65536, TypeU = 131072, StateParameter = 262144, MultipleMeasurement = 524288, MultipleChannel = 1048576
    }

    public interface IMessageService
    {
        void PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber number, string message);
        void PostAdvisoryMsg(string message);
        ICollection<Keysight.Ccl.Api.ScpiStatusNumber> DisabledEvents { get; }
    }

    // Plain message service: keeps posted errors (unless their number is disabled).
    public class MessageService : IMessageService
    {
        public readonly List<KeyValuePair<Keysight.Ccl.Api.ScpiStatusNumber, string>> Errors = new List<KeyValuePair<Keysight.Ccl.Api.ScpiStatusNumber, string>>();
        public event EventHandler MessagePosted;
        public ICollection<Keysight.Ccl.Api.ScpiStatusNumber> DisabledEvents { get; } = new List<Keysight.Ccl.Api.ScpiStatusNumber>();
        public void PostErrorMsg(Keysight.Ccl.Api.ScpiStatusNumber number, string message)
        {
            if (DisabledEvents.Contains(number)) return;
            lock (Errors) Errors.Add(new KeyValuePair<Keysight.Ccl.Api.ScpiStatusNumber, string>(number, message));
            MessagePosted?.Invoke(this, EventArgs.Empty);
        }
        public void PostAdvisoryMsg(string message)
        {
            MessagePosted?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface IPhysicsRequestFactories { string HostName { get; } }
    public interface IBebopServer { }
    // The physics host the measurement engines are bound to: this machine.
    public class PhysicsRequestFactories : IPhysicsRequestFactories { public string HostName => "localhost"; }
    public class BebopServer : IBebopServer { }
    public interface ISaveRecallService
    {
        string ScreenDefaultDirectory { get; }
        void DoSaveScreenImageToFile(ref string fileName);
    }

    // Service registry: the host registers instances; GetService returns the one registered for T (or null).
    public static class InstrumentServiceProvider
    {
        static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();
        public static void AddService<T>(T service) { lock (s_services) s_services[typeof(T)] = service; }
        public static T GetService<T>()
        {
            lock (s_services) return s_services.TryGetValue(typeof(T), out object s) ? (T)s : default(T);
        }
    }
}
