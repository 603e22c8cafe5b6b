/*
 * Runs a worker thread and passes numbered messages between it and the thread that built the
 * object, using each thread's WPF Dispatcher. Each direction has its own array of reusable message
 * slots indexed by message number. A slot's Send flag marks it as in flight, so only one request
 * per index is queued at a time, and extra sends only set Repeat. SendMessage on the creating
 * thread posts to the worker, where OnThreadMessage handles the request and posts back to Result,
 * which raises ResultEvent. SendThreadMessage on the worker posts to the creating thread and
 * raises MessageEvent; a true answer posts OnThreadResult back to the worker.
 */
namespace TDDrawUser
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using TDDraw;
    using TDMedia;

    public class TDPlayerThread
    {
        /// <summary>
        /// Raised on the creating thread after the worker has handled a creator message; Message
        /// holds whatever the worker wrote back into the slot.
        /// </summary>
        public delegate void ResultHandle(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message);
        protected delegate void ThreadHandle(int Index);
        /// <summary>
        /// Raised on the creating thread for a worker message; returning true lets the worker's
        /// OnThreadResult run for that index.
        /// </summary>
        public delegate bool MessageHandle(int Index, TDPlayerThread Thread, TDPlayerThreadMessage Message);

        /// <summary>
        /// Slot 0 of the worker-to-creator array, sent once when the worker loop starts, before any
        /// OnThreadWork call.
        /// </summary>
        public const int ThreadMessage_Run = 0;

        /// <summary>
        /// Slot 0 of the creator-to-worker array; it shares the number with ThreadMessage_Run but
        /// lives in the other array.
        /// </summary>
        public const int Message_Close = 0;

        private MessageHandle OnMessage;
        public event MessageHandle MessageEvent
        {
            add
            {
                OnMessage += value;
            }
            remove
            {
                OnMessage -= value;
            }
        }

        private ResultHandle OnResult;
        public event ResultHandle ResultEvent
        {
            add
            {
                OnResult += value;
            }
            remove
            {
                OnResult -= value;
            }
        }

        public int ID { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Dispatcher of the worker thread. It stays null until ThreadWork runs, so creator-side
        /// sends have to wait until the worker has started; ThreadMessage_Run signals that point.
        /// </summary>
        private Dispatcher MyMessageDispatcher;
        /// <summary>
        /// Dispatcher of the thread that ran the constructor; replies and worker messages are
        /// posted here.
        /// </summary>
        protected Dispatcher MyThreadDispatcher;

        /// <summary>
        /// Posted to the worker to run OnThreadMessage for a creator slot.
        /// </summary>
        private ThreadHandle MyThreadMessageHandle;
        /// <summary>
        /// Posted to the creating thread to run Result.
        /// </summary>
        protected ThreadHandle MyResultHandle;

        /// <summary>
        /// Posted to the worker to run OnThreadResult.
        /// </summary>
        private ThreadHandle MyThreadResultHandle;
        /// <summary>
        /// Posted to the creating thread to run Message.
        /// </summary>
        protected ThreadHandle MyMessageHandle;

        /// <summary>
        /// Creator-to-worker slots, indexed by message number; each slot is reused for both the
        /// request and the reply.
        /// </summary>
        protected TDPlayerThreadMessage[] MyMessageArray;
        /// <summary>
        /// Worker-to-creator slots, indexed by worker message number.
        /// </summary>
        protected TDPlayerThreadMessage[] MyThreadMessageArray;

        protected TDPlayerThread()
        {
        }

        /// <summary>
        /// Counts below 1 become 1, so slot 0, used by Message_Close and ThreadMessage_Run, always
        /// exists. The constructor has to run on the thread that will receive results, because it
        /// captures that thread's dispatcher.
        /// </summary>
        protected TDPlayerThread(int MessageCount, int ThreadMessageCount)
        {
            if (MessageCount < 1)
                MessageCount = 1;
            if (ThreadMessageCount < 1)
                ThreadMessageCount = 1;

            MyThreadDispatcher = Dispatcher.CurrentDispatcher;
            MyMessageHandle = new ThreadHandle(Message);
            MyResultHandle = new ThreadHandle(Result);

            MyThreadMessageHandle = new ThreadHandle(OnThreadMessage);
            MyThreadResultHandle = new ThreadHandle(OnThreadResult);

            MyMessageArray = new TDPlayerThreadMessage[MessageCount];
            for (int Index = 0; Index < MessageCount; Index++)
                MyMessageArray[Index] = new TDPlayerThreadMessage();
            MyThreadMessageArray = new TDPlayerThreadMessage[ThreadMessageCount];
            for (int Index = 0; Index < ThreadMessageCount; Index++)
                MyThreadMessageArray[Index] = new TDPlayerThreadMessage();
        }

        private void ThreadWork()
        {
            // The worker's dispatcher is captured before OnThreadInstall so that install code and
            // later sends can post to it.
            MyMessageDispatcher = Dispatcher.CurrentDispatcher;
            OnThreadInstall();
            SendThreadMessage(ThreadMessage_Run);

            long Time;

            // The loop ends only when OnThreadWork returns false. No Dispatcher.Run is started
            // here; the loop calls TDThread.DoEvents on every pass.
            while (true)
            {
                Time = TDMediaTime.MilliTicks;
                TDThread.DoEvents();
                if (! OnThreadWork(Time))
                    return;
                // If the millisecond clock has not moved during the pass, the thread sleeps 15 ms,
                // otherwise 1 ms. For example, a pass that starts at tick 5000 and still reads
                // 5000 afterwards sleeps 15 ms.
                if (Time == TDMediaTime.MilliTicks)
                    Thread.Sleep(15);
                else
                    Thread.Sleep(1);
            }
        }


        /// <summary>
        /// Runs on the creating thread. If no handler is attached, or the handler returns false,
        /// OnThreadResult is not posted. Any subclass that clears Send there then leaves the slot
        /// busy, and later SendThreadMessage calls on that index return false.
        /// </summary>
        private void Message(int Index)
        {
            if (OnMessage == null)
                return;
            TDPlayerThreadMessage MyMessage = MyThreadMessageArray[Index];
            if (OnMessage(Index, this, MyMessage))
                MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadResultHandle, Index);
        }

        protected virtual void OnThreadMessage(int Index)
        {
        }

        /// <summary>
        /// Runs on the creating thread. Send is cleared before the handler runs, so the handler
        /// sees the slot as free. If the handler leaves Send true, Repeat is cleared and the same
        /// slot is posted to the worker again with its current Value and Extra.
        /// </summary>
        private void Result(int Index)
        {
            if (OnResult == null)
            {
                MyMessageArray[Index].Send = false;
                return;
            }
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            MyMessage.Send = false;
            OnResult(Index, this, MyMessage);
            if (! MyMessage.Send)
                return;
            MyMessage.Repeat = false;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Index);
        }

        protected virtual void OnThreadResult(int Index)
        {
        }

        protected virtual void OnThreadInstall()
        {
        }

        protected virtual bool OnThreadWork(long Time)
        {
            // The default ends the worker loop after its first pass.
            return false;
        }

        /// <summary>
        /// Worker-side check of whether a worker message is still pending; a true result also marks
        /// the slot with Repeat.
        /// </summary>
        protected bool HasSendThread(int Index)
        {
            TDPlayerThreadMessage MyMessage = MyThreadMessageArray[Index];
            if (! MyMessage.Send)
                return false;
            MyMessage.Repeat = true;
            return true;
        }

        /// <summary>
        /// Worker side. A busy slot is not queued again: Repeat is set and false is returned.
        /// Otherwise the slot is marked busy and Message is queued on the creating thread.
        /// </summary>
        protected bool SendThreadMessage(int Index)
        {
            TDPlayerThreadMessage MyMessage = MyThreadMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyMessageHandle, Index);
            return true;
        }

        /// <summary>
        /// Stores Value before queuing; on a busy slot the new Value is dropped.
        /// </summary>
        protected bool SendThreadMessage(int Index, object Value)
        {
            TDPlayerThreadMessage MyMessage = MyThreadMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyMessage.Value = Value;
            MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyMessageHandle, Index);
            return true;
        }

        /// <summary>
        /// Stores Value and Extra before queuing; on a busy slot both are dropped.
        /// </summary>
        protected bool SendThreadMessage(int Index, object Value, Object Extra)
        {
            TDPlayerThreadMessage MyMessage = MyThreadMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyMessage.Value = Value;
            MyMessage.Extra = Extra;
            MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyMessageHandle, Index);
            return true;
        }

        /// <summary>
        /// Creator-side counterpart of HasSendThread, over the creator slots.
        /// </summary>
        public bool HasSend(int Index)
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            if (! MyMessage.Send)
                return false;
            MyMessage.Repeat = true;
            return true;
        }

        /// <summary>
        /// Unlike SendMessage, a busy close slot does not set Repeat.
        /// </summary>
        public bool SendClose()
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Message_Close];
            if (MyMessage.Send)
                return false;
            MyMessage.Send = true;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Message_Close);
            return true;
        }

        /// <summary>
        /// Blocks the caller until Result clears Send for the close slot. Result is queued on the
        /// creating dispatcher, so the loop calls TDThread.DoEvents between 15 ms sleeps.
        /// Device.UseModal stays set for the whole wait.
        /// </summary>
        public bool SendCloseWait(TDDrawDevice Device)
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Message_Close];
            if (MyMessage.Send)
                return false;
            MyMessage.Send = true;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Message_Close);
            Device.UseModal = true;
            while (MyMessage.Send)
            {
                Thread.Sleep(15);
                TDThread.DoEvents();
            }
            Device.UseModal = false;
            return true;
        }

        /// <summary>
        /// Creator side, with one outstanding request per index. While the slot is busy, Repeat is
        /// set and false is returned. Value and Extra keep whatever the last request or reply left
        /// in them.
        /// </summary>
        public bool SendMessage(int Index)
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Index);
            return true;
        }

        /// <summary>
        /// The new Value overwrites the last reply; on a busy slot it is dropped.
        /// </summary>
        public bool SendMessage(int Index, object Value)
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyMessage.Value = Value;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Index);
            return true;
        }

        /// <summary>
        /// Value and Extra are both overwritten; on a busy slot both are dropped.
        /// </summary>
        public bool SendMessage(int Index, object Value, Object Extra)
        {
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            if (MyMessage.Send)
            {
                MyMessage.Repeat = true;
                return false;
            }
            MyMessage.Send = true;
            MyMessage.Value = Value;
            MyMessage.Extra = Extra;
            MyMessageDispatcher.BeginInvoke(DispatcherPriority.Normal, MyThreadMessageHandle, Index);
            return true;
        }

        public void Run()
        {
            // The constructor has already captured the caller's dispatcher; the new thread
            // captures its own in ThreadWork.
            new Thread(ThreadWork).Start();
        }
    }

}
