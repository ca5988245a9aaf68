using System;
using System.IO;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Path helpers that <see cref="PathExtensions"/>.GetRelativePath uses: separators, roots and
    /// the length of the common leading part of two full paths.
    /// </summary>
    internal static class PathInternalNetCore
    {
        internal static bool IsDirectorySeparator(char inChar)
        {
            return inChar == Path.DirectorySeparatorChar || inChar == Path.AltDirectorySeparatorChar;
        }

        internal static bool EndsInDirectorySeparator(string inPath)
        {
            return !string.IsNullOrEmpty(inPath) && IsDirectorySeparator(inPath[inPath.Length - 1]);
        }

        internal static bool AreRootsEqual(string inFirst, string inSecond, StringComparison inComparisonType)
        {
            return string.Equals(Path.GetPathRoot(inFirst), Path.GetPathRoot(inSecond), inComparisonType);
        }

        /// <summary>
        /// Length of the leading part the two paths share, ending on a whole segment.
        /// </summary>
        internal static int GetCommonPathLength(string inFirst, string inSecond, bool ignoreCase)
        {
            int common = 0;
            int max = Math.Min(inFirst.Length, inSecond.Length);
            while (common < max && CharEquals(inFirst[common], inSecond[common], ignoreCase))
            {
                common++;
            }

            if (common == 0)
            {
                return 0;
            }

            // A whole segment matches when the shorter path ends there or a separator follows.
            if (common == inFirst.Length && (common == inSecond.Length || IsDirectorySeparator(inSecond[common])))
            {
                return common;
            }
            if (common == inSecond.Length && IsDirectorySeparator(inFirst[common]))
            {
                return common;
            }

            // Otherwise back up to the last separator inside the shared part.
            while (common > 0 && !IsDirectorySeparator(inFirst[common - 1]))
            {
                common--;
            }
            return common;
        }

        private static bool CharEquals(char inA, char inB, bool ignoreCase)
        {
            return ignoreCase ? char.ToUpperInvariant(inA) == char.ToUpperInvariant(inB) : inA == inB;
        }
    }
}
