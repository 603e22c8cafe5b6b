namespace TDDrawUser
{
    public class TDHelpEmpty
    {
    }
}
