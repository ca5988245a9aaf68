/*
 * Copies a list of cloneable items into a new List of the same length. Each element is cloned with
 * its own Clone, and a null slot stays null instead of throwing.
 */
using System.Collections.Generic;
using GalriVo.Base.Types;

namespace GalriVo.Base.Extensions
{
    public static class CloneableExtensions
    {
        public static List<T> Clone<T>(this IList<T> inCloneableList)
           where T : class, ICloneable
        {
            var cloneableList = new List<T>(inCloneableList.Count);

            for (var i = 0; i < inCloneableList.Count; i++)
            {
                var cloneable = inCloneableList[i];
                cloneableList.Add((T)cloneable?.Clone());
            }

            return cloneableList;
        }
    }
}
