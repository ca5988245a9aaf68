using System.Runtime.CompilerServices;

namespace GalriVo.Core.Net.Updater
{
    /// <summary>
    /// Helpers methods on <see cref="UpdaterServiceCapabilities"/>.
    /// </summary>
    public static class UpdaterServiceCapabilitiesExtensions
    {
        /// <summary>
        /// Determines whether whether the specified value was found in the <paramref name="inUpdaterServiceCapabilities"/>.
        /// </summary>
        /// <param name="inUpdaterServiceCapabilities">The updater service capabilities.</param>
        /// <param name="inToCheck">To check.</param>
        /// <returns>
        ///   <c>true</c> if the specified value was found in the <paramref name="inUpdaterServiceCapabilities"/>; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this UpdaterServiceCapabilities inUpdaterServiceCapabilities, UpdaterServiceCapabilities inToCheck)
        {
            // This is true only when all requested capability bits are present. Checking None
            // always returns true.
            return (inUpdaterServiceCapabilities & inToCheck) == inToCheck;
        }
    }
}
