using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

namespace TDDrawUser
{
    /// <summary>
    /// Ein einfacher Hintergrundthread der dafür bestimmt ist, seine Arbeit innerhalb einer überschreibaren Methode zu verrichten.
    /// </summary>
    public class TDThread
    {
        /// <summary>
        /// Status des Hintergrundthreads
        /// </summary>
        protected enum TDThreadState
        {
            Close,
            Stop,
            Run,
            Break
        }

        /// <summary>
        /// Ereignis, das ausgelöst wird wenn die ThreadWork Methode abgearbeitet worden ist.
        /// </summary>
        public delegate void ResultHandle(TDThread Sender, object Object);
        /// <summary>
        /// Verweis auf die Methode die Ausgelöst wird, wenn die ThreadWork Methode abgearbeitet worden ist.
        /// </summary>
        public event ResultHandle ResultEvent;
        /// <summary>
        /// Ereignis, das ausgelöst wird wenn der Hintergrundthread eine Nachricht an den Vordergrundthread sendet.
        /// </summary>
        public event ResultHandle UpdateEvent;

        /// <summary>
        /// Verweis auf eine Nachrichtenmethode, die ein Objekt erhält, wenn es an den Hintergrundthread gesendet wird. 
        /// </summary>
        /// <param name="Object">Verweis auf ein Objekt</param>
        protected delegate void MessageHandle(object Object);
        /// <summary>
        /// Verweis auf die Nachrichtenmethode, die im Hintergrundthread aufgerufen wird, wenn ein Objekt an ihn gesendet wird.
        /// </summary>
        protected MessageHandle MyMessageHandle;
        /// <summary>
        /// Der aktuelle Status des Hintergrundthreads
        /// </summary>
        private TDThreadState MyThreadState;
        /// <summary>
        /// Referenz auf ein Objekt das der Methode ThreadWork bei Start übergeben wird
        /// </summary>
        private Object MyObject;
        /// <summary>
        /// Referenz auf ein Objekt das der Methode ThreadWork übergeben wird
        /// </summary>
        private Object MyThreadObject;
        /// <summary>
        /// Ein Objekt mittels dem Daten innerhalb des Hintergrundthreads später im Vordergrundthread aufgerufen werden können
        /// </summary>
        private Dispatcher MyThreadDispatcher;
        /// <summary>
        /// Ereignis mittels dem der Hintergrundthread wieder in die Start-Position geschickt wird
        /// </summary>
        private AutoResetEvent MyThreadRunEvent;
        /// <summary>
        /// Ereignis mittels dem bestätigt werden kann, dass der Hintergrundthread geschlossen worden ist
        /// </summary>
        private AutoResetEvent MyThreadCloseEvent;
        /// <summary>
        /// Ein Objekt mittels dem Daten im Vordergrundthread innerhalb des Hintergrundthread aufgerufen werden können
        /// </summary>
        private Dispatcher MyMessageDispatcher;
        /// <summary>
        /// Verweis auf die interne Methode Thread_ResultEvent
        /// </summary>
        private ThreadResultHandle MyThreadResultHandle;
        /// <summary>
        /// Verweis auf die interne Methode Thread_UpdateEvent
        /// </summary>
        private ThreadUpdateHandle MyThreadUpdateHandle;
        /// <summary>
        /// Verweis auf die Methode die Ausgelöst wird, wenn die ThreadWork Methode abgearbeitet worden ist.
        /// </summary>
        private delegate void ThreadResultHandle();
        /// <summary>
        /// Verweis auf die Methode die Ausgelöst wird, wenn der Hintergrundthread eine Nachricht an den Vordergrundthread sendet.
        /// </summary>
        /// <param name="Object">Verweis auf ein Objekt</param>
        private delegate void ThreadUpdateHandle(Object Object);
        /// <summary>
        /// Verweis auf ein benutzerdefiniertes Objekt
        /// </summary>
        public Object Tag { get; set; }
        /// <summary>
        /// Der aktuelle Status des Hintergrundthreads
        /// </summary>
        protected TDThreadState State
        {
            get { return MyThreadState; }
        }
        /// <summary>
        /// Ein Objekt mittels dem Daten innerhalb des Hintergrundthreads später im Vordergrundthread aufgerufen werden können
        /// </summary>
        protected Object ThreadObject
        {
            get { return MyThreadObject; }
            set { MyThreadObject = value; }
        }
        /// <summary>
        /// Ereignis mittels dem der Hintergrundthread wieder in die Start-Position geschickt wird
        /// </summary>
        protected AutoResetEvent ThreadRunEvent
        {
            get { return MyThreadRunEvent; }
        }
        /// <summary>
        /// Gibt an, ob der Hintergrundthread gerade arbeitet
        /// </summary>
        public bool StateRun
        {
            get
            {
                if (MyThreadState != TDThreadState.Run)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Ein einfacher Hintergrundthread der dafür bestimmt ist, seine Arbeit innerhalb einer überschreibaren Methode zu verrichten.
        /// </summary>
        protected TDThread()
        {
            // The dispatcher of the creating thread receives all results and updates, so the
            // object must be built on the user interface thread.
            MyThreadResultHandle = Thread_ResultEvent;
            MyThreadUpdateHandle = Thread_UpdateEvent;
            MyThreadDispatcher = Dispatcher.CurrentDispatcher;
            MyThreadRunEvent = new AutoResetEvent(false);
            // Starts signaled so that the first Run, in state Close, does not block waiting for an
            // earlier worker.
            MyThreadCloseEvent = new AutoResetEvent(true);
        }

        /// <summary>
        /// Verweis auf die interne Methode Thread_ResultEvent
        /// </summary>
        private void Thread_ResultEvent()
        {
            switch (MyThreadState)
            {
                case TDThreadState.Close:
                    MyObject = null;
                    MyThreadObject = null;
                    break;
                case TDThreadState.Stop:
                    MyObject = null;
                    MyThreadObject = null;
                    break;
                case TDThreadState.Run:
                    MyThreadState = TDThreadState.Stop;
                    Object Object = MyThreadObject;
                    MyObject = null;
                    MyThreadObject = null;
                    // ResultEvent is raised only when the pass ended in Run. After Stop,
                    // StopThread or Close, the result is dropped.
                    if (ResultEvent == null) break;
                    ResultEvent(this, Object);
                    break;
                case TDThreadState.Break:
                    // Break with a stored object means Run was called while working: the pass
                    // starts again with the newest object only. Objects passed in between are
                    // lost.
                    if (MyObject == null)
                    {
                        MyThreadState = TDThreadState.Stop;
                        MyThreadObject = null;
                    }
                    else
                    {
                        MyThreadObject = MyObject;
                        MyThreadState = TDThreadState.Run;
                        MyThreadRunEvent.Set();
                    }
                    break;
            }
        }
        /// <summary>
        /// Verweis auf die interne Methode Thread_UpdateEvent
        /// </summary>
        private void Thread_UpdateEvent(Object Object)
        {
            // Checked again here because the state can change between Update queuing the call and
            // the dispatcher running it. Updates from a stopped pass are discarded.
            if (MyThreadState != TDThreadState.Run)
                return;
            if (UpdateEvent == null)
                return;
            UpdateEvent(this, Object);
        }
        /// <summary>
        /// Startet den Hintergrundthread, der durch die Ereignisse wach gerüttelt und wieder in Start-Position zurückgeschickt werden kann
        /// </summary>
        private void ThreadWork()
        {
            // The message dispatcher belongs to the worker thread, so MyMessageHandle must be set
            // before the first Run; otherwise Send always returns false.
            if (MyMessageHandle != null)
                MyMessageDispatcher = Dispatcher.CurrentDispatcher;
            while (true)
            {
                MyThreadRunEvent.WaitOne();
                MyThreadRunEvent.Reset();
                if (MyThreadState == TDThreadState.Close)
                {
                    OnThreadClose();
                    MyThreadCloseEvent.Set();
                    break;
                }
                // A result is posted even when the pass was skipped or cancelled.
                // Thread_ResultEvent needs it to leave Break and to clear the objects.
                if (MyThreadState == TDThreadState.Run) OnThreadWork();
                if (MyThreadState != TDThreadState.Close)
                    MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadResultHandle);
            }
        }
        /// <summary>
        /// Die Methode welche im Hintergrundthread aufgerufen wird. Es wird versucht hier die benötigte Arbeit zu erledigen.
        /// </summary>
        protected virtual void OnThreadWork()
        {
        }
        /// <summary>
        /// Die Methode welche im Hintergrundthread aufgerufen wird, wenn der Hintergrundthread geschlossen wird.
        /// </summary>
        protected virtual void OnThreadClose()
        {
        }
        /// <summary>
        /// Sendet ein Objekt durch das UpdateEvent an den Vordergrundthread
        /// </summary>
        /// <param name="Object">Verweis auf ein Objekt</param>
        protected void Update(Object Object)
        {
            // Meant to be called from OnThreadWork. Calls after the work was cancelled are
            // ignored.
            if (MyThreadState != TDThreadState.Run)
                return;
            MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadUpdateHandle, Object);
        }
        /// <summary>
        /// Bricht die Arbeit im Hintergrundthread ab
        /// </summary>
        protected void StopThread()
        {
            MyObject = null;
            if (MyThreadState != TDThreadState.Run)
                return;
            MyThreadState = TDThreadState.Break;
        }

        /// <summary>
        /// Sendet ein Objekt an die Nachrichtenmethode des Hintergrundthreads
        /// </summary>
        /// <param name="Object">Verweis auf ein Objekt</param>
        /// <returns>true, wenn das Objekt gesendet wurde</returns>
        public bool Send(Object Object)
        {
            if (MyThreadState != TDThreadState.Run)
                return false;
            // Send returns false until the worker has started and captured its dispatcher.
            if (MyMessageHandle == null || MyMessageDispatcher == null)
                return false;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyMessageHandle, Object);
            return true;
        }

        /// <summary>
        /// Löst die Methode ThreadWork im Hintergrundthread aus
        /// </summary>
        /// <param name="Object">Verweis auf ein Objekt das an die Methode ThreadWork weitergereicht wird</param>
        public void Run(Object Object)
        {
            MyObject = Object;
            switch (MyThreadState)
            {
                case TDThreadState.Close:
                    // Waits until any previous worker has signaled that it has closed, so two
                    // worker threads never serve the same instance.
                    MyThreadCloseEvent.WaitOne();
                    MyThreadCloseEvent.Reset();
                    // The thread is a foreground thread, so it keeps the process alive until Close
                    // or CloseWait is called.
                    new Thread(ThreadWork).Start();
                    MyThreadObject = Object;
                    MyThreadState = TDThreadState.Run;
                    MyThreadRunEvent.Set();
                    break;
                case TDThreadState.Stop:
                    MyThreadObject = Object;
                    MyThreadState = TDThreadState.Run;
                    MyThreadRunEvent.Set();
                    break;
                case TDThreadState.Run:
                    MyThreadState = TDThreadState.Break;
                    break;
            }
        }

        /// <summary>
        /// Schließt den Hintergrundthread
        /// </summary>
        public bool Close()
        {
            // Returns false if no worker exists. The worker leaves its loop at its next wake-up
            // and runs OnThreadClose there.
            if (MyThreadState == TDThreadState.Close)
                return false;
            MyThreadState = TDThreadState.Close;
            MyThreadRunEvent.Set();
            return true;
        }
        /// <summary>
        /// Schließt den Hintergrundthread und wartet bis der Hintergrundthread geschlossen worden ist
        /// </summary>
        public bool CloseWait()
        {
            if (MyThreadState == TDThreadState.Close)
                return false;
            MyThreadState = TDThreadState.Close;
            MyThreadRunEvent.Set();
            // Blocks until OnThreadClose has returned. Setting the event again afterwards leaves
            // it signaled, so a later Run can start a new worker.
            MyThreadCloseEvent.WaitOne();
            MyThreadCloseEvent.Reset();
            MyThreadCloseEvent.Set();
            return true;
        }
        /// <summary>
        /// Bricht die Arbeit im Hintergrundthread ab
        /// </summary>
        public bool Stop()
        {
            // Clearing the object makes Thread_ResultEvent end in Stop instead of starting the
            // work again.
            if (MyThreadState != TDThreadState.Run)
                return false;
            MyObject = null;
            MyThreadState = TDThreadState.Break;
            return true;
        }
        /// <summary>
        /// Bricht die Arbeit im Hintergrundthread ab und wartet bis der Hintergrundthread in der Start-Position zurückgekehrt ist
        /// </summary>
        public bool StopWait()
        {
            if (MyThreadState != TDThreadState.Run)
                return false;
            MyObject = null;
            MyThreadState = TDThreadState.Break;
            // Pumps messages while waiting because Thread_ResultEvent, which ends Break, runs on
            // this thread's dispatcher. Without the pump, a call from the user interface thread
            // would never return.
            do
            {
                Thread.Sleep(15);
                DoEvents();
            } while (MyThreadState == TDThreadState.Break);
            return true;
        }
        /// <summary>
        /// Verarbeitet die Fensternachrichten und die Aufrufe im Dispatcher des aktuellen Threads
        /// </summary>
        public static void DoEvents()
        {
            Application.DoEvents();
            DoDispatcherEvents();
        }
        /// <summary>
        /// Verarbeitet die Aufrufe im Dispatcher des aktuellen Threads, was Application.DoEvents unter Mono nicht tut
        /// </summary>
        public static void DoDispatcherEvents()
        {
            // The frame ends with a Background call, which runs after every call of higher
            // priority that is already queued.
            DispatcherFrame Frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(delegate (object Object) { Frame.Continue = false; return null; }), null);
            Dispatcher.PushFrame(Frame);
        }
    }
}
