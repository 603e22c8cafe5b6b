/*
 * Outcome of a language choice: insert, choose, default or remove.
 */
namespace TDDrawUser
{
   public enum TDLanguageResult
    {
        Insert, Choose, Default, Remove
    }
}
