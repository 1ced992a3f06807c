using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dorbetra.Tests
{
    /// <summary>
    /// Runs test code on an STA thread of its own, as Windows Forms wants, starts the keyboard,
    /// and reaches the private members that the tests look at.
    /// </summary>
    static class Ui
    {
        public static void Run(Action action)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Handles the window messages that come in during the next milliseconds.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static string ConfigPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(XmlConfig.XmlConfigFile).Assembly.Location), "Dorbetra.xml"); }
        }

        /// <summary>Shows the keyboard as the program does, on the config file that stands now.</summary>
        public static DorbetraMain Start()
        {
            DorbetraMain main = new DorbetraMain();
            main.Show();
            Pump(100);
            return main;
        }

        public static KeyBase Key(DorbetraMain main, int scanCode)
        {
            return Field<KeyBase[]>(main, "keyControls")[scanCode];
        }

        public static T Field<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (method != null)
                    return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
