/*
 * Kinds of product release, such as Development, Freeware or Sale.
 */
namespace TDDrawUser
{
    public enum TDProductVersion
    {
        Development, Freeware, Registration, Advertising, Sale
    };
}
