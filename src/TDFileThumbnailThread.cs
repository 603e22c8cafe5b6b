/*
 * Builds a thumbnail result for one file on a worker thread. OnThreadWork takes a row from
 * ThreadObject, creates MyResult, and sends the row to a Make* builder chosen by file type.
 * Unknown files are first routed by header sniffing and then by trial decoding. Each builder fills
 * MyResult with a file type, a framed image item, up to four text items and sometimes a player
 * item. Grid builders call Update(MyResult) as tiles are drawn and stop early once StateRun turns
 * false. The grid and size fields are shared state that SetGroupValue overwrites. Decoders are
 * created once and reused, being opened and released per file.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using TDMedia;
using TDDraw;
using IOSystem;

namespace TDDrawUser
{
  ///////////////////////////////////////////////////////////////////////////////////////////////////
  // TDFileThumbnailThread
  ///////////////////////////////////////////////////////////////////////////////////////////////////
  public class TDFileThumbnailThread: TDThread
  {
    /// <summary>
    /// Decoder objects are created lazily on first use and kept for later files. Each builder opens
    /// its decoder on the row's path and releases it before returning, including on the early stop
    /// paths.
    /// </summary>
    TDVideoThumbnail     MyVideoThumb;
    TDAnimateThumbnail   MyAnimateThumb;
    TDSymbolThumbnail    MySymbolThumb;
    TDImageThumbnail     MyImageThumb;
    TDAudioThumbnail     MyAudioThumb;
    TDDocumentThumbnail  MyDocumentThumb;
    TDPictureAnimationPlayer MyPictureAnimationPlayer;

    /// <summary>
    /// Used only to read the header type in MakeReader. It is released before any builder reopens
    /// the file.
    /// </summary>
    TDFileReader            MyReader;
    /// <summary>
    /// The result for the file currently being processed. OnThreadWork creates it, the builders
    /// fill it, and OnThreadWork then hands it back through ThreadObject and clears this field.
    /// </summary>
    TDFileThumbnailResult   MyResult;
    /// <summary>
    /// Created once with the icon size from the constructor. It is opened again for each exe, dll,
    /// ico, cur or ani file after a symbol thumbnail is made.
    /// </summary>
    IOFileIcon              MyFileIcon;
    /// <summary>
    /// These settings start from the constructor values and are overwritten by SetGroupValue. They
    /// persist across files, so a builder called directly from OnThreadWork sees whatever values
    /// the last file left behind.
    /// </summary>
    public Boolean          UseImageQuality;
    public Int32            ImageCountX;
    public Int32            ImageCountY;
    public Int32            ImageWidth;
    public Int32            ImageHeight;
    public UInt32           BackColor;
    public Size             PlayerThumbnailSize;
    /// <summary>
    /// Indexed by a group ID byte in SetGroupValue. An index past the end throws
    /// IndexOutOfRangeException.
    /// </summary>
    public TDFileGroup[]    GroupArray;
    /////////////////////////////////////////////////////////////////////////////////////////////////
    public TDFileThumbnailThread(TDFileGroup[] GroupArray, Size FileIconSize, Size PlayerThumbnailSize, Int32 ImageCount, Int32 ImageSize, UInt32 BackColor)
    {
      // The single ImageCount and ImageSize produce a square grid and a square frame.
      // UseImageQuality is not set here, so it stays false until the first SetGroupValue call.
      this.GroupArray   = GroupArray;
      this.MyFileIcon   = new IOFileIcon();
      this.MyFileIcon.Size = FileIconSize;
      this.ImageCountX  = ImageCount;
      this.ImageCountY  = ImageCount;
      this.ImageWidth   = ImageSize;
      this.ImageHeight  = ImageSize;
      this.BackColor    = BackColor;
      this.PlayerThumbnailSize = PlayerThumbnailSize;
    } //TDFileThumbnailThread
    /// <summary>
    /// Copies one group's quality flag, grid counts and frame size into the shared fields that
    /// every builder reads. BackColor and PlayerThumbnailSize are left unchanged.
    /// </summary>
    void SetGroupValue(Byte Index)
    {
      TDFileGroup Group = GroupArray[Index];
      UseImageQuality = Group.UseImageQuality;
      ImageCountX     = Group.ImageCountX;
      ImageCountY     = Group.ImageCountY;
      ImageWidth      = Group.ImageWidth;
      ImageHeight     = Group.ImageHeight;
    } //SetGroupValue
    /// <summary>
    /// Fits a source of Width x Height into a NewWidth x NewHeight box, keeping the aspect ratio,
    /// and centers it on the short axis. Unlike GetImageRect, it scales small sources up as well.
    /// Example: 1920x1080 into 160x120 skips the portrait branch, gets NewYSize = 1080*160/1920 =
    /// 90, and returns (0, 15, 160, 90).
    /// </summary>
    Rectangle GetVideoRect(Int32 Width, Int32 Height, Int32 NewWidth, Int32 NewHeight)
    {
      // Products are taken in Int64 because Width and Height may already be a frame size
      // multiplied by the grid count.
      Int64 NewXSize;
      // Portrait sources first try full height. Example: 1080x1920 into 160x120 gives NewXSize =
      // 1080*120/1920 = 67 after truncation, so the result is (46, 0, 67, 120).
      if (Width < Height)
      {
        NewXSize = ((Int64)Width*NewHeight)/Height;
        // Clamping to one pixel keeps an extremely thin source from producing an empty rectangle.
        if (NewXSize == 0L) NewXSize = 1L;
        if (NewXSize <= NewWidth)
          return new Rectangle((Int32)(NewWidth - NewXSize) / 2, 0, (Int32)NewXSize, NewHeight);
      }
      // Reached by landscape or square sources, and by portrait sources whose full-height width
      // would overflow the box.
      Int64 NewYSize = ((Int64)Height*NewWidth)/Width;
      if (NewYSize == 0L) NewYSize = 1L;
      if (NewYSize <= NewHeight)
        return new Rectangle(0, (Int32)(NewHeight - NewYSize) / 2, NewWidth, (Int32)NewYSize);
      // Reached when fitting to full width would be too tall. Example: 200x190 into 100x50 gives
      // NewYSize = 95 > 50, so NewXSize = 200*50/190 = 52 and the result is (24, 0, 52, 50).
      NewXSize = ((Int64)Width*NewHeight)/Height;
      if (NewXSize == 0L) NewXSize = 1L;
      return new Rectangle((Int32)(NewWidth - NewXSize) / 2, 0, (Int32)NewXSize, NewHeight);
    } //GetVideoRect
    ///////////////////////////////////////////////////////////////////////////////////////////////
    Rectangle GetImageRect(Int32 Width, Int32 Height, Int32 NewWidth, Int32 NewHeight)
    {
      // A source that already fits is centered at its own size and never enlarged. Example: 32x32
      // in 96x96 returns (32, 32, 32, 32). Larger sources fall through to the same fitting steps
      // as GetVideoRect.
      if ((Width <= NewWidth) && (Height <= NewHeight))
        return new Rectangle((NewWidth - Width) / 2, (NewHeight - Height) / 2, Width, Height);
      Int64 NewXSize;
      if (Width < Height)
      {
        NewXSize = ((Int64)Width*NewHeight)/Height;
        if (NewXSize == 0L) NewXSize = 1L;
        if (NewXSize <= NewWidth)
          return new Rectangle((Int32)(NewWidth - NewXSize) / 2, 0, (Int32)NewXSize, NewHeight);
      }
      Int64 NewYSize = ((Int64)Height*NewWidth)/Width;
      if (NewYSize == 0L) NewYSize = 1L;
      if (NewYSize <= NewHeight)
        return new Rectangle(0, (Int32)(NewHeight - NewYSize) / 2, NewWidth, (Int32)NewYSize);
      NewXSize = ((Int64)Width*NewHeight)/Height;
      if (NewXSize == 0L) NewXSize = 1L;
      return new Rectangle((Int32)(NewWidth - NewXSize) / 2, 0, (Int32)NewXSize, NewHeight);
    } //GetImageRect
    //////////////////////////////////////////////////////////////////////////////////////////////
    String GetTimeString(Int64 Time)
    {
      // The value is treated as ticks of 100 ns counted from DateTime's zero. Only the time-of-day
      // part is formatted, in the current culture, so a duration of 24 hours or more shows only
      // the remainder.
      DateTime MyTime = new DateTime(Time);
      return MyTime.ToLongTimeString();
    } //GetTimeString
    /////////////////////////////////////////////////////////////////////////////////////////////
    Boolean OpenFileIcon(String Extension, String FilePath)
    {
      // Matching ignores case. Any other extension returns false without opening MyFileIcon.
      switch (Extension.ToLower())
      {
        case ".exe": return (MyFileIcon.OpenExeSource(FilePath));
        case ".dll": return (MyFileIcon.OpenExeSource(FilePath));
        case ".ico": return (MyFileIcon.OpenIconSource(FilePath));
        case ".cur": return (MyFileIcon.OpenIconSource(FilePath));
        case ".ani": return (MyFileIcon.OpenAniSource(FilePath));
      }
      return (false);
    } //OpenFileIcon
    /////////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeVideo(TDFileGroupRow RowItem)
    {
      // Returns false when the source will not open, when it has neither video nor audio, or when
      // a reopen after a failed sample fails. Otherwise it returns true, including after a stop.
      // Callers use false to try the next builder.
      if (MyVideoThumb == null) MyVideoThumb = new TDVideoThumbnail();
      if (!MyVideoThumb.OpenSource(RowItem.Path)) return(false);
      // A stop request returns true so that callers do not go on to try other builders.
      if (!StateRun)
      {
        MyVideoThumb.Release();
        return(true);
      } //!StateRun
      // If there is no video stream but there is audio, the duration is read before Release and
      // passed to MakeAudio. The nonzero duration makes MakeAudio label the file Audio_Video.
      if (!MyVideoThumb.HasVideo)
      {
        //--------------------------------------------------------------------
        if (MyVideoThumb.HasAudio)
        {
          Int64 Duration = MyVideoThumb.Duration;
          MyVideoThumb.Release();
          return(MakeAudio(RowItem, Duration));
        } //HasAudio
        //--------------------------------------------------------------------
        MyVideoThumb.Release();
        return(false);
      } //HasVideo
      // The quality flag selects a cap of 1000 for the decoder, and -1 otherwise.
      MyVideoThumb.MaxSampleCount = UseImageQuality ? 1000 : -1;
      // The whole grid is treated as one source of Width*CountX by Height*CountY so the tiled
      // sheet keeps the frame aspect. Example: 640x360 in a 3x3 grid is fitted as 1920x1080.
      Rectangle ImageRect  = GetVideoRect(MyVideoThumb.Width*ImageCountX, MyVideoThumb.Height*ImageCountY, ImageWidth , ImageHeight);
      // The same grid is fitted to the player size, and PlayerFrame receives the same tiles at
      // that scale.
      Rectangle PlayerRect = GetVideoRect(MyVideoThumb.Width*ImageCountX, MyVideoThumb.Height*ImageCountY, PlayerThumbnailSize.Width, PlayerThumbnailSize.Height);
      RectangleF SourceRect = new RectangleF(0, 0, MyVideoThumb.Width, MyVideoThumb.Height);
      // The duration is split into Count+1 slots and sampling begins at the first slot boundary,
      // so the very start is skipped. Example: 9 tiles over 100 units gives TimePos = 10 and
      // samples at 10, 20, ... 90.
      Int64 TimePos  = MyVideoThumb.Duration/(ImageCountX*ImageCountY + 1);
      Int64 NextTime = TimePos;
      Int32 X      = 0;
      Int32 Y      = 0;
      MyResult.FileType = MyVideoThumb.FileType;
      // The preview frame is filled with BackColor, while the player frame starts with all
      // channels zero.
      TDDrawImage ImageFrame  = new TDDrawImage(ImageRect.Width , ImageRect.Height , BackColor);
      TDDrawImage PlayerFrame = new TDDrawImage(PlayerRect.Width, PlayerRect.Height, 0x00000000);
      // Four slots are allocated but only two are used. They are attached to MyResult only after
      // the loop completes, so a stopped run returns no text items.
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      TextItemArray[0] = new TDImageGroupTextItem(false, MyVideoThumb.Width + " x " + MyVideoThumb.Height);
      TextItemArray[1] = new TDImageGroupTextItem(false, GetTimeString(MyVideoThumb.Duration));
      // The image and player items are attached before the loop so that each Update shows the
      // partly drawn grid.
      MyResult.ImageItem  = new TDImageGroupImageItem(true, ImageFrame , ImageRect);
      MyResult.PlayerItem = new TDImageGroupPlayerItem(PlayerFrame, ImageCountX, ImageCountY);
      for (Int32 Index = 0; Index < ImageCountX*ImageCountY; Index++)
      {
        // Cell origins use integer division before the cast, and each cell is one pixel wider than
        // W/Count so that rounding leaves no gap. Example: W = 100 with 3 columns gives cells at
        // 0, 33 and 66, each 34 wide, covering 0 through 99.
        if (!MyVideoThumb.MakeSample(NextTime))
        {
          // After a failed sample the decoder is released and reopened so that later tiles sample
          // from a fresh open. If the reopen fails, the method returns false and leaves the
          // partial grid in MyResult. Otherwise a stop symbol fills the cell in both frames.
          MyVideoThumb.Release();
          if (!MyVideoThumb.OpenSource(RowItem.Path)) return(false);
          MyVideoThumb.MakeFrameImageError(TDSymbolImages.StopLarge.Memory,
                                           TDSymbolImages.StopLarge.Width,
                                           TDSymbolImages.StopLarge.Height,
                                           ImageFrame.Memory,
                                           (Int32)ImageFrame.Width,
                                           (Int32)ImageFrame.Height,
                                          new RectangleF((Single)(X*ImageRect.Width / ImageCountX),
                                                         (Single)(Y*ImageRect.Height/ImageCountY),
                                                         (Single)(ImageRect.Width / ImageCountX  + 1),
                                                         (Single)(ImageRect.Height/ImageCountY + 1)));
          MyVideoThumb.MakeFrameImageError(TDSymbolImages.StopLarge.Memory,
                                           TDSymbolImages.StopLarge.Width,
                                           TDSymbolImages.StopLarge.Height,
                                           PlayerFrame.Memory,
                                           (Int32)PlayerFrame.Width,
                                           (Int32)PlayerFrame.Height,
                                          new RectangleF((Single)(X*PlayerRect.Width / ImageCountX),
                                                         (Single)(Y*PlayerRect.Height/ImageCountY),
                                                         (Single)(PlayerRect.Width / ImageCountX  + 1),
                                                         (Single)(PlayerRect.Height/ImageCountY + 1)));
        }
        else
        {
          MyVideoThumb.MakeFrameImage(ImageFrame.Memory,
                                     (Int32)ImageFrame.Width,
                                     (Int32)ImageFrame.Height,
                                     new RectangleF((Single)(X*ImageRect.Width/ImageCountX),
                                                    (Single)(Y*ImageRect.Height/ImageCountY),
                                                    (Single)(ImageRect.Width/ImageCountX + 1), 
                                                    (Single)(ImageRect.Height/ImageCountY + 1)), 
                                     SourceRect);
          // A position is recorded only when drawing into the player frame reports success. Error
          // cells and failed draws keep the array's existing value.
          if (MyVideoThumb.MakeFrameImage(PlayerFrame.Memory,
                                         (Int32)PlayerFrame.Width,
                                         (Int32)PlayerFrame.Height,
                                         new RectangleF((Single)(X*PlayerRect.Width / ImageCountX),
                                                        (Single)(Y*PlayerRect.Height/ImageCountY),
                                                        (Single)(PlayerRect.Width/ImageCountX + 1), 
                                                        (Single)(PlayerRect.Height/ImageCountY + 1)), 
                                         SourceRect))
          {
            MyResult.PlayerItem.PositionArray[Index] = MyVideoThumb.Position;
          } //SetPosition
        } //NoErrorMakeFrameImage
        // Publishes the partial result after every tile, whether it was a sample or an error cell.
        Update(MyResult);
        if (!StateRun)
        {
          MyVideoThumb.Release();
          return(true);
        }
        // Tiles are filled in row-major order. X wraps to the next row after ImageCountX cells.
        NextTime += TimePos;
        X++;
        if (X == ImageCountX)
        {
          X = 0;
          Y++;
        } //NextLine
      } //for Index
      MyResult.TextItemArray = TextItemArray;
      MyVideoThumb.Release();
      return(true);
    } //MakeVideo      
    ////////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeAudio(TDFileGroupRow RowItem, Int64 Duration)
    {
      // Duration is 0 for direct audio calls and the video duration when called from MakeVideo. A
      // zero duration marks the result as Audio, and a nonzero one marks it as Audio_Video.
      if (MyAudioThumb == null) MyAudioThumb = new TDAudioThumbnail();
      // When the audio decoder cannot open but the video decoder found a duration, a blank frame
      // with only the time text is produced. Duration is positive inside this branch, so the
      // ternary there yields Audio_Video.
      if (!MyAudioThumb.OpenSource(RowItem.Path))
      {
        if (Duration > 0L)
        {
          MyResult.FileType  = (Duration == 0L) ? TDFileType.Audio : TDFileType.Audio_Video;
          TDDrawImage AudioItem = new TDDrawImage(ImageWidth, ImageHeight, BackColor);
          MyResult.ImageItem = new TDImageGroupImageItem(true, AudioItem);
          MyResult.TextItemArray = new TDImageGroupTextItem[4];
          MyResult.TextItemArray[0] = new TDImageGroupTextItem(false, GetTimeString(Duration));
          return (true);
        } //Duration > 0
        return(false);
      }
      // A stop returns true before FileType or any item is set.
      if (!StateRun) return(true);
      MyResult.FileType  = (Duration == 0L) ? TDFileType.Audio : TDFileType.Audio_Video;
      // An image supplied by the decoder is fitted with GetVideoRect, so small images are
      // enlarged. Without one, a plain BackColor frame is used at the full thumbnail size.
      if (MyAudioThumb.Image != null)
      {
        Rectangle ImageRect = GetVideoRect((Int32)MyAudioThumb.Image.Width, (Int32)MyAudioThumb.Image.Height, ImageWidth, ImageHeight);
        TDDrawImage AudioItem = new TDDrawImage(MyAudioThumb.Image, ImageRect.Width, ImageRect.Height);
        MyResult.ImageItem = new TDImageGroupImageItem(true, AudioItem, ImageRect);
      } //image not null
      else
      {
        TDDrawImage ImageFrame = new TDDrawImage(ImageWidth, ImageHeight, BackColor);
        MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame);
      }
      String TitleStr  = MyAudioThumb.Title .Trim();
      String ArtisStr  = MyAudioThumb.Artist.Trim();
      String YearStr   = MyAudioThumb.Year  .Trim();
      Int32 XPos = 0;
      // A year string shorter than four characters is dropped.
      if (YearStr.Length < 4) YearStr = String.Empty;
      // Slots are filled front to back and empty values are skipped, with at most four candidates
      // so the array never overflows. Example: no title, artist "A", year "99" dropped and
      // Duration > 0 gives [A, time, null, null].
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      if (TitleStr.Length > 0) {TextItemArray[XPos] = new TDImageGroupTextItem(false, TitleStr); XPos++;}
      if (ArtisStr.Length > 0) {TextItemArray[XPos] = new TDImageGroupTextItem(false, ArtisStr); XPos++;}
      if (YearStr .Length > 0) {TextItemArray[XPos] = new TDImageGroupTextItem(false, YearStr ); XPos++;}
      // The time comes from the Duration parameter, not from the audio decoder, so a direct audio
      // call with 0 shows no time.
      if (Duration > 0) {TextItemArray[XPos] = new TDImageGroupTextItem(false, GetTimeString(Duration)); XPos++;}
      MyResult.TextItemArray = TextItemArray;
      return(true);
    } //MakeAudio
    //////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeAnimateImage(TDFileGroupRow RowItem)
    {
      // Called only from MakeAnimate with the decoder already open and at least one pixel in size.
      // A single frame is drawn at its own size, or shrunk to fit, never enlarged.
      Rectangle   ImageRect  = GetImageRect(MyAnimateThumb.Width, MyAnimateThumb.Height, ImageWidth, ImageHeight);
      TDDrawImage ImageFrame = new TDDrawImage(ImageRect.Width, ImageRect.Height, BackColor);
      MyResult.FileType  = TDFileType.Image;
      MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame, ImageRect);
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      TextItemArray[0] = new TDImageGroupTextItem(false, "x1");
      TextItemArray[1] = new TDImageGroupTextItem(false, MyAnimateThumb.Width + " x " + MyAnimateThumb.Height);
      MyResult.TextItemArray = TextItemArray;
      // Source and destination both cover the whole frame. The decoder is released afterwards, so
      // MakeAnimate returns straight away without touching it again.
      MyAnimateThumb.MakeImageQuality(ImageFrame.Memory,
                                     (Int32)ImageFrame.Width,
                                     (Int32)ImageFrame.Height,
                                     new RectangleF(0f, 0f, ImageFrame.Width, ImageFrame.Height),
                                     new RectangleF(0f, 0f, MyAnimateThumb.Width, MyAnimateThumb.Height));
      MyAnimateThumb.Release();
      return(true);
    } //MakeAnimateImage
    //////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeAnimate(TDFileGroupRow RowItem)
    {
      if (MyAnimateThumb == null) MyAnimateThumb = new TDAnimateThumbnail();
      // The background color is set before OpenSource.
      MyAnimateThumb.BackColor = BackColor;
      if (!MyAnimateThumb.OpenSource(RowItem.Path)) return(false);
      if (!StateRun)
      {
        MyAnimateThumb.Release();
        return(true);
      } //!StateRun
      // A frame size below one pixel releases the decoder and fails, letting the caller try
      // another builder.
      if ((MyAnimateThumb.Width < 1) || (MyAnimateThumb.Height < 1))
      {
        MyAnimateThumb.Release();
        return(false);
      } //Size == 0
      if (MyAnimateThumb.FrameCount == 1) return(MakeAnimateImage(RowItem));
      Int32 FrameCount   = ImageCountX*ImageCountY;
      Int32 FrameCountX  = ImageCountX;
      Int32 FrameCountY  = ImageCountY;
      // The stride spreads the tiles over the frames, and frame 0 is never a target. Example: 40
      // frames in a 3x3 grid gives FramePos = 40/10 = 4, so the targets are 4, 8, ... 36.
      Int32 FramePos     = MyAnimateThumb.FrameCount / (FrameCount + 1); //first picture not used
      // When there are fewer frames than tiles plus one, the stride becomes 1 and the grid is
      // resized to a near-square that holds FrameCount tiles. Example: 7 frames gives X =
      // ceil(sqrt 7) = 3 and Y = ceil(7/3) = 3.
      if (FramePos == 0)
      {
        FramePos    = 1;
        FrameCount  = MyAnimateThumb.FrameCount;
        FrameCountX = (Int32)Math.Ceiling(Math.Pow(FrameCount, 0.5));
        FrameCountY = (Int32)Math.Ceiling(FrameCount / (Double)FrameCountX);
      } //one picture width frame
      // The tiled sheet is fitted with GetVideoRect, so small animations are scaled up.
      Rectangle ImageRect = GetVideoRect(MyAnimateThumb.Width*FrameCountX, MyAnimateThumb.Height*FrameCountY, ImageWidth, ImageHeight);
      Int32 NextPos    = FramePos;
      Int32 X          = 0;
      Int32 Y          = 0;
      Int32 FrameIndex = 0;
      MyResult.FileType = TDFileType.AnimateGIF;
      TDDrawImage ImageFrame = new TDDrawImage(ImageRect.Width, ImageRect.Height, BackColor);
      MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame, ImageRect);
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      TextItemArray[0] = new TDImageGroupTextItem(false, "x" + MyAnimateThumb.FrameCount);
      TextItemArray[1] = new TDImageGroupTextItem(false, MyAnimateThumb.Width + " x " + MyAnimateThumb.Height);
      MyResult.TextItemArray = TextItemArray;
      for (Int32 Index = 0; Index < FrameCount; Index++)
      {
        // FrameIndex persists across tiles, so frames are stepped one by one in order and each is
        // processed once before the current state is drawn into the cell.
        while(FrameIndex < NextPos)
          MyAnimateThumb.MakeFrame(FrameIndex++); //to Next Frame
        MyAnimateThumb.MakeFrameImageQuality(ImageFrame.Memory,
                                            (Int32)ImageFrame.Width,
                                            (Int32)ImageFrame.Height,
                                            new RectangleF((Single)(X*ImageRect.Width/FrameCountX),
                                                           (Single)(Y*ImageRect.Height/FrameCountY),
                                                           (Single)(ImageRect.Width /FrameCountX  + 1),
                                                           (Single)(ImageRect.Height/FrameCountY + 1)),
                                            new RectangleF(0f, 0f, MyAnimateThumb.Width, MyAnimateThumb.Height));
        // Unlike MakeVideo, no Update is sent per tile here. The grid first appears with the final
        // result.
        if (!StateRun)
        {
          MyAnimateThumb.Release();
          return(true);
        }
        NextPos += FramePos;
        X++;
        if (X == FrameCountX)
        {
          X = 0;
          Y++;
        } //NextLine
      } //for Index
      MyAnimateThumb.Release();
      return (true);
    } //MakeAnimate
    /////////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeResourceText(String[] TextArray, TDImageGroupTextItem[] TextItemArray)
    {
      // Copies up to four resource strings into the slots in a fixed order, skipping null entries
      // so later strings move forward. It returns false only for a null array, and its callers
      // ignore the result.
      if (TextArray == null) return(false);
      Int32 TextCount = 0;
      if (TextArray[(Int32)TDSymbolThumbnail.FileDescription] != null)
        {TextItemArray[TextCount] = new TDImageGroupTextItem(false, TextArray[(Int32)TDSymbolThumbnail.FileDescription]); TextCount++;}
      if (TextArray[(Int32)TDSymbolThumbnail.ProductName] != null)
        {TextItemArray[TextCount] = new TDImageGroupTextItem(false, TextArray[(Int32)TDSymbolThumbnail.ProductName]); TextCount++;}
      if (TextArray[(Int32)TDSymbolThumbnail.ProductVersion] != null)
        {TextItemArray[TextCount] = new TDImageGroupTextItem(false, TextArray[(Int32)TDSymbolThumbnail.ProductVersion]); TextCount++;}
      if (TextArray[(Int32)TDSymbolThumbnail.LegalCopyright] != null)
        {TextItemArray[TextCount] = new TDImageGroupTextItem(false, TextArray[(Int32)TDSymbolThumbnail.LegalCopyright]); TextCount++;}
      return(true);
    } //MakeResourceText
    /////////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeSymbol(TDFileGroupRow RowItem)
    {
      if (MySymbolThumb == null) MySymbolThumb = new TDSymbolThumbnail();
      // With a single tile or with quality off, the decoder is limited to FrameCount+1 entries
      // because entry 0 is not used as a tile. Otherwise the limit is -1.
      Int32 FrameCount = ImageCountX*ImageCountY;
      if (FrameCount == 1 || !UseImageQuality)
        MySymbolThumb.MaxCount = FrameCount + 1;
      else
        MySymbolThumb.MaxCount = -1;
      if (!MySymbolThumb.OpenSource(RowItem.Path)) return(false);
      if (!StateRun)
      {
        MySymbolThumb.Release();
        return(true);
      } //!StateRun
      MyResult.FileType = MySymbolThumb.FileType;
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      // With at most two entries there is at most one drawable frame, at index 1. It is rendered
      // at its own size into a transparent 32-bit image, and the GetImageRect placement is stored
      // alongside it.
      if (MySymbolThumb.Count <= 2)
      {
        // SymbolSize stays 0x0 when Count is below 2, so the ICO case then skips the size text.
        Size SymbolSize = new Size();
        if (MySymbolThumb.Count == 2)
        {
          SymbolSize          = MySymbolThumb.GetFrameSize(1);
          Rectangle ImageRect = GetImageRect(SymbolSize.Width, SymbolSize.Height, ImageWidth, ImageHeight);
          TDDrawImage ImageSymbol = new TDDrawImage(SymbolSize.Width, SymbolSize.Height, true);
          MySymbolThumb.MakeFrameImageQuality(ImageSymbol.Memory, (Int32)ImageSymbol.Width, (Int32)ImageSymbol.Height, 1,
                                              new RectangleF(0f, 0f, SymbolSize.Width, SymbolSize.Height),
                                              new RectangleF(0f, 0f, SymbolSize.Width, SymbolSize.Height));
          MyResult.ImageItem = new TDImageGroupImageItem(false, TDDrawMode.Mode32, ImageSymbol, ImageRect);
        } //Count == 2
        switch (MySymbolThumb.FileType)
        {
          case TDFileType.ICO:
            TextItemArray [0] = new TDImageGroupTextItem(false, "x1");
            if (SymbolSize.Width > 0) TextItemArray[1] = new TDImageGroupTextItem(false, SymbolSize.Width + " x " + SymbolSize.Height);
          break;
          case TDFileType.Resource:
            MakeResourceText(MySymbolThumb.ResourceTextArray, TextItemArray);
          break;
        } //switch 
        MyResult.TextItemArray = TextItemArray;
        MySymbolThumb.Release();
        // After the symbol decoder is released, the file's own icon is loaded for exe, dll, ico,
        // cur and ani files. It is stored in the result and also pushed to the row through
        // UpdateSymbol.
        if (OpenFileIcon(RowItem.Extension, RowItem.Path))
        {
          TDDrawImage FileIcon = new TDDrawImage((Int32)MyFileIcon.Width, (Int32)MyFileIcon.Height, true);
          MyFileIcon.MakeImage(FileIcon.Memory, (Int32)FileIcon.Width, (Int32)FileIcon.Height);
          MyFileIcon.Release();
          MyResult.FileIcon  = new TDImageGroupImageItem(false, TDDrawMode.Mode32, FileIcon);
          RowItem.UpdateSymbol(MyResult.FileIcon);
        } //OpenFileIcon
        return(true);
      } //Count <= 2
      //-------------------------------------------------------
      Int32 FrameCountX  = ImageCountX;
      Int32 FrameCountY  = ImageCountY;
      // Example: 20 entries in a 2x2 grid gives FramePos = 20/5 = 4, so the tiles use entries 4,
      // 8, 12 and 16.
      Int32 FramePos     = MySymbolThumb.Count / (FrameCount + 1);
      // Example: 4 entries in a 3x3 grid gives FramePos 0, so the stride becomes 1, FrameCount
      // becomes 3 and the grid becomes 2x2, using entries 1, 2 and 3.
      if (FramePos == 0)
      {
        FramePos    = 1; //more Picture
        FrameCount  = MySymbolThumb.Count - 1; //first picture not used
        if (FrameCount == 1)
        {
          FrameCountX = 1;
          FrameCountY = 1;
        } //one Source Picture
        else
        {
          FrameCountX = (Int32)Math.Ceiling(Math.Pow(FrameCount, 0.5));
          FrameCountY = (Int32)Math.Ceiling(FrameCount / (Double)FrameCountX);
        } //more then one
      } //one picture width frame
      Int32 NextPos = FramePos;
      Int32 X       = 0;
      Int32 Y       = 0;
      // One transparent full-size frame holds every tile, and each tile's rectangle is computed
      // per entry inside the loop.
      TDDrawImage ImageFrame = new TDDrawImage(ImageWidth, ImageHeight, true);
      MyResult.ImageItem = new TDImageGroupImageItem(true, TDDrawMode.Mode32, ImageFrame, 0, 0, ImageWidth, ImageHeight);
      // Animated cursors and icons get the same text. The frame size is shown only when there is a
      // single tile.
      switch (MySymbolThumb.FileType)
      {
        case TDFileType.AnimateCUR:
          TextItemArray [0] = new TDImageGroupTextItem(false, "x" + MySymbolThumb.Count);
          if (FrameCount == 1)
          {
            Size FrameSize = MySymbolThumb.GetFrameSize(NextPos);
            TextItemArray[1] = new TDImageGroupTextItem(false, FrameSize.Width + " x " + FrameSize.Height);
          } //one image
        break;
        case TDFileType.AnimateICO:
          TextItemArray [0]      = new TDImageGroupTextItem(false, "x" + MySymbolThumb.Count);
          if (FrameCount == 1)
          {
            Size FrameSize = MySymbolThumb.GetFrameSize(NextPos);
            TextItemArray[1] = new TDImageGroupTextItem(false, FrameSize.Width + " x " + FrameSize.Height);
          } //one Image
        break;
        case TDFileType.Resource_DLL_EXE:
          MakeResourceText(MySymbolThumb.ResourceTextArray, TextItemArray);
        break;
      } //switch
      MyResult.TextItemArray = TextItemArray;
      for (Int32 Index = 0; Index < FrameCount; Index++)
      {
        Size FrameSize       = MySymbolThumb.GetFrameSize(NextPos);
        // Each cell is ImageWidth/FrameCountX by ImageHeight/FrameCountY, and the entry is
        // centered in it without being enlarged. Example: a 96x96 frame in a 2x2 grid with 16x16
        // entries gives 48x48 cells, and the tile at X=1, Y=0 lands at (64, 16, 16, 16).
        Rectangle ImageRect  = GetImageRect(FrameSize.Width, FrameSize.Height, ImageWidth/FrameCountX, ImageHeight/FrameCountY);
        MySymbolThumb.MakeFrameImageQuality(ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height, NextPos,
                                            new RectangleF(ImageRect.X + X*ImageWidth / FrameCountX, ImageRect.Y + Y*ImageHeight / FrameCountY,
                                                           ImageRect.Width, ImageRect.Height),
                                            new RectangleF(0f, 0f, FrameSize.Width, FrameSize.Height));
        // The last tile is not published through Update because the finished result is handed back
        // through ThreadObject when OnThreadWork ends.
        if (Index < (FrameCount - 1)) Update(MyResult);
        if (!StateRun)
        {
          MySymbolThumb.Release();
          return(true);
        }
        NextPos += FramePos;
        X++;
        if (X == FrameCountX)
        {
          X = 0;
          Y++;
        } //NextLine
      } //for Index
      MySymbolThumb.Release();
      // The same file icon step as in the two-entry branch, reusing the ImageFrame variable for
      // the icon.
      if (OpenFileIcon(RowItem.Extension, RowItem.Path))
      {
        ImageFrame = new TDDrawImage((Int32)MyFileIcon.Width, (Int32)MyFileIcon.Height, true);
        MyFileIcon.MakeImage(ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height);
        MyFileIcon.Release();
        MyResult.FileIcon  = new TDImageGroupImageItem(false, TDDrawMode.Mode32, ImageFrame);
        RowItem.UpdateSymbol(MyResult.FileIcon);
      } //OpenFileIcon
      return(true);      
    } //MakeSymbol
    //////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeImage(TDFileGroupRow RowItem)
    {
      // The TDDraw loader is tried first. Only when it returns false is the general image decoder
      // opened, and that decoder may send GIFs to MakeAnimate and icons to MakeSymbol, each of
      // which reopens the file with its own decoder.
      if (MakeDrawImage(RowItem)) return(true);
      if (MyImageThumb == null) MyImageThumb = new TDImageThumbnail();
      if (!MyImageThumb.OpenSource(RowItem.Path)) return(false);
      if (!StateRun)
      {
        MyImageThumb.Release();
        return(true);
      } //!StateRun
      if (MyImageThumb.HasGIF)
      {
        MyImageThumb.Release();
        return(MakeAnimate(RowItem));
      } //HasGIF
      if (MyImageThumb.HasICON)
      {
        MyImageThumb.Release();
        return(MakeSymbol(RowItem));
      } //HasICON
      //---------------------------------------------
      if (MyImageThumb.FileType != TDFileType.Image)
      {
        MyImageThumb.Release();
        return(false);
      } //not a Image
      //---------------------------------------------
      MyResult.FileType  = TDFileType.Image;
      Rectangle ImageRect  = GetImageRect(MyImageThumb.Width, MyImageThumb.Height, ImageWidth, ImageHeight);
      // Images with alpha get a transparent frame, 32-bit mode and a shadow instead of a border.
      // Other images get a BackColor fill.
      TDDrawImage ImageFrame = MyImageThumb.HasAlpha ? new TDDrawImage(ImageRect.Width , ImageRect.Height , true) : new TDDrawImage(ImageRect.Width , ImageRect.Height , BackColor);
      MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame , ImageRect);
      if (MyImageThumb.HasAlpha)
      {
        MyResult.ImageItem.Mode = TDDrawMode.Mode32;
        MyResult.ImageItem.UseBorder = false;
        MyResult.ImageItem.UseShadow = true;
      } //Alpha
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      // The array is attached before it is filled. Because it is the same object, the size text
      // set next is visible in the result.
      MyResult.TextItemArray = TextItemArray;
      TextItemArray[0] = new TDImageGroupTextItem(false, MyImageThumb.Width + " x " + MyImageThumb.Height);
      // The quality flag passes 200 when set and 7 otherwise.
      MyImageThumb.MakeImageQuality(1.0, UseImageQuality ? 200 : 7, ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height);
      MyImageThumb.Release();
      return(true);
    } //MakeImage
    //////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeDrawImage(TDFileGroupRow RowItem)
    {
      Int32 ImageWidthSource  = 0;
      Int32 ImageHeightSource = 0;
      // A null return means the file is not in a form this loader reads, and the method returns
      // false so that MakeImage falls back. The text shows the sizes reported through the ref
      // parameters, while the fit uses the loaded image's own Width and Height.
      TDDrawImage MyImageSource = TDDrawImage.FromFilePicturePaint(true, RowItem.Path, ref ImageWidthSource, ref ImageHeightSource);
      if (MyImageSource == null) return(false);
      MyResult.FileType  = TDFileType.Image;
      TDDrawMode Mode = MyImageSource.GetDrawMode();
      Rectangle ImageRect  = GetImageRect((Int32)MyImageSource.Width, (Int32)MyImageSource.Height, ImageWidth, ImageHeight);
      // Every mode other than Mode24 is treated as having alpha and gets a transparent frame.
      TDDrawImage ImageFrame = (Mode != TDDrawMode.Mode24) ? new TDDrawImage(ImageRect.Width , ImageRect.Height , true) : new TDDrawImage(ImageRect.Width, ImageRect.Height , BackColor);
      MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame , ImageRect);
      if (Mode != TDDrawMode.Mode24)
      {
        MyResult.ImageItem.Mode = TDDrawMode.Mode32;
        MyResult.ImageItem.UseBorder = false;
        MyResult.ImageItem.UseShadow = true;
      } //Alpha
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      MyResult.TextItemArray = TextItemArray;
      TextItemArray[0] = new TDImageGroupTextItem(false, ImageWidthSource + " x " + ImageHeightSource);
      // The source is drawn through a surface wrapping the frame and is then released.
      TDDrawSurface ImageSurface = new TDDrawSurface(ImageFrame);
      ImageSurface.DrawImageQuality(TDDrawMode.Mode32, MyImageSource);
      MyImageSource.Release();
      return(true);
    } //MakeDrawImage
    ///////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeDocument(TDFileGroupRow RowItem)
    {
      if (MyDocumentThumb == null) MyDocumentThumb = new TDDocumentThumbnail();
      if (!MyDocumentThumb.OpenSource(RowItem.Path))  return(false);
      // Only files the decoder reports as Document are accepted. Anything else fails so that the
      // caller can continue.
      if (MyDocumentThumb.FileType != TDFileType.Document)
      {
        MyDocumentThumb.Release();
        return(false);
      } //not a Document
      MyResult.FileType = MyDocumentThumb.FileType;
      // A document without a preview image still succeeds, with only FileType set and no image or
      // text items.
      if (!MyDocumentThumb.HasImage)
      {
        MyDocumentThumb.Release();
        return(true);
      } //no Image
      Rectangle ImageRect  = GetImageRect(MyDocumentThumb.Width, MyDocumentThumb.Height, ImageWidth, ImageHeight);
      TDDrawImage ImageFrame = MyDocumentThumb.HasAlpha ? new TDDrawImage(ImageRect.Width , ImageRect.Height , true) : new TDDrawImage(ImageRect.Width , ImageRect.Height , BackColor);
      // The decoder's reported size is also written back onto the row.
      RowItem.ImageSize  = MyDocumentThumb.Size;
      MyResult.ImageItem = new TDImageGroupImageItem(true, ImageFrame , ImageRect);
      if (MyDocumentThumb.HasAlpha)
      {
        MyResult.ImageItem.Mode = TDDrawMode.Mode32;
        MyResult.ImageItem.UseBorder = false;
        // Unlike alpha images, alpha documents get neither a border nor a shadow.
        MyResult.ImageItem.UseShadow = false;
      } //Alpha
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      MyResult.TextItemArray = TextItemArray;
      TextItemArray[0] = new TDImageGroupTextItem(false, MyDocumentThumb.Width + " x " + MyDocumentThumb.Height);
      MyDocumentThumb.MakeImageQuality(1.0, UseImageQuality ? 200 : 7, ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height);
      MyDocumentThumb.Release();
      return(true);
    } //MakeDocument
    /////////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakePictureAnimation(TDFileGroupRow RowItem)
    {
      // Constructed once with false and reused. After a successful open this method always returns
      // true.
      if (MyPictureAnimationPlayer == null) MyPictureAnimationPlayer = new TDPictureAnimationPlayer(false);
      if (!MyPictureAnimationPlayer.OpenSource(RowItem.Path)) return(false);
      // The background is set to zero after opening, and both frames below are created
      // transparent.
      MyPictureAnimationPlayer.BackColor = unchecked(0x00000000);
      Rectangle ImageRect  = GetVideoRect(MyPictureAnimationPlayer.Width*ImageCountX, MyPictureAnimationPlayer.Height*ImageCountY, ImageWidth, ImageHeight);
      Rectangle PlayerRect = GetVideoRect(MyPictureAnimationPlayer.Width*ImageCountX, MyPictureAnimationPlayer.Height*ImageCountY, PlayerThumbnailSize.Width, PlayerThumbnailSize.Height);
      RectangleF SourceRect = new RectangleF(0, 0, MyPictureAnimationPlayer.Width, MyPictureAnimationPlayer.Height);
      // Uses the same sampling as MakeVideo: Count+1 slots with the first sample at one slot.
      Int64 TimePos  = MyPictureAnimationPlayer.Duration/(ImageCountX*ImageCountY + 1);
      Int64 NextTime = TimePos;
      Int32 X      = 0;
      Int32 Y      = 0;
      MyResult.FileType = TDFileType.Animate_Video;
      TDDrawImage ImageFrame  = new TDDrawImage(ImageRect.Width , ImageRect.Height , true);
      TDDrawImage PlayerFrame = new TDDrawImage(PlayerRect.Width, PlayerRect.Height, true);
      TDImageGroupTextItem[] TextItemArray = new TDImageGroupTextItem[4];
      TextItemArray[0] = new TDImageGroupTextItem(false, MyPictureAnimationPlayer.Width + " x " + MyPictureAnimationPlayer.Height);
      TextItemArray[1] = new TDImageGroupTextItem(false, GetTimeString(MyPictureAnimationPlayer.Duration));
      MyResult.ImageItem  = new TDImageGroupImageItem(true, ImageFrame , ImageRect);
      if (MyPictureAnimationPlayer.HasAlpha)
      {
        MyResult.ImageItem.Mode   = TDDrawMode.Mode32;
        MyResult.ImageItem.UseBorder = false;
        MyResult.ImageItem.UseShadow = true;
      } //Alpha
      MyResult.PlayerItem = new TDImageGroupPlayerItem(PlayerFrame, ImageCountX, ImageCountY);
      for (Int32 Index = 0; Index < ImageCountX*ImageCountY; Index++)
      {
        // The player seeks by setting Position, decodes with MakeFrame, and draws with the
        // alpha-aware call when the source has alpha.
        MyPictureAnimationPlayer.Position = NextTime;
        MyPictureAnimationPlayer.MakeFrame();
        if (MyPictureAnimationPlayer.HasAlpha)
        {
          MyPictureAnimationPlayer.MakeFrameImageAlpha(ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height,
                                                       new RectangleF((Single)(X * ImageRect.Width  / ImageCountX),
                                                                      (Single)(Y * ImageRect.Height / ImageCountY),
                                                                      (Single)(ImageRect.Width  / ImageCountX + 1),
                                                                      (Single)(ImageRect.Height / ImageCountY + 1)),
                                                       SourceRect);
          MyPictureAnimationPlayer.MakeFrameImageAlpha(PlayerFrame.Memory, (Int32)PlayerFrame.Width, (Int32)PlayerFrame.Height,
                                                       new RectangleF((Single)(X * PlayerRect.Width / ImageCountX),
                                                                      (Single)(Y * PlayerRect.Height / ImageCountY),
                                                                      (Single)(PlayerRect.Width / ImageCountX + 1),
                                                                      (Single)(PlayerRect.Height / ImageCountY + 1)),
                                                       SourceRect);
        } //has Alpha
        else
        {
          MyPictureAnimationPlayer.MakeFrameImage(ImageFrame.Memory, (Int32)ImageFrame.Width, (Int32)ImageFrame.Height,
                                                  new RectangleF((Single)(X * ImageRect.Width / ImageCountX),
                                                                 (Single)(Y * ImageRect.Height /ImageCountY),
                                                                 (Single)(ImageRect.Width /ImageCountX + 1),
                                                                 (Single)(ImageRect.Height/ImageCountY + 1)),
                                                  SourceRect);
          MyPictureAnimationPlayer.MakeFrameImage(PlayerFrame.Memory, (Int32)PlayerFrame.Width, (Int32)PlayerFrame.Height,
                                                  new RectangleF((Single)(X * PlayerRect.Width / ImageCountX),
                                                                 (Single)(Y * PlayerRect.Height /ImageCountY),
                                                                 (Single)(PlayerRect.Width /ImageCountX + 1),
                                                                 (Single)(PlayerRect.Height/ImageCountY + 1)),
                                                  SourceRect);
        } //no alpha
        // Unlike MakeVideo, the position read back from the player is recorded for every tile
        // unconditionally.
        MyResult.PlayerItem.PositionArray[Index] = MyPictureAnimationPlayer.Position;
        Update(MyResult);
        if (!StateRun)
        {
          MyPictureAnimationPlayer.Release();
          return (true);
        }
        NextTime += TimePos;
        X++;
        if (X == ImageCountX)
        {
          X = 0;
          Y++;
        } //NextLine
      } //for Index
      // Text is attached only after a complete loop, so a stopped run returns no text.
      MyResult.TextItemArray = TextItemArray;
      MyPictureAnimationPlayer.Release();
      return (true);
    } //MakePictureAnimation
    //////////////////////////////////////////////////////////////////////////////
    Boolean MakeReader(TDFileGroupRow RowItem)
    {
      // Sniffs the header, releases the reader, and then selects the group settings before calling
      // the matching builder. Headers not listed return false.
      if (MyReader == null) MyReader = new TDFileReader();
      if (!MyReader.OpenSource(RowItem.Path)) return(false);
      TDHeaderType Type = MyReader.HeaderType;
      MyReader.Release();
      switch (Type)
      {
        case TDHeaderType.MPEG:
        {
          // GroupArray is indexed by group ID. The array must be long enough for each index used.
          SetGroupValue(TDFileGroup.IDVideo); //Video
          // MakeVideo returns true on a stop, so audio is tried only when the video path truly
          // fails. The audio path then runs with the audio group's settings and no duration.
          if (MakeVideo(RowItem)) return (true);
          SetGroupValue(TDFileGroup.IDAudio); //CD_Audio
          if (MakeAudio(RowItem, 0L)) return (true);
          return (false);
        } //MPEG_Audio_Video
        ///////////////////////////
        case TDHeaderType.AVI:
        {
          SetGroupValue(TDFileGroup.IDVideo); //Video
          if (MakeVideo(RowItem)) return (true);
          SetGroupValue(TDFileGroup.IDAudio); //CD_Audio
          if (MakeAudio(RowItem, 0L)) return (true);
          return (false);
        } //AVI
        ////////////////
        case TDHeaderType.WMV:
        {
          SetGroupValue(TDFileGroup.IDVideo); //Video
          if (MakeVideo(RowItem)) return (true);
          SetGroupValue(TDFileGroup.IDAudio); //CD_Audio
          if (MakeAudio(RowItem, 0L)) return (true);
          return (false);
        } //WMV
        ////////////////
        case TDHeaderType.GIF89a:
        {
          SetGroupValue(TDFileGroup.IDAnimate); //Animate
          if (MakeAnimate(RowItem)) return (true);
          return (false);
        } //GIF89a
        //////////////////
        case TDHeaderType.CUR:
        {
          // CUR headers select group index 6 directly, so GroupArray needs at least seven entries.
          SetGroupValue(6); //Animate_CUR_ICO
          if (MakeSymbol(RowItem)) return (true);
          return (false);
        } //CUR
        ////////////////
        case TDHeaderType.ICO:
        {
          SetGroupValue(TDFileGroup.IDSymbol); //CUR_ICO
          if (MakeSymbol(RowItem)) return (true);
          return(false);
        } //ICO
        //////////////////
        case TDHeaderType.ANI:
        {
          SetGroupValue(TDFileGroup.IDSymbol); //CUR_ICO
          if (MakeSymbol(RowItem)) return (true);
          return (false);
        } //ANI
        //////////////////
        case TDHeaderType.TDDP:
        {
          SetGroupValue(TDFileGroup.IDImage); //TDDraw
          if (MakeDrawImage(RowItem)) return (true);
          return (false);
        } //TDDP
        /////////////////////////
        case TDHeaderType.Ole:
        {
          SetGroupValue(TDFileGroup.IDDocument); //Document
          if (MakeDocument(RowItem)) return (true);
          return (false);
        } //Ole
        ////////////////
        case TDHeaderType.PDF:
        {
          SetGroupValue(TDFileGroup.IDDocument); //Document
          if (MakeDocument(RowItem)) return (true);
          return (false);
        } //PDF
        //////////////////
        case TDHeaderType.WP:
        {
          SetGroupValue(TDFileGroup.IDDocument); //Document
          if (MakeDocument(RowItem)) return (true);
          return (false);
        } //WP
        /////////////////
        case TDHeaderType.RTF:
        {
          SetGroupValue(TDFileGroup.IDDocument); //Document
          if (MakeDocument(RowItem)) return (true);
          return (false);
        } //RTF
        ///////////////
        case TDHeaderType.ZIP:
        {
          SetGroupValue(TDFileGroup.IDDocument); //Document
          if (MakeDocument(RowItem)) return (true);
          return (false);
        } //ZIP
        ///////////////////
        case TDHeaderType.TDDV:
        {
          SetGroupValue(TDFileGroup.IDAnimate); //Animate
          if (MakePictureAnimation(RowItem)) return (true);
          return (false);
        } //TDDV
        //////////////////
      } //switch
      return (false);
    } //MakeReader
    /////////////////////////////////////////////////////////////////////////////////////////
    Boolean MakeUnknown(TDFileGroupRow RowItem)
    {
      // Tries each route in turn: header sniffing, then image decoders, then the video decoder,
      // and finally MakeSymbol. A stop between attempts returns false at once. MakeSymbol's own
      // result is ignored, so reaching the end always returns true.
      if (MakeReader(RowItem)) return(true);
      if (!StateRun) return(false);
      SetGroupValue(TDFileGroup.IDImage); //Image
      if (MakeImage(RowItem)) return (true);
      if (!StateRun) return(false);
      SetGroupValue(TDFileGroup.IDVideo); //Video
      if (MakeVideo(RowItem)) return (true);
      if (!StateRun) return(false);
      SetGroupValue(TDFileGroup.IDVarious); //Unknown
      MakeSymbol(RowItem);
      return (true);
    } //MakeUnknown
    ///////////////////////////////////////////////////////////////////////////////////////////
    protected override void OnThreadWork()
    {
      // ThreadObject must hold a TDFileGroupRow on entry, because the cast throws otherwise. On
      // exit it holds the result instead.
      TDFileGroupRow FileItem = (TDFileGroupRow)ThreadObject;
      MyResult = new TDFileThumbnailResult(FileItem);
      //--------------------------------------------------------------------
      switch (FileItem.Type)
      {
        case TDFileType.Unknown     : MakeUnknown       (FileItem); break;
        case TDFileType.CUR         : MakeSymbol        (FileItem); break;
        case TDFileType.ICO         : MakeSymbol        (FileItem); break;
        case TDFileType.AnimateCUR  : MakeSymbol        (FileItem); break;
        case TDFileType.AnimateICO  : MakeSymbol        (FileItem); break;
        case TDFileType.Resource    : MakeSymbol        (FileItem); break;
        case TDFileType.Resource_DLL_EXE : MakeSymbol   (FileItem); break;
        case TDFileType.Image       : MakeImage         (FileItem); break;
        case TDFileType.Audio       : MakeAudio         (FileItem, 0L);   break;
        case TDFileType.Animate_Video: MakePictureAnimation(FileItem); break;
        case TDFileType.AnimateGIF  : MakeAnimate       (FileItem); break;
        // Audio is tried only when MakeVideo returns false, which includes a source that will not
        // open.
        case TDFileType.Audio_Video : if (!MakeVideo(FileItem)) MakeAudio(FileItem, 0L); break;
        case TDFileType.Video       : MakeVideo         (FileItem); break;
        // CD audio goes through MakeVideo, which hands it on to MakeAudio when there is an audio
        // stream but no video stream.
        case TDFileType.CD_Audio    : MakeVideo         (FileItem); break;
        case TDFileType.Document    : MakeDocument      (FileItem); break;
      } //switch
      //--------------------------------------------------------------------
      ThreadObject = MyResult;
      // Clearing the field drops this thread's reference to the finished result.
      MyResult     = null;
    } //OnThreadWork
    ////////////////////////////////////////////////////////////////////////////////////////////
  } //TDFileThumbnailThread
  /////////////////////////////////////////////////////////////////////////////////////////////
} //namespace TDDrawUser
