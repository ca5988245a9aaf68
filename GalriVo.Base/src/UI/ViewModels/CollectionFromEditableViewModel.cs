/*
 * Builds the observable item list a view binds to from the items a subclass supplies, dropping
 * those the Filter delegate rejects and ordering the rest with the Sort delegate. The list is
 * rebuilt from scratch before the view binds and again whenever Filter or Sort changes. Each
 * rebuild calls GetItems afresh and publishes a new collection through Items. FillContext can
 * install a filter that keeps only items of one exact runtime type taken from the command context.
 * After binding, the first item is selected when none is, and the context's sequence is paused
 * around that selection if there is one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using GalriVo.Base.Editables;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI.ViewModels
{
    public abstract class CollectionFromEditableViewModel<TEditable, TItem> : EditableViewModel<TEditable>,
                                                                              ICollectionFromEditableViewModel<TItem>
        where TEditable : class, IEditable
        where TItem : IEditable
    {
        #region Private fields

        /// <summary>
        /// Null until the first rebuild; each rebuild replaces it with a new collection instead of
        /// editing it.
        /// </summary>
        private ObservableCollection<TItem>    items;
        private FilterDelegate<TItem>          filter;
        private SortDelegate<TItem>            sort;
        /// <summary>
        /// Exact runtime type read from the context under "FilterByType"; only FilterByType reads
        /// it.
        /// </summary>
        private Type                           filterType;

        #endregion Private fields

        #region Protected methods

        /// <summary>
        /// Called on every rebuild; the returned list is then trimmed with RemoveAt and sorted in
        /// place.
        /// </summary>
        protected abstract List<TItem> GetItems();

        #endregion Protected methods

        #region Public Properties

        public ObservableCollection<TItem> Items
        {
            get
            {
                return items;
            }
            private set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        public FilterDelegate<TItem> Filter
        {
            get
            {
                return filter;
            }
            set
            {
                // A delegate equal to the current one (same method and same target) is ignored, so
                // there is no notification and no rebuild.
                if (value == filter)
                {
                    return;
                }
                filter = value;
                OnPropertyChanged("Filter");
                OnFilterChanged();
            }
        }

        public SortDelegate<TItem> Sort
        {
            get
            {
                return sort;
            }
            set
            {
                if (value == sort)
                {
                    return;
                }
                sort = value;
                OnPropertyChanged("Sort");
                OnSortChanged();
            }
        }

        #endregion Public Properties

        #region Constructors
        protected CollectionFromEditableViewModel(TEditable inEditable) : base(inEditable)
        {
            items = null;
            filter = null;
            sort = null;
            filterType = null;
        }

        #endregion Constructors

        #region Context methods

        /// <summary>
        /// When the context has no type under that key, any filter already set stays as it is;
        /// otherwise FilterByType becomes the filter, which rebuilds Items.
        /// </summary>
        public override void FillContext(Commands.ICommandContext inContext)
        {
            base.FillContext(inContext);
            this.filterType = inContext.ContextGet<Type>(@"FilterByType");
            if (filterType == null)
            {
                return;
            }
            this.Filter = FilterByType;
        }

        #endregion Context methods

        #region View events handling

        protected override void OnViewLoadingBeforeBinding(IView inView, ViewEventArgs inE)
        {
            // Items is built before base binding runs, so the view binds to a filled collection.
            GenerateCollection();
            base.OnViewLoadingBeforeBinding(inView, inE);
        }

        protected override void OnViewLoadingAfterBinding(IView inView, ViewEventArgs inE)
        {
            bool anySelected = false;
            if(items!=null && items.Count>0)
            {
                foreach(TItem item in items)
                {
                    if(item.IsSelected)
                    {
                        anySelected = true;
                        break;
                    }
                }

                if(!anySelected)
                {
                    TItem item;

                    // With a sequence present, it is paused while IsSelected is set and then put
                    // back to whatever state it had before, not necessarily a running one.
                    if (Context != null
                        && Context.Sequence != null)
                    {
                        Actions.SequenceState oldState = Context.Sequence.State;
                        Context.Sequence.State = Actions.SequenceState.Pause;

                        item = items[0];
                        item.IsSelected = true;

                        Context.Sequence.State = oldState;
                    }
                    else
                    {
                        item = items[0];
                        item.IsSelected = true;
                    }
                }
            }

            base.OnViewLoadingAfterBinding(inView, inE);
        }

        #endregion View events handling

        #region Private methods

        protected virtual void GenerateCollection()
        {
            List<TItem> tempList = GetItems();

            if (CanFilter())
            {
                // Walks backwards so RemoveAt never shifts an index still to be visited: for [a,
                // b, c] with b rejected, removing index 1 moves c to index 1, which was already
                // checked.
                for (int i = tempList.Count - 1; i >= 0; i--)
                {
                    TItem item = tempList[i];
                    if (!Filter(item))
                    {
                        tempList.RemoveAt(i);
                    }
                }
            }

            if (CanSort())
            {
                // List.Sort is not stable, so items the comparison ranks as equal may change order
                // between rebuilds.
                tempList.Sort(SortItem);
            }

            // Copying into a fresh collection and assigning it once raises a single Items change
            // instead of one event per added item.
            ObservableCollection<TItem> newItems = new ObservableCollection<TItem>();
            for (int i = 0; i < tempList.Count; i++)
            {
                newItems.Add(tempList[i]);
            }
            Items = newItems;
        }

        #endregion Private methods

        #region Filter

        protected virtual void OnFilterChanged()
        {
            GenerateCollection();
        }

        protected virtual Boolean CanFilter()
        {
            return filter != null;
        }

        protected virtual Boolean FilterItem(TItem inItem)
        {
            return filter != null && !filter(inItem);
        }

        #endregion Filter

        #region Sort

        protected virtual void OnSortChanged()
        {
            GenerateCollection();
        }

        protected virtual Boolean CanSort()
        {
            return sort != null;
        }

        /// <summary>
        /// Comparison passed to List.Sort. With no sort set it returns 0 and treats all items as
        /// equal; otherwise it returns the delegate's negative, zero or positive result.
        /// </summary>
        protected virtual Int32 SortItem(TItem inItemX, TItem inItemY)
        {
            if (sort == null)
            {
                return 0;
            }
            return sort(inItemX, inItemY);
        }

        #endregion Sort

        private bool FilterByType(TItem inItem)
        {
            // Exact type match, so an item whose type is a subclass of filterType is removed.
            return inItem.GetType()==filterType;
        }
    }
}
