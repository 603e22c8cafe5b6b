/*
 * A single callback through which a running progress operation is cancelled.
 */
using TDMedia;

namespace TDDrawUser
{
    public interface ITDProgress
    {
        void ProgressCancel();
    }
}
