using GalriVo.Base.Comparers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Replacing informations.
    /// </summary>
    public sealed class ReplacingInfos
    {
        /// <summary>
        /// Undo redo invoked when set.
        /// </summary>
        private readonly bool manageUndoRedo;
        /// <summary>
        /// Items that wasn't modified and should not be.
        /// </summary>
        private readonly HashSet<IReplaceable> excludedItems;

        /// <summary>
        /// By default, replacements are set with undo/redo managed and no items are excluded. Items
        /// are compared by reference, not by Equals.
        /// </summary>
        public ReplacingInfos()
        {
            this.manageUndoRedo = true;
            this.excludedItems = new HashSet<IReplaceable>(new ReferenceEqualityComparer<IReplaceable>());
        }
        /// <summary>
        /// Constructor with eventual options.
        /// </summary>
        /// <param name="inManageUndoRedo">Undo redo managed when calling set.</param>
        public ReplacingInfos(bool inManageUndoRedo)
        {
            this.manageUndoRedo = inManageUndoRedo;
            this.excludedItems = new HashSet<IReplaceable>(new ReferenceEqualityComparer<IReplaceable>());
        }
        public ReplacingInfos(bool inManageUndoRedo, HashSet<IReplaceable> inExcludedItems)
        {
            this.manageUndoRedo = inManageUndoRedo;
            // The caller's set is kept as-is, not copied, so adding to it later also excludes
            // those items here.
            this.excludedItems = inExcludedItems;
        }

        /// <summary>
        /// Replace value when found.
        /// </summary>
        /// <typeparam name="T">Replacing type.</typeparam>
        /// <param name="inReplaceable">Parent replaceable.</param>
        /// <param name="inValue">Original value.</param>
        /// <param name="inOld">Old value.</param>
        /// <param name="inNew">New value.</param>
        /// <param name="inSetValueAction">Disposition to set the new value.</param>
        /// <returns>True if the value has been changed.</returns>
        public bool Replace<T>(IReplaceable inReplaceable, T inValue, IEditable inOld, IEditable inNew, Action<T, bool> inSetValueAction) where T : class, IReferenceable
        {
            // Only the exact old instance is replaced. An Equals-equal but different object is
            // left alone.
            if (ReferenceEquals(inValue, inOld) == false)
                return false;

            // A new value that is not of the slot's type T leaves the slot untouched.
            T tNew = inNew as T;
            if (tNew == null)
                return false;

            // Excluded parents are checked last, so an excluded parent still gets FALSE for a
            // non-matching value.
            if (excludedItems.Contains(inReplaceable) == true)
                return false;

            inSetValueAction(tNew, this.manageUndoRedo);

            return true;
        }
        /// <summary>
        /// Replace value when found.
        /// </summary>
        /// <typeparam name="T">Replacing type.</typeparam>
        /// <param name="inReplaceable">Parent replaceable.</param>
        /// <param name="inValue">Original value.</param>
        /// <param name="inOld">Old value.</param>
        /// <param name="inNew">New value.</param>
        /// <param name="inSetValueAction">Disposition to set the new value.</param>
        /// <returns>True if the value has been changed.</returns>
        public bool Replace<T>(IReplaceable inReplaceable, List<T> inValue, IEditable inOld, IEditable inNew, Action<List<T>, bool> inSetValueAction) where T : class, IReferenceable
        {
            if(inValue == null)
                return false;

            T tNew = inNew as T;
            if (tNew == null)
                return false;

            if (excludedItems.Contains(inReplaceable) == true)
                return false;

            // A fresh list is built and handed to the setter, so the original list is never
            // mutated. Undo can then restore it as a whole.
            List<T> newList = new List<T>(inValue.Count);

            bool hasChanged = false;

            for (int i1 = 0; i1 < inValue.Count; i1++)
            {
                T t1 = inValue[i1];
                newList.Add(t1);
                // Every occurrence is replaced. For example, [A, B, A] with A replaced by C
                // becomes [C, B, C].
                if (ReferenceEquals(t1, inOld) == false)
                    continue;

                newList[i1] = tNew;

                hasChanged = true;
            }

            // The setter is called only if at least one element matched.
            if (hasChanged == true)
                inSetValueAction(newList, this.manageUndoRedo);

            return true;
        }
        /// <summary>
        /// Replace value when found.
        /// </summary>
        /// <typeparam name="T">Replacing type.</typeparam>
        /// <param name="inReplaceable">Parent replaceable.</param>
        /// <param name="inValue">Original value.</param>
        /// <param name="inOld">Old value.</param>
        /// <param name="inNew">New value.</param>
        /// <param name="inSetValueAction">Disposition to set the new value.</param>
        /// <returns>True if the value has been changed.</returns>
        public bool Replace<T>(IReplaceable inReplaceable, ObservableCollection<T> inValue, IEditable inOld, IEditable inNew, Action<ObservableCollection<T>, bool> inSetValueAction) where T : class, IReferenceable
        {
            if (inValue == null)
                return false;

            T tNew = inNew as T;
            if (tNew == null)
                return false;

            if (excludedItems.Contains(inReplaceable) == true)
                return false;
            ObservableCollection<T> newList = new ObservableCollection<T>();

            bool hasChanged = false;

            for (int i1 = 0; i1 < inValue.Count; i1++)
            {
                T t1 = inValue[i1];
                newList.Add(t1);
                if (ReferenceEquals(t1, inOld) == false)
                    continue;

                newList[i1] = tNew;

                hasChanged = true;
            }

            if (hasChanged == true)
                inSetValueAction(newList, this.manageUndoRedo);

            return true;
        }
        /// <summary>
        /// Replace value when found.
        /// </summary>
        /// <typeparam name="T">Replacing type.</typeparam>
        /// <param name="inReplaceable">Parent replaceable.</param>
        /// <param name="inValue">Original value.</param>
        /// <param name="inOld">Old value.</param>
        /// <param name="inNew">New value.</param>
        /// <param name="inSetValueAction">Disposition to set the new value.</param>
        /// <returns>True if the value has been changed.</returns>
        public bool Replace<T>(IReplaceable inReplaceable, HashSet<T> inValue, IEditable inOld, IEditable inNew, Action<HashSet<T>, bool> inSetValueAction) where T : class, IReferenceable
        {
            if (inValue == null)
                return false;

            T tOld = inOld as T;
            if (tOld == null)
                return false;

            T tNew = inNew as T;
            if (tNew == null)
                return false;

            if (excludedItems.Contains(inReplaceable) == true)
                return false;

            // The copy keeps the source's comparer, so membership means the same thing as in the
            // original set.
            HashSet<T> newSet = new HashSet<T>(inValue, inValue.Comparer);

            bool hasChanged = false;

            if (newSet.Contains(tOld) == true)
            {
                newSet.Remove(tOld);
                // If tNew was already in the set, Add returns FALSE. tOld is then removed from the
                // copy only, the setter is not called, and the original set stays unchanged.
                if (newSet.Add(tNew) == true)
                    hasChanged = true;
            }

            if (hasChanged == true)
                inSetValueAction(newSet, this.manageUndoRedo);

            return true;
        }
        /// <summary>
        /// Replace a list of references.
        /// </summary>
        /// <typeparam name="TReference">Reference type.</typeparam>
        /// <param name="inReplaceable">Parent replaceable.</param>
        /// <param name="inOld">Old list.</param>
        /// <param name="inNew">New list.</param>
        /// <returns>True or false.</returns>
        public bool ReplaceReferences<TReference>(IReplaceable inReplaceable, IList<TReference> inOld, IList<TReference> inNew) where TReference : class, IReference
        {
            if (inOld == null || inNew == null)
                return false;

            // The lists are paired by index, so lists of different lengths are refused as a whole.
            if (inOld.Count != inNew.Count)
                return false;

            if (excludedItems.Contains(inReplaceable) == true)
                return false;

            bool hasChanged = false;
            for (int i = 0; i < inOld.Count; i++)
            {
                TReference newValue = inOld[i];
                TReference oldValue = inNew[i];

                // Pairs where either side is null are skipped. The result is TRUE if any pair
                // reported a replacement.
                if (newValue != null && oldValue != null)
                    hasChanged |= newValue.Replace(oldValue, this);
            }

            return hasChanged;
        }
    }
}
