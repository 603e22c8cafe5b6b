/*
 * Text alignment stored in one byte; Left is 0 and so the default.
 */
namespace TDDrawUser
{
    public enum TDTextAlignment : byte
    {
        Left, Right, Center, Justified
    }
}
