/*
 * Drives an animated image player through numbered commands. A Send method stores a command and
 * its arguments in a slot, OnThreadMessage runs the matching handler against the player, writes
 * the answer back into the same slot's Value or Extra and posts the index to MyThreadDispatcher.
 * OnThreadWork advances frames, draws each into the image handed over by Message_Image, sends it
 * out as ThreadMessage_Image and then drops it until it is handed over again, and raises periodic
 * triggers while playing. The player exists from OnThreadInstall until Message_Close, and without
 * it every hook returns early.
 */
using System;
using System.Drawing;

using TDMedia;
using TDDraw;

namespace TDDrawUser
{
    public class TDGifThread : TDPlayerThread
    {
        /// <summary>
        /// Command indices into MyMessageArray; Message_MaxCount, one past the highest index, is
        /// handed to the base constructor.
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
        public const int Message_Size = 12;
        public const int Message_Image = 13;
        public const int Message_SourceRect = 14;
        public const int Message_Paint = 15;
        public const int Message_Trigger = 16;
        public const int Message_SnapShot = 17;
        public const int Message_Preview = 18;
        public const int Message_Step = 19;
        public const int Message_MaxCount = 20;
        /// <summary>
        /// Indices of notices the work loop sends through SendThreadMessage; ThreadMessage_MaxCount
        /// is likewise one past the highest.
        /// </summary>
        public const int ThreadMessage_Image = 1;
        public const int ThreadMessage_Ended = 2;
        public const int ThreadMessage_Trigger = 3;
        public const int ThreadMessage_ErrorRelease = 4;
        public const int ThreadMessage_MaxCount = 5;
        /// <summary>
        /// Result codes an open command leaves in its message's Value in place of the source it
        /// carried.
        /// </summary>
        public const int Open_Error = 0;
        public const int Open_Image = 1;
        public const int Open_Frames = 2;

        /// <summary>
        /// Null before OnThreadInstall and after Message_Close; while null, messages, results and
        /// work steps are all skipped.
        /// </summary>
        private TDGifPlayer MyPlayer = null;

        /// <summary>
        /// Destination and source rectangles for drawing a frame into MyImage; the destination is
        /// reset to the whole image whenever a new image arrives.
        /// </summary>
        private RectangleF MyDestRectF = new RectangleF();
        private RectangleF MySourceRectF = new RectangleF();
        /// <summary>
        /// Buffer the next frame is drawn into; OnThreadWork clears it after each draw, so no
        /// further frame is drawn until Message_Image or a returned ThreadMessage_Image sets it
        /// again.
        /// </summary>
        private TDDraw.TDDrawImage MyImage = null;

        /// <summary>
        /// Next trigger time, 0 meaning off, and the interval added after each trigger fires.
        /// </summary>
        private long MyTriggerTime = 0;
        private long MyTriggerStep = 0;

        /// <summary>
        /// Last position requested through SendPosition(long), set on the caller's side before the
        /// thread seeks; it does not follow playback or steps.
        /// </summary>
        public long Position
        {
            get { return MyPosition; }
        }

        private long MyPosition = 0;

        public TDGifPlayer Player
        {
            get { return MyPlayer; }
        }

        public TDGifThread()
            : base(Message_MaxCount, ThreadMessage_MaxCount)
        {
        }

        /// <summary>
        /// One frame counts as a still image; any other count, zero included, counts as frames.
        /// </summary>
        private int GetOpenState()
        {
            if (MyPlayer.FrameCount == 1)
            {
                return Open_Image;
            }
            return Open_Frames;
        }

        /// <summary>
        /// Releases and drops the player, so later hooks do nothing; Message_Release instead keeps
        /// the player so a new source can be opened.
        /// </summary>
        private void MessageClose()
        {
            MyPlayer.Release();
            MyPlayer = null;
        } 

        /// <summary>
        /// Opens the path carried in Value and replaces Value with an Open_ result code; the memory
        /// and pointer variants below work the same way with other source types.
        /// </summary>
        private void MessageOpenFile(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((string)Message.Value))
            {
                Message.Value = GetOpenState();
            }
            else
            {
                Message.Value = Open_Error;
            }
        }

        private void MessageOpenMemory(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((TDDownloadMemory)Message.Value))
            {
                Message.Value = GetOpenState();
            }
            else
            {
                Message.Value = Open_Error;
            }
        }

        private void MessageOpenPointer(TDPlayerThreadMessage Message)
        {
            if (MyPlayer.OpenSource((TDMemoryPointer)Message.Value))
            {
                Message.Value = GetOpenState();
            }
            else
            {
                Message.Value = Open_Error;
            }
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

        private void MessageRelease()
        {
            MyPlayer.Release();
        }

        private void MessageDuration(TDPlayerThreadMessage Message)
        {
            Message.Value = MyPlayer.Duration;
        }

        /// <summary>
        /// A null Value only reads; otherwise it seeks first. Either way Value ends as the position
        /// the player reports, which can differ from the one requested.
        /// </summary>
        private void MessagePosition(TDPlayerThreadMessage Message)
        {
            if (Message.Value != null)
            {
                MyPlayer.Position = (long)Message.Value;
            }
            Message.Value = MyPlayer.Position;
        }

        /// <summary>
        /// A null Value reads the repeat setting into Value; a bool sets it and stays in Value.
        /// </summary>
        private void MessageRepeat(TDPlayerThreadMessage Message)
        {
            if (Message.Value == null)
            {
                Message.Value = MyPlayer.Repeat;
            }
            else
            {
                MyPlayer.Repeat = (bool)Message.Value;
            }
        }

        private void MessageSize(TDPlayerThreadMessage Message)
        {
            Message.Value = MyPlayer.Size;
        }

        /// <summary>
        /// Takes the target image from Value and the source rectangle from Extra; the destination
        /// is reset to cover the whole image.
        /// </summary>
        private void MessageImage(TDPlayerThreadMessage Message)
        {
            MyImage = (TDDrawImage)Message.Value;
            MySourceRectF = (RectangleF)Message.Extra;

            MyDestRectF = new RectangleF(0, 0, MyImage.Width, MyImage.Height);
        }

        private void MessageSourceRect(TDPlayerThreadMessage Message)
        {
            MySourceRectF = (RectangleF)Message.Value;
        }

        private void MessagePaint()
        {
            MyPlayer.UpdateImage = true;
        }

        /// <summary>
        /// A null Value turns triggers off; a step schedules the first trigger that long after the
        /// current MilliTicks.
        /// </summary>
        private void MessageTrigger(TDPlayerThreadMessage Message)
        {
            if (Message.Value == null)
            {
                MyTriggerTime = 0;
                MyTriggerStep = 0;
            }
            else
            {
                MyTriggerStep = (long)Message.Value;
                MyTriggerTime = TDMediaTime.MilliTicks + MyTriggerStep;
            }
        }

        /// <summary>
        /// Draws the current frame over the whole given image, source and destination both being
        /// its bounds; Value keeps the image.
        /// </summary>
        private void MessageSnapShot(TDPlayerThreadMessage Message)
        {
            TDDrawImage Image = (TDDrawImage)Message.Value;
            RectangleF RectF = new RectangleF(0, 0, Image.Width, Image.Height);

            MyPlayer.MakeFrameImage(Image.Memory, Image.Width, Image.Height, RectF, RectF);
        }

        /// <summary>
        /// Seeks to the position in Extra and draws that frame into the image in Value. If drawing
        /// fails, Value is replaced by the StopLarge symbol image so the caller still has an image
        /// to show, and Extra returns the position reached. The seek stays in effect for playback.
        /// </summary>
        private void MessagePreview(TDPlayerThreadMessage Message)
        {
            MyPlayer.Position = (long)Message.Extra;

            TDDrawImage Image = (TDDrawImage)Message.Value;
            RectangleF RectF = new RectangleF(0, 0, Image.Width, Image.Height);

            if (!MyPlayer.MakeFrameImage(Image.Memory, Image.Width, Image.Height, RectF, RectF))
            {
                Message.Value = TDSymbolImages.StopLarge;
            }
            Message.Extra = MyPlayer.Position;
        }

        /// <summary>
        /// Relative seek: Value is added to the current position, so a negative step goes back, and
        /// Value is replaced by the resulting position.
        /// </summary>
        private void MessageStep(TDPlayerThreadMessage Message)
        {
            MyPlayer.Position = MyPlayer.Position + (long)Message.Value;
            Message.Value = MyPlayer.Position;
        }

        /// <summary>
        /// Runs the handler for slot Index, then posts Index with MyResultHandle to
        /// MyThreadDispatcher at Normal priority so the answer is read there; without a player
        /// nothing is posted.
        /// </summary>
        protected override void OnThreadMessage(int Index)
        {
            if (MyPlayer == null)
            {
                return;
            }

            TDPlayerThreadMessage Message = MyMessageArray[Index];

            switch (Index)
            {
                case Message_OpenFile: MessageOpenFile(Message); break;
                case Message_OpenMemory: MessageOpenMemory(Message); break;
                case Message_OpenPointer: MessageOpenPointer(Message); break;
                case Message_State: MessageState(Message); break;
                case Message_Play: MessagePlay(Message); break;
                case Message_Pause: MessagePause(Message); break;
                case Message_Stop: MessageStop(Message); break;
                case Message_Release: MessageRelease(); break;
                case Message_Duration: MessageDuration(Message); break;
                case Message_Position: MessagePosition(Message); break;
                case Message_Repeat: MessageRepeat(Message); break;
                case Message_Size: MessageSize(Message); break;
                case Message_Image: MessageImage(Message); break;
                case Message_SourceRect: MessageSourceRect(Message); break;
                case Message_Paint: MessagePaint(); break;
                case Message_Trigger: MessageTrigger(Message); break;
                case Message_SnapShot: MessageSnapShot(Message); break;
                case Message_Preview: MessagePreview(Message); break;
                case Message_Step: MessageStep(Message); break;
                // Message_Close is inherited; its result is still posted below even though the
                // player is now null.
                case Message_Close: MessageClose(); break;
            }

            MyThreadDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                MyResultHandle, Index);

        }

        /// <summary>
        /// Handles a notice from the work loop: clears its Send flag and, for a frame notice, takes
        /// back the image and source rectangle so the next frame is drawn into the same buffer.
        /// </summary>
        protected override void OnThreadResult(int Index)
        {
            if (MyPlayer == null)
            {
                return;
            }

            MyThreadMessageArray[Index].Send = false;

            if (Index == ThreadMessage_Image)
            {
                TDPlayerThreadMessage Message = MyThreadMessageArray[Index];

                MyImage = (TDDrawImage)Message.Value;
                MySourceRectF = (RectangleF)Message.Extra;

                MyDestRectF = new RectangleF(0, 0, MyImage.Width, MyImage.Height);
            }
        }

        protected override void OnThreadInstall()
        {
            MyPlayer = new TDGifPlayer();
        }

        /// <summary>
        /// Returns false only when there is no player, and true without drawing while no source
        /// handle is open.
        /// </summary>
        protected override bool OnThreadWork(long Time)
        {
            if (MyPlayer == null)
            {
                return false;
            }

            if (!MyPlayer.HasHandle)
            {
                return true;
            }

            // The frame state decides the notice: an open failure releases the player and reports
            // ErrorRelease, the end reports Ended, and Buffering and Running both draw into
            // MyImage when one is waiting.
            switch (MyPlayer.MakeFrame())
            {
                case TDFrameState.OpenFailed:
                    MyPlayer.Release();
                    SendThreadMessage(ThreadMessage_ErrorRelease);
                    break;
                case TDFrameState.Ended:
                    SendThreadMessage(ThreadMessage_Ended);
                    break;
                case TDFrameState.Buffering:
                    {
                        if (MyImage != null)
                        {
                            if (MyPlayer.MakeFrameImage(MyImage.Memory, MyImage.Width, MyImage.Height,
                                MyDestRectF, MySourceRectF))
                            {
                                SendThreadMessage(ThreadMessage_Image, MyImage, MyPlayer.Position);
                            }
                            else
                            {
                                MyPlayer.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease);
                            }
                            // Cleared after every attempt, success or failure, so each handed-over
                            // buffer receives exactly one frame.
                            MyImage = null;
                        }
                    }
                    break;
                case TDFrameState.Running:
                    {
                        if (MyImage != null)
                        {
                            if (MyPlayer.MakeFrameImage(MyImage.Memory, MyImage.Width, MyImage.Height,
                                MyDestRectF, MySourceRectF))
                            {
                                SendThreadMessage(ThreadMessage_Image, MyImage, MyPlayer.Position);
                            }
                            else
                            {
                                MyPlayer.Release();
                                SendThreadMessage(ThreadMessage_ErrorRelease);
                            }
                            MyImage = null;
                        }
                    }
                    break;
            }

            // Triggers fire only while playing; a paused or stopped player keeps an overdue time,
            // which fires on the first step after play resumes.
            if (MyPlayer.State == TDPlayerState.Play)
            {
                if ((MyTriggerTime != 0) && (MyTriggerTime < Time))
                {
                    // The next time counts from this step's Time, not from the missed one, so a
                    // long gap brings no burst of triggers. Example: step 500 set at MilliTicks
                    // 10000 gives 10500; a step at Time 10510 fires and schedules 11010.
                    MyTriggerTime = Time + MyTriggerStep;
                    SendThreadMessage(ThreadMessage_Trigger, MyPlayer.Position);
                }
            }

            return true;
        }

        /// <summary>
        /// Each wrapper stores its arguments as Value (and Extra) of its command slot and returns
        /// SendMessage's result; the answer arrives later in the same slot.
        /// </summary>
        public bool SendOpenFile(string FilePath)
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
        /// The explicit null selects the read-only path of MessagePosition; SendRepeat() uses null
        /// the same way.
        /// </summary>
        public bool SendPosition()
        {
            return SendMessage(Message_Position, null);
        }

        public bool SendPosition(long Position)
        {
            MyPosition = Position;
            return SendMessage(Message_Position, Position);
        }

        public bool SendRepeat()
        {
            return SendMessage(Message_Repeat, null);
        }

        public bool SendRepeat(bool Repeat)
        {
            return SendMessage(Message_Repeat, Repeat);
        }

        public bool SendSize()
        {
            return SendMessage(Message_Size);
        }

        public bool SendImage(TDDrawImage Image, RectangleF RectF)
        {
            return SendMessage(Message_Image, Image, RectF);
        }

        public bool SendSourceRect(RectangleF SourceRect)
        {
            return SendMessage(Message_SourceRect, SourceRect);
        }

        public bool SendPaint()
        {
            return SendMessage(Message_Paint);
        }

        /// <summary>
        /// The null makes MessageTrigger clear both the time and the step.
        /// </summary>
        public bool SendTriggerStop()
        {
            return SendMessage(Message_Trigger, null);
        }

        /// <summary>
        /// MilliSecond becomes the trigger period.
        /// </summary>
        public bool SendTriggerRun(long MilliSecond)
        {
            return SendMessage(Message_Trigger, MilliSecond);
        }

        public bool SendStep(long Step)
        {
            return SendMessage(Message_Step, Step);
        }

        public bool SendSnapShot(TDDrawImage Image)
        {
            return SendMessage(Message_SnapShot, Image);
        }

        /// <summary>
        /// The position travels in Extra; after the answer Extra holds the position reached.
        /// </summary>
        public bool SendPreview(TDDrawImage Image, long Position)
        {
            return SendMessage(Message_Preview, Image, Position);
        }

    }
}
