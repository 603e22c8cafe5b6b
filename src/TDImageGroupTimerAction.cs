/*
 * Actions an image group timer can run; None is last, so 0 is Preview.
 */
namespace TDDrawUser
{
    public enum TDImageGroupTimerAction : byte
    {
        Preview, VolumePos, VolumeNeg, PreviewStep, NextStep, None
    }
}
