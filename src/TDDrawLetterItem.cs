/*
 * Holds one letter's four glyph images, pre-rendered at scales 1, 1.5, 2 and 3, with their
 * offsets, and picks or rescales one of them for the current display factor. Load chooses one of
 * four readers from Main.UseWriter and Main.Version; they read the width and image records from a
 * binary stream and either cut images out of a shared image by position or render them from the
 * font with MakeZoom. MakeDisplay must run once the images are set, because it fills the inherited
 * Image, dImageX and ImageY used for drawing. Save writes the version 2 layout, and a position of
 * -1 marks a letter without an image.
 */
using System;
using System.Drawing;
using TDDraw;
using IOSystem;


namespace TDDrawUser
{
  /// <summary>
  /// Handling of a letter item.
  /// </summary>
  public class TDDrawLetterItem : TDDrawImageLetterValue
  {    
    // Variabels for the differerent images in a Letter Item
    public TDDrawImage ImageA, ImageB, ImageC, ImageD;
    /// <summary>
    /// X offsets as doubles and Y offsets as ints for each image; A, B, C and D belong to scales 1,
    /// 1.5, 2 and 3, as MakeZoom renders them.
    /// </summary>
    public Double dImageARosX, dImageBPosX, dImageCPosX, dImageDPosX;
    public int ImageAPosY, ImageBPosY, ImageCPosY, ImageDPosY;
    /// <summary>
    /// Start positions written before each image record by the save methods.
    /// </summary>
    public int PositionA, PositionB, PositionC, PositionD;
    public int SaveIndex = 0;
    public int Reference = 0;

    // The default constructor.
    private TDDrawLetterItem()
    {
    }

    // The Constructor
    public TDDrawLetterItem(char Letter)
    {
      // Only the letter is set here; width and images come later from MakeZoom or a load.
      this.Letter = Letter;
    }

    // Make a letter image section
    private TDDrawImage  MakeDisplayImage(Double DocumentFactor, Double DisplayFactor)
    {
      Double RelationFactor = DisplayFactor / DocumentFactor;              
      // Thresholds choose the nearest stored scale: above 2.5 uses D (3x), above 1.75 uses C (2x),
      // above 1.25 uses B (1.5x), otherwise A; for example 2.2 picks ImageC and scales it by 2.2/2
      // = 1.1, so a Y offset of 10 becomes 11.
      if (DisplayFactor > 2.5)
      {
        // An exact match returns the stored image and offsets unchanged, with no rescaling.
        if (DisplayFactor == 3)
        {
          dImageX = dImageDPosX;
          ImageY = ImageDPosY;
          return ImageD;
        }
        else
        {
          dImageX = dImageDPosX * DisplayFactor / 3;
          ImageY = (int)(ImageDPosY * DisplayFactor / 3);
          // Height is the scaled bottom edge minus the scaled top, each truncated separately; with
          // ImageDPosY -7, height 20 and factor 3.6, the ratio is 1.2, the top is (int)-8.4 = -8,
          // the bottom is (int)15.6 = 15, and the height is 23.
          return TDHelpImage.MakeImage(ImageD, (int)(ImageD.Width * DisplayFactor / 3), (int)((ImageDPosY + ImageD.Height) * DisplayFactor / 3) - ImageY);
        }
      }
      else
      {
        if (DisplayFactor > 1.75)
        {
          if (DisplayFactor == 2)
          {
            dImageX = dImageCPosX;
            ImageY = ImageCPosY;
            return ImageC;
          }
          else
          {
            dImageX = dImageCPosX * DisplayFactor / 2;
            ImageY = (int)(ImageCPosY * DisplayFactor / 2);
            return TDHelpImage.MakeImage(ImageC, (int)(ImageC.Width * DisplayFactor / 2), (int)((ImageCPosY + ImageC.Height) * DisplayFactor / 2) - ImageY);
          }
        }
        else
        {
          if (DisplayFactor > 1.25)
          {
            if (DisplayFactor == 1.5)
            {
              dImageX = dImageBPosX;
              ImageY = ImageBPosY;
              return ImageB;
            }
            else
            {
              dImageX = dImageBPosX * DisplayFactor / 1.5;
              ImageY = (int)(ImageBPosY * DisplayFactor / 1.5);
              return TDHelpImage.MakeImage(ImageB, (int)(ImageB.Width * DisplayFactor / 1.5), (int)((ImageBPosY + ImageB.Height) * DisplayFactor / 1.5) - ImageY);
            }
          }
          else 
          {
            if (DisplayFactor == 1)
            {
              dImageX = dImageARosX;
              ImageY = ImageAPosY;
              return ImageA;
            }
            else
            {              
              dImageX = dImageARosX * DisplayFactor;
              ImageY = (int)(ImageAPosY * DisplayFactor);
              // Factors up to 1.25 other than 1 scale ImageA by the full factor, so 0.5 halves it.
              return TDHelpImage.MakeImage(ImageA, (int)(ImageA.Width * DisplayFactor), (int)((ImageAPosY + ImageA.Height) * DisplayFactor) - ImageY);
            }
          }
        }
      }
    }

    // Make and save a Sami Version 1 Letter Item.
    private bool SaveV1(TDHelpMain Main, IIOBinaryWriter Writer)
    {
      // The letter character is written only for the writer format.
      if (Main.UseWriter)
        Writer.SetWChar(Letter);

      if (this.Image == null)
      {
        // -1 in place of a position ends the record for a letter without an image.
        Writer.SetInt32(-1);
        return !Writer.HasError;
      }

      Writer.SetInt32(PositionA);
      // The size goes out through SetSizeToInt16, matching the two Int16 size reads in the version
      // 1 loaders.
      Writer.SetSizeToInt16(Image.Size);      
      return !Writer.HasError;
    }

    // Make and save the LetterItem in the Language file.
    private bool SaveReaderV2(TDHelpMain Main, IIOBinaryWriter Writer)
    {
      // The layout is the width, then for each of A to D the position, size, X offset and Y
      // offset, in the order LoadReaderV2 reads them.
      Writer.SetDouble(rWidth);
      // Whenever Image is set, ImageA to ImageD must all be set, because their sizes are read
      // below.
      if (this.Image == null)
      {
        Writer.SetInt32(-1);
        return !Writer.HasError;
      }
      Writer.SetInt32(PositionA);
      Writer.SetSize(ImageA.Size);
      Writer.SetDouble(dImageARosX);
      Writer.SetInt32(ImageAPosY);

      Writer.SetInt32(PositionB);
      Writer.SetSize(ImageB.Size);
      Writer.SetDouble(dImageBPosX);
      Writer.SetInt32(ImageBPosY);

      Writer.SetInt32(PositionC);
      Writer.SetSize(ImageC.Size);
      Writer.SetDouble(dImageCPosX);
      Writer.SetInt32(ImageCPosY);

      Writer.SetInt32(PositionD);
      Writer.SetSize(ImageD.Size);
      Writer.SetDouble(dImageDPosX);
      Writer.SetInt32(ImageDPosY);

      return !Writer.HasError;
    }

    // Make and save the LetterItem in the Sami Writer file .
    private bool SaveWriterV2(TDHelpMain Main, IIOBinaryWriter Writer)
    {
      // Same layout as SaveReaderV2 with the letter character in front, as LoadWriterV2 expects.
      Writer.SetWChar(Letter);
      Writer.SetDouble(rWidth);

      if (this.Image == null)
      {
        Writer.SetInt32(-1);
        return !Writer.HasError;
      }

      Writer.SetInt32(PositionA);
      Writer.SetSize(ImageA.Size);
      Writer.SetDouble(dImageARosX);
      Writer.SetInt32(ImageAPosY);

      Writer.SetInt32(PositionB);
      Writer.SetSize(ImageB.Size);
      Writer.SetDouble(dImageBPosX);
      Writer.SetInt32(ImageBPosY);

      Writer.SetInt32(PositionC);
      Writer.SetSize(ImageC.Size);
      Writer.SetDouble(dImageCPosX);
      Writer.SetInt32(ImageCPosY);

      Writer.SetInt32(PositionD);
      Writer.SetSize(ImageD.Size);
      Writer.SetDouble(dImageDPosX);
      Writer.SetInt32(ImageDPosY);

      return !Writer.HasError;
    }

    // Load a version 1 Language file Letter Item.
    private TDDrawLetterItem LoadReaderV1(TDHelpMain Main, TDDrawLetterLibrary Library, TDDrawLetterFont Font, TDDrawImage Image, IOBinaryReader Reader)
    {
      // LastID is set to the letter error code before any read.
      Reader.LastID = TDHelpMain.Error_LibraryLetter;
      // Version 1 stores three Int16 widths whose sum becomes rWidth; for example 10 + 2 + 3 gives
      // 15.
      Int16 intAWidth = Reader.GetInt16();
      Int16 intAWidthBlackSpace = Reader.GetInt16();
      Int16 intAWidthSpace = Reader.GetInt16();
      rWidth = intAWidth + intAWidthBlackSpace + intAWidthSpace;

      int iPosition = Reader.GetInt32();
      // Positions below -1 are invalid, and -1 means the letter has no image, so the item returns
      // with its width only.
      if (iPosition < -1)
        return null;
      // Stream errors are checked only after the value test above.
      if (Reader.HasError)
        return null;
      if (iPosition == -1)
        return this;

      int iWidth, iHeight;
      iWidth = Reader.GetInt16();
      iHeight = Reader.GetInt16();
      if (Reader.HasError)
        return null;
      // Zero or negative sizes reject the item, as does a missing shared image.
      if (iWidth <= 0 || iHeight <= 0)
        return null;
      if (Image == null)
        return null;

      // The glyph is cut from the shared image at the read position with the read size.
      ImageA = TDDrawImage.FromMemory(Image, iPosition, iWidth, iHeight);      
      // Version 1 stores no offsets, so Y is the negated em ascent and X keeps its default of 0.
      ImageAPosY = -Font.EmAscent;

      if (ImageA == null || !ImageA.HasMemory)
        return null;
      // Make Display
      MakeDisplay(Font, Main.DocumentFactor, Main.DisplayFactor);
      // With only ImageA set, MakeDisplay takes its single-image branch and scales ImageA by
      // DisplayFactor.
      return this;
    }

    // Load a version 2 Language file Letter Item.
    private TDDrawLetterItem LoadReaderV2(TDHelpMain Main, TDDrawLetterLibrary Library, TDDrawLetterFont Font, TDDrawImage Image, IOBinaryReader Reader)
    {
      Reader.LastID = TDHelpMain.Error_LibraryLetter;
      rWidth = Reader.GetDouble();

      // Image A
      int iPosition = Reader.GetInt32();
      // A failed read or a position below -1 rejects the item; -1 returns it with only its width.
      if (iPosition < -1 || Reader.HasError)
        return null;
      if (iPosition == -1)
        return this;
      Size sizeImage = Reader.GetSize();
      // The shared image is needed only when a position is given, and both sides of the size must
      // be at least 1.
      if (Image == null || sizeImage.Width < 1 || sizeImage.Height < 1)
        return null;
      dImageARosX = Reader.GetDouble();
      ImageAPosY = Reader.GetInt32();
      ImageA = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image B
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      // For images B to D, -1 is not an early exit; only values below -1, bad sizes or read errors
      // reject the item.
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageBPosX = Reader.GetDouble();
      ImageBPosY = Reader.GetInt32();
      ImageB = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image C
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageCPosX = Reader.GetDouble();
      ImageCPosY = Reader.GetInt32();
      ImageC = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image D
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageDPosX = Reader.GetDouble();
      ImageDPosY = Reader.GetInt32();
      ImageD = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // This catches errors from the last offset reads, which the checks above do not cover.
      if (Reader.HasError)
        return null;

      // Make Display
      if (!MakeDisplay(Font, Main.DocumentFactor, Main.DisplayFactor))
        return null;

      // MakeDisplay has already filled Image and its offsets from the four images.
      return this;
    }

    // Load a Sami Writer File Letter Item in a language file.
    private TDDrawLetterItem LoadWriterV1(TDHelpMain Main, TDDrawLetterLibrary Library, TDDrawLetterFont Font, TDDrawImage Image, IOBinaryReader Reader)
    {
      Reader.LastID = TDHelpMain.Error_LibraryLetter;
      // The letter is read, but the three stored widths are read only to skip them; MakeZoom
      // recomputes the width from the font.
      Letter = Reader.GetWChar();
      Int16 Dummy = Reader.GetInt16();
      Dummy = Reader.GetInt16();
      Dummy = Reader.GetInt16();      

      int iPosition = Reader.GetInt32();
      if (iPosition < -1)
        return null;
      if (Reader.HasError)
        return null;
      if (iPosition == -1)
        return this;

      int iWidth, iHeight;
      iWidth = Reader.GetInt16();
      iHeight = Reader.GetInt16();
      if (Reader.HasError)
        return null;
      // The size is only validated; the images are rendered from the font, not cut from the shared
      // image.
      if (iWidth <= 0 || iHeight <= 0)
        return null;

      // Make Zoom
      if (!MakeZoom(Library.DrawText, Font, Main.DocumentFactor))
        return null;
      // MakeZoom must run first, because MakeDisplay reads the images it creates.
      if (!MakeDisplay(Font, Main.DocumentFactor, Main.DisplayFactor))
        return null;
      return this;
    }

    // Load a Sami Writer File Letter Item
    private TDDrawLetterItem LoadWriterV2(TDHelpMain Main, TDDrawLetterLibrary Library, TDDrawLetterFont Font, TDDrawImage Image, IOBinaryReader Reader)
    {
      Reader.LastID = TDHelpMain.Error_LibraryLetter;
      // Same record as LoadReaderV2 with the letter character in front.
      Letter = Reader.GetWChar();
      rWidth = Reader.GetDouble();
      
      // Image A
      int iPosition = Reader.GetInt32();
      if (iPosition < -1 || Reader.HasError)
        return null;
      if (iPosition == -1)
        return this;
      Size sizeImage = Reader.GetSize();
      if (Image == null || sizeImage.Width < 1 || sizeImage.Height < 1)
        return null;
      dImageARosX = Reader.GetDouble();
      ImageAPosY = Reader.GetInt32();
      ImageA = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image B
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageBPosX = Reader.GetDouble();
      ImageBPosY = Reader.GetInt32();
      ImageB = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image C
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageCPosX = Reader.GetDouble();
      ImageCPosY = Reader.GetInt32();
      ImageC = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      // Image D
      iPosition = Reader.GetInt32();
      sizeImage = Reader.GetSize();
      if (iPosition < -1 || sizeImage.Width < 1 || sizeImage.Height < 1 || Reader.HasError)
        return null;
      dImageDPosX = Reader.GetDouble();
      ImageDPosY = Reader.GetInt32();
      ImageD = TDDrawImage.FromMemory(Image, iPosition, sizeImage.Width, sizeImage.Height);

      if (Reader.HasError)
        return null;

      // Make Display
      if (!MakeDisplay(Font, Main.DocumentFactor, Main.DisplayFactor))
        return null;

      return this;
    }

    // Make the Letter Images for the different zoom levels.      
    public bool MakeZoom(TDDrawText DrawText, TDDrawLetterFont FontItem, Double DocumentFactor)
    {
      // Carriage return and line feed get neither width nor images.
      if (this.Letter == '\r' || this.Letter == '\n')
        return true;
      // GetCharWidths gives three em-unit widths, whose sum becomes the letter width.
      short[] shortWidths = TDDrawText.GetCharWidths(FontItem.EmFont, Letter);
      int iAWidth = shortWidths[0];
      int iAWidthBlackSpace = shortWidths[1];
      int iAWidthSpace = shortWidths[2];
      int iWidth = shortWidths[0] + shortWidths[1] + shortWidths[2];
      // Width is scaled from em units to the font size; for example 1024 em units with EmSize 2048
      // and dSize 12 give 6.
      rWidth = iWidth * FontItem.dSize / FontItem.EmSize;

      // A space keeps its width but needs no images.
      if (Letter == ' ')
        return true;

      // Each scale uses its own font, with the glyph width and black space multiplied by the scale
      // (1, 1.5, 2 or 3) and divided by DocumentFactor; the offsets come back through ref.
      ImageA = DrawText.MakeDisplayImage(FontItem.FontA, Letter, (iAWidth * FontItem.dSize * (1) / FontItem.EmSize) / DocumentFactor
                                                                                   , (iAWidthBlackSpace * FontItem.dSize * (1) / FontItem.EmSize) / DocumentFactor, ref dImageARosX, ref ImageAPosY);
      // If ImageA cannot be made, the item stays imageless and still counts as a success.
      if (ImageA == null)
        return true;
      ImageB = DrawText.MakeDisplayImage(FontItem.FontB, Letter, (iAWidth * FontItem.dSize * (1.5) / FontItem.EmSize) / DocumentFactor
                                                                                   , (iAWidthBlackSpace * FontItem.dSize * (1.5) / FontItem.EmSize) / DocumentFactor, ref dImageBPosX, ref ImageBPosY);
      ImageC = DrawText.MakeDisplayImage(FontItem.FontC, Letter, (iAWidth * FontItem.dSize * (2) / FontItem.EmSize) / DocumentFactor
                                                                                   , (iAWidthBlackSpace * FontItem.dSize * (2) / FontItem.EmSize) / DocumentFactor, ref dImageCPosX, ref ImageCPosY);
      ImageD = DrawText.MakeDisplayImage(FontItem.FontD, Letter, (iAWidth * FontItem.dSize * (3) / FontItem.EmSize) / DocumentFactor
                                                                                   , (iAWidthBlackSpace * FontItem.dSize * (3) / FontItem.EmSize) / DocumentFactor, ref dImageDPosX, ref ImageDPosY);
      // Null images B to D are not checked here.
      return true;
    }

    // Make the display images for a Letter Item.
    public bool MakeDisplay(TDDrawLetterFont FontItem, Double DocumentFactor, Double DisplayFactor)
    {      
      Double RelationFactor = DisplayFactor / DocumentFactor;

      // Offsets are reset so an imageless item ends with zero offsets and no image change.
      dImageX = 0;
      ImageY = 0;
      if (ImageA == null)
        return true;
      // With no ImageB, as after a version 1 load, ImageA alone is used, scaled by DisplayFactor
      // unless that is exactly 1.
      if (ImageB == null)
      {
        if (DisplayFactor == 1)
        {          
          dImageX = dImageARosX;
          ImageY = ImageAPosY;
          Image = ImageA;
          return true;
        }
        else
        {          
          dImageX = dImageARosX * DisplayFactor;
          ImageY = (int)(ImageAPosY * DisplayFactor);
          Image = TDHelpImage.MakeImage(ImageA, (int)(ImageA.Width * DisplayFactor), (int)((ImageAPosY + ImageA.Height) * DisplayFactor) - ImageY);
        }
      }
      else
      {
        // With all scales present, the nearest stored scale is chosen and rescaled.
        Image = MakeDisplayImage(DocumentFactor, DisplayFactor);
      }
      return true;
    }

    // Load a Letter Item
    public static TDDrawLetterItem Load(TDHelpMain Main, TDDrawLetterLibrary Library, TDDrawLetterFont Font, TDDrawImage Image, IOBinaryReader Reader)
    {
      // The private constructor leaves the letter unset; the chosen loader reads it or keeps the
      // default.
      TDDrawLetterItem Result = new TDDrawLetterItem();
      if (Main.UseWriter)
      {
        // Versions other than 1 or 2 fall through to the null return below.
        switch (Main.Version)
        {
          case 1: 
            return Result.LoadWriterV1(Main, Library, Font, Image, Reader);
          case 2: 
            return Result.LoadWriterV2(Main, Library, Font, Image, Reader);
        }        
      }
      else
      {
        switch (Main.Version)
        {
          case 1: 
            return Result.LoadReaderV1(Main, Library, Font, Image, Reader);
          case 2: 
            return Result.LoadReaderV2(Main, Library, Font, Image, Reader);
        }
        
      }
      return null;
    }

    // Save a Letter Item
    public bool Save(TDHelpMain Main, IIOBinaryWriter Writer)
    {      
      // The version 2 layout is written whatever Main.Version holds; only UseWriter picks the
      // writer or reader form.
      if (Main.UseWriter)
      {
        return SaveWriterV2(Main, Writer);
      }
      else
      {
        return SaveReaderV2(Main, Writer);
      }
    }
 
  }
}
