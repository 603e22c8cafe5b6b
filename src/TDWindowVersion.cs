/*
 * Windows versions in ascending order after Nothing, so comparing the underlying numbers compares
 * versions.
 */
namespace TDDrawUser
{
    public enum TDWindowVersion
    {
        Nothing,
        WinLower,
        Win2000,
        WinXP,
        WinXP64_ServerHome2003R2,
        WinVista_Server2008,
        Win7_Server2008R2,
        Win8_Server2012,
        Win8_1_Server2012R2,
        WinHigher
    }
}
