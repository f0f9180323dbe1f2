/*
 * Callback signature reporting whether a watched process is currently present.
 */
namespace CrucibleTracker
{
    public delegate void HasProcessChanged(bool hasProcess);
}
