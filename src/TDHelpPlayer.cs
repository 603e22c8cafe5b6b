namespace TDDrawUser
{
    public class TDHelpPlayer
    {
    }
}
