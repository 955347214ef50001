using System.Reflection;
using System.Runtime.ExceptionServices;
using Xunit;

// The program and its forms share one data file; the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RiskShield.Tests
{
    /// <summary>
    /// Reaches the forms' private members, which the program's own events call.
    /// </summary>
    static class Reflect
    {
        static WelraTor.RiskShield.Pocket.UI.About start;

        /// <summary>
        /// Makes the start form once, as the program does; it hands the main screen to the menus
        /// of every later form.
        /// </summary>
        public static void StartProgram()
        {
            if (start == null) start = new WelraTor.RiskShield.Pocket.UI.About();
        }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object o, string name, params object[] args)
        {
            foreach (MethodInfo m in o.GetType().GetMethods(All))
            {
                if (m.Name != name || m.GetParameters().Length != args.Length) continue;
                try { return m.Invoke(o, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            throw new System.MissingMethodException(name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        public static void Set(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }
    }
}
