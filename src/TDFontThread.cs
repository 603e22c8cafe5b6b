/*
 * Background worker that creates pixel-sized TDDrawFont objects for the installed font families
 * and passes them to Update in batches of ten. A family is kept only when the created font reports
 * the same family name. The last batch is sent even when partly filled, so its unused slots stay
 * null.
 */
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
    public class TDFontThread : TDThread
    {
        private float MyFontSize;

        public TDFontThread(float FontSize)
        {
            MyFontSize = FontSize;
        }

        protected override void OnThreadWork()
        {
            TDDrawFont[] FontArray = new TDDrawFont[10];
            int Count = 0;
            TDDrawFont DrawFont;

            foreach (FontFamily Family in FontFamily.Families)
            {
                // Block voll?
                if (Count == 10)
                {
                    Update(FontArray);
                    FontArray = new TDDrawFont[10];
                    Count = 0;
                }

                DrawFont = new TDDrawFont(Family, MyFontSize, GraphicsUnit.Pixel);
                if (DrawFont.Family.Name == Family.Name)
                    FontArray[Count++] = DrawFont;
            }

            Update(FontArray);
        }
    }
}
