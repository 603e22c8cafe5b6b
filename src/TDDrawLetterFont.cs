namespace TDDrawUser
{
    public class TDDrawLetterFont
    {
    }
}
