/*
 * Index helpers, list builders, searches and in-place rearrangements for lists. GetPrevious and
 * GetNext treat the list as circular. FindInterval binary-searches an ascending list for the slot
 * that holds a value. InsertSortedIfNew keeps a sorted double list free of values that lie within
 * a tolerance of each other. Rotate, LeftRotate, Shift and Move reorder elements in place without
 * temporary lists. Many methods do not validate arguments, so an empty list or a bad index
 * surfaces as the indexer's exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using Unity.IL2CPP.CompilerServices;
using ICloneable = GalriVo.Base.Types.ICloneable;

namespace GalriVo.Base.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Throws on an empty list, as does GetLast.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetFirst<T>(this IList<T> inList)
        {
            return inList[0];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetLast<T>(this IList<T> inList)
        {
            return inList[inList.Count - 1];
        }

        /// <summary>
        /// inIx counts back from the end and is meant to be zero or negative: 0 gives the last
        /// item, -1 the one before it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetLast<T>(this IList<T> inList, int inIx)
        {
            return inList[inList.Count - 1 + inIx];
        }

        /// <summary>
        /// Only the step below zero wraps: for four items, index 0 gives element 3 and index 2
        /// gives element 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetPrevious<T>(this IList<T> inList, int inIx)
        {
            return inList[(inIx - 1) < 0 ? (inList.Count - 1) : (inIx - 1)];
        }

        /// <summary>
        /// Same wrap rule as above, also reporting through outIx the index that was read, so a
        /// caller can keep walking backwards.
        /// </summary>
        public static T GetPrevious<T>(this IList<T> inList, int inIx, out int outIx)
        {
            outIx = (inIx - 1) < 0 ? (inList.Count - 1) : (inIx - 1);
            return inList[outIx];
        }

        /// <summary>
        /// Wraps past the end: for four items, index 3 gives element 0 and index 1 gives element 2.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T GetNext<T>(this IList<T> inList, int inIx)
        {
            return inList[(inIx + 1) > (inList.Count - 1) ? 0 : (inIx + 1)];
        }

        public static T GetNext<T>(this IList<T> inList, int inIx, out int outIx)
        {
            outIx = (inIx + 1) > (inList.Count - 1) ? 0 : (inIx + 1);
            return inList[outIx];
        }

        /// <summary>
        /// Rotates the first inN elements left inD times, one step per pass, so the cost is inD
        /// times inN. Elements from inN onward are untouched.
        /// </summary>
        public static void LeftRotate<T>(this IList<T> inList, int inD, int inN)
        {
            for (var i = 0; i < inD; i++)
            {
                inList.LeftRotateByOne(inN);
            }
        }

        /// <summary>
        /// Saves the first element, shifts the next inN-1 elements down by one and puts it back at
        /// inN-1: [a,b,c,d] with inN 3 becomes [b,c,a,d].
        /// </summary>
        public static void LeftRotateByOne<T>(this IList<T> inList, int inN)
        {
            var tempValue = inList[0];
            var i = 0;

            for (; i < inN - 1; i++)
            {
                inList[i] = inList[i + 1];
            }

            inList[i] = tempValue;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void RemoveFirst<T>(this IList<T> inList)
        {
            inList.RemoveAt(0);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void RemoveLast<T>(this IList<T> inList)
        {
            inList.RemoveAt(inList.Count - 1);
        }

        /// <summary>
        /// Adds real null entries so that Count equals inCount and slots can be assigned by index
        /// at once. Setting the capacity alone would leave Count at zero.
        /// </summary>
        public static List<T> NewList<T>(this int inCount)
           where T : class
        {
            var list = new List<T>(inCount);

            for (var i = 0; i < inCount; i++)
            {
                list.Add(null);
            }

            return list;
        }

        /// <summary>
        /// Every slot receives the same inDefault, so for a reference type all slots share one
        /// instance.
        /// </summary>
        public static List<T> NewList<T>(this int inCount, T inDefault)
        {
            var list = new List<T>(inCount);

            for (var i = 0; i < inCount; i++)
            {
                list.Add(inDefault);
            }

            return list;
        }

        public static ObservableCollection<T> NewObservableCollection<T>(this int inCount)
           where T : class
        {
            var list = new ObservableCollection<T>();

            for (var i = 0; i < inCount; i++)
            {
                list.Add(null);
            }

            return list;
        }

        public static ObservableCollection<T> NewObservableCollection<T>(this int inCount, T inDefault)
        {
            var list = new ObservableCollection<T>();

            for (var i = 0; i < inCount; i++)
            {
                list.Add(inDefault);
            }

            return list;
        }

        /// <summary>
        /// Clears the target, then presizes Capacity to the source count so that the Adds do not
        /// reallocate. Passing the same list twice leaves it empty, because the source is cleared
        /// first.
        /// </summary>
        public static void Fill<T>(this List<T> inListToFill, IList<T> inList)
        {
            inListToFill.Clear();
            inListToFill.Capacity = inList.Count;

            for (var i = 0; i < inList.Count; i++)
            {
                inListToFill.Add(inList[i]);
            }
        }

        /// <summary>
        /// General IList version without the capacity step; the same clear-then-copy order applies.
        /// </summary>
        public static void Fill<T>(this IList<T> inListToFill, IList<T> inList)
        {
            inListToFill.Clear();

            for (var i = 0; i < inList.Count; i++)
            {
                inListToFill.Add(inList[i]);
            }
        }

        /// <summary>
        /// Inserts inN copies at inIx, moving the element at inIx and everything after it right by
        /// inN. Raising Capacity first avoids growth during the inserts.
        /// </summary>
        public static void InsertMulti<T>(this List<T> inList, int inIx, int inN, T inObject)
        {
            inList.Capacity = inList.Count + inN;

            for (var i = 0; i < inN; i++)
            {
                inList.Insert(inIx, inObject);
            }
        }

        /// <summary>
        /// Scans from the end, so the highest matching index is returned. Returns -1 for no match
        /// or an empty list.
        /// </summary>
        public static int FindLastIndex<T>(this IList<T> inList, Predicate<T> inPredicate)
        {
            for (var i = inList.Count - 1; i >= 0; i--)
            {
                if (inPredicate(inList[i]))
                {
                    return i;
                }
            }

            return -1;
        }

        public static int FindInterval<T>(this IList<T> inList, T inObject)
        {
            return FindInterval(inList, inObject, Comparer<T>.Default);
        }

        /// <summary>
        /// Expects ascending order and at least one element. For [0, 10, 20, 30] and 15, low/high
        /// move from 0/3 to 1/3 and then to 1/2, so the result is 1.
        /// </summary>
        public static int FindInterval<T>(this IList<T> inList, T inObject, Comparer<T> inComparer)
        {
            // Binary search to find index function:
            //   index = ArrayIx.FindInterval( _t, t);
            //   predicate:   ArrayIx[index] <= t < ArrayIx[index+1]  (for all but last value)
            //   last value:  ArrayIx[last index] <= t <= ArrayIx[last index]
            if (inComparer.Compare(inList[0], inObject) > 0)
            {
                return -1;
            }

            if (inComparer.Compare(inList[inList.Count - 1], inObject) <= 0)
            {
                return inList.Count - 1;
            }

            var low = 0;
            var high = inList.Count - 1;

            // Invariant: list[low] <= value < list[high]. The loop stops when the two are
            // adjacent, which makes low the answer.
            while (high - low > 1)
            {
                var middle = (low + high) / 2;
                if (inComparer.Compare(inList[middle], inObject) > 0)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }

            return low;
        }

        /// <summary>
        /// Double-specialised copy of the search above with IL2CPP runtime checks turned off, so
        /// callers must pass a non-empty list.
        /// </summary>
        [Il2CppSetOption(Option.NullChecks, false)]
        [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        public static int FindInterval(this IList<double> inList, double inObject)
        {
            // Binary search to find index function:
            //   index = ArrayIx.FindInterval( _t, t);
            //   predicate:   ArrayIx[index] <= t < ArrayIx[index+1]  (for all but last value)
            //   last value:  ArrayIx[last index] <= t <= ArrayIx[last index]
            if (inList[0] > inObject)
            {
                return -1;
            }

            if (inList[inList.Count - 1] <= inObject)
            {
                return inList.Count - 1;
            }

            var low = 0;
            var high = inList.Count - 1;

            while (high - low > 1)
            {
                var middle = (low + high) / 2;
                if (inList[middle] > inObject)
                {
                    high = middle;
                }
                else
                {
                    low = middle;
                }
            }

            return low;
        }

        /// <summary>
        /// Appends inDisp default slots, then copies elements from inIx onward right by inDisp. It
        /// walks from the end so that no value is overwritten before it is copied. The vacated
        /// slots keep their old values: [a,b,c] with inIx 1 and inDisp 2 becomes [a,b,c,b,c].
        /// </summary>
        public static void Shift<T>(this List<T> inList, int inIx, int inDisp)
        {
            var indexStart = inList.Count;
            inList.Capacity = inList.Count + inDisp;

            for (var i = indexStart; i < indexStart + inDisp; i++)
            {
                inList.Add(default);
            }

            for (var i = indexStart + inDisp - 1; i >= (inIx + inDisp); i--)
            {
                inList[i] = inList[i - inDisp];
            }
        }

        public static void Rotate<T>(this IList<T> inList, int inNr)
        {
            if (inList.Count == 0)
            {
                return;
            }

            // Positive inNr rotates right: [a,b,c,d] with 1 becomes [d,a,b,c]. Negating turns inNr
            // into the left shift k that the loops below use. k is then brought into 0..Count-1,
            // so 5 on four items acts like 1 (k = 3).
            inNr = -inNr;
            while (inNr < 0)
            {
                inNr += inList.Count;
            }

            while (inNr >= inList.Count)
            {
                inNr -= inList.Count;
            }

            if (inNr == 0)
            {
                return;
            }

            var processed = 0;
            var curr = 0;
            // Cycle-leader rotation. Each cycle starting at curr pulls each value from k places
            // ahead until it wraps back to curr, then drops in the saved start value. processed
            // counts the moved elements, so the cycles together cover all Count elements.
            while (processed < inList.Count)
            {
                var temp = inList[curr];
                var pos1 = curr;
                while (true)
                {
                    var pos2 = (pos1 + inNr) % inList.Count;
                    if (pos2 == curr)
                    {
                        break;
                    }

                    inList[pos1] = inList[pos2];
                    processed++;
                    pos1 = pos2;
                }
                inList[pos1] = temp;
                processed++;
                curr++;
            }
        }

        /// <summary>
        /// Non-strict ascending check with the default comparer. Equal neighbours pass, and lists
        /// of zero or one item count as sorted.
        /// </summary>
        public static bool IsSorted<T>(this IList<T> inList)
        {
            var comparer = Comparer<T>.Default;
            for (var i = inList.Count - 1; i >= 1; i--)
            {
                if (comparer.Compare(inList[i], inList[i - 1]) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// With inStrict, equal neighbours also fail, so [1,2,2] passes only when inStrict is
        /// false.
        /// </summary>
        public static bool IsSorted<T>(this IList<T> inList, IComparer<T> inComparer, bool inStrict)
        {
            for (var i = inList.Count - 1; i >= 1; i--)
            {
                if (inStrict)
                {
                    if (inComparer.Compare(inList[i], inList[i - 1]) <= 0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (inComparer.Compare(inList[i], inList[i - 1]) < 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static void CheckIsSorted<T>(this IList<T> inList)
        {
            if (!IsSorted(inList))
            {
                throw new ListNotSortedException();
            }
        }

        public static void CheckIsSorted<T>(this IList<T> inList, IComparer<T> inComparer, bool inStrict)
        {
            if (!IsSorted(inList, inComparer, inStrict))
            {
                throw new ListNotSortedException();
            }
        }

        /// <summary>
        /// ONLY VALID FOR SORTED LISTS
        /// </summary>
        public static int InsertSortedIfNew(this IList<double> inList, double inValue)
        {
            // Uses the library's minimum precision as the tolerance and discards the added flag.
            // The returned index points at either the new element or the existing one within
            // tolerance.
            var tolerance = Maths.Tolerances.MinPrecision;
            bool added;

            return InsertSortedIfNew(inList, inValue, tolerance, out added);
        }

        /// <summary>
        /// ONLY VALID FOR SORTED LISTS
        /// </summary>
        public static int InsertSortedIfNew(this IList<double> inList, double inValue, double inTolerance)
        {
            bool added;

            return InsertSortedIfNew(inList, inValue, inTolerance, out added);
        }

        /// <summary>
        /// ONLY VALID FOR SORTED LISTS
        /// </summary>
        public static int InsertSortedIfNew(this IList<double> inList, double inValue, double inTolerance,
         out bool outAdded)
        {
            // Returns where inValue now sits, or where an element within inTolerance of it already
            // sits; outAdded tells which. Infinities are handled before the tolerance tests,
            // because subtracting against them yields infinity or NaN. The end checks then leave
            // the binary search only values that lie beyond tolerance from both first and last.
            if (inList.Count == 0)
            {
                inList.Add(inValue);
                outAdded = true;
                return 0;
            }

            // At most one negative infinity is kept at the front; a second one only reports index
            // 0.
            if (double.IsNegativeInfinity(inValue))
            {
                if (!double.IsNegativeInfinity(inList.GetFirst()))
                {
                    inList.Insert(0, inValue);
                    outAdded = true;
                }
                else
                {
                    outAdded = false;
                }

                return 0;
            }

            // Mirror of the case above: at most one positive infinity is kept at the end.
            if (double.IsPositiveInfinity(inValue))
            {
                if (!double.IsPositiveInfinity(inList.GetLast()))
                {
                    inList.Add(inValue);
                    outAdded = true;
                }
                else
                {
                    outAdded = false;
                }

                return inList.Count - 1;
            }
            var first = inList.GetFirst();
            var last = inList.GetLast();
            // Against [1, 2, 3] with tolerance 0.01: 3.5 is appended at index 3, and 3.005 matches
            // index 2 without being added. 0.5 fails both end tests against 3 and is inserted at
            // index 0.
            if (inValue - last > inTolerance)
            {
                inList.Add(inValue);
                outAdded = true;
                return inList.Count - 1;
            }

            if (last - inValue <= inTolerance)
            {
                outAdded = false;
                return inList.Count - 1;
            }

            if (first - inValue > inTolerance)
            {
                inList.Insert(0, inValue);
                outAdded = true;
                return 0;
            }

            if (inValue - first <= inTolerance)
            {
                outAdded = false;
                return 0;
            }

            // Search: first + 1 <= i <= last - 2
            // We just found that the 'true' index is between first and last.
            var low = 0;
            var high = inList.Count - 1;
            // Invariant: list[low] < inValue < list[high]. A middle element that EqualsWithTol
            // reports as equal counts as a match. Otherwise the value goes in at high: for [1,2,3]
            // and 2.5, middle 1 sets low to 1, the loop ends, and 2.5 is inserted at index 2.
            while (high - low > 1)
            {
                var middle = (low + high) / 2;

                if (inList[middle].EqualsWithTol(inValue, inTolerance))
                {
                    outAdded = false;
                    return middle;
                }

                if (inList[middle] < inValue)
                {
                    low = middle;
                }
                else
                {
                    high = middle;
                }
            }

            outAdded = true;
            inList.Insert(high, inValue);
            return high;
        }

        /// <summary>
        /// Removes at the same index repeatedly, because each removal shifts the following items
        /// down into that slot.
        /// </summary>
        public static void RemoveRange<T>(this IList<T> inList, int inIx, int inCount)
        {
            for (var i = 0; i < inCount; i++)
            {
                inList.RemoveAt(inIx);
            }
        }

        /// <summary>
        /// Keeps only values in the closed range [inTs, inTe], compacting them to the front in
        /// order through write index j. The tail is then cut in one call, which resolves to List's
        /// own RemoveRange rather than the extension above. For example, [0,5,10,15] with 4..10
        /// becomes [5,10].
        /// </summary>
        public static void RemoveOutOfRange(this List<double> inList, double inTs, double inTe)
        {
            var j = 0;
            var itemCountBefore = inList.Count;

            for (var i = 0; i < inList.Count; i++)
            {
                if (inTs <= inList[i] && inList[i] <= inTe)
                {
                    inList[j++] = inList[i];
                }
            }

            if (itemCountBefore > j)
            {
                inList.RemoveRange(j, itemCountBefore - j);
            }
        }

        /// <summary>
        /// Moves the element at inIx by inDisp places, shifting the elements in between one step
        /// back towards inIx. [a,b,c,d] with inIx 0 and inDisp 2 becomes [b,c,a,d]. An inDisp of 0
        /// leaves the list unchanged.
        /// </summary>
        public static void Move<T>(this IList<T> inList, int inIx, int inDisp)
        {
            var tempValue = inList[inIx];

            var end = inIx + inDisp;
            var sign = inDisp > 0 ? 1 : -1;
            var i = inIx;

            while (i != end)
            {
                inList[i] = inList[i + sign];
                i = i + sign;
            }

            inList[end] = tempValue;
        }

        /// <summary>
        /// Each point is read into a local, transformed and stored back, so the change reaches the
        /// list.
        /// </summary>
        public static void Transform(this IList<PointF> inList, Matrix4x4F inMatrix)
        {
            for (var i = 0; i < inList.Count; i++)
            {
                var point = inList[i];
                point.Transform(inMatrix);
                inList[i] = point;
            }
        }

        public static void Transform(this IList<VectorF> inList, Matrix4x4F inMatrix)
        {
            for (var i = 0; i < inList.Count; i++)
            {
                var point = inList[i];
                point.Transform(inMatrix);
                inList[i] = point;
            }
        }

        /// <summary>
        /// Same element-wise cloning as the IList version, with nulls kept. For a List argument,
        /// overload resolution picks this method because List&lt;T&gt; is the closer match.
        /// </summary>
        public static List<TCloneable> Clone<TCloneable>(this List<TCloneable> inList)
            where TCloneable : class, ICloneable
        {
            var result = new List<TCloneable>(inList.Count);

            for (var i = 0; i < inList.Count; i++)
            {
                var element = inList[i];
                result.Add((TCloneable)element?.Clone());
            }

            return result;
        }
    }
}
