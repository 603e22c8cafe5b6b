/*
 * Icons for a message box; Nothing is last, so the default 0 is Error.
 */
namespace TDDrawUser
{
    public enum TDMessageIcon : byte
    {
        Error, Question, Warning, Information, Exclamation, Nothing
    }
}
