namespace TDDrawUser
{
    public class TDHelpPlayerMemory
    {
    }
}
