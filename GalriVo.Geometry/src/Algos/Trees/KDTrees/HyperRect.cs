/*
 * Axis-aligned box in any number of dimensions, stored as per-axis lower and upper corner arrays
 * over any comparable coordinate type. Infinite builds a box bounded by caller-supplied sentinel
 * values, GetClosestPoint clamps a query point into the box, and Clone yields a box whose corner
 * arrays are not shared with the original.
 */
using System;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Algos.Trees.KDTrees
{
    public struct HyperRect<T>
        where T : IComparable<T>
    {
        private T[] minPoint;
        private T[] maxPoint;

        public T[] MinPoint
        {
            get { return minPoint; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                // Stores a copy, so later changes to the caller's array do not move this corner;
                // the getter, by contrast, hands out the stored array itself.
                minPoint = new T[value.Length];
                value.CopyTo(minPoint, 0);
            }
        }

        public T[] MaxPoint
        {
            get { return maxPoint; }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                maxPoint = new T[value.Length];
                value.CopyTo(maxPoint, 0);
            }
        }

        public static HyperRect<T> Infinite(int dimensions, T positiveInfinity, T negativeInfinity)
        {
            var result = new HyperRect<T>();

            result.MinPoint = new T[dimensions];
            result.MaxPoint = new T[dimensions];

            // Writes go through the getters into the arrays the setters just allocated.
            for (int i = 0; i < dimensions; i++)
            {
                result.MinPoint[i] = negativeInfinity;
                result.MaxPoint[i] = positiveInfinity;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public T[] GetClosestPoint(T[] toPoint)
        {
            var closest = new T[toPoint.Length];

            // Find the closest interior point to P in this hyperrect
            for (int i = 0; i < toPoint.Length; i++)
            {
                // Clamps each axis: with min 0 and max 10, a coordinate of 15 becomes 10, -3
                // becomes 0 and 4 stays 4. Both corners must have at least toPoint.Length entries.
                if (minPoint[i].CompareTo(toPoint[i]) > 0)
                {
                    closest[i] = minPoint[i];
                }
                else if (maxPoint[i].CompareTo(toPoint[i]) < 0)
                {
                    closest[i] = maxPoint[i];
                }
                else
                {
                    closest[i] = toPoint[i];
                }
            }

            return closest;
        }

        public HyperRect<T> Clone()
        {
            return new HyperRect<T>
                {
                    MinPoint = MinPoint,
                    MaxPoint = MaxPoint
                };
        }
    }
}
