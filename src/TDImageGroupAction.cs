/*
 * Three phases of an image group action: Begin, Move and End.
 */
namespace TDDrawUser
{
    public enum TDImageGroupAction : byte
    {
        Begin, Move, End
    }
}
