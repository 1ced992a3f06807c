/*
 * Gives the tests their shared plumbing. Run carries each test body to its own STA thread and
 * rethrows its exception on the caller, Pump handles window messages for a span of time, and Start
 * and WithNewKeyboard show the main keyboard form, the latter on a freshly deleted config file.
 * Field and Call reach private fields and non-public methods by name, searching up the type
 * hierarchy; Key and Shown build on Field. SendKey and PressKeys feed scan codes to Windows
 * through SendInput.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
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
                // The exception is caught on the worker thread so that it is kept for the caller
                // rather than left unhandled there.
                try { action(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Rethrowing through ExceptionDispatchInfo keeps the original stack trace in the test
            // report.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>Handles the window messages that come in during the next milliseconds.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // The loop body runs at least once, so even 0 ms handles the messages already queued.
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static string ConfigPath
        {
            // The file sits in the directory of the XmlConfig assembly.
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

        /// <summary>Starts the keyboard without a config file, hands it to test, then closes it.</summary>
        public static void WithNewKeyboard(Action<DorbetraMain> test)
        {
            File.Delete(ConfigPath);
            Run(() =>
            {
                DorbetraMain main = Start();
                test(main);
                main.Close();
            });
        }

        public static KeyBase Key(DorbetraMain main, int scanCode)
        {
            // Key controls are found by using the scan code as an index into the main form's
            // keyControls array.
            return Field<KeyBase[]>(main, "keyControls")[scanCode];
        }

        private struct KEYBDINPUT
        {
            public ushort wVk, wScan;
            public uint dwFlags, time;
            public UIntPtr dwExtraInfo;
        }

        private struct INPUT
        {
            public uint type;
            public KEYBDINPUT ki;
            public uint padding1, padding2;
        }

        [DllImport("user32.dll")]
        private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        /// <summary>Sends one key going down or up by its scan code, 0xE0xx for an extended key.</summary>
        public static void SendKey(int scanCode, bool down)
        {
            INPUT[] input = new INPUT[1];
            // Type 1 marks a keyboard input. Flag 0x0008 sends wScan as a scan code, 0x0001 marks
            // an extended key, and 0x0002 a release. For example, 0xE01D puts 0x1D in wScan and
            // sets the extended flag.
            input[0].type = 1;
            input[0].ki.wScan = (ushort)(scanCode & 0xFF);
            input[0].ki.dwFlags = 0x0008u | (scanCode > 0xFF ? 0x0001u : 0) | (down ? 0 : 0x0002u);
            SendInput(1, input, Marshal.SizeOf(typeof(INPUT)));
        }

        public static void PressKeys(params int[] scanCodes)
        {
            // Keys go down in the order given and come up in reverse, as a held combination would.
            foreach (int scanCode in scanCodes)
                SendKey(scanCode, true);
            for (int i = scanCodes.Length - 1; i >= 0; --i)
                SendKey(scanCodes[i], false);
        }

        public static Color Shown(KeyBase key)
        {
            return Field<SolidBrush>(key, "backBrush").Color;
        }

        public static T Field<T>(object target, string name)
        {
            // Type.GetField does not return private fields declared on base classes, so each type
            // up the chain is asked in turn, and the first one declaring the name wins.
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
                // DeclaredOnly limits each search to the type's own methods, so a derived override
                // is found before the base method. The name must not be overloaded within one
                // type, or GetMethod throws AmbiguousMatchException.
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                // Invoke wraps any exception the method throws in a TargetInvocationException.
                if (method != null)
                    return method.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }
    }
}
