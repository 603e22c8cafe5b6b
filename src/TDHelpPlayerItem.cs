namespace TDDrawUser
{
    public class TDHelpPlayerItem
    {
    }
}
