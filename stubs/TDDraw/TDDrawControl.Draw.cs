// Stand-in for the author's TDDraw library (owner-drawn UI framework): the drawing half of
// TDDrawControl. Every primitive takes coordinates relative to the control's display rectangle and
// draws into the device's back buffer (MyDevice.Surface), cut to the visible part of the control.
using System.Drawing;

namespace TDDraw
{
    public partial class TDDrawControl
    {
        // Clip of the control's own drawing set by SetClip (relative to the display rectangle)
        private Rectangle? MyDrawClip;

        /// <summary>
        /// The device surface set to this control: origin at the display rectangle, clip to the
        /// visible part (MyClipRect, or MyDisplayRect when that is null); null without a device.
        /// </summary>
        private TDDrawSurface DrawSurface()
        {
            if (MyDevice == null) return null;
            TDDrawSurface Surface = MyDevice.Surface;
            if (Surface == null) return null;
            Rectangle Visible = MyClipRect == null ? MyDisplayRect : MyClipRect.ClipRect;
            if (MyDrawClip.HasValue)
            {
                Rectangle Clip = MyDrawClip.Value;
                Clip.Offset(MyDisplayRect.Location);
                Visible.Intersect(Clip);
            }
            Surface.SetView(MyDisplayRect.Location, Visible);
            return Surface;
        }

        // ------------------------------------------------------------------ clip

        /// <summary>Confines the control's own drawing to (X, Y, Width, Height), relative to the control.</summary>
        protected void SetClip(int X, int Y, int Width, int Height)
        {
            MyDrawClip = new Rectangle(X, Y, Width, Height);
        }

        /// <summary>
        /// For a clipped control: drawing starts at the clip's display origin again and is confined
        /// to the top left Width x Height of it (and to the visible part).
        /// </summary>
        protected void SetClip(TDClipRectangle Clip, int Width, int Height)
        {
            MyDisplayRect.Location = Clip.DisplayRect.Location;
            MyDrawClip = new Rectangle(0, 0, Width, Height);
        }

        // ------------------------------------------------------------------ rectangles and lines

        public void FillBackground(uint Color)
        {
            FillRectangle(0, 0, MyDisplayRect.Width, MyDisplayRect.Height, Color);
        }

        public void FillRectangle(int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.FillRectangle(X, Y, Width, Height, Color);
        }

        public void FillRectangleAlpha(int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.FillRectangleAlpha(X, Y, Width, Height, Color);
        }

        public void FillRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            DrawSurface()?.FillRectangleRound(X, Y, Width, Height, RoundX, RoundY, Color);
        }

        public void FillRectangleRoundAlpha(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            DrawSurface()?.FillRectangleRoundAlpha(X, Y, Width, Height, RoundX, RoundY, Color);
        }

        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int RoundX, int RoundY, uint[] Colors)
        {
            DrawSurface()?.FillRectangleRoundXColorArray(X, Y, Width, RoundX, RoundY, Colors);
        }

        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint[] Colors)
        {
            DrawSurface()?.FillRectangleRoundXColorArray(X, Y, Width, Height, RoundX, RoundY, Colors);
        }

        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint[] TopColors, uint[] BottomColors, uint BackColor)
        {
            DrawSurface()?.FillRectangleRoundXColorArray(X, Y, Width, Height, RoundX, RoundY, TopColors, BottomColors, BackColor);
        }

        public void FillEllipse(int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.FillEllipse(X, Y, Width, Height, Color);
        }

        public void DrawLineX(int X, int Y, int Width, uint Color)
        {
            DrawSurface()?.DrawLineX(X, Y, Width, Color);
        }

        public void DrawLineY(int X, int Y, int Height, uint Color)
        {
            DrawSurface()?.DrawLineY(X, Y, Height, Color);
        }

        public void DrawLineYAlpha(int X, int Y, int Height, uint Color)
        {
            DrawSurface()?.DrawLineYAlpha(X, Y, Height, Color);
        }

        public void DrawRectangle(int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.DrawRectangle(X, Y, Width, Height, Color);
        }

        public void DrawRectangleAlpha(int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.DrawRectangleAlpha(X, Y, Width, Height, Color);
        }

        public void DrawRectangleSelectAlpha(int X, int Y, int Width, int Height, int Alpha)
        {
            DrawSurface()?.DrawRectangleSelectAlpha(X, Y, Width, Height, Alpha);
        }

        public void DrawRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            DrawSurface()?.DrawRectangleRound(X, Y, Width, Height, RoundX, RoundY, Color);
        }

        public void DrawRectangleRoundSize(int X, int Y, int Width, int Height, int RoundX, int RoundY, int Size, uint Color)
        {
            DrawSurface()?.DrawRectangleRoundSize(X, Y, Width, Height, RoundX, RoundY, Size, Color);
        }

        /// <summary>Frame around the whole control with its own thickness on each side.</summary>
        public void DrawBorder(int Left, int Right, int Top, int Bottom, uint Color)
        {
            DrawBorderLine(0, 0, MyDisplayRect.Width, MyDisplayRect.Height, Left, Right, Top, Bottom, Color);
        }

        public void DrawBorderLine(int X, int Y, int Width, int Height, int Left, int Right, int Top, int Bottom, uint Color)
        {
            DrawSurface()?.DrawBorderLine(X, Y, Width, Height, Left, Right, Top, Bottom, Color);
        }

        public void DrawBorderLine(int X, int Y, int Width, int Height, uint LightColor, uint DarkColor)
        {
            DrawSurface()?.DrawBorderLine(X, Y, Width, Height, LightColor, DarkColor);
        }

        public void DrawLineXColorArray(int X, int Y, int Width, uint[] Colors)
        {
            DrawSurface()?.DrawLineXColorArray(X, Y, Width, Colors);
        }

        public void DrawLineXColorArrayAlpha(int X, int Y, int Width, uint[] Colors)
        {
            DrawSurface()?.DrawLineXColorArrayAlpha(X, Y, Width, Colors);
        }

        public void DrawLineYColorArray(int X, int Y, int Height, uint[] Colors)
        {
            DrawSurface()?.DrawLineYColorArray(X, Y, Height, Colors);
        }

        public void DrawColorLineX(int X, int Y, int Width, TDDrawColor Color)
        {
            DrawSurface()?.DrawColorLineX(X, Y, Width, Color);
        }

        public void DrawColorLineX(int X, int Y, int Width, int Height, TDDrawColor Color)
        {
            DrawSurface()?.DrawColorLineX(X, Y, Width, Height, Color);
        }

        // ------------------------------------------------------------------ images

        public void DrawImage(TDDrawImage Image, int X, int Y)
        {
            DrawSurface()?.DrawImage(Image, X, Y);
        }

        public void DrawImage(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawSurface()?.DrawImage(X, Y, Width, Height, Image, SourceX, SourceY);
        }

        /// <summary>Copied image; when not Enabled it is drawn grey and faded.</summary>
        public void DrawImage(bool Enabled, TDDrawImage Image, int X, int Y)
        {
            if (Image != null) DrawImage(Enabled, X, Y, Image.Width, Image.Height, Image, 0, 0);
        }

        public void DrawImage(bool Enabled, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            if (Enabled) DrawImage(X, Y, Width, Height, Image, SourceX, SourceY);
            else DrawImageAlpha(false, X, Y, Width, Height, Image, SourceX, SourceY);
        }

        public void DrawImageAlpha(TDDrawImage Image, int X, int Y)
        {
            DrawSurface()?.DrawImageAlpha(Image, X, Y);
        }

        public void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawSurface()?.DrawImageAlpha(X, Y, Width, Height, Image, SourceX, SourceY);
        }

        public void DrawImageAlpha(bool Enabled, TDDrawImage Image, int X, int Y)
        {
            if (Image != null) DrawImageAlpha(Enabled, X, Y, Image.Width, Image.Height, Image, 0, 0);
        }

        public void DrawImageAlpha(bool Enabled, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawSurface()?.DrawImageAlpha(Enabled, X, Y, Width, Height, Image, SourceX, SourceY);
        }

        /// <summary>The part of the image grey and faded (disabled look).</summary>
        public void DrawImageAlphaDisable(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawImageAlpha(false, X, Y, Width, Height, Image, SourceX, SourceY);
        }

        public void DrawImageAlphaColor(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            DrawSurface()?.DrawImageAlphaColor(X, Y, Width, Height, Image, SourceX, SourceY, Color);
        }

        public void DrawImageTransparent(TDDrawImage Image, int X, int Y)
        {
            DrawSurface()?.DrawImageTransparent(Image, X, Y);
        }

        public void DrawImageTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawSurface()?.DrawImageTransparent(X, Y, Width, Height, Image, SourceX, SourceY);
        }

        public void DrawImageTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint TransparentColor)
        {
            DrawSurface()?.DrawImageTransparent(X, Y, Width, Height, Image, SourceX, SourceY, TransparentColor);
        }

        public void DrawImageTransparent(bool Enabled, TDDrawImage Image, int X, int Y)
        {
            if (Image != null) DrawImageTransparent(Enabled, X, Y, Image.Width, Image.Height, Image, 0, 0);
        }

        public void DrawImageTransparent(bool Enabled, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            DrawSurface()?.DrawImageTransparent(Enabled, X, Y, Width, Height, Image, SourceX, SourceY);
        }

        public void DrawImageShadowAlpha(TDDrawImage Image, int X, int Y, uint Color)
        {
            DrawSurface()?.DrawImageShadowAlpha(Image, X, Y, Color);
        }

        public void DrawImageShadowAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            DrawSurface()?.DrawImageShadowAlpha(X, Y, Width, Height, Image, SourceX, SourceY, Color);
        }

        public void DrawImageShadowTransparent(TDDrawImage Image, int X, int Y, uint Color)
        {
            DrawSurface()?.DrawImageShadowTransparent(Image, X, Y, Color);
        }

        public void DrawImageShadowTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            DrawSurface()?.DrawImageShadowTransparent(X, Y, Width, Height, Image, SourceX, SourceY, Color);
        }

        /// <summary>Shadow in Color whose own alpha weighs it (image alpha times colour alpha).</summary>
        public void DrawImageShadowAlphaColorAlpha(TDDrawImage Image, int X, int Y, uint Color)
        {
            DrawImageShadowAlpha(Image, X, Y, Color);
        }

        public void DrawImageShadowAlphaColorAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            DrawImageShadowAlpha(X, Y, Width, Height, Image, SourceX, SourceY, Color);
        }

        /// <summary>Shadow of the image's visible pixels in Color, weighed by Color's alpha.</summary>
        public void DrawImageShadowTransparentColorAlpha(TDDrawImage Image, int X, int Y, uint Color)
        {
            DrawImageShadowTransparent(Image, X, Y, Color);
        }

        public void DrawImageShadowTransparentColorAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            DrawImageShadowTransparent(X, Y, Width, Height, Image, SourceX, SourceY, Color);
        }

        public void DrawImageFast(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            DrawSurface()?.DrawImageFast(Image, X, Y, Width, Height);
        }

        public void DrawImageFastAlpha(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            DrawSurface()?.DrawImageFastAlpha(Image, X, Y, Width, Height);
        }

        public void DrawImageFastTransparent(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            DrawSurface()?.DrawImageFastTransparent(Image, X, Y, Width, Height);
        }

        public void DrawImageFastShadowAlpha(TDDrawImage Image, int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.DrawImageFastShadowAlpha(Image, X, Y, Width, Height, Color);
        }

        public void DrawImageFastShadowAlphaColorAlpha(TDDrawImage Image, int X, int Y, int Width, int Height, uint Color)
        {
            DrawImageFastShadowAlpha(Image, X, Y, Width, Height, Color);
        }

        public void DrawImageFastShadowTransparent(TDDrawImage Image, int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.DrawImageFastShadowTransparent(Image, X, Y, Width, Height, Color);
        }

        /// <summary>The whole image scaled smoothly to (X, Y, Width, Height) in the given mode.</summary>
        public void DrawImageQuality(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            DrawSurface()?.DrawImageQuality(Mode, X, Y, Width, Height, Image);
        }

        public void DrawImageQualityAlpha(int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            DrawSurface()?.DrawImageQualityAlpha(X, Y, Width, Height, Image);
        }

        public void DrawImageLetter(TDDrawImageLetter Letter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
        {
            DrawSurface()?.DrawImageLetter(Letter, X, Y, ClipX, ClipY, ClipWidth, ClipHeight);
        }

        public void DrawImageLetterShadow(TDDrawImageLetter Letter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight, uint Color)
        {
            DrawSurface()?.DrawImageLetterShadow(Letter, X, Y, ClipX, ClipY, ClipWidth, ClipHeight, Color);
        }

        /// <summary>Copies what is drawn at (X, Y), the size of Image, into Image (e.g. to restore it later).</summary>
        public void CopyToImage(TDDrawImage Image, int X, int Y)
        {
            DrawSurface()?.CopyToImage(Image, X, Y);
        }

        /// <summary>
        /// Where an image of Width x Height is shown in a display of DisplayWidth x DisplayHeight:
        /// scaled to fit with its proportions kept and centred. Unless Stretch is set it is not made
        /// larger than MaxWidth x MaxHeight.
        /// </summary>
        public Rectangle GetImageRect(bool Stretch, int Width, int Height, int MaxWidth, int MaxHeight, int DisplayWidth, int DisplayHeight)
        {
            int BoxWidth = DisplayWidth, BoxHeight = DisplayHeight;
            if (!Stretch)
            {
                BoxWidth = System.Math.Min(BoxWidth, MaxWidth);
                BoxHeight = System.Math.Min(BoxHeight, MaxHeight);
            }
            if (Width <= 0 || Height <= 0 || BoxWidth <= 0 || BoxHeight <= 0) return new Rectangle(DisplayWidth / 2, DisplayHeight / 2, 0, 0);
            double Scale = System.Math.Min((double)BoxWidth / Width, (double)BoxHeight / Height);
            int FitWidth = System.Math.Max(1, (int)(Width * Scale)), FitHeight = System.Math.Max(1, (int)(Height * Scale));
            return new Rectangle((DisplayWidth - FitWidth) / 2, (DisplayHeight - FitHeight) / 2, FitWidth, FitHeight);
        }

        // ------------------------------------------------------------------ text

        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, uint Color)
        {
            DrawSurface()?.DrawTextLine(Font, Text, X, Y, Color);
        }

        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, uint Color)
        {
            DrawSurface()?.DrawTextLine(Font, Text, X, Y, Width, Color);
        }

        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, int Height, uint Color)
        {
            DrawSurface()?.DrawTextLine(Font, Text, X, Y, Width, Height, Color);
        }

        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, uint TextColor, uint BackColor)
        {
            DrawSurface()?.DrawTextLine(Font, Text, X, Y, Width, TextColor, BackColor);
        }

        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, int Height, uint TextColor, int SelectIndex, int SelectLength, uint SelectTextColor, uint SelectBackColor)
        {
            DrawSurface()?.DrawTextLine(Font, Text, X, Y, Width, Height, TextColor, SelectIndex, SelectLength, SelectTextColor, SelectBackColor);
        }

        public int GetTextWidth(TDDrawFont Font, string Text)
        {
            return Font == null ? 0 : Font.GetTextWidth(Text);
        }

        /// <summary>Width of the first Count characters.</summary>
        public int GetTextWidth(TDDrawFont Font, string Text, int Count)
        {
            return Font == null ? 0 : Font.GetTextWidth(Text, Count);
        }

        /// <summary>Pixels the last character reaches beyond the text width (italic overhang).</summary>
        public int GetTextEndWidth(TDDrawFont Font, string Text)
        {
            return Font == null ? 0 : Font.GetTextEndWidth(Text);
        }

        /// <summary>Advance of one character.</summary>
        public int GetCharDistance(TDDrawFont Font, char Letter)
        {
            return Font == null ? 0 : Font.GetCharWidth(Letter);
        }

        /// <summary>
        /// The character boundary of the text (drawn from X) nearest to FindX: Index receives the
        /// number of characters before it, the result is its X.
        /// </summary>
        public int GetTextLocationX(TDDrawFont Font, string Text, int X, ref int Index, int FindX)
        {
            Index = 0;
            if (Font == null || string.IsNullOrEmpty(Text)) return X;
            int Best = X, BestDistance = System.Math.Abs(FindX - X);
            for (int i = 1; i <= Text.Length; i++)
            {
                int Position = X + Font.GetTextWidth(Text, i);
                int Distance = System.Math.Abs(FindX - Position);
                if (Distance < BestDistance)
                {
                    Best = Position;
                    BestDistance = Distance;
                    Index = i;
                }
                if (Position > FindX) break;
            }
            return Best;
        }

        // ------------------------------------------------------------------ colours

        public TDDrawColorS GetColorS(uint Color) { return TDDrawSurface.GetColorS(Color); }

        public uint[] CreateRoundColor(int Length, double BetweenFactor, double MiddlePosition, TDDrawColorS Begin, TDDrawColorS Between, TDDrawColorS Middle, TDDrawColorS End)
        {
            return TDDrawSurface.CreateRoundColor(Length, BetweenFactor, MiddlePosition, Begin, Between, Middle, End);
        }

        public uint[] CreateRoundColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS Middle, TDDrawColorS End)
        {
            return TDDrawSurface.CreateRoundColor(Length, Factor, Begin, Middle, End);
        }

        public uint[] CreateSinusColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS End)
        {
            return TDDrawSurface.CreateSinusColor(Length, Factor, Begin, End);
        }

        public uint[] CreateSinusColor(int Length, double Factor, double MiddlePosition, TDDrawColorS Begin, TDDrawColorS Middle, TDDrawColorS End)
        {
            return TDDrawSurface.CreateSinusColor(Length, Factor, MiddlePosition, Begin, Middle, End);
        }

        public uint[] CreateCosinusColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS End)
        {
            return TDDrawSurface.CreateCosinusColor(Length, Factor, Begin, End);
        }

        public byte GetColorAlpha(uint Color) { return TDDrawSurface.GetColorAlpha(Color); }
        public byte GetColorRed(uint Color) { return TDDrawSurface.GetColorRed(Color); }
        public byte GetColorGreen(uint Color) { return TDDrawSurface.GetColorGreen(Color); }
        public byte GetColorBlue(uint Color) { return TDDrawSurface.GetColorBlue(Color); }
        public uint GetColorChangedAlpha(uint Color, byte Alpha) { return TDDrawSurface.GetColorChangedAlpha(Color, Alpha); }
        public uint GetColorChangedRed(uint Color, byte Red) { return TDDrawSurface.GetColorChangedRed(Color, Red); }
        public uint GetColorChangedGreen(uint Color, byte Green) { return TDDrawSurface.GetColorChangedGreen(Color, Green); }
        public uint GetColorChangedBlue(uint Color, byte Blue) { return TDDrawSurface.GetColorChangedBlue(Color, Blue); }
        public uint GetColorUAlpha(uint Color) { return TDDrawSurface.GetColorUAlpha(Color); }
        public uint GetColorUFromAlpha(int Alpha, byte Value) { return TDDrawSurface.GetColorUFromAlpha(Alpha, Value); }
        public uint GetColorU(uint Color, int Delta) { return TDDrawSurface.GetColorU(Color, Delta); }
        public uint GetColorReference(uint Color, int Delta) { return TDDrawSurface.GetColorReference(Color, Delta); }
        public uint GetAlphaColor(uint Color, uint BackColor) { return TDDrawSurface.GetAlphaColor(Color, BackColor); }
        public uint GetColorCombineU(uint Color1, uint Color2) { return TDDrawSurface.GetColorCombineU(Color1, Color2); }
        public uint GetColorCombineU(uint Color1, uint Color2, uint Color3) { return TDDrawSurface.GetColorCombineU(Color1, Color2, Color3); }
        public uint GetColorDisable(uint Color, int Alpha) { return TDDrawSurface.GetColorDisable(Color, Alpha); }
    }
}
