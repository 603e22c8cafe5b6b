/*
 * Frame styles for a control: none, border or button; None is the default.
 */
namespace TDDrawUser
{
    public enum TDControlStyle
    {
        None, Border, Button
    }
}
