/*
 * What a watcher reports, and whether a volume watch starts at install or from the watcher.
 */
namespace TDDrawUser
{
    public enum TDWatcherType
    {
        ChangesAll, ChangesNewName, ChangesListAll, ChangesListNewName,
        Notify,
    }

    public enum TDWatcherVolumeStart
    {
        Install, Watcher
    }
}
