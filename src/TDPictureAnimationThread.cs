/*
 * Drives a picture animation player through numbered messages. Each public Send method posts a
 * message index and payload through SendMessage, and OnThreadMessage picks the handler by that
 * index. The handler acts on the player and writes any reply into the same message object, after
 * which a result callback for that index is queued on MyThreadDispatcher. On each call,
 * OnThreadWork asks the player for a frame, draws it into a supplied image and reports images, the
 * end of playback, errors and timer triggers with SendThreadMessage. The player is created in
 * OnThreadInstall, and after a close message every entry point returns early.
 */
using System;
using System.Drawing;
using System.Windows.Threading;
using TDDraw;
using TDMedia;

namespace TDDrawUser{
	public class TDPictureAnimationThread : TDPlayerThread{
//----
//㏋ 定数
//----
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
 public const int Message_SourceRect = 13;
 public const int Message_Size = 14;
 public const int Message_Image = 15;
 public const int Message_Paint = 16;
 public const int Message_Trigger = 17;
 public const int Message_SnapShot = 18;
 public const int Message_Preview = 19;
 public const int Message_Step = 20;
 public const int Message_BackColor = 21;
 /// <summary>
 /// One past the highest request index above; it is passed to the base constructor with
 /// ThreadMessage_MaxCount, and OnThreadMessage uses each request index to fetch its message from
 /// MyMessageArray.
 /// </summary>
 public const int Message_MaxCount = 22;

//****

 public const int ThreadMessage_Image = 1;
 public const int ThreadMessage_Ended = 2;
 public const int ThreadMessage_Trigger = 3;
 public const int ThreadMessage_ErrorRelease = 4;
 /// <summary>
 /// The notification indices above are sent by OnThreadWork. The ThreadMessage_Image slot also
 /// holds an image and rectangle in Value and Extra, which OnThreadWork falls back to when MyImage
 /// is null.
 /// </summary>
 public const int ThreadMessage_MaxCount = 5;

//****

 public const int Open_Error = 0;
 /// <summary>
 /// Reply codes of the open handlers: Open_Error when OpenSource fails, otherwise Open_Frames, or
 /// Open_FramesAudio when the source has sound. TDVideoThread numbers its Open codes differently,
 /// so replies must be checked against this class's constants.
 /// </summary>
 public const int Open_Frames = 1;
 public const int Open_FramesAudio = 2;

//----
//㏋ 変数
//----
 private TDPictureAnimationPlayer MyPlayer;
 /// <summary>
 /// Rectangle passed as the last MakeFrameImage argument when a frame is drawn into MyImage; it is
 /// set by Message_Image and Message_SourceRect.
 /// </summary>
 private RectangleF MySourceRectF;
 /// <summary>
 /// Target image from Message_Image for the next Video or Update frame; OnThreadWork uses it for
 /// one drawn frame and then resets it to null.
 /// </summary>
 private TDDrawImage MyImage;
 /// <summary>
 /// Due tick of the next trigger, set from TDMediaTime.MilliTicks plus MyTriggerStep and compared
 /// with the Time given to OnThreadWork; 0 means the trigger is off.
 /// </summary>
 private long MyTriggerTime;
 /// <summary>
 /// Trigger interval in the same units, 0 when stopped.
 /// </summary>
 private long MyTriggerStep;
 /// <summary>
 /// Last position requested through SendPosition(long), set on the sending side. Nothing refreshes
 /// it from the player, so it can differ from where playback actually is.
 /// </summary>
 private long MyPosition;

//########################################
//♠ プロパティ
//----------------------------------------
//※ Position
//----------------------------------------
 public long Position{
  get{
   return MyPosition;
  }
 }

//----------------------------------------
//※ Player
//----------------------------------------
 public TDPictureAnimationPlayer Player{
  get{
   return MyPlayer;
  }
 }

//########################################
//♠ コンストラクター
//========================================
//□ TDPictureAnimationThread
//----------------------------------------

 public TDPictureAnimationThread() : base(TDPictureAnimationThread.Message_MaxCount,TDPictureAnimationThread.ThreadMessage_MaxCount){
 }

//########################################
//♣ オープン・ステートの取得
//========================================

 private int GetOpenState(){
  // Runs only after OpenSource has succeeded, so the only choice left is whether the opened source
  // has sound.
  if(MyPlayer.HasSound){
   return TDPictureAnimationThread.Open_FramesAudio;
  } else{
   return TDPictureAnimationThread.Open_Frames;
  }
 }

//########################################
//☆ メッセージの実行
//========================================
//＝□ Message_Close
//----------------------------------------

 private void MessageClose(){
  // Once MyPlayer is null, OnThreadMessage, OnThreadResult and OnThreadWork all return at their
  // first check, so no later message reaches a player; OnThreadWork then returns false.
  MyPlayer.Release();
  MyPlayer = null;
 }

//========================================
//＝□ Message_OpenFile
//----------------------------------------

 private void MessageOpenFile(TDPlayerThreadMessage Message){
  // Value carries the path in and the Open code out, so one message object holds both the request
  // and its reply.
  if(MyPlayer.OpenSource((string)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDPictureAnimationThread.Open_Error;
  }
 }

//========================================
//＝□ Message_OpenMemory
//----------------------------------------

 private void MessageOpenMemory(TDPlayerThreadMessage Message){
  // Same request-and-reply pattern as MessageOpenFile, with a TDDownloadMemory payload.
  if(MyPlayer.OpenSource((TDDownloadMemory)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDPictureAnimationThread.Open_Error;
  }
 }

//========================================
//＝□ Message_OpenPointer
//----------------------------------------

 private void MessageOpenPointer(TDPlayerThreadMessage Message){
  if(MyPlayer.OpenSource((TDMemoryPointer)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDPictureAnimationThread.Open_Error;
  }
 }

//========================================
//＝□ Message_State
//----------------------------------------

 private void MessageState(TDPlayerThreadMessage Message){
  Message.Value = MyPlayer.State;
 }

//========================================
//＝□ Message_Play
//----------------------------------------

 private void MessagePlay(TDPlayerThreadMessage Message){
  MyPlayer.Play();
  // The reply is the state read after Play returns, not an assumed playing state; Pause and Stop
  // reply the same way.
  Message.Value = MyPlayer.State;
 }

//========================================
//＝□ Message_Pause
//----------------------------------------

 private void MessagePause(TDPlayerThreadMessage Message){
  MyPlayer.Pause();
  Message.Value = MyPlayer.State;
 }

//========================================
//＝□ Message_Stop
//----------------------------------------

 private void MessageStop(TDPlayerThreadMessage Message){
  MyPlayer.Stop();
  Message.Value = MyPlayer.State;
 }

//========================================
//＝□ Message_Release
//----------------------------------------

 private void MessageRelease(){
  // Releases the source but, unlike MessageClose, keeps the player object, so later messages are
  // still dispatched to it.
  MyPlayer.Release();
 }

//========================================
//＝□ Message_Duration
//----------------------------------------

 private void MessageDuration(TDPlayerThreadMessage Message){
  Message.Value = MyPlayer.Duration;
 }

//========================================
//＝□ Message_Position
//----------------------------------------

 private void MessagePosition(TDPlayerThreadMessage Message){
  // A null Value is a plain query, while a boxed long seeks first; either way the reply is
  // Position read afterwards. The cast needs an exact boxed long, which SendPosition(long)
  // supplies.
  if(Message.Value != null){
   MyPlayer.Position = (long)Message.Value;
  }
  Message.Value = MyPlayer.Position;
 }

//========================================
//＝□ Message_Repeat
//----------------------------------------

 private void MessageRepeat(TDPlayerThreadMessage Message){
  // Null asks for the current setting and gets it back in Value. A boxed bool sets it, and Value
  // then keeps the sent bool rather than a fresh read.
  if(Message.Value == null){
   Message.Value = MyPlayer.Repeat;
  } else{
   MyPlayer.Repeat = (bool)Message.Value;
  }
 }

//========================================
//＝□ Message_Volume
//----------------------------------------

 private void MessageVolume(TDPlayerThreadMessage Message){
  // Same query-or-set rule as MessageRepeat, with a double.
  if(Message.Value == null){
   Message.Value = MyPlayer.Volume;
  } else{
   MyPlayer.Volume = (double)Message.Value;
  }
 }

//========================================
//＝□ Message_SourceRect
//----------------------------------------

 private void MessageSourceRect(TDPlayerThreadMessage Message){
  // Takes effect only while MyImage is set, because the fallback in OnThreadWork takes its
  // rectangle from the image thread message's Extra instead.
  MySourceRectF = (RectangleF)Message.Value;
 }

//========================================
//＝□ Message_Size
//----------------------------------------

 private void MessageSize(TDPlayerThreadMessage Message){
  Message.Value = MyPlayer.Size;
 }

//========================================
//＝□ Message_Image
//----------------------------------------

 private void MessageImage(TDPlayerThreadMessage Message){
  // Image in Value and rectangle in Extra, as SendImage packs them; both wait for the next Video
  // or Update frame.
  MyImage = (TDDrawImage)Message.Value;
  MySourceRectF = (RectangleF)Message.Extra;
 }

//========================================
//＝□ Message_Paint
//----------------------------------------

 private void MessagePaint(){
  // Only raises the player's UpdateImage flag; nothing is drawn here.
  MyPlayer.UpdateImage = true;
 }

//========================================
//＝□ Message_Trigger
//----------------------------------------

 private void MessageTrigger(TDPlayerThreadMessage Message){
  // Null switches the trigger off by zeroing both fields. A boxed long sets the interval and the
  // first due tick, so 500 at tick 10,000 first fires once Time passes 10,500.
  if(Message.Value == null){
   MyTriggerTime = 0;
   MyTriggerStep = 0;
  } else{
   MyTriggerStep = (long)Message.Value;
   MyTriggerTime = TDMediaTime.MilliTicks + MyTriggerStep;
  }
 }

//========================================
//＝□ Message_SnapShot
//----------------------------------------

 private void MessageSnapShot(TDPlayerThreadMessage Message){
  TDDrawImage Image;
  RectangleF SourceRectF;
//★ Make_FrameImage
  Image = (TDDrawImage)Message.Value;
  // The full image rectangle is used for both rectangles, so the current frame covers the whole
  // buffer; the MakeFrameImage result is not checked.
  SourceRectF = new RectangleF(0.0F,0.0F,(float)Image.Width,(float)Image.Height);
  MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,SourceRectF,SourceRectF);
 }

//========================================
//＝□ Message_Preview
//----------------------------------------

 private void MessagePreview(TDPlayerThreadMessage Message){
  // Seeks to the position in Extra first, so the preview shows that position rather than the
  // current one.
  TDDrawImage Image;
  RectangleF SourceRectF;
//★ New_Position
  MyPlayer.Position = (long)Message.Extra;
//★ Make_FrameImage
  Image = (TDDrawImage)Message.Value;
  SourceRectF = new RectangleF(0.0F,0.0F,(float)Image.Width,(float)Image.Height);
  if(MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,SourceRectF,SourceRectF) == false){
   // If drawing fails, the reply's Value becomes TDSymbolImages.StopLarge, so the image the sender
   // passed is no longer in the reply.
   Message.Value = TDSymbolImages.StopLarge;
  }
  // Extra is overwritten with the player's Position read after the seek.
  Message.Extra = MyPlayer.Position;
 }

//========================================
//＝□ Message_Step
//----------------------------------------

 private void MessageStep(TDPlayerThreadMessage Message){
//★ New_Position
  MyPlayer.Position = MyPlayer.Position + (long)Message.Value;
//★ New_Result
  Message.Value = MyPlayer.Position;
 }

//========================================
//＝□ Message_BackColor
//----------------------------------------

 private void MessageBackColor(TDPlayerThreadMessage Message){
  // Null reads back BackColor, while a value sets BackColor, so the read and the write go to
  // the same property.
  if(Message.Value == null){
   Message.Value = MyPlayer.BackColor;
  } else{
   MyPlayer.BackColor = (uint)Message.Value;
  }
 }

//########################################
//☆ メッセージの受信
//========================================
//＝□ OnThreadMessage
//----------------------------------------

 protected override void OnThreadMessage(int Index){
//★ If_Abort
  if(MyPlayer == null){
   // Without a player the message is dropped: no handler runs and no result callback is queued.
   return;
  }
//★ Select_Message
  TDPlayerThreadMessage Message;
  // Handlers read their payload from this shared message object and write any reply into it.
  Message = MyMessageArray[Index];
  // An index with no case falls through untouched. The result callback after the switch is still
  // queued with BeginInvoke at Normal priority for every index handled while a player exists.
  switch(Index){
//☆ Message_Close
  case Message_Close:
   // After this handler MyPlayer is null; the result callback is still queued, and OnThreadResult
   // then ignores it.
   MessageClose();
   break;
//☆ Message_OpenFile
  case TDPictureAnimationThread.Message_OpenFile:
   MessageOpenFile(Message);
   break;
//☆ Message_OpenMemory
  case TDPictureAnimationThread.Message_OpenMemory:
   MessageOpenMemory(Message);
   break;
//☆ Message_OpenPointer
  case TDPictureAnimationThread.Message_OpenPointer:
   MessageOpenPointer(Message);
   break;
//☆ Message_State
  case TDPictureAnimationThread.Message_State:
   MessageState(Message);
   break;
//☆ Message_Play
  case TDPictureAnimationThread.Message_Play:
   MessagePlay(Message);
   break;
//☆ Message_Pause
  case TDPictureAnimationThread.Message_Pause:
   MessagePause(Message);
   break;
//☆ Message_Stop
  case TDPictureAnimationThread.Message_Stop:
   MessageStop(Message);
   break;
//☆ Message_Release
  case TDPictureAnimationThread.Message_Release:
   MessageRelease();
   break;
//☆ Message_Duration
  case TDPictureAnimationThread.Message_Duration:
   MessageDuration(Message);
   break;
//☆ Message_Position
  case TDPictureAnimationThread.Message_Position:
   MessagePosition(Message);
   break;
//☆ Message_Repeat
  case TDPictureAnimationThread.Message_Repeat:
   MessageRepeat(Message);
   break;
//☆ Message_Volume
  case TDPictureAnimationThread.Message_Volume:
   MessageVolume(Message);
   break;
//☆ Message_SourceRect
  case TDPictureAnimationThread.Message_SourceRect:
   MessageSourceRect(Message);
   break;
//☆ Message_Size
  case TDPictureAnimationThread.Message_Size:
   MessageSize(Message);
   break;
//☆ Message_Image
  case TDPictureAnimationThread.Message_Image:
   MessageImage(Message);
   break;
//☆ Message_Paint
  case TDPictureAnimationThread.Message_Paint:
   MessagePaint();
   break;
//☆ Message_Trigger
  case TDPictureAnimationThread.Message_Trigger:
   MessageTrigger(Message);
   break;
//☆ Message_SnapShot
  case TDPictureAnimationThread.Message_SnapShot:
   MessageSnapShot(Message);
   break;
//☆ Message_Preview
  case TDPictureAnimationThread.Message_Preview:
   MessagePreview(Message);
   break;
//☆ Message_Step
  case TDPictureAnimationThread.Message_Step:
   MessageStep(Message);
   break;
//☆ Message_BackColor
  case TDPictureAnimationThread.Message_BackColor:
   MessageBackColor(Message);
   break;
  }
//★ Send_ThreadMessage
  MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal, MyResultHandle, Index);
 }

//========================================
//＝□ OnThreadResult
//----------------------------------------

 protected override void OnThreadResult(int Index){
//★ If_Abort
  if(MyPlayer == null){
   // Once the player is gone, results are ignored. Otherwise the Send flag of the thread message
   // at Index is cleared, which the Video and Update branches of OnThreadWork wait for before
   // drawing another image.
   return;
  }
//★ New_Result
  MyThreadMessageArray[Index].Send = false;
 }

//########################################
//☆ スレッドの開始
//========================================
//＝□ OnThreadInstall
//----------------------------------------

 protected override void OnThreadInstall(){
//★ New_Player
  MyPlayer = new TDPictureAnimationPlayer();
 }

//########################################
//☆ スレッドの実行
//========================================
//＝□ OnThreadWork
//----------------------------------------

 protected override bool OnThreadWork(long Time){
  // Read before MakeFrame, it only gates the trigger at the end. The branches that draw an image
  // set it to Stop, which holds the trigger back for that pass.
  TDPlayerState State;
//★ If_Abort
  if(MyPlayer == null){
   // false is returned only once the player has been closed; every other path returns true.
   return false;
  }
//★ Check_Handle
  if(MyPlayer.HasHandle == false){
   // With no handle there is no frame to make, and the trigger check below is skipped as well.
   return true;
  }
  State = MyPlayer.State;
//★ Make_Frame
  switch(MyPlayer.MakeFrame()){
//☆ Send_Error
  case TDFrameState.Error:
   // A frame error releases the source, reports ErrorRelease and returns before the trigger check.
   MyPlayer.Release();
   SendThreadMessage(TDPictureAnimationThread.ThreadMessage_ErrorRelease);
   return true;
//☆ Send_Ended
  case TDFrameState.Ended:
   // The end is reported, but the trigger check below still runs.
   SendThreadMessage(TDPictureAnimationThread.ThreadMessage_Ended);
   break;
//☆ Send_Video
  case TDFrameState.Video:
   TDPlayerThreadMessage ThreadMessage;
   ThreadMessage = MyThreadMessageArray[TDPictureAnimationThread.ThreadMessage_Image];
   // Draws only when the previous image notification has been handled, that is, when
   // OnThreadResult has cleared Send; otherwise this frame is not shown.
   if(ThreadMessage.Send == false){
    TDDrawImage Image;
    RectangleF SourceRectF;
//★ New_Image
    Image = MyImage;
    SourceRectF = MySourceRectF;
    // MyImage with MySourceRectF is preferred. Failing that, the image and rectangle held in the
    // image thread message are used and its Value is cleared, so the next frame finds nothing
    // unless a new image is supplied.
    if(Image == null){
     Image = (TDDrawImage)ThreadMessage.Value;
     if(Image == null){
      // With no target image, the break leaves the switch: nothing is drawn, State keeps its value
      // and the trigger can still fire.
      break;
     }
     SourceRectF = (RectangleF)ThreadMessage.Extra;
//★ Clear_Image
     ThreadMessage.Value = null;
    }
//★ Load_Image
    if(MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,new RectangleF(0.0F,0.0F,Image.Width,Image.Height),SourceRectF) == true){
     // The drawn image is sent with the player's current position.
     SendThreadMessage(TDPictureAnimationThread.ThreadMessage_Image,Image,MyPlayer.Position);
//★ Send_Error
    } else{
     // A failed draw is handled like a frame error: release and report ErrorRelease.
     MyPlayer.Release();
     SendThreadMessage(TDPictureAnimationThread.ThreadMessage_ErrorRelease);
    }
    // Forcing Stop keeps the trigger from firing on a pass that produced an image, and clearing
    // MyImage makes a Message_Image target last one frame.
    State = TDPlayerState.Stop;
    MyImage = null;
   }
   break;
//☆ Send_Update
  case TDFrameState.Update:
   // An Update frame goes through exactly the same image path as a Video frame.
   ThreadMessage = MyThreadMessageArray[TDPictureAnimationThread.ThreadMessage_Image];
   if(ThreadMessage.Send == false){
    TDDrawImage Image;
    RectangleF SourceRectF;
//★ New_Image
    Image = MyImage;
    SourceRectF = MySourceRectF;
    if(Image == null){
     Image = (TDDrawImage)ThreadMessage.Value;
     if(Image == null){
      break;
     }
     SourceRectF = (RectangleF)ThreadMessage.Extra;
//★ Clear_Image
     ThreadMessage.Value = null;
    }
//★ Load_Image
    if(MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,new RectangleF(0.0F,0.0F,Image.Width,Image.Height),SourceRectF) == true){
     SendThreadMessage(TDPictureAnimationThread.ThreadMessage_Image,Image,MyPlayer.Position);
//★ Send_Error
    } else{
     MyPlayer.Release();
     SendThreadMessage(TDPictureAnimationThread.ThreadMessage_ErrorRelease);
    }
    State = TDPlayerState.Stop;
    MyImage = null;
   }
   break;
//☆ Do_Nothing
  case TDFrameState.Nothing:
   break;
  }
//★ Send_Trigger
  if(State == TDPlayerState.Play && MyTriggerTime != 0 && MyTriggerTime < Time){
   // Fires at most once per pass and reschedules from the current Time, not from the due tick:
   // step 500, due 10,700 and Time 10,730 give a next due tick of 11,230.
   MyTriggerTime = Time + MyTriggerStep;
   SendThreadMessage(TDPictureAnimationThread.ThreadMessage_Trigger,MyPlayer.Position);
  }
  return true;
 }

//########################################
//♠ send メソッド
//========================================
//□ SendOpenFile
//----------------------------------------

 public bool SendOpenFile(string FilePath){
  // Each Send method posts its index and optional payload with SendMessage and returns what
  // SendMessage returns.
  return SendMessage(TDPictureAnimationThread.Message_OpenFile,FilePath);
 }

//========================================
//□ SendOpenMemory
//----------------------------------------

 public bool SendOpenMemory(TDDownloadMemory Memory){
  return SendMessage(TDPictureAnimationThread.Message_OpenMemory,Memory);
 }

//========================================
//□ SendOpenPointer
//----------------------------------------

 public bool SendOpenPointer(TDMemoryPointer Pointer){
  return SendMessage(TDPictureAnimationThread.Message_OpenPointer,Pointer);
 }

//========================================
//□ SendState
//----------------------------------------

 public bool SendState(){
  return SendMessage(TDPictureAnimationThread.Message_State);
 }

//========================================
//□ SendPlay
//----------------------------------------

 public bool SendPlay(){
  return SendMessage(TDPictureAnimationThread.Message_Play);
 }

//========================================
//□ SendPause
//----------------------------------------

 public bool SendPause(){
  return SendMessage(TDPictureAnimationThread.Message_Pause);
 }

//========================================
//□ SendStop
//----------------------------------------

 public bool SendStop(){
  return SendMessage(TDPictureAnimationThread.Message_Stop);
 }

//========================================
//□ SendRelease
//----------------------------------------

 public bool SendRelease(){
  return SendMessage(TDPictureAnimationThread.Message_Release);
 }

//========================================
//□ SendDuration
//----------------------------------------

 public bool SendDuration(){
  return SendMessage(TDPictureAnimationThread.Message_Duration);
 }

//========================================
//□ SendPosition
//----------------------------------------

 public bool SendPosition(){
  return SendMessage(TDPictureAnimationThread.Message_Position,null);
 }

//========================================
//□ SendPosition
//----------------------------------------

 public bool SendPosition(long Position){
  // Records the request for the Position property before posting. The long is boxed as a long,
  // which MessagePosition's cast requires.
  MyPosition = Position;
  return SendMessage(TDPictureAnimationThread.Message_Position,Position);
 }

//========================================
//□ SendRepeat
//----------------------------------------

 public bool SendRepeat(){
  return SendMessage(TDPictureAnimationThread.Message_Repeat,null);
 }

//========================================
//□ SendRepeat
//----------------------------------------

 public bool SendRepeat(bool Repeat){
  return SendMessage(TDPictureAnimationThread.Message_Repeat,Repeat);
 }

//========================================
//□ SendVolume
//----------------------------------------

 public bool SendVolume(){
  return SendMessage(TDPictureAnimationThread.Message_Volume,null);
 }

//========================================
//□ SendVolume
//----------------------------------------

 public bool SendVolume(double Volume){
  return SendMessage(TDPictureAnimationThread.Message_Volume,Volume);
 }

//========================================
//□ SendSourceRect
//----------------------------------------

 public bool SendSourceRect(RectangleF SourceRect){
  return SendMessage(TDPictureAnimationThread.Message_SourceRect,SourceRect);
 }

//========================================
//□ SendSize
//----------------------------------------

 public bool SendSize(){
  return SendMessage(TDPictureAnimationThread.Message_Size);
 }

//========================================
//□ SendImage
//----------------------------------------

 public bool SendImage(TDDrawImage Image,RectangleF RectF){
  // Image in Value and rectangle in Extra, the layout MessageImage unpacks.
  return SendMessage(TDPictureAnimationThread.Message_Image,Image,RectF);
 }

//========================================
//□ SendPaint
//----------------------------------------

 public bool SendPaint(){
  return SendMessage(TDPictureAnimationThread.Message_Paint);
 }

//========================================
//□ SendTriggerStop
//----------------------------------------

 public bool SendTriggerStop(){
  return SendMessage(TDPictureAnimationThread.Message_Trigger,null);
 }

//========================================
//□ SendTriggerRun
//----------------------------------------

 public bool SendTriggerRun(long MilliSecond){
  // MilliSecond is both the delay to the first trigger and the interval after it.
  return SendMessage(TDPictureAnimationThread.Message_Trigger,MilliSecond);
 }

//========================================
//□ SendStep
//----------------------------------------

 public bool SendStep(long Step){
  // Relative seek: a negative Step moves back, and the reply is the position read after the seek.
  return SendMessage(TDPictureAnimationThread.Message_Step,Step);
 }

//========================================
//□ SendSnapShot
//----------------------------------------

 public bool SendSnapShot(TDDrawImage Image){
  return SendMessage(TDPictureAnimationThread.Message_SnapShot,Image);
 }

//========================================
//□ SendPreview
//----------------------------------------

 public bool SendPreview(TDDrawImage Image,long Position){
  // Image in Value and position in Extra. The reply may replace Value with a stop symbol, and it
  // replaces Extra with the position reached.
  return SendMessage(TDPictureAnimationThread.Message_Preview,Image,Position);
 }

//========================================
//□ SendBackColor
//----------------------------------------

 public bool SendBackColor(){
  return SendMessage(TDPictureAnimationThread.Message_BackColor,null);
 }

//========================================
//□ SendBackColor
//----------------------------------------

 public bool SendBackColor(uint Color){
  // The reply to a query holds BackColor, the value set here.
  return SendMessage(TDPictureAnimationThread.Message_BackColor,Color);
 }
	}
}
