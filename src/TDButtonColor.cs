/*
 * Three button colors with the fixed values 0, 1 and 2.
 */
namespace TDDrawUser
{
    public enum TDButtonColor
    {
        Red = 0,
        Green = 1,
        Blue = 2,
    }
}
