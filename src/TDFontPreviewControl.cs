/*
 * Draws a font sample: a light background, the current text in the chosen font and color,
 * vertically centered at a fixed X offset, and near the top a horizontally centered info label in
 * the menu font, drawn as a shaded green box. The properties only store values, so the owner must
 * redraw after changing them. OnResize caches the display size that OnPaint uses for centering,
 * and the InfoText setter caches the text's measured width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    public class TDFontPreviewControl : TDDrawControl
    {
        /// <summary>
        /// Cached by OnResize from MyDisplayRect; OnPaint centers with these values.
        /// </summary>
        private int MyWidth;
        private int MyHeight;
        private int MyPosX;
        private String MyText;

        private TDDrawFont MyFont;
        /// <summary>
        /// Color as 32-bit ARGB; the default 0xFF000000 is opaque black.
        /// </summary>
        private uint MyFontColor;

        private TDDrawFont MyInfoFont;
        private int MyInfoPosY;
        private Padding MyInfoTextPadding;
        private String MyInfoText;
        /// <summary>
        /// Measured in the info font whenever InfoText is set; used for the box width and for
        /// centering.
        /// </summary>
        private int MyInfoTextWidth;
        /// <summary>
        /// Offset of the translucent shadow from the info box, scaled by zoom.
        /// </summary>
        private Point MyInfoShadowLocation;

        public TDDrawFont Font
        {
            get
            {
                return MyFont;
            }

            set
            {
                MyFont = value;
            }
        }

        public uint FontColor
        {
            get
            {
                return MyFontColor;
            }

            set
            {
                MyFontColor = value;
            }
        }

        public String Text
        {
            get
            {
                return MyText;
            }

            // Null is stored as empty, which OnPaint treats as nothing to draw.
            set
            {
                if (value == null)
                    value = String.Empty;

                MyText = value;
            }
        }

        public int PosX
        {
            get
            {
                return MyPosX;
            }

            set
            {
                MyPosX = value;
            }
        }

        public String InfoText
        {
            get
            {
                return MyInfoText;
            }

            // Measures the text at once, so the box size stays matched to the text.
            set
            {
                if (value == null)
                    value = String.Empty;

                MyInfoText = value;
                MyInfoTextWidth = GetTextWidth(MyInfoFont, MyInfoText);
            }
        }

        public TDFontPreviewControl()
        {
            // Standard
            MyPosX = 10;
            MyFontColor = 0xFF000000;
            MyText = String.Empty;

            // Zoom
            MyInfoPosY = TDGlobalSetting.ZoomInt32(5);
            // Zoomed padding around the info text; Horizontal is left plus right and goes into
            // both the box width and the centering.
            MyInfoTextPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
            MyInfoShadowLocation = TDGlobalSetting.ZoomPoint(5, 5);

            // Fonts
            MyInfoFont = TDDrawFont.MenuFont;
        }

        protected override void OnResize()
        {
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
        }

        protected override void OnPaint()
        {
            // Hintergrund
            FillBackground(0xFFF8F8F8);

            // Hauptschrift
            if (MyFont != null && MyText != String.Empty)
            {
                // Centers the text vertically; e.g. a height of 41 and a font height of 20 give
                // (41 - 20 + 1) / 2 = 11.
                int FontPosY = (MyHeight - MyFont.Height + 1) / 2;
                DrawTextLine(MyFont, MyText, MyPosX, FontPosY, MyFontColor);
            }

            // Centers the box horizontally; e.g. width 300, text width 100 and horizontal padding
            // 20 give (300 - 100 - 20) / 2 = 90. The result is negative when the box is wider than
            // the control.
            int InfoPosX = (MyWidth - MyInfoTextWidth - MyInfoTextPadding.Horizontal) / 2;

            // Schatten
            FillRectangleAlpha(InfoPosX + MyInfoShadowLocation.X, MyInfoPosY + MyInfoShadowLocation.Y, MyInfoTextWidth + MyInfoTextPadding.Horizontal, MyInfoFont.Height + MyInfoTextPadding.Vertical, 0x20000000);

            // Nachricht
            FillRectangle(InfoPosX, MyInfoPosY, MyInfoTextWidth + MyInfoTextPadding.Horizontal, MyInfoFont.Height + MyInfoTextPadding.Vertical, 0xFFF0FFF0);
            // The shadow drawn earlier is covered by the opaque fill, so only its offset part
            // shows; the border is then drawn on top of the fill.
            DrawRectangle(InfoPosX, MyInfoPosY, MyInfoTextWidth + MyInfoTextPadding.Horizontal, MyInfoFont.Height + MyInfoTextPadding.Vertical, 0xFF80FF80);

            // Text
            DrawTextLine(MyInfoFont, MyInfoText, InfoPosX + MyInfoTextPadding.Left, MyInfoPosY + MyInfoTextPadding.Top, MyInfoTextWidth, 0xFF004000);
        }

        /// <summary>
        /// Sets the default arrow cursor whenever the pointer moves over the control while it is
        /// activated.
        /// </summary>
        protected override void OnMouseMove(Boolean Activated)
        {
            if (Activated)
                MyDevice.Cursor = Cursors.Default;
        }
    }
}
