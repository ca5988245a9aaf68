using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a file extension comparer ignoring case.
    /// </summary>
    /// <seealso cref="EqualityComparer{T}"/>
    public sealed class FileExtensionEqualityComparer : EqualityComparer<string>
    {

        /// <summary>
        /// A statically initialized instance of the <see cref="FileExtensionEqualityComparer"/> class.
        /// </summary>
        public static readonly FileExtensionEqualityComparer FileExtension = new FileExtensionEqualityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(string x, string y)
        {
            // The case of the letters is ignored, so "DWG" equals "dwg". The call is made on x, so
            // x must not be null.
            return x.Equals(y, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(string obj)
        {
            // The hash also ignores case, which keeps equal extensions in the same hash bucket.
            return System.StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }
    }
}
