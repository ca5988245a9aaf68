using System.Collections.Generic;

namespace GalriVo.RW.Express
{
    internal static class StringExtensions
    {
        /// <summary>
        /// Cuts a text into consecutive parts of at most inPartLength characters (the limit of an
        /// express header string); a null or empty text gives no part.
        /// </summary>
        public static IEnumerable<string> SplitStringIntoParts(this string inText, int inPartLength)
        {
            if (string.IsNullOrEmpty(inText))
                yield break;
            for (int start = 0; start < inText.Length; start += inPartLength)
                yield return inText.Substring(start, System.Math.Min(inPartLength, inText.Length - start));
        }
    }
}
