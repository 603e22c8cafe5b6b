namespace TDDrawUser
{
    public class TDHelpImageMemory
    {
    }
}
