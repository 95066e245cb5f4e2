// Stand-in for the analyzer platform: namespace Keysight.Ccl.Api.UI.UIAdapters (the actions a SCPI command or query calls).
using System;
using System.Globalization;
using System.Reflection;

namespace Keysight.Ccl.Api.UI.UIAdapters
{
    // A delegate plus the settings whose current values become its arguments, in order.
    public abstract class UIAction
    {
        private static readonly IScpiSetting[] NoSettings = new IScpiSetting[0];

        protected UIAction(Delegate action, object target, IScpiSetting[] settings)
        {
            Action = action;
            Target = target;
            Settings = settings ?? NoSettings;
        }

        public Delegate Action { get; }
        public object Target { get; }
        public IScpiSetting[] Settings { get; }

        // Calls the delegate with the settings' values converted to its parameter types.
        public virtual object Invoke()
        {
            return Invoke(null);
        }

        // An OverlappedOperationEvent argument, when given, replaces the value of a setting of that type.
        protected object Invoke(OverlappedOperationEvent overlapped)
        {
            if (Action == null) return null;
            ParameterInfo[] parameters = Action.Method.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                object value = i < Settings.Length ? Settings[i]?.Value : null;
                args[i] = overlapped != null && parameters[i].ParameterType == typeof(OverlappedOperationEvent)
                    ? overlapped : ConvertTo(value, parameters[i].ParameterType);
            }
            try
            {
                return Action.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum)
                return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
            if (type == typeof(ListValue) && value is Array a) return new ListValue(a);
            if (value is IConvertible) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return value;
        }
    }

    public class CommandUIAction : UIAction
    {
        public CommandUIAction(Delegate cmdAction, object target, params IScpiSetting[] iScpiSettings)
            : base(cmdAction, target, iScpiSettings) { }
    }

    // A query calls its delegate and stores the result in the backing element the response reads.
    public class QueryUIAction : UIAction
    {
        public QueryUIAction(Delegate cmdAction, DataElement iScpiSettingBackingData, params IScpiSetting[] iScpiSettingRange)
            : base(cmdAction, null, iScpiSettingRange)
        {
            BackingData = iScpiSettingBackingData;
        }

        public DataElement BackingData { get; }

        public void Execute()
        {
            object result = Invoke();
            if (BackingData != null && result != null) BackingData.Value = result;
        }
    }

    // A command whose delegate signals through the event element when the caller may continue: the delegate
    // runs on its own thread, and the command returns once it sets the event (or ends without setting it).
    public class OverlappedOperationUIAction : CommandUIAction
    {
        public OverlappedOperationUIAction(Delegate cmdAction, object target, params IScpiSetting[] iScpiSettings)
            : base(cmdAction, target, iScpiSettings) { }

        public override object Invoke()
        {
            var done = new OverlappedOperationEvent();
            Exception error = null;
            var worker = new System.Threading.Thread(() =>
            {
                try { Invoke(done); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            }) { IsBackground = true, Name = "Overlapped SCPI command" };
            worker.Start();
            done.Wait();
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return null;
        }
    }
}
