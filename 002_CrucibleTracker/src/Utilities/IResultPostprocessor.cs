using CrucibleTracker.Model;

namespace CrucibleTracker.Utilities
{
    public interface IResultPostprocessor
    {
        /// <summary>
        /// Returns nothing, so any change goes into the given result.
        /// </summary>
        void Process(Result result);
    }
}
