namespace TDDrawUser
{
    public class TDDrawLetterLibrary
    {
    }
}
