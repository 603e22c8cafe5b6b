/*
 * Button sets a message box can show; the default value 0 is OK.
 */
namespace TDDrawUser
{
    public enum TDMessageButtons : byte
    {
        OK, OKCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel
    }
}
