/*
 * Describes the files of one folder as display rows sorted into nine numbered groups, and holds
 * display settings for each group. A TDFileVariousThread takes a folder path from its
 * ThreadObject. IODirectory.FindMessage then calls it back once per file, and each entry becomes a
 * TDFileGroupRow whose group comes from a lowercase extension lookup. The finished list goes back
 * through ThreadObject. TDFileGroupArgs stores image size, count and quality per group in arrays
 * indexed by group ID, using MakeControlFlagsArray to translate between group IDs and
 * TDFileGroupControlFlags masks. Rows also keep a text colour and symbol index derived from
 * attributes, and a number parsed from parentheses in the file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TDMedia;
using TDDraw;
using IOSystem;

namespace TDDrawUser
{
  /// <summary>
  /// Pairs a group ID, one of the TDFileGroup ID constants, with a file type; TDFileVariousThread
  /// looks these pairs up by extension to set a row's GroupID and Type.
  /// </summary>
  public class TDFileGroupType
  {
    public byte ID { get; set; }
    public TDFileType Type { get; set; }

    public TDFileGroupType() { }
    public TDFileGroupType(byte ID, TDFileType Type)
    {
      this.ID = ID;
      this.Type = Type;
    }
  }
  /// <summary>
  /// Settings of one displayed file group: sort and column refresh switches, visibility, the
  /// quality switch and the two image grid counts.
  /// </summary>
  public class TDFileGroup : TDImageGroupItem
  {
    /// <summary>
    /// Group IDs 0 to 8 also serve as indexes into the arrays from MakeControlFlagsArray and
    /// TDFileGroupArgs, whose length is IDVarious + 1, so IDVarious has to stay the highest ID.
    /// </summary>
    public const byte IDImage = 0;
    public const byte IDSymbol = 1;
    public const byte IDAnimate = 2;
    public const byte IDAudio = 3;
    public const byte IDVideo = 4;
    public const byte IDDocument = 5;
    public const byte IDExecute = 6;
    public const byte IDLibrary = 7;
    public const byte IDVarious = 8;

    public const int ToolColumnIndexOpen = 0;
    public const int ToolColumnIndexSymbol = 1;
    public const int ToolColumnIndexName = 2;
    public const int ToolColumnIndexExtension = 3;
    public const int ToolColumnIndexSize = 4;
    public const int ToolColumnIndexDate = 5;
    public const int ToolColumnIndexTime = 6;

    /// <summary>
    /// ToolImageIndexEmpty (-1) is the symbol image index a row gets when it has none of the
    /// System, ReadOnly or Hidden attributes.
    /// </summary>
    public const int ToolImageIndexEmpty = -1;
    public const int ToolImageIndexSize = 0;
    public const int ToolImageIndexCount = 1;
    public const int ToolImageIndexHighQuality = 2;
    public const int ToolImageIndexLowQuality = 3;

    public const int ToolListIndexPreview = 0;
    public const int ToolListIndexOpen = 1;

    public const int ToolThumbnailIndexPreview = 0;
    public const int ToolThumbnailIndexOpen = 1;
    public const int ToolThumbnailIndexTitle = 2;

    /// <summary>
    /// Defaults and bounds that TDFileGroupArgs.Reset passes to SetImageSize; SetImageSize itself
    /// accepts values up to 2000, so ImageMaxSize is only the default maximum.
    /// </summary>
    public const int ImageSize = 100;
    public const int ImageMinSize = 50;
    public const int ImageMaxSize = 600;

    /// <summary>
    /// Defaults and bounds that Reset passes to SetImageCount, which accepts values from
    /// ImageMinCount up to 10.
    /// </summary>
    public const int ImageCount = 2;
    public const int ImageMinCount = 1;
    public const int ImageMaxCount = 6;

    public const bool ImageQuality = false;

    public bool UpdateSort { get; set; }
    public bool UpdateColumn { get; set; }
    public bool Visible { get; set; }
    public bool UseImageQuality { get; set; }
    public int ImageCountX { get; set; }
    public int ImageCountY { get; set; }
    public byte ID { get; set; }

    /// <summary>
    /// Both grid counts start from the same value, for example 2 gives ImageCountX = ImageCountY =
    /// 2.
    /// </summary>
    public TDFileGroup(bool UseImageQuality, byte ID, int ImageCount)
    {
      this.UseImageQuality = UseImageQuality;
      this.ID = ID;

      ImageCountX = ImageCount;
      ImageCountY = ImageCount;
    }
    /// <summary>
    /// Builds the table that maps each group ID to its control flag, with length IDVarious + 1 = 9;
    /// TDFileGroupArgs walks it to apply a flag mask to its per-group arrays and to test whether a
    /// group was configured.
    /// </summary>
    public static TDFileGroupControlFlags[] MakeControlFlagsArray()
    {
      TDFileGroupControlFlags[] ControlArray = new TDFileGroupControlFlags[TDFileGroup.IDVarious + 1];

      ControlArray[TDFileGroup.IDVarious] = TDFileGroupControlFlags.Various;

      ControlArray[TDFileGroup.IDExecute] = TDFileGroupControlFlags.Execute;
      ControlArray[TDFileGroup.IDLibrary] = TDFileGroupControlFlags.Library;

      ControlArray[TDFileGroup.IDImage] = TDFileGroupControlFlags.Image;
      ControlArray[TDFileGroup.IDSymbol] = TDFileGroupControlFlags.Symbol;
      ControlArray[TDFileGroup.IDAnimate] = TDFileGroupControlFlags.Animate;
      ControlArray[TDFileGroup.IDAudio] = TDFileGroupControlFlags.Audio;
      ControlArray[TDFileGroup.IDVideo] = TDFileGroupControlFlags.Video;
      ControlArray[TDFileGroup.IDDocument] = TDFileGroupControlFlags.Document;

      return ControlArray;
    }
  }
  /// <summary>
  /// One file row: file data taken from an IOSystemEntry, a parsed "(number)" part used to group
  /// equal names, and ImageMaxCount image slots and TextMaxCount text slots that
  /// TDFileVariousThread fills at the ImageIndex and TextIndex positions.
  /// </summary>
  public class TDFileGroupRow : TDImageGroupRowItem
  {
    public const int TextIndexName = 0;
    public const int TextIndexExtension = 1;
    public const int TextIndexSize = 2;
    public const int TextIndexDate = 3;
    public const int TextIndexTime = 4;
    public const int TextIndexFullName = 5;
    public const int TextIndexVarious = 6;

    public const int TextCountGroupImage = 2;
    public const int TextCountGroupAudio = 5;
    public const int TextCountGroupVideo = 3;
    public const int TextCountGroupSymbol = 3;
    public const int TextCountGroupAnimate = 3;
    public const int TextCountGroupExecute = 5;
    public const int TextCountGroupLibrary = 5;
    public const int TextMaxCount = 10;

    public const int ImageIndexSymbol = 0;
    public const int ImageIndexThumbnail = 1;
    public const int ImageMaxCount = 2;

    /// <summary>
    /// ARGB colours for the name texts: black normally, blue for compressed files and green for
    /// encrypted files; UpdateAttribute and IOMessageFileAfter choose between them.
    /// </summary>
    public const uint TextColor = 0xFF000000;
    public const uint TextColorCompressed = 0xFF0000FF;
    public const uint TextColorEncrypted = 0xFF008000;

    public string Name { get; set; }
    /// <summary>
    /// EqualName and EqualIndex are set only when the name holds an integer between its first '('
    /// and its first ')'; otherwise EqualName stays null and EqualIndex 0.
    /// </summary>
    public string EqualName { get; set; }
    public int EqualIndex { get; set; }
    public string Extension { get; set; }
    public string Path { get; set; }
    public IOSystemAttribute Attribute { get; set; }
    public TDFileType Type { get; set; }
    public Int64 Size { get; set; }
    /// <summary>
    /// Holds the entry's creation time in ticks.
    /// </summary>
    public Int64 Time { get; set; }
    public Size ImageSize { get; set; }
    public byte UpdateID { get; set; }
    public byte GroupID { get; set; }

    /// <summary>
    /// Every row starts in IDVarious; MakeItem or MakeItemReadOnly moves it to another group when
    /// its extension is known. DirPath is joined to the name without a separator, so it must
    /// already end with one.
    /// </summary>
    public TDFileGroupRow(IOSystemEntry Entry, string DirPath)
    {
      GroupID = TDFileGroup.IDVarious;

      this.Name = Entry.Name;
      this.Extension = IOFile.GetExtension(Entry.Name);
      this.Path = DirPath + Entry.Name;
      this.Attribute = Entry.Attributes;
      this.Size = Entry.Size;
      this.Time = Entry.CreationTime.Ticks;

      // IndexOf returns -1 when there is no '(', which makes IndexStart 0 and skips the parse. For
      // "Photo(12).jpg": IndexStart = 6, the first ')' is at 8, IndexLength = 2, "12" parses to
      // 12, and Remove(6, 2) leaves "Photo().jpg" before the extension is stripped and the result
      // lowercased.
      int IndexStart = this.Name.IndexOf('(') + 1;
      int IndexLength;

      if (IndexStart > 0)
      {
        // A missing ')' (-1), a ')' that comes before the '(', or empty parentheses all give
        // IndexLength <= 0 and skip the parse.
        IndexLength = this.Name.IndexOf(')') - IndexStart;

        if (IndexLength > 0)
        {
          int Value = 0;

          if (Int32.TryParse(this.Name.Substring(IndexStart, IndexLength), out Value) == true)
          {
            this.EqualName = IOFile.GetNameWithoutExtension(this.Name.Remove(IndexStart, IndexLength)).ToLower();
            this.EqualIndex = Value;
          }
        }
      }

      // The slot arrays start empty and are filled later, which is why UpdateAttribute checks the
      // name, full-name and symbol slots for null.
      ImageArray = new TDImageGroupImageItem[ImageMaxCount];
      TextArray = new TDImageGroupTextItem[TextMaxCount];
    }
    /// <summary>
    /// Derives name, extension and the parenthesised number again from a full path. EqualName and
    /// EqualIndex are cleared first, so a new name without a number doesn't keep the old values.
    /// Size, time, attributes and the text and image slots stay unchanged.
    /// </summary>
    public void UpdatePath(string Path)
    {
      this.Path = Path;
      Name = IOFile.GetFileName(Path);
      Extension = IOFile.GetFileNameExtension(Path);
      EqualName = null;
      EqualIndex = 0;

      int IndexStart = this.Name.IndexOf('(') + 1;

      if (IndexStart > 0)
      {
        int IndexLength = this.Name.IndexOf(')') - IndexStart;

        if (IndexLength > 0)
        {
          int Value = 0;

          if (Int32.TryParse(Name.Substring(IndexStart, IndexLength), out Value) == true)
          {
            EqualName = IOFile.GetNameWithoutExtension(Name.Remove(IndexStart, IndexLength)).ToLower();
            EqualIndex = Value;
          }
        }
      }
    }
    /// <summary>
    /// Applies Attribute again to the existing slots. For the name colour, compressed wins over
    /// encrypted. For the symbol, System wins over ReadOnly, which wins over Hidden, giving overlay
    /// index 0, 1 or 2, else ToolImageIndexEmpty; a hidden read-only file gets 1. Colours are set
    /// even when the symbol slot is empty, since the early return comes after them.
    /// </summary>
    public void UpdateAttribute()
    {
      uint TempColor = TextColor;

      if ((Attribute & IOSystemAttribute.Compressed) == IOSystemAttribute.Compressed)
        TempColor = TextColorCompressed;
      else
      if ((Attribute & IOSystemAttribute.Encrypted) == IOSystemAttribute.Encrypted)
        TempColor = TextColorEncrypted;

      if (TextArray[TDFileGroupRow.TextIndexName] != null)
        TextArray[TDFileGroupRow.TextIndexName].Color = TempColor;

      if (TextArray[TDFileGroupRow.TextIndexFullName] != null)
        TextArray[TDFileGroupRow.TextIndexFullName].Color = TempColor;

      if (ImageArray[TDFileGroupRow.ImageIndexSymbol] == null)
        return;

      if ((Attribute & IOSystemAttribute.System) == IOSystemAttribute.System)
      {
        ImageArray[TDFileGroupRow.ImageIndexSymbol].ImageIndex = 0;
      }
      else
      if ((Attribute & IOSystemAttribute.ReadOnly) == IOSystemAttribute.ReadOnly)
      {
        ImageArray[TDFileGroupRow.ImageIndexSymbol].ImageIndex = 1;
      }
      else
      if ((Attribute & IOSystemAttribute.Hidden) == IOSystemAttribute.Hidden)
      {
        ImageArray[TDFileGroupRow.ImageIndexSymbol].ImageIndex = 2;
      }
      else
      {
        ImageArray[TDFileGroupRow.ImageIndexSymbol].ImageIndex = TDFileGroup.ToolImageIndexEmpty;
      }
    }
    /// <summary>
    /// Uses the same symbol-index rule as UpdateAttribute, but on an image item passed in by the
    /// caller instead of the row's own slot; a null item is ignored.
    /// </summary>
    public void UpdateSymbol(TDImageGroupImageItem ImageItem)
    {
      if (ImageItem == null)
        return;

      if ((Attribute & IOSystemAttribute.System) == IOSystemAttribute.System)
      {
        ImageItem.ImageIndex = 0;
      }
      else
      if ((Attribute & IOSystemAttribute.ReadOnly) == IOSystemAttribute.ReadOnly)
      {
        ImageItem.ImageIndex = 1;
      }
      else
      if ((Attribute & IOSystemAttribute.Hidden) == IOSystemAttribute.Hidden)
      {
        ImageItem.ImageIndex = 2;
      }
      else
      {
        ImageItem.ImageIndex = TDFileGroup.ToolImageIndexEmpty;
      }
    }
  }
  /// <summary>
  /// Per-group display options. Each image setting is kept in parallel arrays indexed by group ID
  /// and created on the first Set call. Each Set call adds its mask to a Flags property, so the Get
  /// methods can tell a group that was never configured from one set to zero.
  /// </summary>
  public class TDFileGroupArgs
  {
    /// <summary>
    /// Created with the length of MyControlFlagsArray, which the Set methods always build first, so
    /// the Get methods can index MyControlFlagsArray once one of these arrays is non-null.
    /// </summary>
    private int[] MyImageSizeArray;
    private int[] MyImageMinSizeArray;
    private int[] MyImageMaxSizeArray;

    private int[] MyImageCountArray;
    private int[] MyImageMinCountArray;
    private int[] MyImageMaxCountArray;

    private bool[] MyImageQualityArray;

    private TDFileGroupControlFlags[] MyControlFlagsArray;

    public TDFileGroupControlFlags ExpandedFlags { get; set; }
    public TDFileGroupControlFlags ReductionFlags { get; set; }
    public TDFileGroupControlFlags ColumnFlags { get; set; }
    public TDFileGroupControlFlags ListFlags { get; set; }
    public TDFileGroupControlFlags ThumbnailFlags { get; set; }

    public TDFileGroupControlFlags ExpandedToolFlags { get; set; }
    public TDFileGroupControlFlags ReductionToolFlags { get; set; }
    public TDFileGroupControlFlags ShowPreviewFlags { get; set; }
    public TDFileGroupControlFlags ShowOpenFlags { get; set; }
    public TDFileGroupControlFlags ShowTitleFlags { get; set; }
    public TDFileGroupControlFlags HidePreviewFlags { get; set; }
    public TDFileGroupControlFlags HideOpenFlags { get; set; }
    public TDFileGroupControlFlags HideTitleFlags { get; set; }
    public TDFileGroupControlFlags EnabledPreviewFlags { get; set; }
    public TDFileGroupControlFlags EnabledOpenFlags { get; set; }
    public TDFileGroupControlFlags EnabledTitleFlags { get; set; }
    public TDFileGroupControlFlags DisablePreviewFlags { get; set; }
    public TDFileGroupControlFlags DisableOpenFlags { get; set; }
    public TDFileGroupControlFlags DisableTitleFlags { get; set; }

    public TDFileGroupControlFlags ImageSizeFlags { get; set; }
    public TDFileGroupControlFlags ImageCountFlags { get; set; }
    public TDFileGroupControlFlags ImageQualityFlags { get; set; }

    public TDFileGroupArgs() { }

    /// <summary>
    /// Restores defaults: all groups expanded, tools reduced, everything shown and enabled, and
    /// columns used only for execute, library and various files. The arrays are nulled so the Set
    /// calls below build them again from zero. ImageSizeFlags, ImageCountFlags and
    /// ImageQualityFlags are not cleared but ORed with All.
    /// </summary>
    public void Reset()
    {
      ExpandedFlags = TDFileGroupControlFlags.All;
      ReductionFlags = TDFileGroupControlFlags.Nothing;

      ExpandedToolFlags = TDFileGroupControlFlags.Nothing;
      ReductionToolFlags = TDFileGroupControlFlags.All;

      ColumnFlags = TDFileGroupControlFlags.Execute | TDFileGroupControlFlags.Library | TDFileGroupControlFlags.Various;
      ListFlags = TDFileGroupControlFlags.Nothing;
      // ThumbnailFlags is the 16-bit complement of ColumnFlags, so every group without columns
      // gets thumbnails; the ushort cast keeps only the low 16 bits of ColumnFlags.
      ThumbnailFlags = (TDFileGroupControlFlags)(0xFFFF ^ ((ushort)ColumnFlags));

      ShowPreviewFlags = TDFileGroupControlFlags.All;
      ShowOpenFlags = TDFileGroupControlFlags.All;
      ShowTitleFlags = TDFileGroupControlFlags.All;

      HidePreviewFlags = TDFileGroupControlFlags.Nothing;
      HideOpenFlags = TDFileGroupControlFlags.Nothing;
      HideTitleFlags = TDFileGroupControlFlags.Nothing;

      EnabledPreviewFlags = TDFileGroupControlFlags.All;
      EnabledOpenFlags = TDFileGroupControlFlags.All;
      EnabledTitleFlags = TDFileGroupControlFlags.All;

      DisablePreviewFlags = TDFileGroupControlFlags.Nothing;
      DisableOpenFlags = TDFileGroupControlFlags.Nothing;
      DisableTitleFlags = TDFileGroupControlFlags.Nothing;

      MyImageSizeArray = null;
      MyImageMinSizeArray = null;
      MyImageMaxSizeArray = null;

      SetImageSize(TDFileGroupControlFlags.All, TDFileGroup.ImageSize, TDFileGroup.ImageMinSize, TDFileGroup.ImageMaxSize);

      MyImageCountArray = null;
      MyImageMinCountArray = null;
      MyImageMaxCountArray = null;

      SetImageCount(TDFileGroupControlFlags.All, TDFileGroup.ImageCount, TDFileGroup.ImageMinCount, TDFileGroup.ImageMaxCount);

      MyImageQualityArray = null;

      SetImageQuality(TDFileGroupControlFlags.All, TDFileGroup.ImageQuality);
    }
    /// <summary>
    /// Rejects the call and changes nothing unless all three values lie in 50..2000 and MinSize
    /// &lt;= Size &lt;= MaxSize; (100, 50, 600) passes, (40, 50, 600) fails. A group is written
    /// only when its whole control flag is contained in Flags, so Image | Audio updates indexes 0
    /// and 3 and leaves the rest.
    /// </summary>
    public bool SetImageSize(TDFileGroupControlFlags Flags, int Size, int MinSize, int MaxSize)
    {
      if ((Size < TDFileGroup.ImageMinSize) || (Size > 2000))
        return false;

      if ((MinSize < TDFileGroup.ImageMinSize) || (MinSize > 2000))
        return false;

      if ((MaxSize < TDFileGroup.ImageMinSize) || (MaxSize > 2000))
        return false;

      if ((MinSize > MaxSize) || (MinSize > Size) || (MaxSize < Size))
        return false;

      if (MyControlFlagsArray == null)
      {
        MyControlFlagsArray = TDFileGroup.MakeControlFlagsArray();
      }
      if (MyImageSizeArray == null)
      {
        MyImageSizeArray = new int[MyControlFlagsArray.Length];
        MyImageMinSizeArray = new int[MyControlFlagsArray.Length];
        MyImageMaxSizeArray = new int[MyControlFlagsArray.Length];
      }

      // ImageSizeFlags only grows; no later call removes a group from it.
      ImageSizeFlags |= Flags;

      for (int Index = 0; Index < MyControlFlagsArray.Length; Index++)
      {
        TDFileGroupControlFlags ControlFlags = MyControlFlagsArray[Index];

        if ((Flags & ControlFlags) == ControlFlags)
        {
          MyImageSizeArray[Index] = Size;
          MyImageMinSizeArray[Index] = MinSize;
          MyImageMaxSizeArray[Index] = MaxSize;
        }
      }
      return true;
    }
    /// <summary>
    /// Follows the same rules as SetImageSize, with the range ImageMinCount..10 and MinCount &lt;=
    /// Count &lt;= MaxCount; Reset's defaults 2, 1 and 6 pass.
    /// </summary>
    public bool SetImageCount(TDFileGroupControlFlags Flags, int Count, int MinCount, int MaxCount)
    {
      if ((Count < TDFileGroup.ImageMinCount) || (Count > 10))
        return false;

      if ((MinCount < TDFileGroup.ImageMinCount) || (MinCount > 10))
        return false;

      if ((MaxCount < TDFileGroup.ImageMinCount) || (MaxCount > 10))
        return false;

      if ((MinCount > MaxCount) || (MinCount > Count) || (MaxCount < Count))
        return false;

      if (MyControlFlagsArray == null)
      {
        MyControlFlagsArray = TDFileGroup.MakeControlFlagsArray();
      }
      if (MyImageCountArray == null)
      {
        MyImageCountArray = new int[MyControlFlagsArray.Length];
        MyImageMinCountArray = new int[MyControlFlagsArray.Length];
        MyImageMaxCountArray = new int[MyControlFlagsArray.Length];
      }

      ImageCountFlags |= Flags;

      for (int Index = 0; Index < MyControlFlagsArray.Length; Index++)
      {
        TDFileGroupControlFlags ControlFlags = MyControlFlagsArray[Index];

        if ((Flags & ControlFlags) == ControlFlags)
        {
          MyImageCountArray[Index] = Count;
          MyImageMinCountArray[Index] = MinCount;
          MyImageMaxCountArray[Index] = MaxCount;
        }
      }
      return true;
    }
    /// <summary>
    /// Has no range to check, so it always returns true; groups outside Flags keep their earlier
    /// value, which is false in a newly created array.
    /// </summary>
    public bool SetImageQuality(TDFileGroupControlFlags Flags, bool Quality)
    {
      if (MyControlFlagsArray == null)
      {
        MyControlFlagsArray = TDFileGroup.MakeControlFlagsArray();
      }
      if (MyImageQualityArray == null)
      {
        MyImageQualityArray = new bool[MyControlFlagsArray.Length];
      }

      ImageQualityFlags |= Flags;

      for (int Index = 0; Index < MyControlFlagsArray.Length; Index++)
      {
        TDFileGroupControlFlags ControlFlags = MyControlFlagsArray[Index];

        if ((Flags & ControlFlags) == ControlFlags)
        {
          MyImageQualityArray[Index] = Quality;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns false and leaves the ref values untouched when nothing was set yet, when GroupID is
    /// outside 0..8, or when the group's flag was never in an earlier SetImageSize mask. Otherwise
    /// it copies the stored triple. GroupID is a TDFileGroup ID such as a row's GroupID.
    /// </summary>
    public bool GetImageSize(int GroupID, ref int Size, ref int MinSize, ref int MaxSize)
    {
      if (MyImageSizeArray == null)
        return false;

      if ((GroupID < 0) || (GroupID >= MyImageSizeArray.Length))
        return false;

      if ((ImageSizeFlags & MyControlFlagsArray[GroupID]) != MyControlFlagsArray[GroupID])
        return false;

      Size = MyImageSizeArray[GroupID];
      MinSize = MyImageMinSizeArray[GroupID];
      MaxSize = MyImageMaxSizeArray[GroupID];
      return true;
    }
    /// <summary>
    /// Uses the same lookup as GetImageSize for the count triple, gated by ImageCountFlags.
    /// </summary>
    public bool GetImageCount(int GroupID, ref int Count, ref int MinCount, ref int MaxCount)
    {
      if (MyImageCountArray == null)
        return false;

      if ((GroupID < 0) || (GroupID >= MyImageCountArray.Length))
        return false;

      if ((ImageCountFlags & MyControlFlagsArray[GroupID]) != MyControlFlagsArray[GroupID])
        return false;

      Count = MyImageCountArray[GroupID];
      MinCount = MyImageMinCountArray[GroupID];
      MaxCount = MyImageMaxCountArray[GroupID];
      return true;
    }
    /// <summary>
    /// Uses the same lookup for the quality switch, gated by ImageQualityFlags.
    /// </summary>
    public bool GetImageQuality(int GroupID, ref bool Quality)
    {
      if (MyImageQualityArray == null)
        return false;

      if ((GroupID < 0) || (GroupID >= MyImageQualityArray.Length))
        return false;

      if ((ImageQualityFlags & MyControlFlagsArray[GroupID]) != MyControlFlagsArray[GroupID])
        return false;

      Quality = MyImageQualityArray[GroupID];
      return true;
    }
  }
  /// <summary>
  /// Scans one folder in the background. OnThreadWork passes this object's IOSystemMessage to
  /// IODirectory.FindMessage, which reports entries through the IIOSystemMessage callbacks; only
  /// IOMessageFileAfter does work, adding one row per file to MyFileList.
  /// </summary>
  public class TDFileVariousThread : TDThread, IIOSystemMessage
  {
    private IOSystemMessage MyMessage;
    private TDDrawIconDictionary MyIconDictionary;
    private string MyFolderPath;
    private List<TDFileGroupRow> MyFileList;
    private Dictionary<string, TDFileGroupType> MyExtensionDictionary;

    /// <summary>
    /// ReadOnly selects MakeItemReadOnly. MakeItem passes the UseChanged switches to the name,
    /// extension, size and date text items. All four are read for each file during the scan.
    /// </summary>
    public bool ReadOnly { get; set; }
    public bool UseChangedName { get; set; }
    public bool UseChangedTime { get; set; }
    public bool UseChangedSize { get; set; }

    public TDFileVariousThread(TDDrawIconDictionary IconDictionary, Dictionary<string, TDFileGroupType> ExtensionDictionary)
    {
      MyIconDictionary = IconDictionary;
      MyExtensionDictionary = ExtensionDictionary;

      MyMessage = new IOSystemMessage(this);
    }
    /// <summary>
    /// Formats a byte count in 1024-based steps with one decimal, using the current culture: 0
    /// gives "0 Byte", 1 gives "1 Bytes", 1536 / 1024 = 1.5 gives "1.5 KB", and 5368709120 gives
    /// "5.0 GB".
    /// </summary>
    private string GetFileSize(Int64 ByteSize)
    {
      if (ByteSize < 1024)
      {
        if (ByteSize == 0)
          return "0 Byte";

        return ByteSize + " Bytes";
      }
      if (ByteSize < 1048576)
      {
        return ((double)ByteSize / 1024.0).ToString("#,#.0") + " KB";
      }
      if (ByteSize < 1073741824)
      {
        return ((double)ByteSize / 1048576.0).ToString("#,#.0") + " MB";
      }
      return ((double)ByteSize / 1073741824.0).ToString("#,#.0") + " GB";
    }
    /// <summary>
    /// Fills the symbol slot with the extension's icon plus an overlay index (0 System, 1 ReadOnly,
    /// 2 Hidden, none otherwise). It then sets GroupID and Type from the extension lookup and
    /// writes the six text slots. The key has leading dots removed and is lowercased, so an
    /// extension "JPG" is looked up as "jpg". An unknown extension leaves the row in IDVarious with
    /// its default Type.
    /// </summary>
    private void MakeItem(IOSystemEntry Entry, TDFileGroupRow Item, uint TextColor)
    {
      if ((Entry.Attributes & IOSystemAttribute.System) == IOSystemAttribute.System)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 0);
      }
      else
      if ((Entry.Attributes & IOSystemAttribute.ReadOnly) == IOSystemAttribute.ReadOnly)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 1);
      }
      else
      if ((Entry.Attributes & IOSystemAttribute.Hidden) == IOSystemAttribute.Hidden)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 2);
      }
      else
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension));
      }

      string TempExtension = Item.Extension.TrimStart('.');

      TDFileGroupType Type = null;

      MyExtensionDictionary.TryGetValue(TempExtension.ToLower(), out Type);

      if (Type != null)
      {
        Item.GroupID = Type.ID;
        Item.Type = Type.Type;
      }
      // Only the name and full-name texts get the attribute colour; the time text always passes
      // false, while the others follow the UseChanged switches.
      Item.TextArray[TDFileGroupRow.TextIndexName] = new TDImageGroupTextItem(UseChangedName, IOFile.GetNameWithoutExtension(Item.Name), TextColor);
      Item.TextArray[TDFileGroupRow.TextIndexExtension] = new TDImageGroupTextItem(UseChangedName, TempExtension);
      Item.TextArray[TDFileGroupRow.TextIndexSize] = new TDImageGroupTextItem(UseChangedSize, GetFileSize(Entry.Size), TDTextAlignment.Center);
      Item.TextArray[TDFileGroupRow.TextIndexDate] = new TDImageGroupTextItem(UseChangedTime, Entry.CreationTime.ToShortDateString());
      Item.TextArray[TDFileGroupRow.TextIndexTime] = new TDImageGroupTextItem(false, Entry.CreationTime.ToLongTimeString());
      Item.TextArray[TDFileGroupRow.TextIndexFullName] = new TDImageGroupTextItem(UseChangedName, Item.Name, TextColor);
    }
    /// <summary>
    /// Matches MakeItem, except that every text item gets false as its first argument whatever the
    /// UseChanged switches hold.
    /// </summary>
    private void MakeItemReadOnly(IOSystemEntry Entry, TDFileGroupRow Item, uint TextColor)
    {
      if ((Entry.Attributes & IOSystemAttribute.System) == IOSystemAttribute.System)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 0);
      }
      else
      if ((Entry.Attributes & IOSystemAttribute.ReadOnly) == IOSystemAttribute.ReadOnly)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 1);
      }
      else
      if ((Entry.Attributes & IOSystemAttribute.Hidden) == IOSystemAttribute.Hidden)
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension), 2);
      }
      else
      {
        Item.ImageArray[TDFileGroupRow.ImageIndexSymbol] = new TDImageGroupImageItem(false, TDDrawMode.SourceCopy, MyIconDictionary.GetImageFromFileExtension(Item.Extension));
      }
      string TempExtension = Item.Extension.TrimStart('.');

      TDFileGroupType Type = null;

      MyExtensionDictionary.TryGetValue(TempExtension.ToLower(), out Type);

      if (Type != null)
      {
        Item.GroupID = Type.ID;
        Item.Type = Type.Type;
      }
      Item.TextArray[TDFileGroupRow.TextIndexName] = new TDImageGroupTextItem(false, IOFile.GetNameWithoutExtension(Item.Name), TextColor);
      Item.TextArray[TDFileGroupRow.TextIndexExtension] = new TDImageGroupTextItem(false, TempExtension);
      Item.TextArray[TDFileGroupRow.TextIndexSize] = new TDImageGroupTextItem(false, GetFileSize(Entry.Size), TDTextAlignment.Center);
      Item.TextArray[TDFileGroupRow.TextIndexDate] = new TDImageGroupTextItem(false, Entry.CreationTime.ToShortDateString());
      Item.TextArray[TDFileGroupRow.TextIndexTime] = new TDImageGroupTextItem(false, Entry.CreationTime.ToLongTimeString());
      Item.TextArray[TDFileGroupRow.TextIndexFullName] = new TDImageGroupTextItem(false, Item.Name, TextColor);
    }
    /// <summary>
    /// ThreadObject must hold the folder path string on entry. The list is published through
    /// ThreadObject only if the thread is still running at the end; after a stop, ThreadObject
    /// still holds the path, so readers have to check its type. The working list and the message
    /// state are released afterwards.
    /// </summary>
    protected override void OnThreadWork()
    {
      MyFolderPath = (string)ThreadObject;
      MyFileList = new List<TDFileGroupRow>();

      MyMessage.SetFind(false, true, false, false, false);

      IODirectory.FindMessage(String.Empty, MyFolderPath, MyMessage);

      if (StateRun == true)
      {
        ThreadObject = MyFileList;
      }
      MyFileList = null;
      MyMessage.Clear();
    }
    public void IOMessageDirectoryAfter()
    {

    }
    public void IOMessageDirectoryBefore()
    {

    }
    public void IOMessageDirectoryError(IOSystemError Error)
    {

    }
    /// <summary>
    /// Called for each file during FindMessage. Once StateRun turns false, Break is set so the
    /// enumeration can stop, and the current entry is not added.
    /// </summary>
    public void IOMessageFileAfter()
    {
      if (StateRun == false)
      {
        MyMessage.Break = true;
        return;
      }
      IOSystemEntry Entry = MyMessage.GetEntry();

      TDFileGroupRow Item = new TDFileGroupRow(Entry, MyFolderPath);
      uint TextColor = TDFileGroupRow.TextColor;

      // Compressed takes precedence over encrypted, matching the colour rule in UpdateAttribute.
      if ((Entry.Attributes & IOSystemAttribute.Compressed) == IOSystemAttribute.Compressed)
      {
        TextColor = TDFileGroupRow.TextColorCompressed;
      }
      else
      if ((Entry.Attributes & IOSystemAttribute.Encrypted) == IOSystemAttribute.Encrypted)
      {
        TextColor = TDFileGroupRow.TextColorEncrypted;
      }

      if (ReadOnly)
      {
        MakeItemReadOnly(Entry, Item, TextColor);
      }
      else
      {
        MakeItem(Entry, Item, TextColor);
      }
      MyFileList.Add(Item);
    }
    public void IOMessageFileBefore()
    {

    }
    public void IOMessageFileError(IOSystemError Error)
    {

    }
    public void IOMessageFileWorking(IOSystemWorking Type)
    {

    }
  }
  /// <summary>
  /// Carries the thumbnail data for one row: the row, its image and icon items, a player item and
  /// text items. FileType is copied from the row at construction, so a null RowItem throws
  /// NullReferenceException.
  /// </summary>
  public class TDFileThumbnailResult
  {
    public TDFileGroupRow RowItem { get; set; }
    public TDImageGroupImageItem ImageItem { get; set; }
    public TDImageGroupImageItem FileIcon { get; set; }
    public TDFileType FileType { get; set; }
    public TDImageGroupPlayerItem PlayerItem { get; set; }
    public TDImageGroupTextItem[] TextItemArray { get; set; }

    public TDFileThumbnailResult(TDFileGroupRow RowItem)
    {
      FileType = RowItem.Type;
      this.RowItem = RowItem;
    }
  }
}
