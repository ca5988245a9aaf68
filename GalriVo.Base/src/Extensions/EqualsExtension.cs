/*
 * Tolerance-based and element-wise equality checks, written as extension methods. The scalar
 * checks for float, double, DateTime, DateTimeOffset and TimeSpan take the absolute difference and
 * accept it only when it is strictly below a tolerance. The overloads without a tolerance supply a
 * default and forward to the full overload. The list, nested-list, dictionary and queue checks
 * share one preamble: two nulls are equal, a single null is not, and different counts are not.
 * After that they compare elements pairwise and return false at the first mismatch.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#endregion

namespace GalriVo.Base.Extensions
{
    public static class EqualsExtension
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this float x, float y)
        {
            // The default float tolerance is the literal 1e-9f, not the shared double tolerance
            // that the double overloads use.
            return EqualsWithTol(x, y, 1e-9f);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this float x, float y, float inTol)
        {
            // NaN never equals anything under ==, so NaN pairs are handled first: two NaNs count
            // as equal and a single NaN as unequal. Without this step diff would be NaN, and diff
            // < inTol would be false in both cases.
            bool isXNaN = float.IsNaN(x);
            bool isYNaN = float.IsNaN(y);
            if (isXNaN && isYNaN)
            {
                return true;
            }
            else if (isXNaN || isYNaN)
            {
                return false;
            }
            // Subtracting the smaller value from the larger gives the absolute difference without
            // Math.Abs. Example: x = 1.0f and y = 1.5f give diff 0.5f, so inTol 1.0f returns true
            // and inTol 0.5f returns false.
            float diff = x < y ? y - x : x - y;
            // The comparison is strict, so an inTol of zero or less gives false even for identical
            // values.
            return diff < inTol;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTolFast(this float x, float y)
        {
            return EqualsWithTolFast(x, y, 1e-9f);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTolFast(this float x, float y, float inTol)
        {
            // The arithmetic matches EqualsWithTol, but there is no NaN pre-check. Any NaN operand
            // makes diff NaN and the result false, so two NaNs compare unequal here.
            float diff = x < y ? y - x : x - y;
            return diff < inTol;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this double x, double y)
        {
            // The default double tolerance comes from Maths.Tolerances.MinPrecision.
            return EqualsWithTol(x, y, Maths.Tolerances.MinPrecision);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this double x, double y, double inTol)
        {
            // Same NaN rule as the float overload: a NaN pair is equal and a single NaN is
            // unequal.
            bool isXNaN = double.IsNaN(x);
            bool isYNaN = double.IsNaN(y);
            if (isXNaN && isYNaN)
            {
                return true;
            }
            else if (isXNaN || isYNaN)
            {
                return false;
            }
            double diff = x < y ? y - x : x - y;
            return diff < inTol;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTolFast(this double x, double y)
        {
            return EqualsWithTolFast(x, y, Maths.Tolerances.MinPrecision);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTolFast(this double x, double y, double inTol)
        {
            double diff = x < y ? y - x : x - y;
            return diff < inTol;
        }



        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTime x, DateTime y)
        {
            // The default window for dates is one second.
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(1));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTime x, DateTime y, double inTol)
        {
            // inTol is a number of seconds and may be fractional; for example, 0.5 becomes a 500
            // ms window.
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(inTol));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTime x, DateTime y, TimeSpan inTol)
        {
            // Putting the larger operand first keeps the TimeSpan difference non-negative, so only
            // the tolerance test remains.
            if (x > y)
            {
                // Example: x = 10:00:01.5 and y = 10:00:00 differ by 1.5 s, which fails the
                // default one-second window.
                return x - y < inTol;
            }
            return y - x < inTol;
        }



        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTimeOffset x, DateTimeOffset y)
        {
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(1));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTimeOffset x, DateTimeOffset y, double inTol)
        {
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(inTol));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this DateTimeOffset x, DateTimeOffset y, TimeSpan inTol)
        {
            // DateTimeOffset comparison and subtraction work on the UTC instant, so two values
            // with different offsets that describe the same moment have a zero difference.
            if (x > y)
            {
                return x - y < inTol;
            }
            return y - x < inTol;
        }



        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this TimeSpan x, TimeSpan y)
        {
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(1));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this TimeSpan x, TimeSpan y, double inTol)
        {
            return EqualsWithTol(x, y, TimeSpan.FromSeconds(inTol));
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool EqualsWithTol(this TimeSpan x, TimeSpan y, TimeSpan inTol)
        {
            // The same ordering applies to spans, which may be negative; only the larger minus the
            // smaller is taken.
            if (x > y)
            {
                return x - y < inTol;
            }
            return y - x < inTol;
        }



        public static bool ListEqualsWithTol(this IList<double> x, IList<double> y)
        {
            return ListEqualsWithTol(x, y, Maths.Tolerances.MinPrecision);
        }


        public static bool ListEqualsWithTol(this IList<double> x, IList<double> y, double inTol)
        {
            // Two null lists are equal and exactly one null list is unequal. A count mismatch
            // fails before any element is read.
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                // Each pair goes through the scalar double check, so NaNs at the same index are
                // treated as equal.
                if (!EqualsWithTol(x[i], y[i], inTol))
                {
                    return false;
                }
            }
            return true;
        }



        public static bool ListListEqualsWithTol(this IList<List<double>> x, IList<List<double>> y)
        {
            return ListListEqualsWithTol(x, y, Maths.Tolerances.MinPrecision);
        }


        public static bool ListListEqualsWithTol(this IList<List<double>> x, IList<List<double>> y, double inTol)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                // Inner lists go through ListEqualsWithTol, which also accepts two null inner
                // lists at the same index as equal.
                if (!ListEqualsWithTol(x[i], y[i], inTol))
                {
                    return false;
                }
            }
            return true;
        }



        public static bool ListEquals(this IList<string> x, IList<string> y)
        {
            // The default comparison is culture-sensitive and case-sensitive.
            return ListEquals(x, y, StringComparison.CurrentCulture);
        }


        public static bool ListEquals(this IList<string> x, IList<string> y, StringComparison inComparison)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                // string.Equals treats two null strings as equal and one null string as unequal.
                if (!string.Equals(x[i], y[i], inComparison))
                {
                    return false;
                }
            }
            return true;
        }


        public static bool ListEquals<T>(this IList<T> x, IList<T> y) where T : class
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                T a = x[i];
                T b = y[i];
                // A pair of nulls is skipped as equal and a single null fails. Otherwise the
                // element type's Equals override, called on the element from x, decides.
                if (a != null || b != null)
                {
                    if (a == null || b == null)
                    {
                        return false;
                    }
                    if (!a.Equals(b))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        public static bool ListReferenceEquals<T>(this IList<T> x, IList<T> y) where T : class
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                T a = x[i];
                T b = y[i];
                // Only identity counts, so two distinct objects with equal contents fail. Two null
                // elements pass, because ReferenceEquals(null, null) is true.
                if (!ReferenceEquals(a, b))
                {
                    return false;
                }
            }
            return true;
        }


        public static bool ListListReferenceEquals<T>(this IList<List<T>> x, IList<List<T>> y) where T : class
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                List<T> a = x[i];
                List<T> b = y[i];
                // Null inner lists at the same index match each other. Elements of non-null inner
                // lists are compared by identity after a count check.
                if (a != null || b != null)
                {
                    if (a == null || b == null)
                    {
                        return false;
                    }
                    if (a.Count != b.Count)
                    {
                        return false;
                    }
                    for (int j = 0; j < a.Count; j++)
                    {
                        T c = a[j];
                        T d = b[j];
                        if (!ReferenceEquals(c, d))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }


        public static bool ListStructEquals<T>(this IList<T> x, IList<T> y) where T : struct
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                T a = x[i];
                T b = y[i];
                // For a struct, Equals uses the type's override, or else ValueType's
                // field-by-field comparison.
                if (!a.Equals(b))
                {
                    return false;
                }
            }
            return true;
        }



        public static bool DictionaryEquals(this Dictionary<string, string> x, Dictionary<string, string> y, StringComparison inComparison)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }
            // With counts already equal, finding every key of x in y with a matching value means
            // both dictionaries hold the same pairs. Key lookup uses y's own key comparer;
            // inComparison applies only to values.
            foreach (KeyValuePair<string, string> xPair in x)
            {
                if (!y.ContainsKey(xPair.Key))
                {
                    return false;
                }
                else if (!string.Equals(y[xPair.Key], xPair.Value, inComparison))
                {
                    return false;
                }
            }
            return true;
        }



        public static bool QueueEquals<T>(this ConcurrentQueue<T> x, ConcurrentQueue<T> y) where T : class
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else if (x.Count != y.Count)
            {
                return false;
            }

            // ConcurrentQueue enumeration walks a snapshot taken at enumeration time, in FIFO
            // order.
            IEnumerator<T> xe = x.GetEnumerator();
            IEnumerator<T> ye = y.GetEnumerator();

            bool xMove = true;
            bool yMove = true;

            // Both enumerators advance in step, and items at the same position follow the same
            // null and Equals rules as ListEquals<T>.
            while (xMove && yMove)
            {
                xMove = xe.MoveNext();
                yMove = ye.MoveNext();

                T xC = xe.Current;
                T yC = ye.Current;
                if (xC != null || yC != null)
                {
                    if (xC == null || yC == null)
                    {
                        return false;
                    }
                    if (!xC.Equals(yC))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
