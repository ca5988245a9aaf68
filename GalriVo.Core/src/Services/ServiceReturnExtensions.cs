using System.Runtime.CompilerServices;

namespace GalriVo.Core.Services
{
    /// <summary>
    /// Helpers methods on <see cref="ServiceReturns"/>.
    /// </summary>
    public static class ServiceReturnExtensions
    {
        /// <summary>
        /// Determines whether whether the specified value was found in the <paramref name="inServiceReturns"/>.
        /// </summary>
        /// <param name="inServiceReturns">The service returns to check.</param>
        /// <param name="inToCheck">The return to search.</param>
        /// <returns>
        ///   <c>true</c> if the specified value was found in the <paramref name="inServiceReturns"/>; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ServiceReturns inServiceReturns, ServiceReturns inToCheck)
        {
            // Every bit of inToCheck must be present; checking against a zero value always returns
            // true.
            return (inServiceReturns & inToCheck) == inToCheck;
        }

        /// <summary>
        /// Determines whether the specified return value is ok.
        /// </summary>
        /// <param name="inServiceReturn">The return value.</param>
        /// <returns>
        ///   <c>true</c> if the specified return value is ok; otherwise, <c>false</c>.
        /// </returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsOk(this ServiceReturns inServiceReturn)
        {
            // failed
            {
                // Any single failure flag makes the whole result not ok, even if success bits are
                // also set. Each check matches every bit of its flag, so a flag made of several
                // bits must be fully present to count.
                if (inServiceReturn.Contains(ServiceReturns.Cancel)) { return false; }
                if (inServiceReturn.Contains(ServiceReturns.Error)) { return false; }
                if (inServiceReturn.Contains(ServiceReturns.Exception)) { return false; }
                // The async cancellation and fault flags are also treated as failures, not only
                // Cancel, Error and Exception.
                if (inServiceReturn.Contains(ServiceReturns.AsyncTaskCancellationRequested)) { return false; }
                if (inServiceReturn.Contains(ServiceReturns.AsyncTaskCanceled)) { return false; }
                if (inServiceReturn.Contains(ServiceReturns.AsyncTaskFaulted)) { return false; }
            }

            // succed
            return true;
        }
    }
}
