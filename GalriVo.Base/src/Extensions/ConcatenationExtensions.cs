/*
 * Joins list items into one separator-delimited string and splits such a string back into a list.
 * The separator is a semicolon unless another char is given. Both join paths return null for a
 * null or empty list. They throw InvalidOperationException when an item already contains the
 * separator, because a later Separate would otherwise break that item in two. Separate returns
 * null for a null or empty string and otherwise keeps every field, empty ones included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GalriVo.Base.Extensions
{
    public static class ConcatenationExtensions
    {
        public static readonly char DefaultSeparator = ';';

        public static string Concatenate(this IList<string> inStringList)
        {
            return Concatenate(inStringList, DefaultSeparator);
        }

        public static string Concatenate(this IList<string> inStringList, char inSeparator)
        {
            if (inStringList == null || inStringList.Count == 0)
            {
                return null;
            }

            var stringBuilder = new StringBuilder();
            var stringSeparator = inSeparator.ToString();

            for (var i = 0; i < inStringList.Count; i++)
            {
                var item = inStringList[i];
                if (item.Contains(stringSeparator))
                {
                    throw new InvalidOperationException(
                        $"Separator '{inSeparator}' must not be used in {nameof(inStringList)} items.");
                }

                stringBuilder.Append(item);

                // The separator goes only between items: ["a","b","c"] becomes "a;b;c", with no
                // trailing separator.
                if (i + 1 < inStringList.Count)
                {
                    stringBuilder.Append(inSeparator);
                }
            }

            return stringBuilder.ToString();
        }

        public static string Concatenate<TItem>(this IList<TItem> inObjectList) where TItem : class
        {
            return Concatenate(inObjectList, DefaultSeparator);
        }

        public static string Concatenate<TItem>(this IList<TItem> inObjectList, char inSeparator) where TItem : class
        {
            if (inObjectList == null || inObjectList.Count == 0)
            {
                return null;
            }

            var stringBuilder = new StringBuilder();
            var stringSeparator = inSeparator.ToString();

            for (var i = 0; i < inObjectList.Count; i++)
            {
                // A null element, or one whose ToString returns null, is written as the text
                // "null". An element whose ToString returns an empty string is skipped by the
                // continue below.
                var item = inObjectList[i]?.ToString() ?? "null";
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }

                // The check runs on the text form, so an object whose ToString contains the
                // separator is rejected just like a string item.
                if (item.Contains(stringSeparator))
                {
                    throw new InvalidOperationException(
                        $"Separator '{inSeparator}' must not be used in {nameof(inObjectList)} items.");
                }

                stringBuilder.Append(item);

                if (i + 1 < inObjectList.Count)
                {
                    stringBuilder.Append(inSeparator);
                }
            }

            return stringBuilder.ToString();
        }

        public static List<string> Separate(this string inString)
        {
            return Separate(inString, DefaultSeparator);
        }

        public static List<string> Separate(this string inString, char inSeparator)
        {
            if (string.IsNullOrEmpty(inString))
            {
                return null;
            }

            // Split keeps empty fields, so "a;;b" gives ["a", "", "b"] and a trailing separator
            // gives an empty last item.
            return inString.Split(inSeparator).ToList();
        }
    }
}
