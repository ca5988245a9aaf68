/*
 * Adds string helpers that cut a trailing part after the last occurrence of a separator character,
 * and that test a string against several prefixes or suffixes. In those tests the first matching
 * pattern decides, and an empty pattern array yields false.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base;

namespace GalriVo.Base.Extensions
{
    public static class StringExtensions
    {
        private const char Dot = '.';

        /// <summary>
        /// Remove file extension
        /// </summary>
        /// <param name="inString"></param>
        /// <returns></returns>
        public static string RemoveExtension(this string inString)
        {
            // Uses '.' as the separator, so only the text from the last dot onward is removed.
            return RemoveExtension(inString, Dot);
        }

        /// <summary>
        /// Remove file extension in function of a custom token
        /// </summary>
        /// <param name="inString"></param>
        /// <param name="inToken"></param>
        /// <returns></returns>
        public static string RemoveExtension(this string inString, char inToken)
        {
            // LastIndexOf finds the final separator, so "archive.tar.gz" becomes "archive.tar". A
            // string without the token (index -1) is returned unchanged. So is a string whose last
            // token sits at index 0, such as ".profile".
            int start = inString.LastIndexOf(inToken);
            if (start > 0 && start < inString.Length)
            {
                return inString.Remove(start, inString.Length - start);
            }
            return inString;
        }

        /// <summary>
        /// Like string.StartsWith(string), this overload compares with the current culture's rules.
        /// The pattern array must be non-null, since its Length is read first.
        /// </summary>
        public static bool StartsWithMulti(this string inString, string[] inPatterns)
        {
            int count = inPatterns.Length;
            for (int i = 0; i < count; i++)
            {
                if (inString.StartsWith(inPatterns[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan, but each pattern is compared with the given StringComparison, for example
        /// Ordinal for exact matching.
        /// </summary>
        public static bool StartsWithMulti(this string inString, string[] inPatterns, StringComparison inComparisonType)
        {
            int count = inPatterns.Length;
            for (int i = 0; i < count; i++)
            {
                if (inString.StartsWith(inPatterns[i], inComparisonType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan as StartsWithMulti, but on the end of the string. An empty-string pattern
        /// matches any input.
        /// </summary>
        public static bool EndsWithMulti(this string inString, string[] inPatterns)
        {
            int count = inPatterns.Length;
            for (int i = 0; i < count; i++)
            {
                if (inString.EndsWith(inPatterns[i]))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool EndsWithMulti(this string inString, string[] inPatterns, StringComparison inComparisonType)
        {
            int count = inPatterns.Length;
            for (int i = 0; i < count; i++)
            {
                if (inString.EndsWith(inPatterns[i], inComparisonType))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
