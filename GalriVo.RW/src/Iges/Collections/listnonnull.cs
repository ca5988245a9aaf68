/* ****************************************************
 * *************** File encoding: utf-8 *************** 
 * ************** Line terminator: CRLF *************** 
 * **************************************************** */

namespace GalriVo.RW.Iges.Collections
{
    internal class ListNonNull<T> : ListWithPredicates<T>
    {
        /// <summary>
        /// Rejects null items, with a minimum count of 0 and no initial items.
        /// </summary>
        public ListNonNull()
            : base(item => item != null, 0, new T[0])
        {
        }
    }
    internal class ListNonNullWithPredicate<T> : ListWithPredicates<T>
    {
        /// <summary>
        /// The caller's predicate runs only on non-null items, because &amp;&amp; short-circuits,
        /// so it never receives null.
        /// </summary>
        public ListNonNullWithPredicate(System.Func<T, bool> itemPredicate, params T[] initialItems)
            : base(item => { return item != null && itemPredicate(item); }, 0, initialItems)
        {
        }
    }

    internal class ListNonNullWithMinimum<T> : ListWithPredicates<T>
    {
        /// <summary>
        /// Also rejects null items, and passes the caller's minimum item count to the base.
        /// </summary>
        public ListNonNullWithMinimum(int minimum)
            : base(item => item != null, minimum, false, new T[0])
        {
        }
    }
}
