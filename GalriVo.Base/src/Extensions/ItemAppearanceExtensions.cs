/*
 * Looks up and maintains item appearances keyed by their UI item identifier, compared ordinally so
 * case matters. Both Get methods scan from the front and return the first match, or null.
 * AddOrUpdate deletes every entry that has the same identifier and then appends the new one. After
 * the call, exactly one entry with that identifier remains, and it sits at the end of the list.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.UI.Appearances;

namespace GalriVo.Base.Extensions
{
    public static class ItemAppearanceExtensions
    {
        public static ItemAppearance Get(this IList<ItemAppearance> inItems,
                                         string inUiItemIdentifier)
        {
            for (var i = 0; i < inItems.Count; i++)
            {
                var item = inItems[i];
                if (string.Equals(item.UiItemIdentifier, inUiItemIdentifier, StringComparison.Ordinal))
                {
                    return item;
                }
            }

            return null;
        }

        public static TItemAppearance Get<TItemAppearance>(this IList<ItemAppearance> inItems,
                                                           string inUiItemIdentifier)
           where TItemAppearance : ItemAppearance
        {
            for (var i = 0; i < inItems.Count; i++)
            {
                var item = inItems[i];
                if (string.Equals(item.UiItemIdentifier, inUiItemIdentifier, StringComparison.Ordinal))
                {
                    // If the first match is not a TItemAppearance, the as-cast gives null and
                    // later matches are not examined.
                    return item as TItemAppearance;
                }
            }

            return null;
        }

        public static void AddOrUpdate(this IList<ItemAppearance> inItems, ItemAppearance inItemAppearance)
        {
            // The loop walks backwards so that RemoveAt only shifts items that have already been
            // checked.
            for (var i = inItems.Count - 1; i >= 0; i--)
            {
                var item = inItems[i];
                if (string.Equals(item.UiItemIdentifier, inItemAppearance.UiItemIdentifier, StringComparison.Ordinal))
                {
                    inItems.RemoveAt(i);
                }
            }

            inItems.Add(inItemAppearance);
        }
    }
}
