// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawColor, a gradient of
// Count colours made from a few base colours in a style, and the palettes GreenLight/GrayLight.
using System;

namespace TDDraw
{
    public class TDDrawColor
    {
        /// <summary>16 greens from the lightest (0) to the darkest (15, border colour).</summary>
        public static readonly uint[] GreenLight =
        {
            0xFFF4FBEF, 0xFFE9F7DF, 0xFFDDF2CE, 0xFFD0EDBC, 0xFFC3E7A9, 0xFFB5E196, 0xFFA6DA82, 0xFF97D26E,
            0xFF86C95A, 0xFF75BE47, 0xFF65AF39, 0xFF589C30, 0xFF4B8728, 0xFF3F7221, 0xFF335D1A, 0xFF284A14
        };

        /// <summary>16 greys from the lightest (0) to the darkest (15, border colour).</summary>
        public static readonly uint[] GrayLight =
        {
            0xFFFCFCFC, 0xFFF6F6F6, 0xFFF0F0F0, 0xFFEAEAEA, 0xFFE3E3E3, 0xFFDCDCDC, 0xFFD4D4D4, 0xFFCBCBCB,
            0xFFC1C1C1, 0xFFB6B6B6, 0xFFAAAAAA, 0xFF9C9C9C, 0xFF8D8D8D, 0xFF7C7C7C, 0xFF6A6A6A, 0xFF565656
        };

        private TDDrawColorStyle MyStyle;
        private uint[] MyBaseColors;
        private double MyFactor;
        private int MyCount;
        private uint[] MyColorArray;

        /// <summary>Count colours in the style, from the base colours (a palette or the stops of Array).</summary>
        public TDDrawColor(TDDrawColorStyle Style, int Count, uint[] BaseColors)
        {
            MyCount = Count;
            UpdateStyle(Style, BaseColors);
        }

        /// <summary>Count colours of a rounded gradient from Begin over Middle to End (see TDDrawSurface.CreateRoundColor).</summary>
        public TDDrawColor(int Count, double Factor, uint Begin, uint Middle, uint End)
        {
            MyStyle = TDDrawColorStyle.ThreeColor;
            MyFactor = Factor;
            MyBaseColors = new uint[] { Begin, Middle, End };
            MyCount = Count;
            Update();
        }

        /// <summary>Number of colours (one per pixel line); Update makes them again.</summary>
        public int Count { get { return MyCount; } set { MyCount = value; } }

        /// <summary>The colours, one per pixel line.</summary>
        public uint[] ColorArray { get { return MyColorArray; } }

        /// <summary>The end colour (the darkest, used for borders).</summary>
        public uint End { get { return MyBaseColors == null || MyBaseColors.Length == 0 ? 0 : MyBaseColors[MyBaseColors.Length - 1]; } }

        /// <summary>New style and base colours.</summary>
        public void UpdateStyle(TDDrawColorStyle Style, uint[] BaseColors)
        {
            MyStyle = Style;
            MyBaseColors = BaseColors;
            MyFactor = 0;
            Update();
        }

        // Entry Index of the base colours (a shorter array gives its nearest entry by proportion)
        private TDDrawColorS Base(int Index)
        {
            if (MyBaseColors == null || MyBaseColors.Length == 0) return new TDDrawColorS(0);
            int I = MyBaseColors.Length >= 16 ? Index : Index * (MyBaseColors.Length - 1) / 15;
            return new TDDrawColorS(MyBaseColors[Math.Max(0, Math.Min(I, MyBaseColors.Length - 1))]);
        }

        /// <summary>Makes the colours again for Count and the style.</summary>
        public void Update()
        {
            int N = Math.Max(0, MyCount);
            if (MyFactor > 0 && MyBaseColors.Length == 3)
            {
                MyColorArray = TDDrawSurface.CreateRoundColor(N, MyFactor, new TDDrawColorS(MyBaseColors[0]), new TDDrawColorS(MyBaseColors[1]), new TDDrawColorS(MyBaseColors[2]));
                return;
            }
            switch (MyStyle)
            {
                case TDDrawColorStyle.Array:
                    MyColorArray = Stops(N);
                    break;
                case TDDrawColorStyle.TwoColor:
                    MyColorArray = TDDrawSurface.CreateSinusColor(N, 1, Base(2), Base(6));
                    break;
                case TDDrawColorStyle.ThreeColor:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, Base(0), Base(4), Base(7));
                    break;
                case TDDrawColorStyle.Three2Color:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, Base(7), Base(5), Base(3));
                    break;
                case TDDrawColorStyle.Horizontal:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, 0.5, Base(2), Base(0), Base(4), Base(7));
                    break;
                case TDDrawColorStyle.Horizontal2:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, 0.5, Base(5), Base(3), Base(8), Base(11));
                    break;
                case TDDrawColorStyle.Middle:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, Base(3), Base(1), Base(5));
                    break;
                case TDDrawColorStyle.Cross:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 0.5, 0.5, Base(4), Base(1), Base(6), Base(3));
                    break;
                case TDDrawColorStyle.TopLinear:
                    MyColorArray = Linear(N, Base(7), Base(2));
                    break;
                case TDDrawColorStyle.BottomLinear:
                    MyColorArray = Linear(N, Base(1), Base(6));
                    break;
                case TDDrawColorStyle.LeftTopLinear:
                    MyColorArray = Linear(N, Base(0), Base(4));
                    break;
                case TDDrawColorStyle.GreenLight5:
                    MyColorArray = Linear(N, Base(5), Base(5));
                    break;
                case TDDrawColorStyle.DisabledButtonText:
                case TDDrawColorStyle.MainTextControl_ButtonText:
                case TDDrawColorStyle.RoundCorner:
                    MyColorArray = TDDrawSurface.CreateRoundColor(N, 1, 0.5, Base(1), Base(0), Base(3), Base(5));
                    break;
                default:
                    // Solid, BackgroundPanel: one flat colour
                    MyColorArray = Linear(N, Base(1), Base(1));
                    break;
            }
        }

        private static uint[] Linear(int Count, TDDrawColorS Begin, TDDrawColorS End)
        {
            return TDDrawSurface.CreateLiniearColor(Count, Begin.Mix(Begin, 0), End.Mix(End, 0));
        }

        // The base colours as evenly spread stops of Count colours
        private uint[] Stops(int Count)
        {
            uint[] Result = new uint[Count];
            if (MyBaseColors == null || MyBaseColors.Length == 0) return Result;
            for (int i = 0; i < Count; i++)
            {
                double T = Count <= 1 ? 0 : (double)i / (Count - 1) * (MyBaseColors.Length - 1);
                int A = (int)Math.Floor(T), B = Math.Min(A + 1, MyBaseColors.Length - 1);
                Result[i] = new TDDrawColorS(MyBaseColors[A]).Mix(new TDDrawColorS(MyBaseColors[B]), T - A);
            }
            return Result;
        }
    }
}
