/*
 * Plain data record passed as a message, carrying two flags and two untyped payloads.
 */
namespace TDDrawUser
{
    public class TDPlayerThreadMessage
    {
        public bool Send;
        public bool Repeat;
        public object Value;
        public object Extra;
    }
}
