using System;
using System.IO;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Path helpers used by PathExtensions.GetRelativePath. Both '\' and '/' count as directory
    /// separators.
    /// </summary>
    internal static class PathInternalNetCore
    {
        /// <summary>
        /// True for the directory separator and the alternate separator.
        /// </summary>
        internal static bool IsDirectorySeparator(char inChar)
        {
            return inChar == PathExtensions.DirectorySeparatorChar || inChar == PathExtensions.AltDirectorySeparatorChar;
        }

        /// <summary>
        /// True when the path is not empty and its last character is a separator.
        /// </summary>
        internal static bool EndsInDirectorySeparator(string inPath)
        {
            return !string.IsNullOrEmpty(inPath) && IsDirectorySeparator(inPath[inPath.Length - 1]);
        }

        /// <summary>
        /// True when both paths have the same root (drive or leading separator), compared with
        /// inComparisonType.
        /// </summary>
        internal static bool AreRootsEqual(string inFirst, string inSecond, StringComparison inComparisonType)
        {
            return string.Equals(Path.GetPathRoot(inFirst), Path.GetPathRoot(inSecond), inComparisonType);
        }

        /// <summary>
        /// Length of the leading part the two paths share, ending on a whole segment: either the
        /// whole shorter path when the other continues with a separator there, or up to and
        /// including the last separator both share.
        /// </summary>
        internal static int GetCommonPathLength(string inFirst, string inSecond, bool ignoreCase)
        {
            int length = Math.Min(inFirst.Length, inSecond.Length);
            int common = 0;
            while (common < length && CharsEqual(inFirst[common], inSecond[common], ignoreCase))
                common++;

            if (common == 0)
                return 0;

            if (common == inFirst.Length && (common == inSecond.Length || IsDirectorySeparator(inSecond[common])))
                return common;

            if (common == inSecond.Length && IsDirectorySeparator(inFirst[common]))
                return common;

            // The match stopped inside a segment (as in "C:\Foo" and "C:\Foobar"): go back to the
            // end of the last shared separator.
            while (common > 0 && !IsDirectorySeparator(inFirst[common - 1]))
                common--;

            return common;
        }

        private static bool CharsEqual(char inFirst, char inSecond, bool inIgnoreCase)
        {
            if (inFirst == inSecond)
                return true;
            return inIgnoreCase && char.ToUpperInvariant(inFirst) == char.ToUpperInvariant(inSecond);
        }
    }
}
