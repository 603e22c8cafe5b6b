using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using TDDraw;

// The UI bodies share one thread anyway; run side by side, the rest of one test (folders made in
// the temporary folder, files beside the tests, PATH) would change what another test's window shows.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TDDrawUser.Tests
{
    /// <summary>
    /// Drives real windows in-process. Every body runs on one shared STA thread, because the
    /// dialogs kept in static fields (KeepAlive) must be shown again on the thread that made them;
    /// UI tests therefore run one after another. A body that overruns its time fails its test and
    /// keeps that thread; the bodies after it then fail at once, as a new thread could not show the
    /// kept dialogs.
    /// </summary>
    public static class UiDriver
    {
        private static readonly object MyLock = new object();
        private static BlockingCollection<Action> MyQueue;
        private static Exception MyThreadError;
        private static string MyStuckBody;

        /// <summary>Runs Body on the UI thread and rethrows what it threw, or what a window event threw.</summary>
        public static void RunSta(Action Body, int TimeoutSeconds = 60)
        {
            lock (MyLock)
            {
                if (MyStuckBody != null) throw new InvalidOperationException("the UI thread is still held by " + MyStuckBody);
                if (MyQueue == null)
                {
                    BlockingCollection<Action> Queue = new BlockingCollection<Action>();
                    Thread UiThread = new Thread(() =>
                    {
                        Application.ThreadException += (Sender, Args) => MyThreadError = Args.Exception;
                        // As every program's start does before its first window
                        TDGlobalSetting.LoadValues();
                        foreach (Action Job in Queue.GetConsumingEnumerable()) Job();
                    });
                    UiThread.SetApartmentState(ApartmentState.STA);
                    UiThread.IsBackground = true;
                    UiThread.Start();
                    MyQueue = Queue;
                }
                Exception Error = null;
                ManualResetEventSlim Done = new ManualResetEventSlim();
                MyQueue.Add(() =>
                {
                    MyThreadError = null;
                    try { Body(); } catch (Exception Ex) { Error = Ex; }
                    if (Error == null) Error = MyThreadError;
                    Done.Set();
                });
                if (!Done.Wait(TimeSpan.FromSeconds(TimeoutSeconds)))
                {
                    MyStuckBody = Body.Method.Name;
                    throw new TimeoutException("UI body did not end within " + TimeoutSeconds + " s");
                }
                if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
            }
        }

        /// <summary>
        /// Calls Entry (a modal call: ShowDialog, Application.Run ...) on the UI thread. Once a window
        /// that was not visible before shows, Steps runs with it on the UI thread; then every window
        /// opened since is closed, which ends Entry. Nested dialogs: call RunModal inside Steps.
        /// </summary>
        public static void RunModal(Action Entry, Action<Form> Steps, int TimeoutSeconds = 30)
        {
            HashSet<Form> Before = VisibleForms();
            Exception Error = null;
            Stopwatch Clock = Stopwatch.StartNew();
            System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 50 };
            Timer.Tick += (Sender, Args) =>
            {
                Form Window = null;
                foreach (Form Form in VisibleForms()) if (!Before.Contains(Form)) Window = Form;
                if (Window == null && Clock.Elapsed.TotalSeconds < TimeoutSeconds) return;
                Timer.Stop();
                try
                {
                    if (Window == null) throw new TimeoutException("no window shown within " + TimeoutSeconds + " s");
                    Pump(200);
                    Steps(Window);
                }
                catch (Exception Ex) { Error = Ex; }
                List<Form> Opened = new List<Form>();
                foreach (Form Form in VisibleForms()) if (!Before.Contains(Form)) Opened.Insert(0, Form);
                foreach (Form Form in Opened) Form.Close();
            };
            Timer.Start();
            try { Entry(); }
            finally { Timer.Dispose(); }
            if (Error != null) ExceptionDispatchInfo.Capture(Error).Throw();
        }

        private static HashSet<Form> VisibleForms()
        {
            HashSet<Form> Forms = new HashSet<Form>();
            foreach (Form Form in Application.OpenForms) if (Form.Visible && !Form.IsDisposed) Forms.Add(Form);
            return Forms;
        }

        /// <summary>Runs the window messages and the dispatcher for about Milliseconds.</summary>
        public static void Pump(int Milliseconds = 0)
        {
            Stopwatch Clock = Stopwatch.StartNew();
            do
            {
                TDThread.DoEvents();
                if (Milliseconds > 0) Thread.Sleep(10);
            } while (Clock.ElapsedMilliseconds < Milliseconds);
        }

        /// <summary>Pumps until Condition holds; false after TimeoutSeconds.</summary>
        public static bool WaitFor(Func<bool> Condition, int TimeoutSeconds = 10)
        {
            Stopwatch Clock = Stopwatch.StartNew();
            while (!Condition())
            {
                if (Clock.Elapsed.TotalSeconds > TimeoutSeconds) return false;
                Pump(20);
            }
            return true;
        }

        // Raises a protected Control.OnXxx, so the handlers on the Form's events run as for real input
        private static void Raise(Control Target, string Method, EventArgs Args)
        {
            try
            {
                typeof(Control).GetMethod(Method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { Args.GetType() }, null)
                    .Invoke(Target, new object[] { Args });
            }
            catch (TargetInvocationException Ex) { ExceptionDispatchInfo.Capture(Ex.InnerException).Throw(); }
            Pump();
        }

        public static void MouseMove(Form Form, int X, int Y, MouseButtons Buttons = MouseButtons.None)
        {
            Raise(Form, "OnMouseMove", new MouseEventArgs(Buttons, 0, X, Y, 0));
        }

        public static void MouseDown(Form Form, int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            MouseMove(Form, X, Y);
            Raise(Form, "OnMouseDown", new MouseEventArgs(Button, 1, X, Y, 0));
        }

        public static void MouseUp(Form Form, int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            Raise(Form, "OnMouseUp", new MouseEventArgs(Button, 1, X, Y, 0));
        }

        public static void Click(Form Form, int X, int Y, MouseButtons Button = MouseButtons.Left)
        {
            MouseDown(Form, X, Y, Button);
            MouseUp(Form, X, Y, Button);
        }

        /// <summary>Presses the left button at (X0, Y0), moves in a few steps to (X1, Y1) and releases.</summary>
        public static void Drag(Form Form, int X0, int Y0, int X1, int Y1, int Steps = 5)
        {
            MouseDown(Form, X0, Y0);
            for (int i = 1; i <= Steps; i++)
            {
                MouseMove(Form, X0 + (X1 - X0) * i / Steps, Y0 + (Y1 - Y0) * i / Steps, MouseButtons.Left);
            }
            MouseUp(Form, X1, Y1);
        }

        /// <summary>Moves to (X, Y) and turns the wheel; Delta 120 is one notch away from the user.</summary>
        public static void Wheel(Form Form, int X, int Y, int Delta)
        {
            MouseMove(Form, X, Y);
            Raise(Form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, X, Y, Delta));
        }

        /// <summary>Key down and up (KeyData with modifiers, e.g. Keys.Control | Keys.C).</summary>
        public static void Key(Form Form, Keys KeyData)
        {
            Raise(Form, "OnKeyDown", new KeyEventArgs(KeyData));
            Raise(Form, "OnKeyUp", new KeyEventArgs(KeyData));
        }

        /// <summary>Types Text as KeyPress events.</summary>
        public static void Type(Form Form, string Text)
        {
            foreach (char Char in Text) Raise(Form, "OnKeyPress", new KeyPressEventArgs(Char));
        }

        /// <summary>
        /// Reads a field or property of any access, declared on the object's type or a base; for a
        /// static one pass the Type (e.g. typeof(TDPictureViewerWindow)) as Object.
        /// </summary>
        public static T Get<T>(object Object, string Name)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Type Start = Object as Type ?? Object.GetType();
            object Target = Object is Type ? null : Object;
            for (Type Type = Start; Type != null; Type = Type.BaseType)
            {
                FieldInfo Field = Type.GetField(Name, Flags);
                if (Field != null) return (T)Field.GetValue(Target);
                PropertyInfo Property = Type.GetProperty(Name, Flags);
                if (Property != null) return (T)Property.GetValue(Target);
            }
            throw new MissingMemberException(Start.Name, Name);
        }

        /// <summary>The frame of a program window or dialog (the device's main control).</summary>
        public static TDMainFrameControl Frame(Form Window)
        {
            return (TDMainFrameControl)((TDWindowUser)Window).Device.MainControl;
        }

        /// <summary>The frame's tool with this ID.</summary>
        public static TDMainToolItem Tool(Form Window, int ID)
        {
            return Get<List<TDMainToolItem>>(Frame(Window), "MyToolList").Find(Item => Item.ID == ID);
        }

        /// <summary>Clicks the middle of a tool of the window's frame.</summary>
        public static void ClickTool(Form Window, TDMainToolItem Item)
        {
            int Index = Get<List<TDMainToolItem>>(Frame(Window), "MyToolList").IndexOf(Item);
            Rectangle Rect = Get<List<Rectangle>>(Frame(Window), "MyToolRectList")[Index];
            Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
        }

        public static void ClickTool(Form Window, int ID)
        {
            ClickTool(Window, Tool(Window, ID));
        }

        /// <summary>Clicks a title-bar button (close, expand ...) of the window's frame.</summary>
        public static void ClickFrameButton(Form Window, TDWindowFieldType Type)
        {
            object Frame = ((TDWindowUser)Window).Device.MainControl;
            int Index = Get<List<TDWindowFieldType>>(Frame, "MyButtonList").IndexOf(Type);
            Rectangle Rect = Get<List<Rectangle>>(Frame, "MyButtonRectList")[Index];
            Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
        }

        /// <summary>Clicks the frame's close button; true once the window is hidden (within 5 s).</summary>
        public static bool ClickClose(Form Window)
        {
            ClickFrameButton(Window, TDWindowFieldType.ButtonClose);
            return WaitFor(() => !Window.Visible, 5);
        }

        /// <summary>Clicks a control in its middle, or Left pixels from its left edge.</summary>
        public static void ClickControl(Form Window, object Control, int Left = -1)
        {
            Rectangle Rect = Get<Rectangle>(Control, "MyDisplayRect");
            Click(Window, Left < 0 ? Rect.X + Rect.Width / 2 : Rect.X + Left, Rect.Y + Rect.Height / 2);
        }

        /// <summary>The window's controls, its main control first, then depth first.</summary>
        public static List<TDDrawControl> Controls(Form Window)
        {
            List<TDDrawControl> List = new List<TDDrawControl>();
            AddControls(((TDWindowUser)Window).Device.MainControl, List);
            return List;
        }

        private static void AddControls(TDDrawControl Control, List<TDDrawControl> List)
        {
            List.Add(Control);
            List<TDDrawControl> Children = Get<List<TDDrawControl>>(Control, "MyChildList");
            if (Children != null) foreach (TDDrawControl Child in Children.ToArray()) AddControls(Child, List);
        }

        /// <summary>The text lines of a message window.</summary>
        public static List<string> MessageLines(Form Window)
        {
            List<string> Lines = new List<string>();
            foreach (TDDrawControl Control in Controls(Window))
            {
                TDMessageLineArgs Args = Control is TDMessageLineControl ? Get<TDMessageLineArgs>(Control, "MyArgs") : null;
                if (Args != null) foreach (TDMessageLineItem Line in Args.ItemList) Lines.Add(Line.Text);
            }
            return Lines;
        }

        /// <summary>Clicks a message window's button (Button: TDDrawControlLanguage.MessageWindowButtonYes ...).</summary>
        public static void ClickMessageButton(Form Window, int Button)
        {
            string Text = TDDrawControlLanguage.MessageWindowText[Button];
            ClickControl(Window, Controls(Window).FindAll(Control => Control is TDButtonControl && ((TDButtonControl)Control).Text == Text).Single());
        }

        /// <summary>The window's back buffer (what the device last painted).</summary>
        public static Bitmap BackBuffer(Form Form)
        {
            object Device = Get<object>(Form, "Device");
            return Get<Bitmap>(Get<object>(Device, "BackImage"), "Bitmap");
        }

        /// <summary>A back-buffer pixel as 0xAARRGGBB.</summary>
        public static uint Pixel(Form Form, int X, int Y)
        {
            return (uint)BackBuffer(Form).GetPixel(X, Y).ToArgb();
        }
    }

    /// <summary>A new empty folder in the temporary folder, removed with all it holds on Dispose.</summary>
    public sealed class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TDDrawUser.Tests-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
