/*
 * Converts collections of referenceable objects into arrays of their RefId values. It handles a
 * list, a hash set, and a list of lists, the last producing a jagged array. Output order follows
 * list order or, for the set, its enumeration order.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;

namespace GalriVo.Base.Extensions
{
    public static class ReferenceableExtensions
    {
        public static int[] ToRefIds<TReferenceable>(this IList<TReferenceable> inReferenceables)
           where TReferenceable : class, IReferenceable
        {
            var array = new int[inReferenceables.Count];

            for (var i = 0; i < inReferenceables.Count; i++)
            {
                array[i] = inReferenceables[i].RefId;
            }

            return array;
        }

        public static int[] ToRefIds<TReferenceable>(this HashSet<TReferenceable> inReferenceables)
           where TReferenceable : class, IReferenceable
        {
            var array = new int[inReferenceables.Count];

            // A set has no indexer, so a separate counter fills the array during enumeration.
            var i = 0;
            foreach (var referenceable in inReferenceables)
            {
                array[i] = referenceable.RefId;
                i++;
            }

            return array;
        }

        public static int[][] ToRefListIds<TReferenceable>(this IList<List<TReferenceable>> inReferenceables)
           where TReferenceable : class, IReferenceable
        {
            var array = new int[inReferenceables.Count][];

            for (var i = 0; i < inReferenceables.Count; i++)
            {
                var referenceables = inReferenceables[i];
                // A null inner list leaves a null row rather than an empty array. For example,
                // [[x, y], null] gives [[x.RefId, y.RefId], null], so readers of the result must
                // check each row.
                if (referenceables != null)
                {
                    var innerArray = new int[referenceables.Count];

                    for (var j = 0; j < referenceables.Count; j++)
                    {
                        innerArray[j] = referenceables[j].RefId;
                    }

                    array[i] = innerArray;
                }
            }

            return array;
        }
    }
}
