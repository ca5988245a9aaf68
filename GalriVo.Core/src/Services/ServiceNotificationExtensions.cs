using System.Runtime.CompilerServices;

namespace GalriVo.Core.Services
{
    /// <summary>
    /// Helpers methods on <see cref="ServiceNotifications"/>.
    /// </summary>
    public static class ServiceNotificationExtensions
    {
        /// <summary>
        /// Determines whether whether the specified value was found in the <paramref name="inServiceNotifications"/>.
        /// </summary>
        /// <param name="inServiceNotifications">The service notifications.</param>
        /// <param name="inToCheck">The notification to check.</param>
        /// <returns>
        ///   <c>true</c> if the specified value was found in the <paramref name="inServiceNotifications"/>; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ServiceNotifications inServiceNotifications, ServiceNotifications inToCheck)
        {
            // This is true only if every bit of inToCheck is set. An inToCheck of zero always
            // returns true, because zero masked with anything is zero.
            return (inServiceNotifications & inToCheck) == inToCheck;
        }
    }
}
