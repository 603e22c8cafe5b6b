/*
 * Drives a video player through numbered messages. Each public Send method posts an index and
 * payload through SendMessage, and OnThreadMessage runs the matching handler, which acts on the
 * player and writes any reply into the same message object. A result callback for that index is
 * then queued on MyThreadDispatcher. On each call, OnThreadWork asks the player for a frame, draws
 * video frames into a supplied image and reports images, the end of playback, audio frames, errors
 * and timer triggers through SendThreadMessage. Paint requests can also draw a frame on demand,
 * and after a close message every entry point returns early.
 */
using System;
using System.Drawing;
using System.Windows.Threading;
using TDDraw;
using TDMedia;

namespace TDDrawUser{
	public class TDVideoThread : TDPlayerThread{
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
 public const int Message_Size = 13;
 public const int Message_Image = 14;
 public const int Message_Paint = 15;
 public const int Message_Trigger = 16;
 public const int Message_SnapShot = 17;
 public const int Message_Preview = 18;
 public const int Message_Step = 19;
 /// <summary>
 /// One past the highest request index, passed to the base constructor with ThreadMessage_MaxCount.
 /// From Message_Size on, these indices differ from the picture animation thread's.
 /// </summary>
 public const int Message_MaxCount = 20;

//****

 public const int ThreadMessage_Image = 1;
 public const int ThreadMessage_Ended = 2;
 public const int ThreadMessage_Trigger = 3;
 public const int ThreadMessage_ErrorRelease = 4;
 /// <summary>
 /// Sent by OnThreadWork when MakeFrame returns an Audio frame state.
 /// </summary>
 public const int ThreadMessage_ErrorImage = 5;
 /// <summary>
 /// The ThreadMessage_Image slot also holds an image in Value, plus a rectangle in Extra for
 /// OnThreadWork. OnThreadWork and MessagePaint fall back to that image when MyImage is null.
 /// </summary>
 public const int ThreadMessage_MaxCount = 6;

//****

 public const int Open_Nothing = 0;
 /// <summary>
 /// Open_Error is 1 here, not 0 as in the picture animation thread. Open_Nothing is also the reply
 /// when OpenSource succeeds but the source has neither video nor audio.
 /// </summary>
 public const int Open_Error = 1;
 public const int Open_Video = 2;
 public const int Open_Audio = 3;
 public const int Open_VideoAudio = 4;

//----
//㏋ 変数
//----
 private TDVideoPlayer MyPlayer;
 /// <summary>
 /// Rectangle for drawing into MyImage in OnThreadWork, set together with it by Message_Image.
 /// </summary>
 private RectangleF MySourceRectF;
 /// <summary>
 /// Image from Message_Image; the next drawn Video frame uses it, and both that frame and any paint
 /// request clear it.
 /// </summary>
 private TDDrawImage MyImage;
 /// <summary>
 /// Due tick of the next trigger, from TDMediaTime.MilliTicks plus MyTriggerStep and compared with
 /// the Time given to OnThreadWork; 0 means off.
 /// </summary>
 private long MyTriggerTime;
 private long MyTriggerStep;
 /// <summary>
 /// Last position requested through SendPosition(long), set on the sending side and never refreshed
 /// from the player.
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
 public TDVideoPlayer Player{
  get{
   return MyPlayer;
  }
 }

//########################################
//♠ コンストラクター
//========================================
//□ TDVideoThread
//----------------------------------------

 public TDVideoThread() : base(TDVideoThread.Message_MaxCount,TDVideoThread.ThreadMessage_MaxCount){
 }

//########################################
//♣ オープン・ステートの取得
//========================================

 private int GetOpenState(){
  int State;
  State = TDVideoThread.Open_Nothing;
  // Combines two flags: video only gives Open_Video, audio only gives Open_Audio, both give
  // Open_VideoAudio, and neither leaves Open_Nothing.
  if(MyPlayer.HasVideo){
   State = TDVideoThread.Open_Video;
  }
  if(MyPlayer.HasAudio){
   if(State == TDVideoThread.Open_Nothing){
    State = TDVideoThread.Open_Audio;
   } else{
    State = TDVideoThread.Open_VideoAudio;
   }
  }
  return State;
 }

//########################################
//☆ メッセージの実行
//========================================
//＝□ Message_Close
//----------------------------------------

 private void MessageClose(){
  // Once MyPlayer is null, every entry point returns at its first check, and OnThreadWork returns
  // false.
  MyPlayer.Release();
  MyPlayer = null;
 }

//========================================
//＝□ Message_OpenFile
//----------------------------------------

 private void MessageOpenFile(TDPlayerThreadMessage Message){
  // Value brings the source in and carries the Open code back; the memory and pointer variants
  // below follow the same pattern.
  if(MyPlayer.OpenSource((string)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDVideoThread.Open_Error;
  }
 }

//========================================
//＝□ Message_OpenMemory
//----------------------------------------

 private void MessageOpenMemory(TDPlayerThreadMessage Message){
  if(MyPlayer.OpenSource((TDDownloadMemory)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDVideoThread.Open_Error;
  }
 }

//========================================
//＝□ Message_OpenPointer
//----------------------------------------

 private void MessageOpenPointer(TDPlayerThreadMessage Message){
  if(MyPlayer.OpenSource((TDMemoryPointer)Message.Value) == true){
   Message.Value = GetOpenState();
  } else{
   Message.Value = TDVideoThread.Open_Error;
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
  // Play, Pause and Stop each reply with the state read after the call.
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
  // Unlike MessageClose, this keeps the player object, so later messages are still dispatched.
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
  // Null is a pure query, while a boxed long seeks first. The reply is Position read after any
  // seek.
  if(Message.Value != null){
   MyPlayer.Position = (long)Message.Value;
  }
  Message.Value = MyPlayer.Position;
 }

//========================================
//＝□ Message_Repeat
//----------------------------------------

 private void MessageRepeat(TDPlayerThreadMessage Message){
  // Null queries and gets the setting back in Value; a boxed bool sets it, and Value keeps the
  // sent bool. Volume below works the same way with a double.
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
  if(Message.Value == null){
   Message.Value = MyPlayer.Volume;
  } else{
   MyPlayer.Volume = (double)Message.Value;
  }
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
  // Image in Value and rectangle in Extra, as SendImage packs them; the next drawn Video frame or
  // the next paint request consumes the image.
  MyImage = (TDDrawImage)Message.Value;
  MySourceRectF = (RectangleF)Message.Extra;
 }

//========================================
//＝□ Message_Paint
//----------------------------------------

 private void MessagePaint(TDPlayerThreadMessage Message){
  TDDrawImage Image;
  RectangleF DestinationRectF;
  // Value optionally carries the target image, and Extra carries the rectangle passed as the last
  // MakeFrameImage argument, as SendPaint packs them.
  Image = (TDDrawImage)Message.Value;
  DestinationRectF = (RectangleF)Message.Extra;
//★ New_Image
  if(Image == null){
   // With no image given, MyImage is tried first, then the image parked in the image thread
   // message if no image notification is in flight. The parked slot is emptied when taken, and the
   // chosen image, possibly null, is written back to Value for the reply.
   Image = MyImage;
   if(Image == null){
    TDPlayerThreadMessage ThreadMessage;
    ThreadMessage = MyThreadMessageArray[TDVideoThread.ThreadMessage_Image];
    if(ThreadMessage.Send == false){
     Image = (TDDrawImage)ThreadMessage.Value;
     ThreadMessage.Value = null;
    }
   }
//★ Fix
   Message.Value = Image;
  }
  // Cleared even when an explicit image was passed, so any paint request discards a pending
  // Message_Image target.
  MyImage = null;
//★ Make_FrameImage
  if(Image != null && MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,new RectangleF(0.0F,0.0F,(float)Image.Width,(float)Image.Height),DestinationRectF) == false){
   // A failed draw releases the source and sends ErrorRelease from inside the handler; a null
   // image draws nothing and reports nothing.
   MyPlayer.Release();
   SendThreadMessage(TDVideoThread.ThreadMessage_ErrorRelease);
  }
 }

//========================================
//＝□ Message_Trigger
//----------------------------------------

 private void MessageTrigger(TDPlayerThreadMessage Message){
  // Null zeroes both fields to stop the trigger. A boxed long sets the interval and schedules the
  // first firing that far after TDMediaTime.MilliTicks.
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
  // The whole image rectangle serves as both rectangles, and the draw result is not checked.
  SourceRectF = new RectangleF(0.0F,0.0F,(float)Image.Width,(float)Image.Height);
  MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,SourceRectF,SourceRectF);
 }

//========================================
//＝□ Message_Preview
//----------------------------------------

 private void MessagePreview(TDPlayerThreadMessage Message){
  TDDrawImage Image;
  RectangleF SourceRectF;
//★ New_Position
  MyPlayer.Position = (long)Message.Extra;
//★ Make_FrameImage
  Image = (TDDrawImage)Message.Value;
  SourceRectF = new RectangleF(0.0F,0.0F,(float)Image.Width,(float)Image.Height);
  // Unlike MessageSnapShot, a frame is first made with MakeFrame after the seek to Extra. Only a
  // Video result with no player error is drawn, and that draw's own result is not checked.
  if(MyPlayer.HasError == false && MyPlayer.MakeFrame() == TDFrameState.Video){
   MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,SourceRectF,SourceRectF);
//★ Load_Image
  } else{
   // Any other outcome replaces the reply's Value with TDSymbolImages.StopLarge.
   Message.Value = TDSymbolImages.StopLarge;
  }
  // Extra returns the player's Position read after the seek and frame.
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
  Message = MyMessageArray[Index];
  // Indices without a case fall through untouched. The result callback after the switch is queued
  // for every index handled while a player exists, close included.
  switch(Index){
//☆ Message_Close
  case Message_Close:
   MessageClose();
   break;
//☆ Message_OpenFile
  case TDVideoThread.Message_OpenFile:
   MessageOpenFile(Message);
   break;
//☆ Message_OpenMemory
  case TDVideoThread.Message_OpenMemory:
   MessageOpenMemory(Message);
   break;
//☆ Message_OpenPointer
  case TDVideoThread.Message_OpenPointer:
   MessageOpenPointer(Message);
   break;
//☆ Message_State
  case TDVideoThread.Message_State:
   MessageState(Message);
   break;
//☆ Message_Play
  case TDVideoThread.Message_Play:
   MessagePlay(Message);
   break;
//☆ Message_Pause
  case TDVideoThread.Message_Pause:
   MessagePause(Message);
   break;
//☆ Message_Stop
  case TDVideoThread.Message_Stop:
   MessageStop(Message);
   break;
//☆ Message_Release
  case TDVideoThread.Message_Release:
   MessageRelease();
   break;
//☆ Message_Duration
  case TDVideoThread.Message_Duration:
   MessageDuration(Message);
   break;
//☆ Message_Position
  case TDVideoThread.Message_Position:
   MessagePosition(Message);
   break;
//☆ Message_Repeat
  case TDVideoThread.Message_Repeat:
   MessageRepeat(Message);
   break;
//☆ Message_Volume
  case TDVideoThread.Message_Volume:
   MessageVolume(Message);
   break;
//☆ Message_Size
  case TDVideoThread.Message_Size:
   MessageSize(Message);
   break;
//☆ Message_Image
  case TDVideoThread.Message_Image:
   MessageImage(Message);
   break;
//☆ Message_Paint
  case TDVideoThread.Message_Paint:
   MessagePaint(Message);
   break;
//☆ Message_Trigger
  case TDVideoThread.Message_Trigger:
   MessageTrigger(Message);
   break;
//☆ Message_SnapShot
  case TDVideoThread.Message_SnapShot:
   MessageSnapShot(Message);
   break;
//☆ Message_Preview
  case TDVideoThread.Message_Preview:
   MessagePreview(Message);
   break;
//☆ Message_Step
  case TDVideoThread.Message_Step:
   MessageStep(Message);
   break;
  }
//★ Send_ThreadMessage
  MyThreadDispatcher.BeginInvoke(DispatcherPriority.Normal,MyResultHandle,Index); // Mono has only the priority-first overload
 }

//========================================
//＝□ OnThreadResult
//----------------------------------------

 protected override void OnThreadResult(int Index){
//★ If_Abort
  if(MyPlayer == null){
   // Results are ignored after close. Otherwise, clearing Send for the thread message at Index is
   // what lets OnThreadWork and MessagePaint take the next image from that slot.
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
  MyPlayer = new TDVideoPlayer();
//★ StartUp_Graphics
  TDMediaGraphics.StartUp();
 }

//########################################
//☆ スレッドの実行
//========================================
//＝□ OnThreadWork
//----------------------------------------

 protected override bool OnThreadWork(long Time){
//★ If_Abort
  if(MyPlayer == null){
   // false only once the player has been closed; every other path returns true.
   return false;
  }
//★ Check_Handle
  if(MyPlayer.HasHandle == false){
   // With no open handle, no frame is made and the trigger check is skipped too.
   return true;
  }
//★ Make_Frame
  switch(MyPlayer.MakeFrame()){
//☆ Send_Error
  case TDFrameState.Error:
   // A frame error releases the source, reports ErrorRelease and returns before the trigger check.
   MyPlayer.Release();
   SendThreadMessage(TDVideoThread.ThreadMessage_ErrorRelease);
   return true;
//☆ Send_Ended
  case TDFrameState.Ended:
   // The end is reported, and the trigger check below still runs.
   SendThreadMessage(TDVideoThread.ThreadMessage_Ended);
   break;
//☆ Send_Video
  case TDFrameState.Video:
//★ Check_Request
   TDPlayerThreadMessage ThreadMessage;
   ThreadMessage = MyThreadMessageArray[TDVideoThread.ThreadMessage_Image];
   // Draws only after OnThreadResult has cleared Send for the previous image notification; frames
   // made before then are not shown.
   if(ThreadMessage.Send == false){
//★ New_Image
    TDDrawImage Image;
    RectangleF SourceRectF;
    Image = MyImage;
    SourceRectF = MySourceRectF;
    // MyImage with MySourceRectF is preferred. Otherwise the image and rectangle parked in the
    // image thread message are used and its Value is cleared, so a later frame finds nothing
    // unless a new image is supplied.
    if(Image == null){
     Image = (TDDrawImage)ThreadMessage.Value;
     if(Image == null){
      // With no target image, the break leaves the switch and the frame is not drawn.
      break;
     }
     SourceRectF = (RectangleF)ThreadMessage.Extra;
//★ Clear_Image
     ThreadMessage.Value = null;
    }
//★ Load_Image
    if(MyPlayer.MakeFrameImage(Image.Memory,Image.Width,Image.Height,new RectangleF(0.0F,0.0F,Image.Width,Image.Height),SourceRectF) == true){
     // The drawn image is sent with the player's current position; a failed draw is treated like a
     // frame error.
     SendThreadMessage(TDVideoThread.ThreadMessage_Image,Image,MyPlayer.Position);
//★ Send_Error
    } else{
     MyPlayer.Release();
     SendThreadMessage(TDVideoThread.ThreadMessage_ErrorRelease);
    }
    // MyImage serves one drawn frame only. No player state is tracked here, since the trigger
    // below ignores it.
    MyImage = null;
   }
   break;
//☆ Send_Audio
  case TDFrameState.Audio:
   // An Audio frame state sends ErrorImage with no payload and goes on to the trigger check.
   SendThreadMessage(TDVideoThread.ThreadMessage_ErrorImage);
   break;
//☆ Do_Nothing
  case TDFrameState.Nothing:
   break;
  }
//★ Send_Trigger
  if(MyTriggerTime != 0 && MyTriggerTime < Time){
   // Reschedules from the due tick, not from Time, and ignores the player state: step 500, due
   // 10,700 and Time 10,730 give 11,200. If several intervals were missed, one trigger fires per
   // pass until the due tick is no longer below Time.
   MyTriggerTime = MyTriggerTime + MyTriggerStep;
   SendThreadMessage(TDVideoThread.ThreadMessage_Trigger,MyPlayer.Position);
  }
  return true;
 }

//########################################
//♠ send メソッド
//========================================
//□ SendOpenFile
//----------------------------------------

 public bool SendOpenFile(string FilePath){
  // Each Send method posts its index and optional payload with SendMessage and returns
  // SendMessage's result.
  return SendMessage(TDVideoThread.Message_OpenFile,FilePath);
 }

//========================================
//□ SendOpenMemory
//----------------------------------------

 public bool SendOpenMemory(TDDownloadMemory Memory){
  return SendMessage(TDVideoThread.Message_OpenMemory,Memory);
 }

//========================================
//□ SendOpenPointer
//----------------------------------------

 public bool SendOpenPointer(TDMemoryPointer Pointer){
  return SendMessage(TDVideoThread.Message_OpenPointer,Pointer);
 }

//========================================
//□ SendState
//----------------------------------------

 public bool SendState(){
  return SendMessage(TDVideoThread.Message_State);
 }

//========================================
//□ SendPlay
//----------------------------------------

 public bool SendPlay(){
  return SendMessage(TDVideoThread.Message_Play);
 }

//========================================
//□ SendPause
//----------------------------------------

 public bool SendPause(){
  return SendMessage(TDVideoThread.Message_Pause);
 }

//========================================
//□ SendStop
//----------------------------------------

 public bool SendStop(){
  return SendMessage(TDVideoThread.Message_Stop);
 }

//========================================
//□ SendRelease
//----------------------------------------

 public bool SendRelease(){
  return SendMessage(TDVideoThread.Message_Release);
 }

//========================================
//□ SendDuration
//----------------------------------------

 public bool SendDuration(){
  return SendMessage(TDVideoThread.Message_Duration);
 }

//========================================
//□ SendPosition
//----------------------------------------

 public bool SendPosition(){
  return SendMessage(TDVideoThread.Message_Position,null);
 }

//========================================
//□ SendPosition
//----------------------------------------

 public bool SendPosition(long Position){
  // Records the request for the Position property, then posts it boxed as a long, which
  // MessagePosition's cast requires.
  MyPosition = Position;
  return SendMessage(TDVideoThread.Message_Position,Position);
 }

//========================================
//□ SendRepeat
//----------------------------------------

 public bool SendRepeat(){
  return SendMessage(TDVideoThread.Message_Repeat,null);
 }

//========================================
//□ SendRepeat
//----------------------------------------

 public bool SendRepeat(bool Repeat){
  return SendMessage(TDVideoThread.Message_Repeat,Repeat);
 }

//========================================
//□ SendVolume
//----------------------------------------

 public bool SendVolume(){
  return SendMessage(TDVideoThread.Message_Volume,null);
 }

//========================================
//□ SendVolume
//----------------------------------------

 public bool SendVolume(double Volume){
  return SendMessage(TDVideoThread.Message_Volume,Volume);
 }

//========================================
//□ SendSize
//----------------------------------------

 public bool SendSize(){
  return SendMessage(TDVideoThread.Message_Size);
 }

//========================================
//□ SendImage
//----------------------------------------

 public bool SendImage(TDDrawImage Image,RectangleF RectF){
  return SendMessage(TDVideoThread.Message_Image,Image,RectF);
 }

//========================================
//□ SendPaint
//----------------------------------------

 public bool SendPaint(RectangleF RectF){
  // With no image, MessagePaint falls back to MyImage or the parked thread-message image, and
  // RectF is passed as the last MakeFrameImage argument.
  return SendMessage(TDVideoThread.Message_Paint,null,RectF);
 }

//========================================
//□ SendPaint
//----------------------------------------

 public bool SendPaint(TDDrawImage Image,RectangleF RectF){
  // An explicit image is drawn into directly, and MyImage is still cleared.
  return SendMessage(TDVideoThread.Message_Paint,Image,RectF);
 }

//========================================
//□ SendTriggerStop
//----------------------------------------

 public bool SendTriggerStop(){
  return SendMessage(TDVideoThread.Message_Trigger,null);
 }

//========================================
//□ SendTriggerRun
//----------------------------------------

 public bool SendTriggerRun(long MilliSecond){
  // MilliSecond is both the delay before the first trigger and the interval after it.
  return SendMessage(TDVideoThread.Message_Trigger,MilliSecond);
 }

//========================================
//□ SendStep
//----------------------------------------

 public bool SendStep(long Step){
  // Relative seek; the reply is the position read after the seek.
  return SendMessage(TDVideoThread.Message_Step,Step);
 }

//========================================
//□ SendSnapShot
//----------------------------------------

 public bool SendSnapShot(TDDrawImage Image){
  return SendMessage(TDVideoThread.Message_SnapShot,Image);
 }

//========================================
//□ SendPreview
//----------------------------------------

 public bool SendPreview(TDDrawImage Image,long Position){
  // Image in Value and position in Extra. The reply may swap Value for a stop symbol, and Extra
  // returns the position after the seek.
  return SendMessage(TDVideoThread.Message_Preview,Image,Position);
 }
	}
}
