/*
 * Renders one file per run on a worker thread (video, audio tags and cover art, GIF and icon
 * animations, symbols, documents and still images) into two alternating output buffers that are
 * sent out through Update. OnThreadWork takes the TDFilePlayerStart from ThreadObject and picks a
 * Play or Make method. That method opens a decoder, sends a begin update and loops on
 * TDThread.DoEvents until StateRun turns false or decoding fails. Thread_MessageEvent forwards
 * playback, seek, volume and repeat changes to the decoder chosen by MyFileType, and it recomputes
 * the zoom and pan fields. Those changes only raise MyUpdateImage or MyResizeImage; the running
 * loop sees the flags on its next pass and redraws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    //=========================================================================
    //  文件播放线程
    //-------------------------------------------------------------------------
    public class TDFilePlayerThread : TDThread
    {
        // 文件播放器
        private TDVideoPlayer MyVideoPlayer;

        // 影像图片
        private TDDrawImage MyImage;
        /// <summary>
        /// Second output buffer. GetImageLock hands out MyImage or this one, whichever has Lock
        /// cleared, so a new frame can be drawn while the other buffer is still locked.
        /// </summary>
        private TDDrawImage MyImageBackup;
        /// <summary>
        /// Full-resolution picture for the still-image modes. UpdateImage stretches from it when
        /// MyZoom is at least 1, and PlayImage builds MyImageArray from it.
        /// </summary>
        private TDDrawImage MyImageOrginal;
        /// <summary>
        /// Reduced copies of MyImageOrginal built by PlayImage. The last index is made directly
        /// from the original, each lower index from the one above it, so index 0 is the smallest.
        /// It stays null when the picture is small enough that no level is needed.
        /// </summary>
        private TDDrawImage[] MyImageArray;

        // 显示表面
        private TDDrawSurface MySurface;

        // 播放器状态
        private TDPlayerState MyVideoState;

        // 压缩线程
        private TDCompressImage MyCompress;

        // 媒体读取器
        private TDFileReader MyReader;

        // 图标播放器
        private TDIconPlayer MyIconPlayer;

        // 动画播放器
        private TDAnimatePlayer MyAnimatePlayer;

        // 图像缩略器
        private TDImageThumbnail MyImageMaker;

        // 音频缩略器
        private TDAudioThumbnail MyAudioMaker;

        // 符号播放器
        private TDSymbolPlayer MySymbolPlayer;

        // 文件缩略器
        private TDDocumentThumbnail MyDocumentMaker;

        /// <summary>
        /// Decoder for the picture-animation mode; it takes its own volume and repeat settings, as
        /// the video decoder does.
        /// </summary>
        private TDPictureAnimationPlayer MyPictureAnimationPlayer;

        /// <summary>
        /// Repeat setting kept across files. PlayVideo, PlayIcon, PlayAnimate, PlaySymbol and
        /// PlayPictureAnimation copy it into their decoder when they open one.
        /// </summary>
        private bool MyRepeat;
        /// <summary>
        /// Set when MyImageWidth or MyImageHeight changed. ResizeImage resizes each buffer only
        /// when that buffer is next locked, and it clears the flag once both buffers have the new
        /// size.
        /// </summary>
        private bool MyResizeImage;
        /// <summary>
        /// Redraw request raised by the zoom, pan, size and seek methods. The playback loops check
        /// it on each pass, and the Update...Frame methods clear it after they fill a buffer. It
        /// stays set when no buffer was free, so the redraw is retried on the next pass.
        /// </summary>
        private bool MyUpdateImage;
        /// <summary>
        /// Set after the video decoder reports MediaError. While it is set, UpdateVideoFrame and
        /// UpdatePictureAnimationFrame send an error update instead of drawing, until a MediaFrame
        /// result clears it.
        /// </summary>
        private bool MyErrorFrame;
        /// <summary>
        /// True when the zoom is exactly 1, one frame pixel per output pixel; the picture updates
        /// pass it on as OrginalSize.
        /// </summary>
        private bool MyImageOrginalSize;

        /// <summary>
        /// Width and height of both output buffers; CreateImages and ResizeImage give the buffers
        /// this size.
        /// </summary>
        private int MyImageWidth;
        private int MyImageHeight;
        /// <summary>
        /// Top-left offset of the output buffer inside the display area. It is nonzero when the
        /// scaled frame is smaller than the area and is centred, and every image update sends it as
        /// ImagePosition.
        /// </summary>
        private Point MyImagePosition;
        /// <summary>
        /// Size of the display area, taken from the start object or from a Size message.
        /// </summary>
        private Size MyImageSize;

        /// <summary>
        /// Destination rectangle in the output buffer for the float drawing path, anchored at 0,0
        /// with the buffer size.
        /// </summary>
        private RectangleF MyImageRectF;
        /// <summary>
        /// Source rectangle in frame pixels for the float path: the part of the frame visible after
        /// zoom and pan, clamped to lie inside the frame.
        /// </summary>
        private RectangleF MyFrameRectF;
        /// <summary>
        /// Source rectangle for the still-image path, in pixels of MyImageOrginal; the compressed
        /// drawing divides it by the pyramid factor to address a smaller level.
        /// </summary>
        private RectangleD MyFrameRectD;
        /// <summary>
        /// Selects which decoder the message handlers talk to. Most still-image paths set Text here
        /// so zoom and pan use the double-precision methods.
        /// </summary>
        private TDFileType MyFileType;

        /// <summary>
        /// Output-pixel coordinates at which the source window started when MyImage was last drawn.
        /// UpdateImageCompress uses them to scroll instead of redrawing; -1 in X means the buffer
        /// content is invalid and must be drawn in full.
        /// </summary>
        private int MyImageStartX;
        private int MyImageStartY;
        /// <summary>
        /// Same as MyImageStartX/Y but for MyImageBackup. The two buffers alternate, so each has to
        /// remember what it was last drawn with.
        /// </summary>
        private int MyBackupStartX;
        private int MyBackupStartY;

        /// <summary>
        /// Offset between the pointer and the pan origin, captured when a drag begins, so each Move
        /// keeps the grabbed point under the pointer.
        /// </summary>
        private double MyImageRefPosX;
        private double MyImageRefPosY;
        /// <summary>
        /// Pan origin of the scaled frame in display pixels. It is 0 or negative while the scaled
        /// frame is larger than the area, and the visible source window starts at -MyImagePosX /
        /// MyZoom.
        /// </summary>
        private double MyImagePosX;
        private double MyImagePosY;
        /// <summary>
        /// Output pixels per frame pixel: above 1 enlarges, below 1 shrinks.
        /// </summary>
        private double MyZoom;
        /// <summary>
        /// Lower zoom limit for still images, set by SetImageSizeD: the fit-to-area zoom, but never
        /// above 1.
        /// </summary>
        private double MyZoomMin;
        /// <summary>
        /// Upper zoom limit, 10 from the constructor. The fit methods also pretend the frame is
        /// this many times larger, so small frames are enlarged to fill the area.
        /// </summary>
        private int MyZoomMax;

        /// <summary>
        /// Last requested volume, stored even when no decoder is open so the next decoder opened
        /// starts with it.
        /// </summary>
        private double MyVolume;

        /// <summary>
        /// Last position reported with VideoAudioRun; MakeVideoFrame and MakePictureAnimationFrame
        /// skip the update when the position has not moved.
        /// </summary>
        private long MyVideoPosition;

        /// <summary>
        /// Localized labels that prefix each audio tag line built in MakeAudioBegin.
        /// </summary>
        private string[] MyLanguage;

        //---------------------------------------------------------------------
        //  重复
        //---------------------------------------------------------------------
        public bool Repeat
        {
            get
            {
                return MyRepeat;
            }
            set
            {
                // Only the field changes here. A decoder that is already running keeps its setting
                // until a Repeat message goes through SetRepeat.
                MyRepeat = value;
            }
        }

        //---------------------------------------------------------------------
        //  音量
        //---------------------------------------------------------------------
        public double Volume
        {
            get
            {
                return MyVolume;
            }
            set
            {
                // Only the stored value changes; the running decoder gets a new volume through a
                // Volume message and SetVolume.
                MyVolume = value;
            }
        }

        public TDFilePlayerThread()
        {
            // Label table for the audio tag lines, indexed by the TDFileThumbnailLanguage
            // constants.
            MyLanguage = TDFileThumbnailLanguage.PlayerThreadText;

            // Registers the handler that turns incoming TDFilePlayerMessage objects into calls on
            // the current decoder and geometry.
            MyMessageHandle = Thread_MessageEvent;

            // Starts at full volume with a zoom ceiling of 10; MyZoomMax also scales the fit
            // computations when a file begins.
            MyVolume = 1;
            MyZoomMax = 10;
        }

        //---------------------------------------------------------------------
        //  信息处理
        //---------------------------------------------------------------------
        private void Thread_MessageEvent(object Object)
        {
            // The cast assumes every message posted to this thread is a TDFilePlayerMessage; a
            // message of any other type throws InvalidCastException here.
            TDFilePlayerMessage LMessage = (TDFilePlayerMessage)Object;
            switch (LMessage.Type)
            {
                // Volume and repeat are both stored and pushed to the running decoder, so they
                // also hold for the next file.
                case TDFilePlayerMessageType.Volume:
                    {
                        SetVolume(LMessage);
                        break;
                    }
                case TDFilePlayerMessageType.Repeat:
                    {
                        SetRepeat(LMessage);
                        break;
                    }
                // Switches a still image or audio cover between exact 1:1 and the fitted view.
                case TDFilePlayerMessageType.OrginalSize:
                    {
                        SetOrginalSize(LMessage);
                        break;
                    }
                // Stop, play and pause go to the decoder for MyFileType; other state values are
                // ignored.
                case TDFilePlayerMessageType.State:
                    {
                        switch (LMessage.State)
                        {
                            case TDPlayerState.Stop:
                                {
                                    SetStop();
                                    break;
                                }
                            case TDPlayerState.Play:
                                {
                                    SetPlay();
                                    break;
                                }
                            case TDPlayerState.Pause:
                                {
                                    SetPause();
                                    break;
                                }
                        }
                        break;
                    }
                // Seeking is a three-step drag: Begin remembers the play state and pauses, Move
                // seeks, and End seeks once more and resumes only if the decoder was playing at
                // Begin.
                case TDFilePlayerMessageType.Time:
                    {
                        switch (LMessage.PositionType)
                        {
                            case TDImageGroupAction.Begin:
                                {
                                    SetTimeBegin(LMessage.PositionTime);
                                    break;
                                }
                            case TDImageGroupAction.Move:
                                {
                                    SetTime(LMessage.PositionTime);
                                    break;
                                }
                            case TDImageGroupAction.End:
                                {
                                    SetTimeEnd(LMessage.PositionTime);
                                    break;
                                }
                        }
                        break;
                    }
                case TDFilePlayerMessageType.Size:
                    {
                        SetSize(LMessage);
                        break;
                    }
                case TDFilePlayerMessageType.Zoom:
                    {
                        SetZoom(LMessage);
                        break;
                    }
                // Pan drag in the same Begin, Move, End pattern; only Move changes the view.
                case TDFilePlayerMessageType.Position:
                    {
                        switch (LMessage.PositionType)
                        {
                            case TDImageGroupAction.Begin:
                                {
                                    // Stores the pointer minus the current pan, so at Move the new
                                    // pan is the pointer minus this offset. Example: pan -100 and
                                    // pointer 300 give offset 400; moving the pointer to 250 gives
                                    // pan -150.
                                    MyImageRefPosX = LMessage.Position.X - MyImagePosX;
                                    MyImageRefPosY = LMessage.Position.Y - MyImagePosY;
                                    break;
                                }
                            case TDImageGroupAction.Move:
                                {
                                    // SetPosition clamps the result, so the frame cannot be
                                    // dragged past the edges of the display area.
                                    SetPosition(LMessage.Position.X - MyImageRefPosX, LMessage.Position.Y - MyImageRefPosY);
                                    break;
                                }
                            case TDImageGroupAction.End:
                                {
                                    // Clearing the offset ends the drag; a Move arriving without a
                                    // Begin then uses the pointer position itself as the pan.
                                    MyImageRefPosX = 0;
                                    MyImageRefPosY = 0;
                                    break;
                                }
                        }
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  获取影像区域
        //---------------------------------------------------------------------
        private Rectangle GetImageRect(int Width, int Height, int NewWidth, int NewHeight)
        {
            // Fits a Width x Height box into NewWidth x NewHeight, keeping the aspect ratio and
            // centring it. A box that already fits is centred at its own size and never enlarged.
            // Most callers pass the frame size times MyZoomMax as the box, so the fit is skipped
            // only when even the enlarged box is no bigger than the area.
            if (Width <= NewWidth && Height <= NewHeight)
                return new Rectangle((NewWidth - Width) / 2, (NewHeight - Height) / 2, Width, Height);
            else
            {
                long LWidth;
                // A portrait box first tries full height; if the width that gives fits the area,
                // the result is a band centred horizontally.
                if (Width < Height)
                {
                    // Uses a long product so a box already multiplied by 10 cannot overflow int.
                    // Example: box 300x600 into 800x400 gives width 300*400/600 = 200, so the rect
                    // is 300,0,200,400.
                    LWidth = ((long)Width * NewHeight) / Height;
                    // Keeps a very thin box at least one pixel wide after integer division.
                    if (LWidth == 0)
                        LWidth = 1;
                    if (LWidth <= NewWidth)
                        return new Rectangle((int)(NewWidth - LWidth) / 2, 0, (int)LWidth, NewHeight);
                }

                // Otherwise fit to the full width and centre vertically. Example: box 6400x4800
                // into 800x600 gives height 4800*800/6400 = 600, so the rect is 0,0,800,600.
                long LHeight = ((long)Height * NewWidth) / Width;
                if (LHeight == 0)
                    LHeight = 1;
                if (LHeight <= NewHeight)
                    return new Rectangle(0, (int)(NewHeight - LHeight) / 2, NewWidth, (int)LHeight);
                else
                {
                    // The full-width fit is too tall, so fit to the full height instead and centre
                    // horizontally.
                    LWidth = ((long)Width * NewHeight) / Height;
                    if (LWidth == 0)
                        LWidth = 1;
                    return new Rectangle((int)(NewWidth - LWidth) / 2, 0, (int)LWidth, NewHeight);
                }
            }
        }

        //---------------------------------------------------------------------
        //  获取影像区域
        //---------------------------------------------------------------------
        private RectangleF GetImageRectF(int Width, int Height, int NewWidth, int NewHeight)
        {
            // Twin of GetImageRect with the same integer arithmetic and a float result. A box
            // equal to the area on one side is scaled here rather than centred as is, because this
            // test is strict.
            if (Width < NewWidth && Height < NewHeight)
                return new RectangleF((NewWidth - Width) / 2, (NewHeight - Height) / 2, Width, Height);
            else
            {
                long LWidth;
                if (Width < Height)
                {
                    LWidth = ((long)Width * NewHeight) / Height;
                    if (LWidth == 0)
                        LWidth = 1;
                    if (LWidth <= NewWidth)
                        return new RectangleF((int)(NewWidth - LWidth) / 2, 0, (int)LWidth, NewHeight);
                }

                long LHeight = ((long)Height * NewWidth) / Width;
                if (LHeight == 0)
                    LHeight = 1;
                if (LHeight <= NewHeight)
                    return new RectangleF(0, (int)(NewHeight - LHeight) / 2, NewWidth, (int)LHeight);
                else
                {
                    LWidth = ((long)Width * NewHeight) / Height;
                    if (LWidth == 0)
                        LWidth = 1;
                    return new RectangleF((int)(NewWidth - LWidth) / 2, 0, (int)LWidth, NewHeight);
                }
            }
        }

        //---------------------------------------------------------------------
        //  获取影像区域
        //---------------------------------------------------------------------
        private RectangleD GetImageRectD(double Width, double Height, double NewWidth, double NewHeight)
        {
            // Double version used by the still-image path. It keeps fractional sizes and offsets
            // and has no one-pixel floor, so rounding is left to SetImageSizeD.
            if (Width < NewWidth && Height < NewHeight)
                return new RectangleD((NewWidth - Width) / 2, (NewHeight - Height) / 2, Width, Height);
            else
            {
                double LWidth;
                if (Width < Height)
                {
                    LWidth = (Width * NewHeight) / Height;
                    if (LWidth <= NewWidth)
                        return new RectangleD((NewWidth - LWidth) / 2, 0, LWidth, NewHeight);
                }

                // Example: box 20000x10000 into 800x600 gives height 10000*800/20000 = 400, so the
                // rect is 0,100,800,400.
                double LHeight = (Height * NewWidth) / Width;
                if (LHeight <= NewHeight)
                    return new RectangleD(0, (NewHeight - LHeight) / 2, NewWidth, LHeight);
                else
                {
                    LWidth = (Width * NewHeight) / Height;
                    return new RectangleD((NewWidth - LWidth) / 2, 0, LWidth, NewHeight);
                }
            }
        }

        //---------------------------------------------------------------------
        //  获取显示比例
        //---------------------------------------------------------------------
        private double GetZoom(int OrginalWidth, int OrginalHeight, int MaxWidth, int MaxHeight, int NewWidth, int NewHeight)
        {
            double LWidth;
            double LHeight;

            // Works out the size the Max box takes when fitted into the New box, by the same rules
            // as GetImageRect. It returns the mean of the horizontal and vertical ratios of that
            // size to the Orginal size. Example: frame 640x480, box 6400x4800, area 800x600 fit to
            // 800x600, giving zoom (1.25 + 1.25) / 2 = 1.25.
            if (MaxWidth < NewWidth && MaxHeight < NewHeight)
            {
                // A box strictly smaller than the area keeps its size. Example: a 16x16 icon times
                // 10 is 160x160 inside 800x600, so the zoom is 160/16 = 10, which is also why the
                // zoom never exceeds MyZoomMax here.
                LWidth = MaxWidth;
                LHeight = MaxHeight;
            }
            else if (MaxWidth < MaxHeight)
            {
                // Portrait box: fit to the full height and scale the width to match.
                LWidth = ((double)MaxWidth * NewHeight) / MaxHeight;
                LHeight = NewHeight;
            }
            else
            {
                LWidth = NewWidth;
                LHeight = ((double)MaxHeight * NewWidth) / MaxWidth;
                if (LHeight > NewHeight)
                {
                    LWidth = ((double)MaxWidth * NewHeight) / MaxHeight;
                    LHeight = NewHeight;
                }
            }
            // When the aspect ratio is preserved both ratios are equal; the mean only smooths
            // rounding between the axes.
            return (LWidth / OrginalWidth + LHeight / OrginalHeight) / 2;
        }

        //---------------------------------------------------------------------
        //  获取显示比例
        //---------------------------------------------------------------------
        private double GetZoomD(double Width, double Height, double NewWidth, double NewHeight)
        {
            // Mean of the two axis scale factors from Width x Height to NewWidth x NewHeight.
            // Example: 2000x1000 shown as 800x400 gives (0.4 + 0.4) / 2 = 0.4.
            return (NewWidth / Width + NewHeight / Height) / 2;
        }

        //---------------------------------------------------------------------
        //  获取影像
        //---------------------------------------------------------------------
        private TDDrawImage GetImageLock()
        {
            // Hands out the first buffer whose Lock is clear and sets Lock, so the same buffer is
            // not drawn into twice while held. With both locked it returns null; the callers then
            // skip drawing and leave MyUpdateImage set, so the loop tries again.
            if (!MyImage.Lock)
            {
                MyImage.Lock = true;
                return MyImage;
            }
            if (!MyImageBackup.Lock)
            {
                MyImageBackup.Lock = true;
                return MyImageBackup;
            }
            return null;
        }

        //---------------------------------------------------------------------
        //  获取压缩影像
        //---------------------------------------------------------------------
        private TDDrawImage GetImageCompress(out double Factor)
        {
            // Without a pyramid the original is small enough to be drawn from directly, with
            // factor 1.
            if (MyImageArray == null)
            {
                Factor = 1;
                return MyImageOrginal;
            }

            // Target size of the whole picture at the current zoom, at least 1x1.
            int LWidth = Convert.ToInt32(MyImageOrginal.Width * MyZoom);
            int LHeight = Convert.ToInt32(MyImageOrginal.Height * MyZoom);
            if (LHeight < 1)
                LHeight = 1;
            if (LWidth < 1)
                LWidth = 1;

            // Factor is the divisor from original pixels to level pixels. It starts at 2 to the
            // power of the level count for the smallest level at index 0 and halves at each step
            // up, which assumes each level is half the size of the one above it.
            Factor = Math.Pow(2, MyImageArray.Length);
            for (int i = 0; i < MyImageArray.Length; i++)
            {
                TDDrawImage LImageCompress = MyImageArray[i];
                // Returns the smallest level that is still larger than the target on both axes, so
                // shrinking always starts from more pixels than are shown. Example: original
                // 8000x6000 with levels 2000x1500 and 4000x3000; zoom 0.1 gives target 800x600 and
                // returns level 0 with factor 4, while zoom 0.3 gives 2400x1800 and returns level
                // 1 with factor 2.
                if ((LImageCompress.Width > LWidth) && (LImageCompress.Height > LHeight))
                    return LImageCompress;
                Factor /= 2;
            }
            // No level is larger than the target, so the picture is drawn from the original.
            return MyImageOrginal;
        }

        //---------------------------------------------------------------------
        //  设置影像显示比例
        //---------------------------------------------------------------------
        private void SetImageZoom(bool Zoom, Point Position, Size FrameSize)
        {
            double LFactor;
            // The lower limit is the zoom at which the whole frame just fits the area, capped at
            // 1, so a frame smaller than the area can go down to 1:1 but no further. Example:
            // frame 4000x3000 in 800x600 gives 0.2, and a 100x100 frame gives 1.
            double LMinimum = GetZoom(FrameSize.Width, FrameSize.Height,
                FrameSize.Width, FrameSize.Height,
                MyImageSize.Width, MyImageSize.Height);
            if (LMinimum > 1)
                LMinimum = 1;

            // Each step changes the zoom by a factor of 1.2: true divides, false multiplies.
            if (Zoom)
                LFactor = MyZoom / 1.2;
            else
                LFactor = MyZoom * 1.2;
            if (LFactor < LMinimum)
                LFactor = LMinimum;
            else if (LFactor > MyZoomMax)
                LFactor = MyZoomMax;

            // When clamping leaves the zoom unchanged, for example stepping past a limit, nothing
            // changes and no redraw is requested.
            if (MyZoom == LFactor)
                return;

            // Moves the pan so that the frame point under Position stays there after the zoom
            // change. Example: pan 0, zoom 1, Position.X 100 and new zoom 2 give pan -100, and
            // frame point (100 - (-100)) / 2 = 100 is still at 100.
            MyImagePosX += ((Position.X - MyImagePosX) / LFactor - (Position.X - MyImagePosX) / MyZoom) * LFactor;
            MyImagePosY += ((Position.Y - MyImagePosY) / LFactor - (Position.Y - MyImagePosY) / MyZoom) * LFactor;
            MyZoom = LFactor;

            MyImageOrginalSize = LFactor == 1;

            // Size of the whole frame at the new zoom, in display pixels, at least 1x1.
            int LWidth = Convert.ToInt32(FrameSize.Width * LFactor);
            int LHeight = Convert.ToInt32(FrameSize.Height * LFactor);
            if (LWidth < 1)
                LWidth = 1;
            if (LHeight < 1)
                LHeight = 1;

            // Keeps the pan between 0 and area minus scaled size, so no gap opens at an edge while
            // the scaled frame is larger than the area.
            if (MyImagePosX > 0)
                MyImagePosX = 0;
            if (MyImagePosY > 0)
                MyImagePosY = 0;
            if (MyImagePosX < MyImageSize.Width - LWidth)
                MyImagePosX = MyImageSize.Width - LWidth;
            if (MyImagePosY < MyImageSize.Height - LHeight)
                MyImagePosY = MyImageSize.Height - LHeight;

            // A scaled frame wider than the area fills it, and the buffer is cut to the area
            // width. A narrower one is centred, with its offset stored in MyImagePosition; the
            // positive MyImagePosX that results makes the source X below clamp to 0, so the whole
            // frame width is drawn.
            if (LWidth > MyImageSize.Width)
            {
                LWidth = MyImageSize.Width;
                MyImagePosition.X = 0;
            }
            else
            {
                MyImagePosition.X = (MyImageSize.Width - LWidth) / 2;
                MyImagePosX = MyImagePosition.X * LFactor;
            }
            if (LHeight > MyImageSize.Height)
            {
                LHeight = MyImageSize.Height;
                MyImagePosition.Y = 0;
            }
            else
            {
                MyImagePosition.Y = (MyImageSize.Height - LHeight) / 2;
                MyImagePosY = MyImagePosition.Y * LFactor;
            }

            // Only a real size change schedules a buffer resize.
            if (MyImageWidth != LWidth || MyImageHeight != LHeight)
            {
                MyImageWidth = LWidth;
                MyImageHeight = LHeight;
                MyResizeImage = true;
            }
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);

            // Visible window in frame pixels: the pan divided by the zoom gives the left edge and
            // the buffer size divided by the zoom gives the width, both clamped into the frame.
            float LX = Convert.ToSingle(-MyImagePosX / LFactor);
            float LY = Convert.ToSingle(-MyImagePosY / LFactor);
            float LWidthF = Convert.ToSingle((double)MyImageWidth / LFactor);
            float LHeightF = Convert.ToSingle((double)MyImageHeight / LFactor);
            if (LWidthF > FrameSize.Width)
                LWidthF = FrameSize.Width;
            if (LHeightF > FrameSize.Height)
                LHeightF = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            // If the window would run past the right or bottom edge, slide it back inside the
            // frame.
            if (LX + LWidthF > FrameSize.Width)
                LX = FrameSize.Width - LWidthF;
            if (LY + LHeightF > FrameSize.Height)
                LY = FrameSize.Height - LHeightF;
            MyFrameRectF = new RectangleF(LX, LY, LWidthF, LHeightF);

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像显示比例
        //---------------------------------------------------------------------
        private void SetImageZoom(double Factor, Point Position, Size FrameSize)
        {
            // Same steps as the stepping overload, but the requested zoom is taken as given before
            // clamping; SetOrginalSize uses it with 1 for the 1:1 view of cover art.
            double LMinimum = GetZoom(FrameSize.Width, FrameSize.Height,
                FrameSize.Width, FrameSize.Height,
                MyImageSize.Width, MyImageSize.Height);
            if (LMinimum > 1)
                LMinimum = 1;

            if (Factor < LMinimum)
                Factor = LMinimum;
            else if (Factor > MyZoomMax)
                Factor = MyZoomMax;

            if (MyZoom == Factor)
                return;

            // Same anchor correction as the stepping overload: the frame point under Position
            // keeps its place.
            MyImagePosX += ((Position.X - MyImagePosX) / Factor - (Position.X - MyImagePosX) / MyZoom) * Factor;
            MyImagePosY += ((Position.Y - MyImagePosY) / Factor - (Position.Y - MyImagePosY) / MyZoom) * Factor;
            MyZoom = Factor;

            MyImageOrginalSize = Factor == 1;

            // From here on the steps match the stepping overload: clamp the pan, centre or fill on
            // each axis, resize the buffers if needed and recompute the visible window.
            int LWidth = Convert.ToInt32(FrameSize.Width * Factor);
            int LHeight = Convert.ToInt32(FrameSize.Height * Factor);
            if (LWidth < 1)
                LWidth = 1;
            if (LHeight < 1)
                LHeight = 1;

            if (MyImagePosX > 0)
                MyImagePosX = 0;
            if (MyImagePosY > 0)
                MyImagePosY = 0;
            if (MyImagePosX < MyImageSize.Width - LWidth)
                MyImagePosX = MyImageSize.Width - LWidth;
            if (MyImagePosY < MyImageSize.Height - LHeight)
                MyImagePosY = MyImageSize.Height - LHeight;

            if (LWidth > MyImageSize.Width)
            {
                LWidth = MyImageSize.Width;
                MyImagePosition.X = 0;
            }
            else
            {
                MyImagePosition.X = (MyImageSize.Width - LWidth) / 2;
                MyImagePosX = MyImagePosition.X * Factor;
            }
            if (LHeight > MyImageSize.Height)
            {
                LHeight = MyImageSize.Height;
                MyImagePosition.Y = 0;
            }
            else
            {
                MyImagePosition.Y = (MyImageSize.Height - LHeight) / 2;
                MyImagePosY = MyImagePosition.Y * Factor;
            }

            if (MyImageWidth != LWidth || MyImageHeight != LHeight)
            {
                MyImageWidth = LWidth;
                MyImageHeight = LHeight;
                MyResizeImage = true;
            }
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);

            float LX = Convert.ToSingle(-MyImagePosX / Factor);
            float LY = Convert.ToSingle(-MyImagePosY / Factor);
            float LWidthF = Convert.ToSingle((double)MyImageWidth / Factor);
            float LHeightF = Convert.ToSingle((double)MyImageHeight / Factor);
            if (LWidthF > FrameSize.Width)
                LWidthF = FrameSize.Width;
            if (LHeightF > FrameSize.Height)
                LHeightF = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            if (LX + LWidthF > FrameSize.Width)
                LX = FrameSize.Width - LWidthF;
            if (LY + LHeightF > FrameSize.Height)
                LY = FrameSize.Height - LHeightF;
            MyFrameRectF = new RectangleF(LX, LY, LWidthF, LHeightF);

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像显示比例
        //---------------------------------------------------------------------
        private void SetImageZoomD(bool Zoom, Point Position, Size FrameSize)
        {
            double LFactor;

            // Still-image version. Its limits come from MyZoomMin, set by SetImageSizeD, instead
            // of being recomputed, and sizes stay in double until the buffer size is rounded.
            if (Zoom)
                LFactor = MyZoom / 1.2;
            else
                LFactor = MyZoom * 1.2;
            if (LFactor < MyZoomMin)
                LFactor = MyZoomMin;
            else if (LFactor > MyZoomMax)
                LFactor = MyZoomMax;

            if (MyZoom == LFactor)
                return;

            MyImagePosX += ((Position.X - MyImagePosX) / LFactor - (Position.X - MyImagePosX) / MyZoom) * LFactor;
            MyImagePosY += ((Position.Y - MyImagePosY) / LFactor - (Position.Y - MyImagePosY) / MyZoom) * LFactor;
            MyZoom = LFactor;

            MyImageOrginalSize = LFactor == 1;

            double LWidth = FrameSize.Width * LFactor;
            double LHeight = FrameSize.Height * LFactor;

            if (MyImagePosX > 0)
                MyImagePosX = 0;
            if (MyImagePosY > 0)
                MyImagePosY = 0;
            if (MyImagePosX < MyImageSize.Width - LWidth)
                MyImagePosX = MyImageSize.Width - LWidth;
            if (MyImagePosY < MyImageSize.Height - LHeight)
                MyImagePosY = MyImageSize.Height - LHeight;

            if (LWidth > MyImageSize.Width)
            {
                LWidth = MyImageSize.Width;
                MyImagePosition.X = 0;
            }
            else
            {
                // The centring offset is rounded to whole pixels for MyImagePosition, while the
                // scaled size stays fractional for the source window.
                MyImagePosition.X = Convert.ToInt32((MyImageSize.Width - LWidth) / 2);
                MyImagePosX = MyImagePosition.X * LFactor;
            }
            if (LHeight > MyImageSize.Height)
            {
                LHeight = MyImageSize.Height;
                MyImagePosition.Y = 0;
            }
            else
            {
                MyImagePosition.Y = Convert.ToInt32((MyImageSize.Height - LHeight) / 2);
                MyImagePosY = MyImagePosition.Y * LFactor;
            }

            // The buffer size is the rounded scaled size, at least 1x1. Example: a 1000x700
            // picture at zoom 0.333 gives a 333x233 buffer.
            int LWidthI = Convert.ToInt32(LWidth);
            int LHeightI = Convert.ToInt32(LHeight);

            if (LWidthI < 1)
                LWidthI = 1;
            if (LHeightI < 1)
                LHeightI = 1;
            if (MyImageWidth != LWidthI || MyImageHeight != LHeightI)
            {
                MyImageWidth = LWidthI;
                MyImageHeight = LHeightI;
                MyResizeImage = true;
            }

            // Source window in original-image pixels, kept fractional for the stretch drawing and
            // the pyramid drawing.
            double LX = -MyImagePosX / LFactor;
            double LY = -MyImagePosY / LFactor;
            double LWidthD = LWidth / LFactor;
            double LHeightD = LHeight / LFactor;
            if (LWidthD > FrameSize.Width)
                LWidthD = FrameSize.Width;
            if (LHeightD > FrameSize.Height)
                LHeightD = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            if (LX + LWidthD > FrameSize.Width)
                LX = FrameSize.Width - LWidthD;
            if (LY + LHeightD > FrameSize.Height)
                LY = FrameSize.Height - LHeightD;

            MyFrameRectD = new RectangleD(LX, LY, LWidthD, LHeightD);

            // Marks the scroll state of both buffers invalid, so UpdateImage redraws each of them
            // in full at the new zoom instead of scrolling old content.
            MyImageStartX = -1;
            MyBackupStartX = -1;

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像显示比例
        //---------------------------------------------------------------------
        private void SetImageZoomD(double Factor, Point Position, Size FrameSize)
        {
            // Double-factor twin of the stepping still-image zoom. SetOrginalSize calls it with 1,
            // with the recomputed fit zoom, or with MyZoomMin.
            if (Factor < MyZoomMin)
                Factor = MyZoomMin;
            else if (Factor > MyZoomMax)
                Factor = MyZoomMax;

            if (MyZoom == Factor)
                return;

            MyImagePosX += ((Position.X - MyImagePosX) / Factor - (Position.X - MyImagePosX) / MyZoom) * Factor;
            MyImagePosY += ((Position.Y - MyImagePosY) / Factor - (Position.Y - MyImagePosY) / MyZoom) * Factor;
            MyZoom = Factor;

            MyImageOrginalSize = Factor == 1;

            double LWidth = FrameSize.Width * Factor;
            double LHeight = FrameSize.Height * Factor;

            if (MyImagePosX > 0)
                MyImagePosX = 0;
            if (MyImagePosY > 0)
                MyImagePosY = 0;
            if (MyImagePosX < MyImageSize.Width - LWidth)
                MyImagePosX = MyImageSize.Width - LWidth;
            if (MyImagePosY < MyImageSize.Height - LHeight)
                MyImagePosY = MyImageSize.Height - LHeight;

            if (LWidth > MyImageSize.Width)
            {
                LWidth = MyImageSize.Width;
                MyImagePosition.X = 0;
            }
            else
            {
                MyImagePosition.X = Convert.ToInt32((MyImageSize.Width - LWidth) / 2);
                MyImagePosX = MyImagePosition.X * Factor;
            }
            if (LHeight > MyImageSize.Height)
            {
                LHeight = MyImageSize.Height;
                MyImagePosition.Y = 0;
            }
            else
            {
                MyImagePosition.Y = Convert.ToInt32((MyImageSize.Height - LHeight) / 2);
                MyImagePosY = MyImagePosition.Y * Factor;
            }

            int LWidthI = Convert.ToInt32(LWidth);
            int LHeightI = Convert.ToInt32(LHeight);

            if (LWidthI < 1)
                LWidthI = 1;
            if (LHeightI < 1)
                LHeightI = 1;
            if (MyImageWidth != LWidthI || MyImageHeight != LHeightI)
            {
                MyImageWidth = LWidthI;
                MyImageHeight = LHeightI;
                MyResizeImage = true;
            }

            double LX = -MyImagePosX / Factor;
            double LY = -MyImagePosY / Factor;
            double LWidthD = LWidth / Factor;
            double LHeightD = LHeight / Factor;
            if (LWidthD > FrameSize.Width)
                LWidthD = FrameSize.Width;
            if (LHeightD > FrameSize.Height)
                LHeightD = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            if (LX + LWidthD > FrameSize.Width)
                LX = FrameSize.Width - LWidthD;
            if (LY + LHeightD > FrameSize.Height)
                LY = FrameSize.Height - LHeightD;

            MyFrameRectD = new RectangleD(LX, LY, LWidthD, LHeightD);

            // A zoom change alters the pyramid level and the scale, so the scroll state of both
            // buffers is dropped.
            MyImageStartX = -1;
            MyBackupStartX = -1;

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像显示位置
        //---------------------------------------------------------------------
        private void SetImagePosition(double PosX, double PosY, Size FrameSize)
        {
            // Scaled frame size at the current zoom, rounded; here it is used only to clamp the
            // pan.
            int LWidth = Convert.ToInt32(FrameSize.Width * MyZoom);
            int LHeight = Convert.ToInt32(FrameSize.Height * MyZoom);

            // The pan is kept between area minus scaled size and 0. Example: an 800-wide area with
            // a 2000-wide scaled frame allows -1200 to 0.
            if (PosX > 0)
                PosX = 0;
            if (PosY > 0)
                PosY = 0;
            if (PosX < MyImageSize.Width - LWidth)
                PosX = MyImageSize.Width - LWidth;
            if (PosY < MyImageSize.Height - LHeight)
                PosY = MyImageSize.Height - LHeight;

            // An unchanged pan after clamping, for example when dragging beyond an edge, needs no
            // redraw.
            if (MyImagePosX == PosX && MyImagePosY == PosY)
                return;

            MyImagePosX = PosX;
            MyImagePosY = PosY;

            // Only the source window moves; the buffer size and MyImageRectF stay as they are
            // because the zoom did not change.
            float LX = Convert.ToSingle(-MyImagePosX / MyZoom);
            float LY = Convert.ToSingle(-MyImagePosY / MyZoom);
            float LWidthF = Convert.ToSingle((double)MyImageWidth / MyZoom);
            float LHeightF = Convert.ToSingle((double)MyImageHeight / MyZoom);
            if (LWidthF > FrameSize.Width)
                LWidthF = FrameSize.Width;
            if (LHeightF > FrameSize.Height)
                LHeightF = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            if (LX + LWidthF > FrameSize.Width)
                LX = FrameSize.Width - LWidthF;
            if (LY + LHeightF > FrameSize.Height)
                LY = FrameSize.Height - LHeightF;
            MyFrameRectF = new RectangleF(LX, LY, LWidthF, LHeightF);

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像显示位置
        //---------------------------------------------------------------------
        private void SetImagePositionD(double PosX, double PosY, Size FrameSize)
        {
            // Still-image version with fractional sizes. It leaves MyImageStartX/Y alone, so
            // UpdateImage can scroll the existing buffer content by the pan change instead of
            // redrawing it.
            double LWidth = FrameSize.Width * MyZoom;
            double LHeight = FrameSize.Height * MyZoom;

            if (PosX > 0)
                PosX = 0;
            if (PosY > 0)
                PosY = 0;
            if (PosX < MyImageSize.Width - LWidth)
                PosX = MyImageSize.Width - LWidth;
            if (PosY < MyImageSize.Height - LHeight)
                PosY = MyImageSize.Height - LHeight;

            if (MyImagePosX == PosX && MyImagePosY == PosY)
                return;

            MyImagePosX = PosX;
            MyImagePosY = PosY;

            double LX = -MyImagePosX / MyZoom;
            double LY = -MyImagePosY / MyZoom;
            // MyImageWidth is an int; dividing by the double MyZoom keeps the fraction.
            double LWidthD = MyImageWidth / MyZoom;
            double LHeightD = MyImageHeight / MyZoom;
            if (LWidthD > FrameSize.Width)
                LWidthD = FrameSize.Width;
            if (LHeightD > FrameSize.Height)
                LHeightD = FrameSize.Height;
            if (LX < 0)
                LX = 0;
            if (LY < 0)
                LY = 0;
            if (LX + LWidthD > FrameSize.Width)
                LX = FrameSize.Width - LWidthD;
            if (LY + LHeightD > FrameSize.Height)
                LY = FrameSize.Height - LHeightD;
            MyFrameRectD = new RectangleD(LX, LY, LWidthD, LHeightD);

            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像大小
        //---------------------------------------------------------------------
        private void SetImageSize(Size Size, Size FrameSize)
        {
            // Refits the frame to a new display area: the buffer becomes the fitted rectangle and
            // the zoom its scale, and any earlier zoom and pan are discarded.
            MyImageSize = Size;
            // Passing the frame times MyZoomMax lets small frames be enlarged up to ten times to
            // fill the area.
            Rectangle LRect = GetImageRect(FrameSize.Width * MyZoomMax, FrameSize.Height * MyZoomMax, Size.Width, Size.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(FrameSize.Width, FrameSize.Height,
                FrameSize.Width * MyZoomMax, FrameSize.Height * MyZoomMax,
                Size.Width, Size.Height);
            if (MyZoom > 10)
                MyZoom = 10;

            // The pan is set the same way as the centring in SetImageZoom, as the fitted offset
            // times the zoom.
            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;

            MyImageOrginalSize = MyZoom == 1;

            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            // The source window is the whole frame, matching the fit.
            MyFrameRectF = new RectangleF(0, 0, FrameSize.Width, FrameSize.Height);

            // Both flags are raised, so the loop resizes the buffers and draws a new image on its
            // next pass.
            MyResizeImage = true;
            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像大小
        //---------------------------------------------------------------------
        private void SetImageSizeD(Size Size, Size FrameSize)
        {
            // Still-image refit. It also sets MyZoomMin, so zooming out stops at the fitted view
            // for large pictures and at 1:1 for pictures that the fit enlarged.
            MyImageSize = Size;
            // Example: a 2000x1000 picture in an 800x600 area fits as 0,100,800,400, with zoom 0.4
            // and MyZoomMin 0.4.
            RectangleD LRect = GetImageRectD(FrameSize.Width * MyZoomMax, FrameSize.Height * MyZoomMax, Size.Width, Size.Height);
            MyImagePosition = new Point(Convert.ToInt32(LRect.X), Convert.ToInt32(LRect.Y));
            MyImageWidth = Convert.ToInt32(LRect.Width);
            MyImageHeight = Convert.ToInt32(LRect.Height);

            if (MyImageWidth < 1)
                MyImageWidth = 1;
            if (MyImageHeight < 1)
                MyImageHeight = 1;
            // The zoom comes from the fractional rectangle, before the buffer size was rounded.
            MyZoomMin = MyZoom = GetZoomD(FrameSize.Width, FrameSize.Height,
                LRect.Width, LRect.Height);
            if (MyZoomMin > 1)
                MyZoomMin = 1;
            if (MyZoom > 10)
                MyZoom = 10;

            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;

            MyImageOrginalSize = MyZoom == 1;

            MyFrameRectD = new RectangleD(0, 0, FrameSize.Width, FrameSize.Height);
            // After a refit both buffers must be drawn in full, not scrolled.
            MyImageStartX = -1;
            MyBackupStartX = -1;

            MyResizeImage = true;
            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  设置影像大小
        //---------------------------------------------------------------------
        private void SetImageOrginalSize(Size Size, Size FrameSize)
        {
            // Fits the frame itself rather than a tenfold box, so a frame smaller than the area is
            // centred at 1:1 and only larger frames are shrunk. Example: a 48x48 frame in 800x600
            // gives rect 376,276,48,48 and zoom 1. Symbol and DIB modes call it again whenever the
            // frame changes, since each frame can have its own size.
            MyImageSize = Size;
            Rectangle LRect = GetImageRect(FrameSize.Width, FrameSize.Height, Size.Width, Size.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(FrameSize.Width, FrameSize.Height,
                FrameSize.Width, FrameSize.Height,
                Size.Width, Size.Height);
            if (MyZoom > 10)
                MyZoom = 10;

            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;

            MyImageOrginalSize = MyZoom == 1;

            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            MyFrameRectF = new RectangleF(0, 0, FrameSize.Width, FrameSize.Height);

            MyResizeImage = true;
            MyUpdateImage = true;
        }

        //---------------------------------------------------------------------
        //  创建影像
        //---------------------------------------------------------------------
        private void CreateImages()
        {
            // A buffer that is still locked is left untouched and replaced by a new one; an
            // unlocked one is resized in place.
            if (MyImage == null || MyImage.Lock)
                MyImage = new TDDrawImage(MyImageWidth, MyImageHeight);
            else
                MyImage.SetSize(MyImageWidth, MyImageHeight);
            if (MyImageBackup == null || MyImageBackup.Lock)
                MyImageBackup = new TDDrawImage(MyImageWidth, MyImageHeight);
            else
                MyImageBackup.SetSize(MyImageWidth, MyImageHeight);
            // Both flags are cleared because the callers draw the first image right after creating
            // the buffers.
            MyResizeImage = false;
            MyUpdateImage = false;
        }

        //---------------------------------------------------------------------
        //  变更影像大小
        //---------------------------------------------------------------------
        private void ResizeImage(TDDrawImage Image)
        {
            // Resizes only the buffer about to be drawn, since the other one may still be locked.
            if (Image.Width != MyImageWidth || Image.Height != MyImageHeight)
                Image.SetSize(MyImageWidth, MyImageHeight);
            // The flag clears only when both buffers have the new size, so the other buffer is
            // resized the next time it is handed out.
            if (MyImage.Width == MyImageWidth && MyImage.Height == MyImageHeight &&
                MyImageBackup.Width == MyImageWidth && MyImageBackup.Height == MyImageHeight)
                MyResizeImage = false;
        }

        //---------------------------------------------------------------------
        //  设置音量
        //---------------------------------------------------------------------
        private void SetVolume(TDFilePlayerMessage Message)
        {
            // Stored first, so a decoder opened later also gets it. Only the video, audio and
            // picture-animation modes have a volume; the other modes ignore it.
            MyVolume = Message.Volume;
            switch (MyFileType)
            {
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Volume = Message.Volume;
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Volume = Message.Volume;
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Volume = Message.Volume;
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Volume = Message.Volume;
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置连续
        //---------------------------------------------------------------------
        private void SetRepeat(TDFilePlayerMessage Message)
        {
            // Stored for later files, then forwarded. The audio and video modes share
            // MyVideoPlayer, and Symbol and DIB share MySymbolPlayer.
            MyRepeat = Message.Repeat;
            switch (MyFileType)
            {
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MySymbolPlayer.Repeat = Message.Repeat;
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.Repeat = Message.Repeat;
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置固定大小
        //---------------------------------------------------------------------
        private void SetOrginalSize(TDFilePlayerMessage Message)
        {
            // Only still images (Text) and audio cover art can be switched; the other modes ignore
            // the message.
            switch (MyFileType)
            {
                case TDFileType.Text:
                    {
                        // 1:1 view anchored at the centre of the display area, given relative to
                        // the buffer offset so the anchor math in SetImageZoomD lands on the
                        // visible centre.
                        if (Message.OrginalSize)
                            SetImageZoomD(1, new Point(MyImageSize.Width / 2 - MyImagePosition.X,
                                MyImageSize.Height / 2 - MyImagePosition.Y), MyImageOrginal.Size);
                        else
                        {
                            // A MyZoomMin of 1 means the fitted zoom was at least 1, so the fit
                            // zoom is recomputed from the tenfold box. Otherwise the fitted zoom
                            // is MyZoomMin itself.
                            if (MyZoomMin == 1)
                            {
                                RectangleD LRect = GetImageRectD(MyImageOrginal.Width * MyZoomMax, MyImageOrginal.Height * MyZoomMax, MyImageSize.Width, MyImageSize.Height);
                                SetImageZoomD(GetZoomD(MyImageOrginal.Width, MyImageOrginal.Height,
                                    LRect.Width, LRect.Height), new Point(), MyImageOrginal.Size);
                            }
                            else
                                SetImageZoomD(MyZoomMin, new Point(), MyImageOrginal.Size);
                        }
                        break;
                    }
                case TDFileType.MediaAudio:
                    {
                        if (MyAudioMaker.Image != null)
                        {
                            if (Message.OrginalSize)
                                SetImageZoom(1, new Point(), MyAudioMaker.Image.Size);
                            else
                            {
                                // Returns to the fit by refitting to the unchanged area, then
                                // draws the cover at once.
                                SetImageSize(new Size(MyImageSize.Width, MyImageSize.Height), MyAudioMaker.Image.Size);
                                UpdateAudioImage();
                            }
                        }
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置停止
        //---------------------------------------------------------------------
        private void SetStop()
        {
            // Forwards to the decoder for MyFileType. Audio-only playback also sends
            // VideoAudioEnded right away.
            switch (MyFileType)
            {
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Stop();
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Stop();
                        UpdateVideoAudioEnded();
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Stop();
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Stop();
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.Stop();
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.Stop();
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MySymbolPlayer.Stop();
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.Stop();
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置暂停
        //---------------------------------------------------------------------
        private void SetPause()
        {
            // Forwards pause to the decoder for MyFileType; the still-image modes are not listed
            // and ignore it.
            switch (MyFileType)
            {
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Pause();
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Pause();
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Pause();
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Pause();
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.Pause();
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.Pause();
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MySymbolPlayer.Pause();
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.Pause();
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置继续
        //---------------------------------------------------------------------
        private void SetPlay()
        {
            // Forwards play to the decoder for MyFileType; the still-image modes are not listed
            // and ignore it.
            switch (MyFileType)
            {
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Play();
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.Play();
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.Play();
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MySymbolPlayer.Play();
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.Play();
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置时间开始
        //---------------------------------------------------------------------
        private void SetTimeBegin(long Position)
        {
            // Remembers the play state for SetTimeEnd, then pauses and seeks to the first position
            // of the drag.
            switch (MyFileType)
            {
                case TDFileType.PicturAnimation:
                    {
                        MyVideoState = MyPictureAnimationPlayer.State;
                        // A paused picture animation is redrawn only on request, so the flag makes
                        // the seek show up.
                        MyUpdateImage = true;
                        MyPictureAnimationPlayer.Pause();
                        MyPictureAnimationPlayer.Position = Position;
                        break;
                    }
                case TDFileType.Video:
                    {
                        MyVideoState = MyVideoPlayer.State;
                        MyVideoPlayer.Pause();
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoState = MyVideoPlayer.State;
                        MyVideoPlayer.Pause();
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoState = MyVideoPlayer.State;
                        MyVideoPlayer.Pause();
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyVideoState = MyAnimatePlayer.State;
                        MyAnimatePlayer.Pause();
                        MyAnimatePlayer.FramePosition = Position;
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyVideoState = MyIconPlayer.State;
                        MyIconPlayer.Pause();
                        MyIconPlayer.FramePosition = Position;
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MyVideoState = MySymbolPlayer.State;
                        MySymbolPlayer.Pause();
                        MySymbolPlayer.FramePosition = Position;
                        // Frames of a symbol can differ in size, so the view is refitted to the
                        // frame now selected.
                        SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MyVideoState = MySymbolPlayer.State;
                        MySymbolPlayer.Pause();
                        MySymbolPlayer.FramePosition = Position;
                        SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置时间
        //---------------------------------------------------------------------
        private void SetTime(long Position)
        {
            // Seeks during the drag without touching the play state; picture animations again
            // request a redraw.
            switch (MyFileType)
            {
                case TDFileType.PicturAnimation:
                    {
                        MyUpdateImage = true;
                        MyPictureAnimationPlayer.Position = Position;
                        break;
                    }
                case TDFileType.Video:
                    {
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.VideoPosition = Position;
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.FramePosition = Position;
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.FramePosition = Position;
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        MySymbolPlayer.FramePosition = Position;
                        SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.FramePosition = Position;
                        SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置时间结束
        //---------------------------------------------------------------------
        private void SetTimeEnd(long Position)
        {
            // Final seek of the drag; playing resumes only if the decoder was playing at the Begin
            // step. The video and audio modes set Position here, while Begin and Move set
            // VideoPosition.
            switch (MyFileType)
            {
                case TDFileType.PicturAnimation:
                    {
                        MyPictureAnimationPlayer.Position = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyPictureAnimationPlayer.Play();
                        break;
                    }
                case TDFileType.Video:
                    {
                        MyVideoPlayer.Position = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.Audio:
                    {
                        MyVideoPlayer.Position = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        MyVideoPlayer.Position = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyVideoPlayer.Play();
                        break;
                    }
                case TDFileType.GIF:
                    {
                        MyAnimatePlayer.FramePosition = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyAnimatePlayer.Play();
                        break;
                    }
                case TDFileType.ICON:
                    {
                        MyIconPlayer.FramePosition = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MyIconPlayer.Play();
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        // If playback resumes, MakeSymbolFrame refits each new frame. If it stays
                        // paused, the view is refitted here to the frame it landed on.
                        MySymbolPlayer.FramePosition = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MySymbolPlayer.Play();
                        else
                            SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
                case TDFileType.DIB:
                    {
                        MySymbolPlayer.FramePosition = Position;
                        if (MyVideoState == TDPlayerState.Play)
                            MySymbolPlayer.Play();
                        else
                            SetImageOrginalSize(MyImageSize, MySymbolPlayer.GetFrameSize(true));
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置影像大小
        //---------------------------------------------------------------------
        private void SetSize(TDFilePlayerMessage Message)
        {
            // Refits to the new display area using the native size of the active source: the
            // original picture for Text, the decoder size for video and animations, the cover art
            // for audio, and the frame without enlargement for Symbol and DIB.
            switch (MyFileType)
            {
                case TDFileType.Text:
                    {
                        SetImageSizeD(Message.Size, MyImageOrginal.Size);
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        SetImageSize(Message.Size, MyPictureAnimationPlayer.Size);
                        break;
                    }
                case TDFileType.Audio:
                    {
                        if (MyAudioMaker.Image != null)
                        {
                            SetImageSize(Message.Size, MyAudioMaker.Image.Size);
                            // The cover is drawn immediately as an AudioImage update instead of
                            // waiting for the loop; audio without cover art ignores the resize.
                            UpdateAudioFrame();
                        }
                        break;
                    }
                case TDFileType.MediaAudio:
                    {
                        if (MyAudioMaker.Image != null)
                        {
                            SetImageSize(Message.Size, MyAudioMaker.Image.Size);
                            UpdateAudioImage();
                        }
                        break;
                    }
                case TDFileType.Video:
                    {
                        SetImageSize(Message.Size, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        SetImageSize(Message.Size, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.GIF:
                    {
                        SetImageSize(Message.Size, MyAnimatePlayer.Size);
                        break;
                    }
                case TDFileType.ICON:
                    {
                        SetImageSize(Message.Size, MyIconPlayer.Size);
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        SetImageOrginalSize(Message.Size, MySymbolPlayer.Size);
                        break;
                    }
                case TDFileType.DIB:
                    {
                        SetImageOrginalSize(Message.Size, MySymbolPlayer.Size);
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置影响显示比例
        //---------------------------------------------------------------------
        private void SetZoom(TDFilePlayerMessage Message)
        {
            // Zooms around Message.Position with the still-image or the float variant. Audio
            // without cover art and playing symbols are left alone.
            switch (MyFileType)
            {
                case TDFileType.Text:
                    {
                        SetImageZoomD(Message.Zoom, Message.Position, MyImageOrginal.Size);
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        SetImageZoom(Message.Zoom, Message.Position, MyPictureAnimationPlayer.Size);
                        break;
                    }
                case TDFileType.Audio:
                    {
                        if (MyAudioMaker.Image != null)
                            SetImageZoom(Message.Zoom, Message.Position, MyAudioMaker.Image.Size);
                        break;
                    }
                case TDFileType.MediaAudio:
                    {
                        if (MyAudioMaker.Image != null)
                            SetImageZoom(Message.Zoom, Message.Position, MyAudioMaker.Image.Size);
                        break;
                    }
                case TDFileType.Video:
                    {
                        SetImageZoom(Message.Zoom, Message.Position, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        SetImageZoom(Message.Zoom, Message.Position, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.GIF:
                    {
                        SetImageZoom(Message.Zoom, Message.Position, MyAnimatePlayer.Size);
                        break;
                    }
                case TDFileType.ICON:
                    {
                        SetImageZoom(Message.Zoom, Message.Position, MyIconPlayer.Size);
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        // While a symbol animation plays, each frame refits the view, so zoom is
                        // accepted only when it is not playing.
                        if (MySymbolPlayer.State != TDPlayerState.Play)
                            SetImageZoom(Message.Zoom, Message.Position, MySymbolPlayer.Size);
                        break;
                    }
                case TDFileType.DIB:
                    {
                        if (MySymbolPlayer.State != TDPlayerState.Play)
                            SetImageZoom(Message.Zoom, Message.Position, MySymbolPlayer.Size);
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  设置影像位置
        //---------------------------------------------------------------------
        private void SetPosition(double X, double Y)
        {
            // Applies the pan computed from the drag; the same modes are excluded as in SetZoom.
            switch (MyFileType)
            {
                case TDFileType.Text:
                    {
                        SetImagePositionD(X, Y, MyImageOrginal.Size);
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        SetImagePosition(X, Y, MyPictureAnimationPlayer.Size);
                        break;
                    }
                case TDFileType.Audio:
                    {
                        if (MyAudioMaker.Image != null)
                            SetImagePosition(X, Y, MyAudioMaker.Image.Size);
                        break;
                    }
                case TDFileType.MediaAudio:
                    {
                        if (MyAudioMaker.Image != null)
                            SetImagePosition(X, Y, MyAudioMaker.Image.Size);
                        break;
                    }
                case TDFileType.Video:
                    {
                        SetImagePosition(X, Y, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        SetImagePosition(X, Y, MyVideoPlayer.Size);
                        break;
                    }
                case TDFileType.GIF:
                    {
                        SetImagePosition(X, Y, MyAnimatePlayer.Size);
                        break;
                    }
                case TDFileType.ICON:
                    {
                        SetImagePosition(X, Y, MyIconPlayer.Size);
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        if (MySymbolPlayer.State != TDPlayerState.Play)
                            SetImagePosition(X, Y, MySymbolPlayer.Size);
                        break;
                    }
                case TDFileType.DIB:
                    {
                        if (MySymbolPlayer.State != TDPlayerState.Play)
                            SetImagePosition(X, Y, MySymbolPlayer.Size);
                        break;
                    }
            }
        }

        //---------------------------------------------------------------------
        //  更新音频开始
        //---------------------------------------------------------------------
        private void UpdateAudioBegin()
        {
            // Announces audio playback without cover or tags; Position carries the total duration,
            // not a play position.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.AudioBegin);
            LUpdate.Position = MyVideoPlayer.Duration;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新音频开始
        //---------------------------------------------------------------------
        private void UpdateAudioBegin(string[] AudioTextArray)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.AudioBegin);
            LUpdate.Position = MyVideoPlayer.Duration;
            // The tag lines built by MakeAudioBegin go with the start update.
            LUpdate.AudioTextArray = AudioTextArray;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新音频开始
        //---------------------------------------------------------------------
        private void UpdateAudioBegin(TDDrawImage Image, Point ImagePosition, string[] AudioTextArray)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.AudioBegin);
            // The cover image, already drawn into a locked buffer, travels with the start update
            // together with its offset.
            LUpdate.Image = Image;
            LUpdate.ImagePosition = ImagePosition;
            LUpdate.Position = MyVideoPlayer.Duration;
            LUpdate.AudioTextArray = AudioTextArray;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新音频影像
        //---------------------------------------------------------------------
        private void UpdateAudioImage(TDDrawImage Image)
        {
            // Sends the cover buffer during audio playback, with the current play position.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.AudioImage);
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.Position = MyVideoPlayer.Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像开始
        //---------------------------------------------------------------------
        private void UpdateVideoBegin()
        {
            // In begin updates Position carries the duration.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoBegin);
            LUpdate.Position = MyVideoPlayer.Duration;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像开始
        //---------------------------------------------------------------------
        private void UpdateVideoBegin(long Duration)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoBegin);
            LUpdate.Position = Duration;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像运行
        //---------------------------------------------------------------------
        private void UpdateVideoRun(TDDrawImage Image)
        {
            // Hands a filled buffer to the receiver, with its offset in the display area and the
            // current play position.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoRun);
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.Position = MyVideoPlayer.Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像运行
        //---------------------------------------------------------------------
        private void UpdateVideoRun(TDDrawImage Image, long Position)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoRun);
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.Position = Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像错误
        //---------------------------------------------------------------------
        private void UpdateVideoError()
        {
            // An error update carries only the position, no image.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoError);
            LUpdate.Position = MyVideoPlayer.Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像错误
        //---------------------------------------------------------------------
        private void UpdateVideoError(long Position)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoError);
            LUpdate.Position = Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影音运行
        //---------------------------------------------------------------------
        private void UpdateVideoAudioRun()
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoAudioRun);
            LUpdate.Position = MyVideoPlayer.Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影音运行
        //---------------------------------------------------------------------
        private void UpdateVideoAudioRun(long Position)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoAudioRun);
            LUpdate.Position = Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影音结束
        //---------------------------------------------------------------------
        private void UpdateVideoAudioEnded()
        {
            Update(new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoAudioEnded));
        }

        //---------------------------------------------------------------------
        //  更新画格开始
        //---------------------------------------------------------------------
        private void UpdateFrameBegin(bool UseAlpha, TDDrawImage Image, long Position)
        {
            // Begin update for frame animations; Position carries the frame count and the buffer
            // holds the first frame.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.FrameBegin);
            LUpdate.UseAlpha = UseAlpha;
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.Position = Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新画格运行
        //---------------------------------------------------------------------
        private void UpdateFrameRun(TDDrawImage Image, long Position)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.FrameRun);
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.Position = Position;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新画格结束
        //---------------------------------------------------------------------
        private void UpdateFrameEnded()
        {
            Update(new TDFilePlayerUpdate(TDFilePlayerUpdateType.FrameEnded));
        }

        //---------------------------------------------------------------------
        //  更新图片音频
        //---------------------------------------------------------------------
        private void UpdatePictureAudioBegin(string[] AudioTextArray)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.PictureAudioBegin);
            LUpdate.AudioTextArray = AudioTextArray;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新图片音频
        //---------------------------------------------------------------------
        private void UpdatePictureAudioBegin(bool UseAlpha, TDDrawImage Image, string[] AudioTextArray)
        {
            // Picture-style begin for audio that is shown but not played, carrying the cover
            // image, its offset and the tag lines.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.PictureAudioBegin);
            LUpdate.UseAlpha = UseAlpha;
            LUpdate.OrginalSize = MyImageOrginalSize;
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            LUpdate.AudioTextArray = AudioTextArray;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新图片开始
        //---------------------------------------------------------------------
        private void UpdatePictureBegin(bool UseAlpha)
        {
            // The begin for still images carries no image; the first image follows from PlayImage
            // through UpdateImage as a PictureRun.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.PictureBegin);
            LUpdate.UseAlpha = UseAlpha;
            LUpdate.OrginalSize = MyImageOrginalSize;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新图片运行
        //---------------------------------------------------------------------
        private void UpdatePictureRun(TDDrawImage Image)
        {
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.PictureRun);
            LUpdate.OrginalSize = MyImageOrginalSize;
            LUpdate.Image = Image;
            LUpdate.ImagePosition = MyImagePosition;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新动态图片开始
        //---------------------------------------------------------------------
        private void UpdatePictureAnimationBegin(bool UseAlpha, long Duration)
        {
            // Picture animations announce themselves with the VideoBegin type, carrying UseAlpha
            // and the duration in Position.
            TDFilePlayerUpdate LUpdate = new TDFilePlayerUpdate(TDFilePlayerUpdateType.VideoBegin);
            LUpdate.UseAlpha = UseAlpha;
            LUpdate.Position = Duration;
            Update(LUpdate);
        }

        //---------------------------------------------------------------------
        //  更新影像帧
        //---------------------------------------------------------------------
        private void UpdateVideoFrame()
        {
            // A stopped player produces no frame, and the redraw request stays pending.
            if (MyVideoPlayer.State == TDPlayerState.Stop)
                return;

            // While the last decode failed, an error is reported instead of a picture.
            if (MyErrorFrame)
            {
                UpdateVideoError();
                return;
            }

            // With no free buffer nothing is drawn; MyUpdateImage stays set so the loop retries.
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                // Draws the visible source window into the whole buffer at its current size.
                MyVideoPlayer.MakeFrameImage(LImage.Memory, LImage.Width, LImage.Height, MyImageRectF, MyFrameRectF);
                UpdateVideoRun(LImage);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新动态图像帧
        //---------------------------------------------------------------------
        private void UpdateAnimateFrame()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                // If drawing fails, the buffer is cleared so no stale pixels are sent. The size
                // passed is MyImageWidth x MyImageHeight, which equals the buffer size after
                // ResizeImage.
                if (!MyAnimatePlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF))
                    LImage.ClearMemory();
                UpdateFrameRun(LImage, MyAnimatePlayer.FramePosition);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新动态画面图像帧
        //---------------------------------------------------------------------
        private void UpdatePictureAnimationFrame()
        {
            if (MyPictureAnimationPlayer.State == TDPlayerState.Stop)
                return;

            if (MyErrorFrame)
            {
                UpdateVideoError(MyPictureAnimationPlayer.Position);
                return;
            }

            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                // Sources with alpha are drawn with the alpha variant; both variants fill the
                // whole buffer from the same rectangles.
                if (MyPictureAnimationPlayer.HasAlpha)
                    MyPictureAnimationPlayer.MakeFrameImageAlpha(LImage.Memory, LImage.Width, LImage.Height, MyImageRectF, MyFrameRectF);
                else
                    MyPictureAnimationPlayer.MakeFrameImage(LImage.Memory, LImage.Width, LImage.Height, MyImageRectF, MyFrameRectF);
                UpdateVideoRun(LImage, MyPictureAnimationPlayer.Position);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新图标帧
        //---------------------------------------------------------------------
        private void UpdateIconFrame()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                MyIconPlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
                UpdateFrameRun(LImage, MyIconPlayer.FramePosition);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新符号帧
        //---------------------------------------------------------------------
        private void UpdateSymbolFrame()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                MySymbolPlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
                UpdateFrameRun(LImage, MySymbolPlayer.FramePosition);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新音频帧
        //---------------------------------------------------------------------
        private void UpdateAudioFrame()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                // Used during audio playback: it sends an AudioImage update with the play
                // position.
                MyAudioMaker.MakeImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
                UpdateAudioImage(LImage);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新音频影像
        //---------------------------------------------------------------------
        private void UpdateAudioImage()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);
                // Used when audio is shown but not played: it sends a PictureRun update without a
                // position.
                MyAudioMaker.MakeImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
                UpdatePictureRun(LImage);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  更新影像压缩
        //---------------------------------------------------------------------
        private void UpdateImageCompress(TDDrawImage Image, ref int ImageStartX, ref int ImageStartY, TDDrawImage DrawImage, double Factor)
        {
            // Visible window of the original, converted to pixels of the chosen pyramid level by
            // dividing by Factor.
            int LX = Convert.ToInt32(MyFrameRectD.X / Factor);
            int LY = Convert.ToInt32(MyFrameRectD.Y / Factor);
            int LWidth = Convert.ToInt32(MyFrameRectD.Width / Factor);
            int LHeight = Convert.ToInt32(MyFrameRectD.Height / Factor);

            // Scales the level's full size by buffer over window to get how large the whole level
            // would be at buffer resolution, then finds where the window starts in those pixels.
            // Example: window 200,100,400,300 on a 2000x1500 level with an 800x600 buffer gives a
            // width of 800*2000/400 = 4000 and a start X of 200*4000/2000 = 400.
            long LRegionHeight = DrawImage.Height;
            long LImageHeight = Image.Height * LRegionHeight / LHeight;
            int LImageY = (int)(LY * LImageHeight / LRegionHeight);

            long LRegionWidth = DrawImage.Width;
            long LImageWidth = Image.Width * LRegionWidth / LWidth;
            int LImageX = (int)(LX * LImageWidth / LRegionWidth);

            // The same start as last time means the buffer already shows this window.
            if (ImageStartX == LImageX && ImageStartY == LImageY)
                return;

            // Shift between the old and new start; positive when the window moved left or up.
            int LNewX = ImageStartX - LImageX;
            int LNewY = ImageStartY - LImageY;
            ImageStartX = LImageX;
            ImageStartY = LImageY;

            // A shift of a whole buffer size or more leaves nothing to reuse, so the whole buffer
            // is redrawn.
            if (LNewX >= Image.Width || LNewX <= -Image.Width || LNewY >= Image.Height || LNewY <= -Image.Height)
                MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, Image.Width, Image.Height, DrawImage, LX, LY, LWidth, LHeight);
            else
            {
                // Moves the existing pixels by the shift, then redraws only the strips the move
                // uncovered, passing each strip as the target and the whole visible region as the
                // source.
                Image.Remove(LNewX, LNewY);
                if (LNewX == 0)
                {
                    if (LNewY < 0)
                    {
                        // Example: a start Y going from 100 to 130 gives a shift of -30, so the
                        // bottom 30 rows are redrawn.
                        LNewY = -LNewY;
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, Image.Height - LNewY, Image.Width, LNewY, DrawImage, LX, LY, LWidth, LHeight);
                    }
                    else
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, Image.Width, LNewY, DrawImage, LX, LY, LWidth, LHeight);
                }
                else if (LNewY == 0)
                {
                    if (LNewX < 0)
                    {
                        LNewX = -LNewX;
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, Image.Width - LNewX, 0, LNewX, Image.Height, DrawImage, LX, LY, LWidth, LHeight);
                    }
                    else
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, LNewX, Image.Height, DrawImage, LX, LY, LWidth, LHeight);
                }
                else
                {
                    // Diagonal move: one full-width horizontal strip and one full-height vertical
                    // strip are redrawn, overlapping in a corner.
                    if (LNewY < 0)
                    {
                        LNewY = -LNewY;
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, Image.Height - LNewY, Image.Width, LNewY, DrawImage, LX, LY, LWidth, LHeight);
                    }
                    else
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, Image.Width, LNewY, DrawImage, LX, LY, LWidth, LHeight);
                    if (LNewX < 0)
                    {
                        LNewX = -LNewX;
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, Image.Width - LNewX, 0, LNewX, Image.Height, DrawImage, LX, LY, LWidth, LHeight);
                    }
                    else
                        MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, LNewX, Image.Height, DrawImage, LX, LY, LWidth, LHeight);
                }
            }
        }

        //---------------------------------------------------------------------
        //  更新影像压缩
        //---------------------------------------------------------------------
        private void UpdateImageCompressFull(TDDrawImage Image, ref int ImageStartX, ref int ImageStartY, TDDrawImage DrawImage, double Factor)
        {
            // Draws the whole buffer from the pyramid level and records the start with the same
            // arithmetic as UpdateImageCompress, so the next small pan can scroll this buffer.
            int LX = Convert.ToInt32(MyFrameRectD.X / Factor);
            int LY = Convert.ToInt32(MyFrameRectD.Y / Factor);
            int LWidth = Convert.ToInt32(MyFrameRectD.Width / Factor);
            int LHeight = Convert.ToInt32(MyFrameRectD.Height / Factor);

            long LRegionHeight = DrawImage.Height;
            long LImageHeight = Image.Height * LRegionHeight / LHeight;
            int LImageY = (int)(LY * LImageHeight / LRegionHeight);

            long LRegionWidth = DrawImage.Width;
            long LImageWidth = Image.Width * LRegionWidth / LWidth;
            int LImageX = (int)(LX * LImageWidth / LRegionWidth);

            MySurface.DrawImageCompressRegion(TDDrawMode.Image, 0, 0, Image.Width, Image.Height, DrawImage, LX, LY, LWidth, LHeight);

            ImageStartX = LImageX;
            ImageStartY = LImageY;
        }

        //---------------------------------------------------------------------
        //  更新影像帧
        //---------------------------------------------------------------------
        private void UpdateImage()
        {
            TDDrawImage LImage = GetImageLock();
            if (LImage != null)
            {
                if (MyResizeImage)
                    ResizeImage(LImage);

                // Hands the locked buffer to the surface before any drawing.
                MySurface.SetClip(LImage);

                // At zoom 1 or above the original is stretched directly each time; below 1 the
                // pyramid level and the scrolling update are used.
                if (MyZoom >= 1)
                    MySurface.DrawImageStretchClip(true, 0, 0, LImage.Width, LImage.Height, MyImageOrginal,
                        MyFrameRectD.X, MyFrameRectD.Y, MyFrameRectD.Width, MyFrameRectD.Height);
                else
                {
                    double LFactor;
                    TDDrawImage LImageCompress = GetImageCompress(out LFactor);
                    // Each buffer keeps its own start coordinates, so the pair is chosen by which
                    // buffer was locked; -1 forces a full draw.
                    if (MyImage == LImage)
                    {
                        if (MyImageStartX == -1)
                            UpdateImageCompressFull(LImage, ref MyImageStartX, ref MyImageStartY, LImageCompress, LFactor);
                        else
                            UpdateImageCompress(LImage, ref MyImageStartX, ref MyImageStartY, LImageCompress, LFactor);
                    }
                    else
                    {
                        if (MyBackupStartX == -1)
                            UpdateImageCompressFull(LImage, ref MyBackupStartX, ref MyBackupStartY, LImageCompress, LFactor);
                        else
                            UpdateImageCompress(LImage, ref MyBackupStartX, ref MyBackupStartY, LImageCompress, LFactor);
                    }
                }
                UpdatePictureRun(LImage);

                MyUpdateImage = false;
            }
        }

        //---------------------------------------------------------------------
        //  制作影像开始
        //---------------------------------------------------------------------
        private void MakeVideoBegin(TDFilePlayerStart Start)
        {
            // Fits the video to the display area as SetImageSize does, creates the buffers and
            // announces the duration; the frames follow from the playback loop.
            MyImageSize = Start.ImageSize;
            Rectangle LRect = GetImageRect(MyVideoPlayer.Width * MyZoomMax, MyVideoPlayer.Height * MyZoomMax, MyImageSize.Width, MyImageSize.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(MyVideoPlayer.Width, MyVideoPlayer.Height,
                MyVideoPlayer.Width * MyZoomMax, MyVideoPlayer.Height * MyZoomMax,
                MyImageSize.Width, MyImageSize.Height);
            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            MyFrameRectF = new RectangleF(0, 0, MyVideoPlayer.Width, MyVideoPlayer.Height);

            // A new file starts without an error state.
            MyErrorFrame = false;

            CreateImages();
            UpdateVideoBegin();
        }

        //---------------------------------------------------------------------
        //  处理影像帧
        //---------------------------------------------------------------------
        private bool MakeVideoFrame()
        {
            // Advances the decoder one step and acts on the result; only Failure returns false,
            // which ends the playback loop.
            switch (MyVideoPlayer.MakeFrame())
            {
                case TDFrameState.Success:
                    {
                        long LPosition = MyVideoPlayer.Position;
                        // A position update is sent only when the position changed.
                        if (MyVideoPosition == LPosition)
                            return true;

                        MyVideoPosition = LPosition;
                        UpdateVideoAudioRun();

                        return true;
                    }
                case TDFrameState.Failure:
                    {
                        // Failure makes PlayVideo release both decoders and leave its loop.
                        return false;
                    }
                case TDFrameState.End:
                    {
                        // End is reported, but true keeps the loop polling, so messages are still
                        // handled.
                        UpdateVideoAudioEnded();
                        return true;
                    }
                case TDFrameState.VideoDisconnect:
                    {
                        // For VideoDisconnect the audio picture is drawn if a redraw is pending;
                        // otherwise only progress is reported.
                        if (MyUpdateImage)
                            UpdateAudioFrame();
                        else
                            UpdateVideoAudioRun();
                        return true;
                    }
                case TDFrameState.MediaFrame:
                    {
                        MyErrorFrame = false;
                        UpdateVideoFrame();

                        return true;
                    }
                case TDFrameState.MediaError:
                    {
                        // From here until the next MediaFrame, redraws send errors instead of
                        // images.
                        MyErrorFrame = true;
                        UpdateVideoError();

                        return true;
                    }
            }
            return true;
        }

        //---------------------------------------------------------------------
        //  制作音频开始
        //---------------------------------------------------------------------
        private bool MakeAudioBegin(bool CanPlay, TDFilePlayerStart Start)
        {
            if (MyAudioMaker.OpenSource(Start.FilePath))
            {
                // Collects up to six tag lines, each prefixed with its label; the array is then
                // trimmed to the number found.
                string[] LAudioTextArray = new string[7];
                int LIndex = 0;
                if (MyAudioMaker.Title != string.Empty)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioTitel] + "  -  " + MyAudioMaker.Title;
                    LIndex++;
                }
                if (MyAudioMaker.Artist != string.Empty)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioArtist] + "  -  " + MyAudioMaker.Artist;
                    LIndex++;
                }
                if (MyAudioMaker.Album != string.Empty)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioAlbum] + "  -  " + MyAudioMaker.Album;
                    LIndex++;
                }
                if (MyAudioMaker.Band != string.Empty)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioBand] + "  -  " + MyAudioMaker.Band;
                    LIndex++;
                }
                if (MyAudioMaker.Genre != string.Empty)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioGenre] + "  -  " + MyAudioMaker.Genre;
                    LIndex++;
                }
                // A year shorter than four characters is left out.
                if (MyAudioMaker.Year != string.Empty && MyAudioMaker.Year.Length > 3)
                {
                    LAudioTextArray[LIndex] = MyLanguage[TDFileThumbnailLanguage.PlayerThreadAudioYear] + "  -  " + MyAudioMaker.Year;
                    LIndex++;
                }
                Array.Resize<string>(ref LAudioTextArray, LIndex);

                if (MyAudioMaker.Image != null)
                {
                    // Cover art is fitted to the area like a video frame and drawn into a buffer
                    // at once.
                    MyImageSize = Start.ImageSize;
                    Rectangle LRect = GetImageRect(MyAudioMaker.Image.Width * MyZoomMax, 
                        MyAudioMaker.Image.Height * MyZoomMax, MyImageSize.Width, MyImageSize.Height);
                    MyImagePosition = LRect.Location;
                    MyImageWidth = LRect.Width;
                    MyImageHeight = LRect.Height;
                    MyZoom = GetZoom(MyAudioMaker.Image.Width, MyAudioMaker.Image.Height,
                        MyAudioMaker.Image.Width * MyZoomMax, MyAudioMaker.Image.Height * MyZoomMax,
                        MyImageSize.Width, MyImageSize.Height);
                    MyImagePosX = LRect.X * MyZoom;
                    MyImagePosY = LRect.Y * MyZoom;
                    MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
                    MyFrameRectF = new RectangleF(0, 0, MyAudioMaker.Image.Width, MyAudioMaker.Image.Height);

                    CreateImages();
                    TDDrawImage LImage = GetImageLock();
                    MyAudioMaker.MakeImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
                    // CanPlay chooses between an audio begin carrying the duration and a
                    // picture-style begin that only shows the cover.
                    if (CanPlay)
                        UpdateAudioBegin(LImage, MyImagePosition, LAudioTextArray);
                    else
                        UpdatePictureAudioBegin(true, LImage, LAudioTextArray);
                }
                else
                {
                    // Without cover art there is no buffer to resize.
                    MyResizeImage = false;
                    if (CanPlay)
                        UpdateAudioBegin(LAudioTextArray);
                    else
                        UpdatePictureAudioBegin(LAudioTextArray);
                }

                return true;
            }
            return false;
        }

        //---------------------------------------------------------------------
        //  制作图标开始
        //---------------------------------------------------------------------
        private void MakeIconBegin(TDFilePlayerStart Start)
        {
            // Same fit as MakeVideoBegin for the icon's chosen sequence, then the first frame is
            // drawn and the frame count announced.
            MyImageSize = Start.ImageSize;
            Rectangle LRect = GetImageRect(MyIconPlayer.Width * MyZoomMax, MyIconPlayer.Height * MyZoomMax, MyImageSize.Width, MyImageSize.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(MyIconPlayer.Width, MyIconPlayer.Height,
                MyIconPlayer.Width * MyZoomMax, MyIconPlayer.Height * MyZoomMax,
                MyImageSize.Width, MyImageSize.Height);
            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            MyFrameRectF = new RectangleF(0, 0, MyIconPlayer.Width, MyIconPlayer.Height);

            CreateImages();
            TDDrawImage LImage = GetImageLock();
            MyIconPlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
            UpdateFrameBegin(true, LImage, MyIconPlayer.FrameCount);
        }

        //---------------------------------------------------------------------
        //  处理图标帧
        //---------------------------------------------------------------------
        private bool MakeIconFrame()
        {
            // Success means no new frame is due. End reports completion but keeps the loop going,
            // and any result besides Success, End and MediaFrame ends the loop.
            switch (MyIconPlayer.MakeFrame())
            {
                case TDFrameState.Success:
                    {
                        break;
                    }
                case TDFrameState.Failure:
                    {
                        return false;
                    }
                case TDFrameState.End:
                    {
                        UpdateFrameEnded();
                        break;
                    }
                case TDFrameState.MediaFrame:
                    {
                        UpdateIconFrame();
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }
            return true;
        }

        //---------------------------------------------------------------------
        //  制作动态图像开始
        //---------------------------------------------------------------------
        private void MakeAnimateBegin(TDFilePlayerStart Start)
        {
            MyImageSize = Start.ImageSize;
            Rectangle LRect = GetImageRect(MyAnimatePlayer.Width * MyZoomMax, 
                MyAnimatePlayer.Height * MyZoomMax, MyImageSize.Width, MyImageSize.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(MyAnimatePlayer.Width, MyAnimatePlayer.Height,
                MyAnimatePlayer.Width * MyZoomMax, MyAnimatePlayer.Height * MyZoomMax, 
                MyImageSize.Width, MyImageSize.Height);
            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            MyFrameRectF = new RectangleF(0, 0, MyAnimatePlayer.Width, MyAnimatePlayer.Height);

            CreateImages();
            TDDrawImage LImage = GetImageLock();
            // If the first frame cannot be drawn, a cleared buffer is sent instead of leftover
            // pixels.
            if (!MyAnimatePlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF))
                LImage.ClearMemory();
            UpdateFrameBegin(false, LImage, MyAnimatePlayer.FrameCount);
        }

        //---------------------------------------------------------------------
        //  处理动态图像帧
        //---------------------------------------------------------------------
        private bool MakeAnimateFrame()
        {
            switch (MyAnimatePlayer.MakeFrame())
            {
                case TDFrameState.Success:
                    {
                        break;
                    }
                case TDFrameState.Failure:
                    {
                        return false;
                    }
                case TDFrameState.End:
                    {
                        UpdateFrameEnded();
                        break;
                    }
                case TDFrameState.MediaFrame:
                    {
                        UpdateAnimateFrame();
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }
            return true;
        }

        //---------------------------------------------------------------------
        //  制作动态画面开始
        //---------------------------------------------------------------------
        private void MakePictureAnimationBegin(TDFilePlayerStart Start)
        {
            // Same fit as MakeVideoBegin for the animation's frame size.
            MyImageSize = Start.ImageSize;
            Rectangle LRect = GetImageRect(MyPictureAnimationPlayer.Width * MyZoomMax,
                MyPictureAnimationPlayer.Height * MyZoomMax,
                MyImageSize.Width, MyImageSize.Height);
            MyImagePosition = LRect.Location;
            MyImageWidth = LRect.Width;
            MyImageHeight = LRect.Height;
            MyZoom = GetZoom(MyPictureAnimationPlayer.Width, MyPictureAnimationPlayer.Height,
                MyPictureAnimationPlayer.Width * MyZoomMax, MyPictureAnimationPlayer.Height * MyZoomMax,
                MyImageSize.Width, MyImageSize.Height);
            MyImagePosX = LRect.X * MyZoom;
            MyImagePosY = LRect.Y * MyZoom;
            MyImageRectF = new RectangleF(0, 0, MyImageWidth, MyImageHeight);
            MyFrameRectF = new RectangleF(0, 0, MyPictureAnimationPlayer.Width, MyPictureAnimationPlayer.Height);

            MyErrorFrame = false;

            CreateImages();
            // The begin update carries no image; the first frame comes from PlayPictureAnimation
            // or the loop.
            UpdatePictureAnimationBegin(MyPictureAnimationPlayer.HasAlpha, MyPictureAnimationPlayer.Duration);
        }

        //---------------------------------------------------------------------
        //  处理动态画面帧
        //---------------------------------------------------------------------
        private bool MakePictureAnimationFrame()
        {
            // Handles the decoder result like MakeVideoFrame, but has no disconnect or error
            // cases; results not listed count as success.
            switch (MyPictureAnimationPlayer.MakeFrame())
            {
                case TDFrameState.Success:
                    {
                        long LPosition = MyPictureAnimationPlayer.Position;
                        if (MyVideoPosition == LPosition)
                            return true;

                        MyVideoPosition = LPosition;
                        UpdateVideoAudioRun(LPosition);

                        return true;
                    }
                case TDFrameState.Failure:
                    {
                        return false;
                    }
                case TDFrameState.End:
                    {
                        UpdateVideoAudioEnded();
                        return true;
                    }
                case TDFrameState.MediaFrame:
                    {
                        MyErrorFrame = false;
                        UpdatePictureAnimationFrame();

                        return true;
                    }
            }
            return true;
        }

        //---------------------------------------------------------------------
        //  制作符号开始
        //---------------------------------------------------------------------
        private void MakeSymbolBegin(TDFilePlayerStart Start)
        {
            // Fits to the size of frame 0 without enlargement.
            SetImageOrginalSize(Start.ImageSize, MySymbolPlayer.GetFrameSize(0));
            CreateImages();
            TDDrawImage LImage = GetImageLock();
            MySymbolPlayer.MakeFrameImageQuality(LImage.Memory, MyImageWidth, MyImageHeight, MyImageRectF, MyFrameRectF);
            UpdateFrameBegin(true, LImage, MySymbolPlayer.FrameCount);
        }

        //---------------------------------------------------------------------
        //  处理符号帧
        //---------------------------------------------------------------------
        private bool MakeSymbolFrame()
        {
            switch (MySymbolPlayer.MakeFrame())
            {
                case TDFrameState.Success:
                    {
                        break;
                    }
                case TDFrameState.Failure:
                    {
                        return false;
                    }
                case TDFrameState.End:
                    {
                        UpdateFrameEnded();
                        return true;
                    }
                case TDFrameState.MediaFrame:
                    {
                        // Each new frame may have its own size, so the view is refitted before
                        // drawing. End returns at once, and results not listed count as success.
                        SetImageOrginalSize(MyImageSize, MySymbolPlayer.Size);
                        UpdateSymbolFrame();
                        break;
                    }
            }
            return true;
        }

        //---------------------------------------------------------------------
        //  制作影像开始
        //---------------------------------------------------------------------
        private void MakeImageBegin(bool UseAlpha, TDFilePlayerStart Start, int Width, int Height)
        {
            // The drawing surface is created on first use and reused for later still images.
            if (MySurface == null)
                MySurface = new TDDrawSurface();
            // Only the picture size is needed for the fit, so the picture itself can be decoded
            // after this call.
            SetImageSizeD(Start.ImageSize, new Size(Width, Height));
            CreateImages();
            UpdatePictureBegin(UseAlpha);
        }

        private bool MakeImage(TDFilePlayerStart Start)
        {
            // First tries to decode the file directly into a drawable image. If that works, it is
            // shown as a still picture with alpha unless its draw mode is HalfColor.
            MyImageOrginal = TDDrawImage.FromFilePicturePaint(false, Start.FilePath);
            if (MyImageOrginal != null)
            {
                MyFileType = TDFileType.Text;
                TDDrawMode LDrawMode = MyImageOrginal.GetDrawMode();
                MakeImageBegin(LDrawMode != TDDrawMode.HalfColor, Start, MyImageOrginal.Width, MyImageOrginal.Height);
                return PlayImage(LDrawMode != TDDrawMode.HalfColor, MyImageOrginal.Width, MyImageOrginal.Height);
            }
            else if (MyImageMaker == null)
                MyImageMaker = new TDMedia.TDImageThumbnail();

            // Otherwise the thumbnail decoder opens the file: GIF files go to the animation
            // player, icons to the symbol player, and anything else is decoded in full into
            // MyImageOrginal.
            if (MyImageMaker.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    if (MyImageMaker.HasGIF)
                    {
                        MyImageMaker.Release();
                        return PlayAnimate(Start);
                    }
                    else if (MyImageMaker.HasICON)
                    {
                        MyImageMaker.Release();
                        return PlaySymbol(Start);
                    }
                    else if (StateRun)
                    {
                        // Unlike the direct path, this one uses the decoder's own file type, so
                        // message routing depends on what the decoder reports.
                        MyFileType = MyImageMaker.FileType;

                        int LWidth = MyImageMaker.Width;
                        int LHeight = MyImageMaker.Height;
                        MakeImageBegin(MyImageMaker.HasAlpha, Start, LWidth, LHeight);
                        // The buffer size matches the decoded picture exactly.
                        MyImageOrginal = new TDDrawImage(LWidth, LHeight);
                        MyImageMaker.MakeImage(MyImageOrginal.Memory, LWidth, LHeight);
                        MyImageMaker.Release();
                        return PlayImage(MyImageMaker.HasAlpha, LWidth, LHeight);
                    }
                    else
                        return true;
                }
                else
                {
                    // The thread was stopped before anything was shown; the file still counts as
                    // handled.
                    MyImageMaker.Release();
                    return true;
                }
            }
            // False lets OnThreadWork try the next handler.
            return false;
        }

        private bool MakeAudio(TDFilePlayerStart Start)
        {
            // Shows tags and cover art without playing. The loop redraws the cover only when a
            // Size or OrginalSize message asks for it.
            if (MyAudioMaker == null)
                MyAudioMaker = new TDMedia.TDAudioThumbnail(true, true);
            MyFileType = TDFileType.MediaAudio;
            if (!MakeAudioBegin(false, Start))
                return false;

            while (true)
            {
                TDThread.DoEvents();
                Thread.Sleep(15);

                // On a stop request the decoder is released and the file counts as handled.
                if (!StateRun)
                {
                    MyAudioMaker.Release();
                    break;
                }
                if (MyUpdateImage)
                    UpdateAudioImage();
            }
            return true;
        }

        private bool MakeReader(TDFilePlayerStart Start)
        {
            if (MyReader == null)
                MyReader = new TDMedia.TDFileReader();
            // Reads the file header to choose the handler. Video, audio and group headers try
            // playback first and fall back to showing tags and cover art.
            if (MyReader.OpenSource(Start.FilePath))
            {
                bool LResult = false;
                switch (MyReader.HeaderType)
                {
                    case TDHeaderType.Video:
                        {
                            LResult = PlayVideo(Start);
                            if (!LResult)
                                LResult = MakeAudio(Start);
                            break;
                        }
                    case TDHeaderType.Audio:
                        {
                            LResult = PlayVideo(Start);
                            if (!LResult)
                                LResult = MakeAudio(Start);
                            break;
                        }
                    case TDHeaderType.Group:
                        {
                            LResult = PlayVideo(Start);
                            if (!LResult)
                                LResult = MakeAudio(Start);
                            break;
                        }
                    case TDHeaderType.ICON:
                        {
                            LResult = PlayIcon(Start);
                            break;
                        }
                    case TDHeaderType.Symbol:
                        {
                            LResult = PlaySymbol(Start);
                            break;
                        }
                    case TDHeaderType.DIB:
                        {
                            LResult = PlaySymbol(Start);
                            break;
                        }
                    case TDHeaderType.PicturAnimation:
                        {
                            LResult = true;
                            break;
                        }
                    case TDHeaderType.Document:
                        {
                            LResult = MakeDocument(Start);
                            break;
                        }
                    case TDHeaderType.Excel:
                        {
                            LResult = MakeDocument(Start);
                            break;
                        }
                    case TDHeaderType.PowerPoint:
                        {
                            LResult = MakeDocument(Start);
                            break;
                        }
                    case TDHeaderType.PictureAnimation:
                        {
                            LResult = PlayPictureAnimation(Start);
                            break;
                        }
                }
                // The handlers block until playback ends, so the reader is released only after the
                // file has finished or the thread was stopped.
                MyReader.Release();
                return LResult;
            }
            else
                return false;
        }

        private bool MakeDocument(TDFilePlayerStart Start)
        {
            if (MyDocumentMaker == null)
                MyDocumentMaker = new TDDocumentThumbnail();
            // Renders a document preview as a still picture; a document with no preview image
            // counts as not handled.
            if (MyDocumentMaker.OpenSource(Start.FilePath))
            {
                if (!MyDocumentMaker.HasImage)
                    return false;

                if (StateRun)
                {
                    MyFileType = TDFileType.Text;

                    int LWidth = MyDocumentMaker.Width;
                    int LHeight = MyDocumentMaker.Height;
                    MakeImageBegin(MyDocumentMaker.HasAlpha, Start, LWidth, LHeight);
                    MyImageOrginal = new TDDrawImage(LWidth, LHeight);
                    MyDocumentMaker.MakeImage(MyImageOrginal.Memory, LWidth, LHeight);
                    MyDocumentMaker.Release();
                    return PlayImage(MyDocumentMaker.HasAlpha, LWidth, LHeight);
                }
                else
                {
                    MyDocumentMaker.Release();
                    return true;
                }
            }
            return false;
        }

        private bool PlayVideo(TDFilePlayerStart Start)
        {
            // Both decoders are created on first use and reused across files; the audio decoder
            // supplies cover art and tags for files without video.
            if (MyVideoPlayer == null)
                MyVideoPlayer = new TDVideoPlayer();
            if (MyAudioMaker == null)
                MyAudioMaker = new TDAudioThumbnail();

            if (MyVideoPlayer.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    // Settings received before the file opened are applied now.
                    MyVideoPlayer.Repeat = MyRepeat;
                    MyVideoPlayer.Volume = MyVolume;

                    // Reset so the first position reported by MakeVideoFrame is always sent.
                    MyVideoPosition = 0;
                    MyFileType = MyVideoPlayer.FileType;
                    if (Start.Play)
                        MyVideoPlayer.Play();
                    else
                        MyVideoPlayer.Stop();

                    // Video files get frame buffers. Audio-only files get tags and cover, or a
                    // bare audio begin when the tags could not be read.
                    if (MyVideoPlayer.HasVideo)
                        MakeVideoBegin(Start);
                    else if (!MakeAudioBegin(true, Start))
                        UpdateAudioBegin();

                    // Polls about every 15 ms; each pass handles messages, advances the decoder
                    // and redraws when asked.
                    while (true)
                    {
                        TDThread.DoEvents();
                        Thread.Sleep(15);

                        if (!StateRun)
                        {
                            MyVideoPlayer.Release();
                            MyAudioMaker.Release();
                            break;
                        }
                        if (!MakeVideoFrame())
                        {
                            MyVideoPlayer.Release();
                            MyAudioMaker.Release();
                            break;
                        }
                        if (MyUpdateImage)
                        {
                            if (MyVideoPlayer.HasVideo)
                                UpdateVideoFrame();
                            else
                                UpdateAudioFrame();
                        }
                    }
                }
                else
                    MyVideoPlayer.Release();
                // Returns true once the file opened, even if decoding stopped early, so
                // OnThreadWork does not try another handler.
                return true;
            }
            return false;
        }

        private bool PlayIcon(TDFilePlayerStart Start)
        {
            if (MyIconPlayer == null)
                MyIconPlayer = new TDIconPlayer();

            if (MyIconPlayer.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    MyIconPlayer.BackColor = 0;
                    MyIconPlayer.Repeat = MyRepeat;

                    // Uses the sequence the decoder reports for the largest size; -1 or no frames
                    // means nothing can be shown and the decoder is released.
                    int LSequenceIndex = MyIconPlayer.GetSequenceIndexMaxSize();
                    int LFrameCount = MyIconPlayer.FrameCount;
                    if (LSequenceIndex != -1 && LFrameCount >= 1)
                    {
                        MyIconPlayer.SetSequenceIndex(LSequenceIndex);

                        // A single frame is shown as a still picture, with the double-precision
                        // zoom and pan.
                        if (LFrameCount == 1)
                        {
                            MyFileType = TDFileType.Text;

                            int LWidth = MyIconPlayer.Width;
                            int LHeight = MyIconPlayer.Height;
                            MakeImageBegin(true, Start, LWidth, LHeight);
                            MyImageOrginal = new TDDrawImage(LWidth, LHeight);
                            MyIconPlayer.MakeImage(MyImageOrginal.Memory, LWidth, LHeight); 
                            MyIconPlayer.Release();
                            return PlayImage(true, LWidth, LHeight);
                        }
                        else
                        {
                            MyFileType = TDFileType.ICON;
                            if (Start.Play)
                                MyIconPlayer.Play();
                            else
                                MyIconPlayer.Stop();

                            MakeIconBegin(Start);
                            while (true)
                            {
                                TDThread.DoEvents();
                                // Waits up to 15 ms for the next frame instead of sleeping; the
                                // result says whether a frame step is due.
                                bool LPerform = MyIconPlayer.WaitForFrame(15);

                                if (!StateRun)
                                {
                                    MyIconPlayer.Release();
                                    break;
                                }
                                // MakeIconFrame runs only when a step is due, while redraws for
                                // zoom or pan happen on every pass.
                                if (LPerform && !MakeIconFrame())
                                {
                                    MyIconPlayer.Release();
                                    break;
                                }
                                if (MyUpdateImage)
                                    UpdateIconFrame();
                            }
                        }
                    }
                    else
                        MyIconPlayer.Release();
                }
                else
                    MyIconPlayer.Release();
                return true;
            }
            return false;
        }

        private bool PlayAnimate(TDFilePlayerStart Start)
        {
            if (MyAnimatePlayer == null)
                MyAnimatePlayer = new TDAnimatePlayer();

            if (MyAnimatePlayer.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    // A single-frame GIF is shown as a still picture, like a single-frame icon.
                    if (MyAnimatePlayer.FrameCount == 1)
                    {
                        MyFileType = TDFileType.Text;

                        int LWidth = MyAnimatePlayer.Width;
                        int LHeight = MyAnimatePlayer.Height;
                        MakeImageBegin(true, Start, LWidth, LHeight);
                        MyImageOrginal = new TDDrawImage(LWidth, LHeight);
                        MyAnimatePlayer.MakeImage(MyImageOrginal.Memory, LWidth, LHeight);
                        MyAnimatePlayer.Release();
                        return PlayImage(true, LWidth, LHeight);
                    }
                    else
                    {
                        MyAnimatePlayer.Repeat = MyRepeat;

                        MyFileType = TDFileType.GIF;
                        MakeAnimateBegin(Start);
                        if (Start.Play)
                            MyAnimatePlayer.Play();

                        // The first step runs at once, so an animation that fails or ends
                        // immediately is caught before the loop.
                        if (!MakeAnimateFrame())
                        {
                            MyAnimatePlayer.Release();
                            return true;
                        }
                        while (true)
                        {
                            TDThread.DoEvents();
                            bool LPerform = MyAnimatePlayer.WaitForFrame(15);

                            if (!StateRun)
                            {
                                MyAnimatePlayer.Release();
                                break;
                            }
                            if (LPerform && !MakeAnimateFrame())
                            {
                                MyAnimatePlayer.Release();
                                break;
                            }
                            if (MyUpdateImage)
                                UpdateAnimateFrame();
                        }
                    }
                }
                else
                    MyAnimatePlayer.Release();
                return true;
            }
            return false;
        }

        private bool PlaySymbol(TDFilePlayerStart Start)
        {
            if (MySymbolPlayer == null)
                MySymbolPlayer = new TDSymbolPlayer();

            if (MySymbolPlayer.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    MySymbolPlayer.BackColor = 0;
                    // MyFileType takes the decoder's type; the single-frame case below overrides
                    // it with Text.
                    MyFileType = MySymbolPlayer.FileType;
                    if (MySymbolPlayer.FrameCount == 1)
                    {
                        MyFileType = TDFileType.Text;

                        Size LSize = MySymbolPlayer.GetFrameSize(0);
                        int LWidth = LSize.Width;
                        int LHeight = LSize.Height;
                        MakeImageBegin(true, Start, LWidth, LHeight);
                        MyImageOrginal = new TDDrawImage(LWidth, LHeight);
                        MySymbolPlayer.MakeImage(MyImageOrginal.Memory, LWidth, LHeight); 
                        MySymbolPlayer.Release();
                        return PlayImage(true, LWidth, LHeight);
                    }
                    else
                    {
                        MySymbolPlayer.Repeat = MyRepeat;
                        MakeSymbolBegin(Start);
                        if (Start.Play)
                            MySymbolPlayer.Play();

                        if (!MakeSymbolFrame())
                        {
                            MySymbolPlayer.Release();
                            return true;
                        }
                        while (true)
                        {
                            // Here the wait comes before message handling, the reverse of the
                            // order in PlayIcon and PlayAnimate.
                            bool LPerform = MySymbolPlayer.WaitForFrame(15);

                            TDThread.DoEvents();
                            if (!StateRun)
                            {
                                MySymbolPlayer.Release();
                                break;
                            }
                            if (LPerform && !MakeSymbolFrame())
                            {
                                MySymbolPlayer.Release();
                                break;
                            }
                            if (MyUpdateImage)
                                UpdateSymbolFrame();
                        }
                    }
                }
                else
                    MySymbolPlayer.Release();
                return true;
            }
            return false;
        }

        private bool PlayImage(bool Alpha, int Width, int Height)
        {
            if (MyCompress == null)
                MyCompress = new TDCompressImage();

            // Counts pyramid levels: one more level is added each time the area divided by 4, 16,
            // 64 and so on is still at least one million. Example: 8000x6000 gives 12 million,
            // then 3 million, then 750 thousand, so two levels; if each level halves the one
            // before, these are 4000x3000 and 2000x1500.
            int LDivBits = 2;
            int LArrayCount = 0;
            while (true)
            {
                int LCompress = Width * Height / (LDivBits * LDivBits);
                if (LCompress < 1000000)
                    break;

                LDivBits *= 2;
                LArrayCount++;
            }
            if (LArrayCount > 0)
            {
                TDDrawImage LImageOrginal = MyImageOrginal;
                MyImageArray = new TDDrawImage[LArrayCount];
                // Builds from the largest level down, each made from the previous one. A stop
                // request in between releases what exists and ends the call.
                for (int LIndex = LArrayCount - 1; LIndex >= 0; LIndex--)
                {
                    if (!StateRun)
                    {
                        MyImageOrginal.Release();
                        MyImageOrginal = null;

                        foreach (TDDrawImage LImage in MyImageArray)
                        {
                            if (LImage != null)
                                LImage.Release();
                        }
                        MyImageArray = null;
                        return true;
                    }
                    MyImageArray[LIndex] = MyCompress.MakeImage(Alpha ? TDDrawMode.Image : TDDrawMode.HalfColor,
                        TDDrawCompressMode.OddHalf, LImageOrginal);
                    LImageOrginal = MyImageArray[LIndex];
                }
            }

            // The first image is drawn before the loop, so the picture appears immediately.
            UpdateImage();
            bool LSleepRun = true;
            while (true)
            {
                // Sleeps only after a pass that finished within the same millisecond tick; a pass
                // that spent time drawing is followed directly by the next one.
                if (LSleepRun)
                    Thread.Sleep(15);

                long LStartTicks = IOSystem.IOTime.MilliTicks;
                TDThread.DoEvents();

                // On a stop request the original and the pyramid are released and cleared, so a
                // later file starts without them.
                if (!StateRun)
                {
                    MyImageOrginal.Release();
                    MyImageOrginal = null;

                    if (MyImageArray != null)
                    {
                        foreach (TDDrawImage LImage in MyImageArray)
                            LImage.Release();
                        MyImageArray = null;
                    }
                    break;
                }
                if (MyUpdateImage)
                    UpdateImage();

                LSleepRun = LStartTicks == IOSystem.IOTime.MilliTicks;
            }
            return true;
        }

        private bool PlayPictureAnimation(TDFilePlayerStart Start)
        {
            if (MyPictureAnimationPlayer == null)
                MyPictureAnimationPlayer = new TDMedia.TDPictureAnimationPlayer();

            if (MyPictureAnimationPlayer.OpenSource(Start.FilePath))
            {
                if (StateRun)
                {
                    MyPictureAnimationPlayer.BackColor = 0;
                    MyPictureAnimationPlayer.Repeat = MyRepeat;
                    MyPictureAnimationPlayer.Volume = MyVolume;

                    MyVideoPosition = 0;
                    MyFileType = TDMedia.TDFileType.PicturAnimation;
                    if (Start.Play)
                        MyPictureAnimationPlayer.Play();
                    else
                        MyPictureAnimationPlayer.Stop();
                    MakePictureAnimationBegin(Start);

                    // When starting in play mode the first frame is drawn at once rather than on
                    // the first loop pass.
                    if (Start.Play)
                        UpdatePictureAnimationFrame();

                    while (true)
                    {
                        TDThread.DoEvents();
                        Thread.Sleep(15);

                        if (!StateRun)
                        {
                            MyPictureAnimationPlayer.Release();
                            break;
                        }
                        if (!MakePictureAnimationFrame())
                        {
                            MyPictureAnimationPlayer.Release();
                            break;
                        }
                        if (MyUpdateImage)
                            UpdatePictureAnimationFrame();
                    }
                }
                else
                    MyPictureAnimationPlayer.Release();
                return true;
            }
            return false;
        }

        //---------------------------------------------------------------------
        //  线程事件
        //---------------------------------------------------------------------
        protected override void OnThreadWork()
        {
            // Nothing to do without a start object.
            if (ThreadObject == null)
                return;

            TDFilePlayerStart LStart = (TDFilePlayerStart)ThreadObject;
            // Clearing the object first means a second run without a new start does nothing.
            ThreadObject = null;
            switch (LStart.FileType)
            {
                // Group files try the header reader, then image decoding, then direct playback,
                // and check between attempts whether the thread was stopped.
                case TDFileType.MediaGroup:
                    {
                        if (MakeReader(LStart))
                            return;
                        if (!StateRun)
                            return;
                        if (MakeImage(LStart))
                            return;
                        if (!StateRun)
                            return;
                        if (PlayVideo(LStart))
                            return;
                        break;
                    }
                // The Excel and PowerPoint start types are handed to the symbol player.
                case TDFileType.Excel:
                    {
                        if (PlaySymbol(LStart))
                            return;
                        break;
                    }
                case TDFileType.ICON:
                    {
                        if (PlayIcon(LStart))
                            return;
                        break;
                    }
                case TDFileType.Symbol:
                    {
                        if (PlaySymbol(LStart))
                            return;
                        break;
                    }
                case TDFileType.Text:
                    {
                        if (MakeImage(LStart))
                            return;
                        break;
                    }
                case TDFileType.MediaAudio:
                    {
                        if (MakeAudio(LStart))
                            return;
                        break;
                    }
                case TDFileType.PicturAnimation:
                    {
                        if (PlayPictureAnimation(LStart))
                            return;
                        break;
                    }
                case TDFileType.PowerPoint:
                    {
                        if (PlaySymbol(LStart))
                            return;
                        break;
                    }
                case TDFileType.DIB:
                    {
                        if (PlaySymbol(LStart))
                            return;
                        break;
                    }
                case TDFileType.GIF:
                    {
                        if (PlayAnimate(LStart))
                            return;
                        break;
                    }
                case TDFileType.Video:
                    {
                        if (PlayVideo(LStart))
                            return;
                        break;
                    }
                case TDFileType.Audio:
                    {
                        if (PlayVideo(LStart))
                            return;
                        if (MakeAudio(LStart))
                            return;
                        break;
                    }
                case TDFileType.MediaVideo:
                    {
                        if (PlayVideo(LStart))
                            return;
                        break;
                    }
                case TDFileType.Document:
                    {
                        if (MakeDocument(LStart))
                            return;
                        break;
                    }
            }
            // Reached only when every handler tried returned false; ThreadObject is set to true
            // instead of left null.
            ThreadObject = true;
        }

        //---------------------------------------------------------------------
        //  线程结束
        //---------------------------------------------------------------------
        protected override void OnThreadClose()
        {
            // Stops the worker threads of the pyramid builder, if one was created.
            if (MyCompress != null)
                MyCompress.CloseThreads();
        }
    }
}
