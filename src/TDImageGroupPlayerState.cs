/*
 * Player states of an image group; Close is 0 and so the default.
 */
namespace TDDrawUser
{
    public enum TDImageGroupPlayerState : byte
    {
        Close, Play, Pause, Stop
    }
}
