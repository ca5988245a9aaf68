/*
 * Abstract root for items. Its two virtual iterators yield nothing, so subclasses that hold
 * references or attributes override them and chain to the base versions.
 */
using System.Collections.Generic;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public abstract class Item
    {
        protected Item()
        {
        }

        /// <summary>
        /// Defaults to an empty sequence for items that reference nothing.
        /// </summary>
        internal virtual IEnumerable<Item> GetReferencedItems()
        {
            yield break;
        }

        internal virtual IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            yield break;
        }
    }
}
