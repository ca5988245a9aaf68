using GalriVo.Core.RW.Readers;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares instances of <see cref="IFileReader"/>
    /// taking into account the file reader priority.
    /// </summary>
    public class FileReaderPriorityComparer : IComparer<IFileReader>
    {
        /// <summary>
        /// Gets a comparer that compares instances of <see cref="IFileReader"/>
        /// taking into account the file reader priority.
        /// </summary>
        public static readonly FileReaderPriorityComparer Instance = new FileReaderPriorityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(IFileReader x, IFileReader y)
        {
            // Two null readers tie, so nulls can be sorted without throwing.
            if (x == null && y == null)
            {
                return 0;
            }
            // A null reader sorts after a non-null one.
            if (x != null && y == null)
            {
                return 1;
            }
            // Only x can be null at this point, because the both-null case already returned.
            if (x == null)
            {
                return -1;
            }

            // Priority is read once per reader, and equal priorities tie, so a stable sort keeps
            // the original order among them.
            var xPrio = x.Priority;
            var yPrio = y.Priority;
            if (xPrio == yPrio)
            {
                return 0;
            }
            if (xPrio > yPrio)
            {
                // The first file reader to try must be the one with greatest priority
                return -1;
            }
            else
            {
                // The order is descending by priority, so for priorities 5 and 2 the reader with 5
                // comes first.
                return 1;
            }
        }
    }
}
