using System;
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.Trees
{
    /// <summary>
    /// Quickselect that reorders the list in place within inStart..inStart+inCount-1. Once it
    /// returns, no element before the returned slot compares greater than it, and no element after
    /// compares smaller.
    /// </summary>
    public static class Selector
    {
        /// <summary>
        /// Selects the inIndex-th smallest element of a list
        /// </summary>
        public static int Select<T>(int inIndex, IList<T> ioList)
        {
            return Select(inIndex, 0, ioList.Count, Comparer<T>.Default, ioList);
        }

        /// <summary>
        /// Selects the inIndex-th smallest element of a list based on the provided comparer
        /// </summary>
        public static int Select<T>(int inIndex, IComparer<T> inComparer, IList<T> ioList)
        {
            return Select<T>(inIndex, 0, ioList.Count, inComparer, ioList);
        }

        /// <summary>
        /// Selects the inIndex-th smallest element of a list based on the provided comparer, starting from a certain
        /// point in the list and to a certain number of elements
        /// </summary>
        public static int Select<T>(int inIndex, int inStart, int inCount, IComparer<T> inComparer, IList<T> ioList)
        {
            int outLoGuy, outHiGuy;
            int tmpLeft = inStart;
            int tmpRight = inStart + inCount;
            int tmpCenteredIndex = inIndex - inStart;
            // An empty range, or a start at or past the end of the list, throws.
            if (!(tmpLeft < tmpRight && tmpLeft < ioList.Count))
            {
                throw new ArgumentOutOfRangeException();
            }

            // When one element is left, it holds the requested rank.
            while (tmpRight > tmpLeft + 1)
            {
                // Middle is calculated first, to avoid an overflow exception
                int tmpMiddle = tmpLeft + (tmpRight - tmpLeft) / 2;
                // The out arguments are passed in reverse order. Local outLoGuy gets the pivot's
                // final slot. Local outHiGuy gets the slot where the left scan stopped, which is
                // one or two past the pivot; any slot in between holds an element equal to the
                // pivot.
                Partition(tmpLeft, tmpRight - 1, tmpMiddle, inComparer, ioList, out outHiGuy, out outLoGuy);
                if (tmpCenteredIndex < outLoGuy - tmpLeft)
                {
                    tmpRight = outLoGuy;
                }
                else
                {
                    // The target is the pivot or its equal neighbour, and the pivot slot is
                    // returned. So with equal keys the result can be one less than inIndex.
                    if (tmpCenteredIndex < outHiGuy - tmpLeft)
                    {
                        return outLoGuy;
                    }
                    // Rebase the target to the new left bound before the left part is dropped.
                    tmpCenteredIndex -= outHiGuy - tmpLeft;
                    tmpLeft = outHiGuy;
                }
            }
            return tmpLeft;
        }

        private static void Partition<T>(int inLeft, int inRight, int inMiddle, IComparer<T> inComparer, IList<T> ioList, out int outLoGuy,
                                         out int outHiGuy)
        {
            // The pivot is parked at inLeft so that both scans run over inLeft+1..inRight.
            var tmp = ioList[inMiddle];
            ioList[inMiddle] = ioList[inLeft];
            ioList[inLeft] = tmp;
            outLoGuy = inLeft;
            // This starts one past inRight because the scan pre-decrements.
            outHiGuy = inRight + 1;
            while (true)
            {
                do
                {
                    ++outLoGuy;
                    if (!(outLoGuy <= inRight)) break;
                } while (inComparer.Compare(ioList[inLeft], ioList[outLoGuy]) > 0);

                do
                {
                    --outHiGuy;
                    if (!(outHiGuy > inLeft)) break;
                } while (inComparer.Compare(ioList[outHiGuy], ioList[inLeft]) > 0);
                if (outHiGuy < outLoGuy)
                {
                    break;
                }
                tmp = ioList[outHiGuy];
                ioList[outHiGuy] = ioList[outLoGuy];
                ioList[outLoGuy] = tmp;
            }
            // The pivot moves to outHiGuy, its final slot. Nothing to its left compares greater
            // and nothing to its right compares smaller.
            tmp = ioList[inLeft];
            ioList[inLeft] = ioList[outHiGuy];
            ioList[outHiGuy] = tmp;
        }

        /// <summary>
        /// Selects the inIndex-th smallest index of a list
        /// </summary>
        public static int SelectIndexes<T>(int inIndex, IList<T> inList, IList<int> ioIndexes)
        {
            return SelectIndexes(inIndex, 0, ioIndexes.Count, Comparer<T>.Default, inList, ioIndexes);
        }

        /// <summary>
        /// Selects the inIndex-th smallest index of a list based on the provided comparer
        /// </summary>
        public static int SelectIndexes<T>(int inIndex, IComparer<T> inComparer, IList<T> inList, IList<int> ioIndexes)
        {
            return SelectIndexes(inIndex, 0, ioIndexes.Count, inComparer, inList, ioIndexes);
        }

        /// <summary>
        /// Selects the inIndex-th smallest index of a list based on the provided comparer, starting from a certain
        /// point in the list and to a certain number of elements
        /// </summary>
        public static int SelectIndexes<T>(int inIndex, int inStart, int inCount, IComparer<T> inComparer, IList<T> inList,
                                           IList<int> ioIndexes)
        {
            int outLoGuy, outHiGuy;
            int tmpLeft = inStart;
            int tmpRight = inStart + inCount;
            int tmpCenteredIndex = inIndex - inStart;
            if (!(tmpLeft < tmpRight && tmpLeft < ioIndexes.Count))
            {
                throw new ArgumentOutOfRangeException();
            }

            while (tmpRight > tmpLeft + 1)
            {
                // Middle is calculated first, to avoid an overflow exception
                int tmpMiddle = tmpLeft + (tmpRight - tmpLeft) / 2;
                // This works like Select, but only ioIndexes is permuted; inList is read through
                // it and left unchanged.
                PartitionIndexes(tmpLeft, tmpRight - 1, tmpMiddle, inComparer, inList, ioIndexes, out outHiGuy, out outLoGuy);
                if (tmpCenteredIndex < outLoGuy - tmpLeft)
                {
                    tmpRight = outLoGuy;
                }
                else
                {
                    if (tmpCenteredIndex < outHiGuy - tmpLeft)
                    {
                        return outLoGuy;
                    }
                    tmpCenteredIndex -= outHiGuy - tmpLeft;
                    tmpLeft = outHiGuy;
                }
            }
            return tmpLeft;
        }

        private static void PartitionIndexes<T>(int inLeft, int inRight, int inMiddle, IComparer<T> inComparer, IList<T> inList,
                                                IList<int> ioIndexes, out int outLoGuy, out int outHiGuy)
        {
            var tmp = ioIndexes[inMiddle];
            ioIndexes[inMiddle] = ioIndexes[inLeft];
            ioIndexes[inLeft] = tmp;
            outLoGuy = inLeft;
            outHiGuy = inRight + 1;
            while (true)
            {
                do
                {
                    ++outLoGuy;
                    if (!(outLoGuy <= inRight)) break;
                } while (inComparer.Compare(inList[ioIndexes[inLeft]], inList[ioIndexes[outLoGuy]]) > 0);

                do
                {
                    --outHiGuy;
                    if (!(outHiGuy > inLeft)) break;
                } while (inComparer.Compare(inList[ioIndexes[outHiGuy]], inList[ioIndexes[inLeft]]) > 0);
                if (outHiGuy < outLoGuy)
                {
                    break;
                }
                tmp = ioIndexes[outHiGuy];
                ioIndexes[outHiGuy] = ioIndexes[outLoGuy];
                ioIndexes[outLoGuy] = tmp;
            }
            tmp = ioIndexes[inLeft];
            ioIndexes[inLeft] = ioIndexes[outHiGuy];
            ioIndexes[outHiGuy] = tmp;
        }
    }
}
