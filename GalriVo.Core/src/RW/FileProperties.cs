/*
 * Holds a file's size and last-modification time and compares them for equality. Sizes must match
 * exactly, while times may differ by up to one second.
 */
using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Core.RW
{
    /// <summary>
    /// Represent properties of a file.
    /// </summary>
    public struct FileProperties : IEquatable<FileProperties>
    {
        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// Gets or sets the last modification.
        /// </summary>
        public DateTime LastModification { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A null or any non-FileProperties object gives false.
            if (obj is FileProperties)
            {
                return Equals((FileProperties)obj);
            }
            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // The cast keeps only the low 32 bits of Size before the XOR.
            return (int)Size ^ LastModification.GetHashCode();
        }

        /// <inheritdoc/>
        public bool Equals(FileProperties other)
        {
            if (Size != other.Size)
            {
                return false;
            }
            else if (!EqualsWithTol(LastModification, other.LastModification, TimeSpan.FromSeconds(1d)))
            {
                // Times of 10:00:00.2 and 10:00:01.1 are 0.9 s apart and count as equal; times
                // exactly 1 s apart do not.
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool EqualsWithTol(DateTime x, DateTime y, TimeSpan inTol)
        {
            // Subtracting the smaller from the larger keeps the TimeSpan non-negative. DateTime
            // comparison uses ticks only and ignores Kind.
            if (x > y)
            {
                // The test is strictly less than, so a gap equal to inTol counts as unequal.
                return ((x - y) < inTol);
            }
            else
            {
                return ((y - x) < inTol);
            }
        }


        /// <summary>
        /// An empty <see cref="FileProperties"/>.
        /// </summary>
        public static readonly FileProperties Empty = new FileProperties() { Size = 0, LastModification = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) };
    }
}
