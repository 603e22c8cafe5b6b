// Stand-in for the author's TDDraw library (owner-drawn UI framework): the drawing enums.
namespace TDDraw
{
    /// <summary>
    /// How an image is drawn. Callers use several names for the same three ways (each switch in
    /// the callers picks one name per way): copy as is, binary transparency (alpha 0 is left out,
    /// everything else is copied), and alpha blending.
    /// </summary>
    public enum TDDrawMode
    {
        // Copy: the pixels are copied (no alpha)
        Copy = 0, Normal = 0, Opaque = 0, NoTransparent = 0, Sharp = 0, Speed = 0, CopyMode = 0,
        SourceCopy = 0, Mode24 = 0, HalfColor = 0,
        // Transparent: pixels with alpha 0 are left out
        Transparent = 1, Quality = 1, PngMode = 1,
        // Alpha: every pixel is blended with its alpha
        Alpha = 2, QualityAlpha = 2, NoChange = 2, Mode32 = 2, Image = 2, FrameState16 = 2,
        SmoothZoom = 2, Stretch = 2, StretchToFit = 2, Tile = 2, Dynamic = 2, BlendHalf = 2, Opacity33 = 2,
        // Not yet known
        None = 255
    }

    /// <summary>How a TDDrawColor builds its gradient from its base colours.</summary>
    public enum TDDrawColorStyle
    {
        Solid, Array, TwoColor, ThreeColor, Three2Color, Horizontal, Horizontal2, Middle, Cross,
        TopLinear, BottomLinear, LeftTopLinear, RoundCorner, BackgroundPanel, DisabledButtonText,
        MainTextControl_ButtonText, GreenLight5
    }

    /// <summary>Reduction of an image; the value is the factor (OddHalf: half the size).</summary>
    public enum TDDrawCompressMode
    {
        OddHalf = 2
    }

    /// <summary>An image file format as a document stores it (a byte; callers name no value).</summary>
    public enum TDDrawImageFormat : byte
    {
    }

    /// <summary>Turns by 90 degrees.</summary>
    public enum TDDrawRotation
    {
        Clockwise = 0, Right = 0, Counterclockwise = 1
    }

    /// <summary>The system icon size a TDDrawIconDictionary reads.</summary>
    public enum TDDrawIconSize
    {
        Size16 = 16, Size48 = 48, Size256 = 256
    }

    /// <summary>Alignment of the lines of a letter text (same order as the documents store it).</summary>
    public enum TDDrawTextAlignment
    {
        Left = 0, Right = 1, Center = 2, Justified = 3
    }
}
