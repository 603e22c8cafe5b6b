/*
 * Runs a TDInternet download on a TDPlayerThread worker, taking numbered requests from callers and
 * raising numbered events back to them. Each public Send method queues a request with its value.
 * OnThreadMessage handles it on the worker, writes the reply into the same message object, then
 * queues OnThreadResult through the dispatcher. Each OnThreadWork pass reads the next chunk and
 * reports errors or the end of data as thread messages. It also fires a periodic trigger carrying
 * the current position. HTTP opens need a user agent first, and file opens use the last read size
 * received.
 */
using System;
using TDMedia;

namespace TDDrawUser
{
    public class TDInternetThread : TDPlayerThread
    {
        /// <summary>
        /// Request indices shared by the Send methods and OnThreadMessage. Message_MaxCount sizes
        /// the base request array, so it must stay one past the largest index.
        /// </summary>
        public const int Message_Agent = 1;
        public const int Message_OpenHttp = 2;
        public const int Message_ReadSize = 3;
        public const int Message_OpenFile = 4;
        public const int Message_CreateFile = 5;
        public const int Message_Size = 6;
        public const int Message_Position = 7;
        public const int Message_Trigger = 8;
        public const int Message_MaxCount = 9;
        //////////////////////////////////////////////////////
        public const int ThreadMessage_Ended = 1;
        public const int ThreadMessage_Trigger = 2;
        public const int ThreadMessage_ErrorRelease = 3;
        public const int ThreadMessage_MaxCount = 4;
        //////////////////////////////////////////////////////
        public const int Open_Nothing = 0;
        public const int Open_OK = 1;
        public const int Open_Error = 2;
        public const int Open_ErrorConnect = 3;
        //////////////////////////////////////////////////////
        public const int Create_OK = 0;
        public const int Create_Error = 1;
        //////////////////////////////////////////////////////
        public const int Error_Read = 0;
        public const int Error_Write = 1;
        public const int Error_Memory = 2;
        public const int Error_Connect = 3;
        //////////////////////////////////////////////////////
        private TDInternet MyInternet;
        /// <summary>
        /// Absolute MilliTicks time when the next trigger is due; 0 turns triggering off.
        /// </summary>
        private long MyTriggerTime;
        private long MyTriggerStep;
        private string MyUserAgent;
        /// <summary>
        /// Chunk size passed to OpenFile; it is 0 until a read size message arrives.
        /// </summary>
        private int MyReadSize;
        //////////////////////////////////////////////////////
        public TDInternetThread() : base(Message_MaxCount, ThreadMessage_MaxCount)
        {
        }
        //////////////////////////////////////////////////////
        private void MessageClose()
        {
            // After this, every handler and OnThreadWork return early because MyInternet is null.
            MyInternet.Release();
            MyInternet = null;
        }
        private void MessagePosition(TDPlayerThreadMessage Message)
        {
            Message.Value = MyInternet.Position;
        }
        private void MessageSize(TDPlayerThreadMessage Message)
        {
            Message.Value = MyInternet.Size;
        }
        private void MessageAgent(TDPlayerThreadMessage Message)
        {
            MyUserAgent = (string)Message.Value;
        }
        private void MessageOpenHttp(TDPlayerThreadMessage Message)
        {
            // Extra is cleared first so a failed open never leaves a memory reference from an
            // earlier request.
            Message.Extra = null;
            // Without a user agent no connection is attempted.
            if (MyUserAgent != null)
                if (MyInternet.OpenHttp((string)Message.Value, MyUserAgent) == true)
                {
                    Message.Value = Open_OK;
                    Message.Extra = MyInternet.DownloadMemory;
                }
                else
                {
                    // Only TDInternetError.OpenFile maps to Open_Error; any other failure is
                    // reported as a connection error.
                    if (MyInternet.Error == TDInternetError.OpenFile) Message.Value = Open_Error;
                    else Message.Value = Open_ErrorConnect;
                }
            else Message.Value = Open_Nothing;
        }
        private void MessageOpenFile(TDPlayerThreadMessage Message)
        {
            Message.Extra = null;
            if (MyInternet.OpenFile((string)Message.Value, MyReadSize, 0) == true)
            {
                Message.Value = Open_OK;
                Message.Extra = MyInternet.DownloadMemory;
            }
            else
            {
                if (MyInternet.Error == TDInternetError.OpenFile) Message.Value = Open_Error;
                else Message.Value = Open_ErrorConnect;
            }
        }
        private void MessageReadSize(TDPlayerThreadMessage Message)
        {
            // A null value selects the 65535 default.
            if (Message.Value != null) MyReadSize = (int)Message.Value;
            else MyReadSize = 65535;
        }
        private void MessageCreateFile(TDPlayerThreadMessage Message)
        {
            if (MyInternet.CreateFileAlways((string)Message.Value) == true)
            {
                Message.Value = Create_OK;
            }
            else Message.Value = Create_Error;
        }
        private void MessageTrigger(TDPlayerThreadMessage Message)
        {
            if (Message.Value != null)
            {
                // The cast needs a boxed long, which SendTriggerRun supplies. For example, step
                // 500 at MilliTicks 10000 makes the first trigger due at 10500.
                MyTriggerStep = (long)Message.Value;
                MyTriggerTime = TDMediaTime.MilliTicks + MyTriggerStep;
            }
            else
            {
                // Zeroing both values stops the trigger check in OnThreadWork.
                MyTriggerStep = 0;
                MyTriggerTime = 0;
            }
        }
        protected override void OnThreadMessage(int Index)
        {
            // Before install or after close, requests are dropped and no result callback is
            // queued.
            if (MyInternet == null) return;
            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            switch (Index)
            {
                case Message_Close: MessageClose(); break;
                case Message_Position: MessagePosition(MyMessage); break;
                case Message_Size: MessageSize(MyMessage); break;
                case Message_Agent: MessageAgent(MyMessage); break;
                case Message_OpenHttp: MessageOpenHttp(MyMessage); break;
                case Message_ReadSize: MessageReadSize(MyMessage); break;
                case Message_OpenFile: MessageOpenFile(MyMessage); break;
                case Message_CreateFile: MessageCreateFile(MyMessage); break;
                case Message_Trigger: MessageTrigger(MyMessage); break;
            }
            // The index is handed back on the dispatcher thread, so the reply is read only after
            // the handler has written it.
            MyThreadDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                MyResultHandle, Index);
        }
        protected override void OnThreadResult(int Index)
        {
            if (MyInternet == null) return;
            MyThreadMessageArray[Index].Send = false;
        }
        //////////////////////////////////////////////////////
        protected override void OnThreadInstall()
        {
            // Creates the downloader that every handler and OnThreadWork need; until it exists
            // they return early.
            MyInternet = new TDInternet();
        }
        protected override bool OnThreadWork(long Time)
        {
            if (MyInternet == null) return false;
            // With no open handle there is nothing to read or trigger, so the pass just returns
            // true.
            if (MyInternet.HasHandle == true)
            {
                // HasNext false means the transfer is done. Ended is sent with the total size, the
                // handle is closed, and this pass skips the trigger.
                if (MyInternet.HasNext == true)
                {
                    if (MyInternet.ReadNext() == false)
                    {
                        // Each listed error releases the handle and reports its code. An unlisted
                        // error leaves the handle open and falls through to the trigger check.
                        switch(MyInternet.Error)
                        {
                            case TDInternetError.Read:
                                MyInternet.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease, Error_Read);
                                break;
                            case TDInternetError.Write:
                                MyInternet.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease, Error_Write);
                                break;
                            case TDInternetError.Memory:
                                MyInternet.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease, Error_Memory);
                                break;
                            case TDInternetError.Disconnect:
                                MyInternet.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease, Error_Connect);
                                break;
                        }
                    }
                }
                else
                {
                    SendThreadMessage(ThreadMessage_Ended, MyInternet.Size);
                    MyInternet.Close();
                    return true;
                }
            }
            else return true;
            // Example: with step 500 and the next trigger due at 10500, a pass at Time 10501 sends
            // the position and moves the due time to 11000. At most one trigger fires per pass, so
            // a late pass does not send the missed ones.
            if (MyTriggerTime != 0)
            {
                if (MyTriggerTime < Time)
                {
                    MyTriggerTime += MyTriggerStep;
                    SendThreadMessage(ThreadMessage_Trigger, MyInternet.Position);
                }
            }
            return true;
        }
        //////////////////////////////////////////////////////
        public bool SendAgent(string UserAgent)
        {
            return SendMessage(Message_Agent, UserAgent);
        }
        public bool SendOpenHttp(string Url)
        {
            return SendMessage(Message_OpenHttp, Url);
        }
        public bool SendReadSize(int Size)
        {
            return SendMessage(Message_ReadSize, Size);
        }
        public bool SendOpenFile(string FilePath)
        {
            return SendMessage(Message_OpenFile, FilePath);
        }
        public bool SendCreateFile(string FilePath)
        {
            return SendMessage(Message_CreateFile, FilePath);
        }
        public bool SendPosition()
        {
            return SendMessage(Message_Position);
        }
        public bool SendSize()
        {
            return SendMessage(Message_Size);
        }
        public bool SendTriggerStop()
        {
            // A null value takes MessageTrigger's stop branch.
            return SendMessage(Message_Trigger, null);
        }
        public bool SendTriggerRun(long MilliSecond)
        {
            // The argument is boxed as a long, which the cast in MessageTrigger requires; a boxed
            // int would fail to unbox.
            return SendMessage(Message_Trigger, MilliSecond);
        }
    }
}
