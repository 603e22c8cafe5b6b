/*
 * Colors for a message line; Nothing is 0 and Default is 1.
 */
namespace TDDrawUser
{
    public enum TDMessageLineStyleColor
    {
        Nothing, Default, Gray, Blue, Red, Green, Yellow
    };
}
