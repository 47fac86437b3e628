using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Opens a program's window in this process, from the program's own output folder, and works it as a person would.</summary>
    static class Windows
    {
        public static T Open<T>(string program, Func<T> create) where T : Form
        {
            Directory.SetCurrentDirectory(ProgramRunner.OutputFolder(program));
            T form = create();
            form.Show();
            Pump(100);
            return form;
        }

        /// <summary>Stops the window's timers, which a closed window would otherwise keep ticking in this process, and closes it.</summary>
        public static void Close(Form form)
        {
            for (Type t = form.GetType(); t != typeof(Form); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(form);
                    if (value is Timer timer)
                        timer.Stop();
                    else if (value is GameClasses.GameTimer gameTimer)
                        gameTimer.Stop();
                }
            if (!form.IsDisposed)
                form.Close();
        }

        /// <summary>Lets the window handle its messages and timers for a while.</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        /// <summary>Hands a key message to the application's message filters, as the message loop does.</summary>
        public static void Key(Control window, Keys key, bool down)
        {
            new Microsoft.DirectX.DirectInput.Device(Microsoft.DirectX.DirectInput.SystemGuid.Keyboard);   // the stand-in listens from its first device on
            Message m = Message.Create(window.IsDisposed ? IntPtr.Zero : window.Handle, down ? 0x100 : 0x101, (IntPtr)(int)key, IntPtr.Zero);
            Application.FilterMessage(ref m);
        }

        /// <summary>Holds the key down while the program's input handler reads the keyboard once.</summary>
        public static void Press(Form window, Keys key, string handler) =>
            Hold(window, key, () => Call(window, handler, null, EventArgs.Empty));

        /// <summary>Holds the key down while whileHeld runs, then lets it go.</summary>
        public static void Hold(Control window, Keys key, Action whileHeld)
        {
            Key(window, key, true);
            try
            {
                whileHeld();
            }
            finally
            {
                Key(window, key, false);
            }
        }

        /// <summary>Calls a handler that ends the program; see UntilExit.</summary>
        public static void CallUntilExit(Form form, string method, params object[] arguments) =>
            UntilExit(form, () => Call(form, method, arguments));

        /// <summary>Quits, then lets the message loop run for a moment, as the program's own loop does before it ends: any exception, also from a later timer tick, fails, and the window must be closed.</summary>
        public static void UntilExit(Form form, Action quit)
        {
            quit();
            Pump(300);
            Assert.True(form.IsDisposed, "the program did not close");
        }

        public static object Call(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);

        public static object Field(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>How many ticks of a game timer pass between two runs of the named event, less one.</summary>
        public static int Step(GameClasses.GameTimer timer, string key) =>
            (int)Field(((System.Collections.Hashtable)Field(timer, "events"))[key], "timeStep");

        /// <summary>What a DirectDraw surface of the window holds now.</summary>
        public static Bitmap Picture(object surface) => ((Microsoft.DirectX.DirectDraw.Surface)surface).Picture;

        public static int Count(Bitmap picture, Func<Color, bool> match)
        {
            int count = 0;
            for (int x = 0; x < picture.Width; x++)
                for (int y = 0; y < picture.Height; y++)
                    if (match(picture.GetPixel(x, y)))
                        count++;
            return count;
        }

        /// <summary>Plugs the controller in through the stand-in until the result is disposed.</summary>
        public static IDisposable Attached(Microsoft.DirectX.DirectInput.GameController controller)
        {
            Microsoft.DirectX.DirectInput.Manager.Attach(controller);
            return new Detach(controller);
        }

        sealed class Detach : IDisposable
        {
            readonly Microsoft.DirectX.DirectInput.GameController controller;
            public Detach(Microsoft.DirectX.DirectInput.GameController controller) => this.controller = controller;
            public void Dispose() => Microsoft.DirectX.DirectInput.Manager.Detach(controller);
        }

        /// <summary>Answers every dialog the program opens while it lives, and keeps their texts.</summary>
        public sealed class Answers : IDisposable
        {
            readonly Timer timer = new Timer { Interval = 100 };
            public readonly System.Collections.Generic.List<string> Asked = new System.Collections.Generic.List<string>();

            public Answers(DialogResult answer)
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms)
                        if (open.GetType().FullName.StartsWith("System.Windows.Forms.MessageBox") && !open.IsDisposed && open.Visible)
                        {
                            Asked.Add(open.Text);
                            open.DialogResult = answer;
                            return;
                        }
                };
                timer.Start();
            }

            public void Dispose() => timer.Dispose();
        }

        /// <summary>Runs the window's message loop until it ends; fails if it is still open after the limit.</summary>
        public static void RunUntilClosed(Form form, Action whileRunning, int limit = 10000)
        {
            bool timedOut = false;
            var start = new Timer { Interval = 50 };
            start.Tick += (s, e) => { start.Stop(); whileRunning(); };
            var guard = new Timer { Interval = limit };
            guard.Tick += (s, e) => { guard.Stop(); timedOut = true; form.Close(); };
            start.Start();
            guard.Start();
            Application.Run(form);
            guard.Stop();
            Assert.False(timedOut, "the window did not close");
        }
    }
}
