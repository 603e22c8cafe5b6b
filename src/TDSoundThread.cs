/*
 * Drives a TDSoundPlayer on a worker thread built on TDPlayerThread. Each public Send method fills
 * one creator slot with its arguments and queues it. On the worker, OnThreadMessage dispatches by
 * index to a handler that works the player or the optional TDAudioThumbnail, then writes its
 * answer into the same slot's Value before the reply is queued. OnThreadWork polls the player on
 * every loop pass and raises Ended, ErrorAudio and periodic Trigger messages toward the creating
 * thread. Message_Close sets the player to null, which ends the loop.
 */
namespace TDDrawUser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using System.Drawing;
    using TDDraw;
    using TDMedia;


    public class TDSoundThread : TDPlayerThread
    {
        /// <summary>
        /// Creator slot indexes 1 to 19; index 0 is the base Message_Close, and Message_MaxCount
        /// sizes the slot array.
        /// </summary>
        public const int Message_OpenFile = 1;
        public const int Message_OpenMemory = 2;
        public const int Message_OpenPointer = 3;
        public const int Message_State = 4;
        public const int Message_Play = 5;
        public const int Message_Pause = 6;
        public const int Message_Stop = 7;
        public const int Message_Release = 8;
        public const int Message_Duration = 9;
        public const int Message_Position = 10;
        public const int Message_Repeat = 11;
        public const int Message_Volume = 12;
        public const int Message_ImageSize = 13;
        public const int Message_Image = 14;
        public const int Message_Paint = 15;
        public const int Message_Trigger = 16;
        public const int Message_Info = 17;
        public const int Message_Text = 18;
        public const int Message_SnapShot = 19;
        public const int Message_MaxCount = 20;

        /// <summary>
        /// Worker slot indexes; index 0 is the base ThreadMessage_Run, and ThreadMessage_MaxCount
        /// sizes that array.
        /// </summary>
        public const int ThreadMessage_Ended = 1;
        public const int ThreadMessage_Trigger = 2;
        public const int ThreadMessage_ErrorAudio = 3;
        public const int ThreadMessage_MaxCount = 4;

        /// <summary>
        /// Codes that the open handlers write into Value.
        /// </summary>
        public const int Open_OK = 0;
        public const int Open_Error = 1;
        public const int Open_Image = 2;
        public const int Open_Text = 3;
        public const int Open_ImageText = 4;

        private TDSoundPlayer MyPlayer;
        /// <summary>
        /// Null until Message_Info arrives with true. While it is null, opens report Open_OK and
        /// picture and text requests return null.
        /// </summary>
        private TDAudioThumbnail MyInfo;

        private RectangleF MySourceRectF;
        /// <summary>
        /// Image stored by Message_Image; the next paint without an image of its own uses it once.
        /// </summary>
        private TDDrawImage MyImage;

        /// <summary>
        /// Tick of TDMediaTime.MilliTicks at which the next trigger is due; 0 means triggers are
        /// off.
        /// </summary>
        private long MyTriggerTime;
        private long MyTriggerStep;

        /// <summary>
        /// Last position requested through SendPosition(long), set at once on the caller's thread;
        /// it is never read back from the player.
        /// </summary>
        private long MyPosition;
        public long Position
        {
            get
            {
                return MyPosition;
            }
        }

        public TDSoundPlayer Player
        {
            get
            {
                return MyPlayer;
            }
        }

        public TDSoundThread()
            : base(Message_MaxCount, ThreadMessage_MaxCount)
        {
        }

        // -------------------------------------------------------------------

        private int GetInfoState(string FilePath)
        {
            // Without a thumbnail the open reports plain Open_OK.
            if (MyInfo == null)
                return Open_OK;

            int MyState = Open_OK;
            // If the thumbnail fails to open, the result is still Open_OK, since the player itself
            // opened. A source with both picture and text becomes Open_Image and then
            // Open_ImageText.
            if (MyInfo.OpenSource(FilePath))
            {
                if (MyInfo.Image != null)
                    MyState = Open_Image;
                if (MyInfo.HasInfoText)
                {
                    if (MyState == Open_OK)
                        MyState = Open_Text;
                    else
                        MyState = Open_ImageText;
                }
            }
            return MyState;
        }

        /// <summary>
        /// Same rules as the file-path form, for downloaded memory.
        /// </summary>
        private int GetInfoState(TDDownloadMemory Memory)
        {
            if (MyInfo == null)
                return Open_OK;

            int MyState = Open_OK;
            if (MyInfo.OpenSource(Memory))
            {
                if (MyInfo.Image != null)
                    MyState = Open_Image;
                if (MyInfo.HasInfoText)
                {
                    if (MyState == Open_OK)
                        MyState = Open_Text;
                    else
                        MyState = Open_ImageText;
                }
            }
            return MyState;
        }

        /// <summary>
        /// Same rules as the file-path form, for a memory pointer.
        /// </summary>
        private int GetInfoState(TDMemoryPointer Pointer)
        {
            if (MyInfo == null)
                return Open_OK;

            int MyState = Open_OK;
            if (MyInfo.OpenSource(Pointer))
            {
                if (MyInfo.Image != null)
                    MyState = Open_Image;
                if (MyInfo.HasInfoText)
                {
                    if (MyState == Open_OK)
                        MyState = Open_Text;
                    else
                        MyState = Open_ImageText;
                }
            }
            return MyState;
        }

        /// <summary>
        /// Releases both objects and nulls MyPlayer. After this, OnThreadMessage ignores every
        /// message and OnThreadWork returns false, which ends the worker loop.
        /// </summary>
        private void MessageClose()
        {
            MyPlayer.Release();
            MyPlayer = null;
            if (MyInfo != null)
            {
                MyInfo.Release();
                MyInfo = null;
            }
        }

        /// <summary>
        /// Value arrives as the path and leaves as an Open_ code; the thumbnail is consulted only
        /// after the player has opened the source.
        /// </summary>
        private void MessageOpenFile(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((String)Message.Value))
                Message.Value = GetInfoState((String)Message.Value);
            else
                Message.Value = Open_Error;
        }

        private void MessageOpenMemory(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((TDDownloadMemory)Message.Value))
                Message.Value = GetInfoState((TDDownloadMemory)Message.Value);
            else
                Message.Value = Open_Error;
        }

        private void MessageOpenPointer(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((TDMemoryPointer)Message.Value))
                Message.Value = GetInfoState((TDMemoryPointer)Message.Value);
            else
                Message.Value = Open_Error;
        }

        private void MessageState(TDPlayerThreadMessage Message)
        {
            Message.Value = MyPlayer.State;
        }

        private void MessagePlay(TDPlayerThreadMessage Message)
        {
            MyPlayer.Play();
            Message.Value = MyPlayer.State;
        }

        private void MessagePause(TDPlayerThreadMessage Message)
        {
            MyPlayer.Pause();
            Message.Value = MyPlayer.State;
        }

        private void MessageStop(TDPlayerThreadMessage Message)
        {
            MyPlayer.Stop();
            Message.Value = MyPlayer.State;
        }

        /// <summary>
        /// Unlike close, both objects are kept for reuse and Value is left as it was.
        /// </summary>
        private void MessageRelease(TDPlayerThreadMessage Message)
        {
            MyPlayer.Release();
            if (MyInfo != null)
                MyInfo.Release();
        }

        private void MessageDuration(TDPlayerThreadMessage Message)
        {
            Message.Value = MyPlayer.Duration;
        }

        /// <summary>
        /// A null Value only reads the position. Otherwise Value must be a boxed long, because the
        /// unboxing cast fails for any other type; the position read back after setting is
        /// returned.
        /// </summary>
        private void MessagePosition(TDPlayerThreadMessage Message)
        {
            if (Message.Value != null)
                MyPlayer.Position = (long)Message.Value;
            Message.Value = MyPlayer.Position;
        }

        /// <summary>
        /// A null Value reads into Value. Otherwise Value must be a boxed bool, and it stays as
        /// sent.
        /// </summary>
        private void MessageRepeat(TDPlayerThreadMessage Message)
        {
            if (Message.Value == null)
                Message.Value = MyPlayer.Repeat;
            else
                MyPlayer.Repeat = (bool)Message.Value;
        }

        /// <summary>
        /// A null Value reads into Value. Otherwise Value must be a boxed double, and it stays as
        /// sent.
        /// </summary>
        private void MessageVolume(TDPlayerThreadMessage Message)
        {
            if (Message.Value == null)
                Message.Value = MyPlayer.Volume;
            else
                MyPlayer.Volume = (double)Message.Value;
        }

        /// <summary>
        /// Value becomes the thumbnail picture's Size, or null when there is no picture.
        /// </summary>
        private void MessageImageSize(TDPlayerThreadMessage Message)
        {
            if ((MyInfo == null) || (MyInfo.Image == null))
            {
                Message.Value = null;
                return;
            }
            Message.Value = MyInfo.Image.Size;
        }

        /// <summary>
        /// Only stores the image and rectangle; Extra must be a RectangleF or the cast throws.
        /// </summary>
        private void MessageImage(TDPlayerThreadMessage Message)
        {
            MyImage = (TDDrawImage)Message.Value;
            MySourceRectF = (RectangleF)Message.Extra;
        }

        /// <summary>
        /// Value is null when there is no thumbnail picture. A request with a null image falls back
        /// to the stored image and returns it in Value. The stored image is cleared on every paint
        /// that passes the first check, so it serves only one paint.
        /// </summary>
        private void MessagePaint(TDPlayerThreadMessage Message)
        {
            if ((MyInfo == null) || (MyInfo.Image == null))
            {
                Message.Value = null;
                return;
            }

            RectangleF TargetRectF;
            TDDrawImage TargetImage;

            TargetImage = (TDDrawImage)Message.Value;
            TargetRectF = (RectangleF)Message.Extra;

            if (TargetImage == null)
            {
                TargetImage = MyImage;
                Message.Value = TargetImage;
            }

            MyImage = null;

            if (TargetImage == null)
                return;

            // Draws into the target's memory using the target's full rectangle and the RectangleF
            // taken from Extra.
            MyInfo.MakeImageQuality(TargetImage.Memory, TargetImage.Width, TargetImage.Height, new RectangleF(0, 0, TargetImage.Width, TargetImage.Height), TargetRectF);
        }

        /// <summary>
        /// Null turns triggers off. Otherwise the step is in milliseconds; for example, a step of
        /// 500 at tick 10000 makes the first trigger due after tick 10500.
        /// </summary>
        private void MessageTrigger(TDPlayerThreadMessage Message)
        {
            if (Message.Value == null)
            {
                MyTriggerTime = 0;
                MyTriggerStep = 0;
                return;
            }
            MyTriggerStep = (long)Message.Value;
            MyTriggerTime = TDMediaTime.MilliTicks + MyTriggerStep;
        }

        private void MessageText(TDPlayerThreadMessage Message)
        {
            if ((MyInfo == null) || (! MyInfo.HasInfoText))
            {
                Message.Value = null;
                return;
            }

            List<String> Items = new List<String>();
            String Item;

            if (MyInfo.Artist != String.Empty)
            {
                Item = MyInfo.Artist.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Artist");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Band != String.Empty)
            {
                Item = MyInfo.Band.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Band");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Genre != String.Empty)
            {
                Item = MyInfo.Genre.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Genre");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Title != String.Empty)
            {
                Item = MyInfo.Title.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Title");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Album != String.Empty)
            {
                Item = MyInfo.Album.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Album");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Number != String.Empty)
            {
                Item = MyInfo.Number.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Number");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Year != String.Empty)
            {
                Item = MyInfo.Year.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Year");
                    Items.Add(Item);
                }
            }

            if (MyInfo.Copyright != String.Empty)
            {
                Item = MyInfo.Copyright.Trim();
                if (Item != String.Empty)
                {
                    Items.Add("Copyright");
                    Items.Add(Item);
                }
            }

            Message.Value = Items.ToArray();
        }

        /// <summary>
        /// Value must be a boxed bool. True creates the thumbnail, or releases an existing one for
        /// reuse; false releases and drops it. Enable this before opening, so the open result and
        /// the picture and text requests can use it.
        /// </summary>
        private void MessageInfo(TDPlayerThreadMessage Message)
        {
            if ((bool)Message.Value)
            {
                if (MyInfo == null)
                    MyInfo = new TDAudioThumbnail();
                else
                    MyInfo.Release();
                return;
            }
            if (MyInfo != null)
            {
                MyInfo.Release();
                MyInfo = null;
            }
        }

        /// <summary>
        /// Draws the whole picture into the whole of the image in Value, so Value must hold an
        /// image whenever a picture exists; Value itself is left unchanged.
        /// </summary>
        private void MessageSnapShot(TDPlayerThreadMessage Message)
        {
            if ((MyInfo == null) || (MyInfo.Image == null))
                return;

            TDDrawImage TargetImage;
            TargetImage = (TDDrawImage)Message.Value;

            RectangleF RectF = new RectangleF(0, 0, TargetImage.Width, TargetImage.Height);
            MyInfo.MakeImageQuality(TargetImage.Memory, TargetImage.Width, TargetImage.Height, RectF, RectF);
        }

        /// <summary>
        /// Runs on the worker for each creator slot. When MyPlayer is null, it returns without
        /// queuing Result, so that slot stays busy and later sends to it return false. Close still
        /// queues Result, which is the reply SendCloseWait waits for.
        /// </summary>
        protected override void OnThreadMessage(int Index)
        {
            if (MyPlayer == null)
                return;

            TDPlayerThreadMessage MyMessage = MyMessageArray[Index];
            switch (Index)
            {
                case Message_Close:
                    MessageClose();
                    break;
                case Message_OpenFile:
                    MessageOpenFile(MyMessage);
                    break;
                case Message_OpenMemory:
                    MessageOpenMemory(MyMessage);
                    break;
                case Message_OpenPointer:
                    MessageOpenPointer(MyMessage);
                    break;
                case Message_State:
                    MessageState(MyMessage);
                    break;
                case Message_Play:
                    MessagePlay(MyMessage);
                    break;
                case Message_Pause:
                    MessagePause(MyMessage);
                    break;
                case Message_Stop:
                    MessageStop(MyMessage);
                    break;
                case Message_Release:
                    MessageRelease(MyMessage);
                    break;
                case Message_Duration:
                    MessageDuration(MyMessage);
                    break;
                case Message_Position:
                    MessagePosition(MyMessage);
                    break;
                case Message_Repeat:
                    MessageRepeat(MyMessage);
                    break;
                case Message_Volume:
                    MessageVolume(MyMessage);
                    break;
                case Message_ImageSize:
                    MessageImageSize(MyMessage);
                    break;
                case Message_Image:
                    MessageImage(MyMessage);
                    break;
                case Message_Paint:
                    MessagePaint(MyMessage);
                    break;
                case Message_Trigger:
                    MessageTrigger(MyMessage);
                    break;
                case Message_Text:
                    MessageText(MyMessage);
                    break;
                case Message_Info:
                    MessageInfo(MyMessage);
                    break;
                case Message_SnapShot:
                    MessageSnapShot(MyMessage);
                    break;
            }
            MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyResultHandle, Index);
        }

        /// <summary>
        /// Frees a worker slot once the creating thread's handler has returned true; this is
        /// skipped once the player is gone.
        /// </summary>
        protected override void OnThreadResult(int Index)
        {
            if (MyPlayer == null)
                return;
            MyThreadMessageArray[Index].Send = false;
        }

        protected override void OnThreadInstall()
        {
            // Created on the worker thread, before ThreadMessage_Run is sent.
            MyPlayer = new TDSoundPlayer();
        }

        protected override bool OnThreadWork(long Time)
        {
            if (MyPlayer == null)
                return false;

            // With no source open, the loop keeps idling.
            if (! MyPlayer.HasHandle)
                return true;
            // The flag is cleared before sending, so each error raises one message. If that slot
            // is still busy, only Repeat is set.
            if (MyPlayer.HasError)
            {
                MyPlayer.HasError = false;
                SendThreadMessage(ThreadMessage_ErrorAudio);
            }

            // The player is stopped before the creating thread hears of the end.
            if (MyPlayer.Ended)
            {
                MyPlayer.Ended = false;
                MyPlayer.Stop();
                SendThreadMessage(ThreadMessage_Ended);
            }

            if (MyPlayer.State == TDPlayerState.Play)
            {
                // MyTriggerTime of 0 means off. The next due time counts from the current pass, so
                // a late pass causes no burst. If the previous trigger slot is still busy, this
                // tick is dropped.
                if ((MyTriggerTime != 0) && (MyTriggerTime < Time))
                {
                    MyTriggerTime = Time + MyTriggerStep;
                    SendThreadMessage(ThreadMessage_Trigger, MyPlayer.Position);
                }
            }

            return true;
        }

        // -------------------------------------------------------------------

        public bool SendOpenFile(String FilePath)
        {
            return SendMessage(Message_OpenFile, FilePath);
        }

        public bool SendOpenMemory(TDDownloadMemory Memory)
        {
            return SendMessage(Message_OpenMemory, Memory);
        }

        public bool SendOpenPointer(TDMemoryPointer Pointer)
        {
            return SendMessage(Message_OpenPointer, Pointer);
        }

        public bool SendState()
        {
            return SendMessage(Message_State);
        }

        public bool SendPlay()
        {
            return SendMessage(Message_Play);
        }

        public bool SendPause()
        {
            return SendMessage(Message_Pause);
        }

        public bool SendStop()
        {
            return SendMessage(Message_Stop);
        }

        public bool SendRelease()
        {
            return SendMessage(Message_Release);
        }

        public bool SendDuration()
        {
            return SendMessage(Message_Duration);
        }

        /// <summary>
        /// Null is passed explicitly so the last reply in Value is replaced and the handler only
        /// reads.
        /// </summary>
        public bool SendPosition()
        {
            return SendMessage(Message_Position, null);
        }

        /// <summary>
        /// MyPosition is updated even when the slot is busy and the request is dropped.
        /// </summary>
        public bool SendPosition(long Position)
        {
            MyPosition = Position;
            return SendMessage(Message_Position, Position);
        }

        public bool SendRepeat()
        {
            // Null means read only, for the same reason as SendPosition().
            return SendMessage(Message_Repeat, null);
        }

        public bool SendRepeat(bool Repeat)
        {
            return SendMessage(Message_Repeat, Repeat);
        }

        public bool SendVolume()
        {
            // Null means read only; the set form must pass a double.
            return SendMessage(Message_Volume, null);
        }

        public bool SendVolume(double Volume)
        {
            return SendMessage(Message_Volume, Volume);
        }

        public bool SendImageSize()
        {
            return SendMessage(Message_ImageSize);
        }

        /// <summary>
        /// The worker keeps the image for the next SendPaint(RectF).
        /// </summary>
        public bool SendImage(TDDrawImage Image, RectangleF RectF)
        {
            return SendMessage(Message_Image, Image, RectF);
        }

        /// <summary>
        /// A null image means the image stored by SendImage is used.
        /// </summary>
        public bool SendPaint(RectangleF RectF)
        {
            return SendMessage(Message_Paint, null, RectF);
        }

        public bool SendPaint(TDDrawImage Image, RectangleF RectF)
        {
            return SendMessage(Message_Paint, Image, RectF);
        }

        public bool SendTriggerStop()
        {
            return SendMessage(Message_Trigger, null);
        }

        /// <summary>
        /// While the player is in the Play state, ThreadMessage_Trigger arrives about once per
        /// interval, carrying the player's position.
        /// </summary>
        public bool SendTriggerRun(long MilliSecond)
        {
            return SendMessage(Message_Trigger, MilliSecond);
        }

        public bool SendText()
        {
            return SendMessage(Message_Text);
        }

        /// <summary>
        /// Turns the thumbnail on or off; see MessageInfo for the order this needs relative to
        /// opening.
        /// </summary>
        public bool SendInfo(bool Used)
        {
            return SendMessage(Message_Info, Used);
        }

        public bool SendSnapShot(TDDrawImage Image)
        {
            return SendMessage(Message_SnapShot, Image);
        }
    }
}
