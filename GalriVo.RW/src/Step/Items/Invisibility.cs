/*
 * Holds the list of items marked invisible, typed by TInvisibleItem; the list starts null.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class Invisibility<TInvisibleItem> where TInvisibleItem : class
    {
        public List<TInvisibleItem> InvisibleItems { get; set; }

        public Invisibility()
        {
            InvisibleItems = null;
        }
    }
}
