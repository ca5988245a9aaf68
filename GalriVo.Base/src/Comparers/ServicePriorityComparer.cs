/*
 * Sorts services by Priority in ascending order of its integer value, the reverse of
 * FileReaderPriorityComparer, which puts the greatest priority first; null services sort before
 * any service.
 */
using GalriVo.Core.Services;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a comparer of <see cref="IService"/> instance.
    /// </summary>
    /// <seealso cref="IService"/>
    /// <seealso cref="IComparer{T}"/>
    public class ServicePriorityComparer : IComparer<IService>
    {
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(IService x, IService y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x != null && y == null)
            {
                return 1;
            }
            if (x == null)
            {
                return -1;
            }

            var xPrio = (int)x.Priority;
            var yPrio = (int)y.Priority;
            // Priorities 1 and 4 give -1, so the service with priority 1 comes first; equal
            // priorities tie at 0.
            if (xPrio == yPrio)
            {
                return 0;
            }
            if (xPrio < yPrio)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
