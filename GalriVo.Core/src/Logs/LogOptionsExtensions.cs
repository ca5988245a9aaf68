using System.Runtime.CompilerServices;

namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Helpers methods on <see cref="LogOptions"/>.
    /// </summary>
    public static class LogOptionsExtensions
    {
        /// <summary>
        /// Determines whether whether the specified value was found in the <paramref name="inLogOptions"/>.
        /// </summary>
        /// <param name="inLogOptions">The log options to search.</param>
        /// <param name="inToCheck">To check.</param>
        /// <returns>
        ///   <c>true</c> if the specified value was found in the <paramref name="inLogOptions"/>; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this LogOptions inLogOptions, LogOptions inToCheck)
        {
            // All bits of inToCheck must be set, so Contains(None) is always true whatever the
            // options are.
            return (inLogOptions & inToCheck) == inToCheck;
        }
    }
}
