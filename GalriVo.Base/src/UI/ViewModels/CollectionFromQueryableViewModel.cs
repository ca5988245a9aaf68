/*
 * Turns a queryable source into one page of items for a view. Set is fetched lazily from GetSet.
 * When a query is assigned and reports that it can run, each rebuild counts the matching records,
 * derives the page count from TakeRecords, writes SkipRecords for the current page and enumerates
 * the result into a new ObservableCollection published through Items. Rebuilds happen on the first
 * read of Items, after the view binds, when Query or CurrentRecordsPage changes, and when the
 * query raises any property change other than SkipRecords. The subscription to the query's changes
 * lasts from assignment until replacement or CloseContext.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.UI.Views;

namespace GalriVo.Base.UI.ViewModels
{
    public abstract class CollectionFromQueryableViewModel<TEditable, TItem> : EditableBaseViewModel<TEditable>,
                                                                               ICollectionFromQueryableViewModel<TItem>
        where TEditable : class, IEditable
        where TItem : IEditable
    {
        #region Private fields

        /// <summary>
        /// Null until built; CloseContext sets it back to null so the next read of Items rebuilds.
        /// </summary>
        private ObservableCollection<TItem>                items;
        /// <summary>
        /// Cached result of GetSet, fetched on the first read of Set.
        /// </summary>
        private IQueryable<TItem>                          set;

        protected IQuery                                   query;
        /// <summary>
        /// Starts at 0 from the constructor and is then written by each paged rebuild.
        /// </summary>
        private int?                                       recordsPagesCount;
        private int                                        currentRecordsPage;

        #endregion Private fields

        #region Queryable

        protected abstract IQueryable<TItem> GetSet();

        #endregion Queryable

        #region Public Properties

        public ObservableCollection<TItem> Items
        {
            get
            {
                // Reading Items can therefore run the query.
                if (items == null)
                {
                    GenerateCollection();
                }

                return items;
            }

            private set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }

        public IQueryable<TItem> Set
        {
            get
            {
                if (set == null)
                {
                    set = GetSet();
                }

                return set;
            }

            private set
            {
                set = value;
                OnPropertyChanged("Set");
            }
        }

        public IQuery Query
        {
            get
            {
                return query;
            }

            set
            {
                // Assigning the same query again keeps it registered; otherwise unhooks from the
                // old query.
                if (Equals(value, query))
                {
                    return;
                }
                if (query != null)
                {
                    // Unregistering first stops the replaced query from triggering rebuilds of
                    // this view model.
                    query.Unregister(QueryOnPropertyChanged);
                }

                query = value;
                if (query != null)
                {
                    query.Register(QueryOnPropertyChanged);
                }
                OnPropertyChanged("Query");

                OnQueryChanged();
            }
        }

        public int RecordsPagesCount
        {
            get
            {
                if (!recordsPagesCount.HasValue)
                {
                    recordsPagesCount = Set.Query(query).Count();
                }
                return recordsPagesCount.Value;
            }
            private set
            {
                if (recordsPagesCount.HasValue && value == recordsPagesCount.Value)
                {
                    return;
                }

                recordsPagesCount = value;
                OnPropertyChanged("RecordsPagesCount");
                // Resets to the first page when the current page is beyond the last page.
                if (currentRecordsPage >= recordsPagesCount)
                {
                    currentRecordsPage = 0;
                    OnPropertyChanged("CurrentRecordsPage");
                }
            }
        }

        public int CurrentRecordsPage
        {
            get
            {
                return currentRecordsPage;
            }
            set
            {
                if (value == currentRecordsPage)
                {
                    return;
                }

                currentRecordsPage = value;
                OnPropertyChanged("CurrentRecordsPage");
                // Changing page rebuilds Items with a new SkipRecords.
                OnQueryChanged();
            }
        }

        #endregion Public Properties

        #region Constructors

        protected CollectionFromQueryableViewModel()
        {
            items = null;
            set = null;
            query = null;
            recordsPagesCount = 0;
            currentRecordsPage = 0;
        }

        #endregion Constructors

        #region Protected methods

        /// <summary>
        /// Hook for subclasses to shape the paged query; the default applies the query to the
        /// source through the Query extension.
        /// </summary>
        protected virtual IQueryable<TItem> GetQueryable(IQueryable<TItem> inQueryable, IQuery inQuery)
        {
            return inQueryable.Query(inQuery);
        }

        #endregion Protected methods

        #region View events handling

        protected override void OnViewLoadingAfterBinding(IView inView, ViewEventArgs inE)
        {
            bool anySelected = false;
            // Rebuilds every time the view loads, even if reading Items already built a
            // collection.
            GenerateCollection();
            if (items != null && items.Count > 0)
            {
                foreach (TItem item in items)
                {
                    if (item.IsSelected)
                    {
                        anySelected = true;
                        break;
                    }
                }

                if (!anySelected)
                {
                    TItem item;

                    // With a sequence present, it is paused while the first item is selected and
                    // then restored to its previous state.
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

        #region Context methods

        public override void CloseContext(Commands.ICommandContext inContext)
        {
            // Only the subscription and the built items are released; the query reference itself
            // stays assigned.
            if (query != null)
            {
                query.Unregister(QueryOnPropertyChanged);
            }

            items = null;
            base.CloseContext(inContext);
        }

        #endregion Context methods

        #region Private methods

        protected virtual void GenerateCollection()
        {
            IQueryable<TItem> enumerable;
            if (query != null
                && query.CanRunQuery())
            {
                Int32 take = query.Data.TakeRecords;
                // A non-positive TakeRecords means no paging, so the page count becomes 0.
                if (take <= 0)
                {
                    RecordsPagesCount = 0;
                }
                else
                {
                    Int32 records = Set.RecordsNumber(query);
                    // Ceiling division: 25 records with TakeRecords 10 gives 25 / 10 = 2, and
                    // since 2 * 10 < 25 the count becomes 3; 0 records gives 0 pages.
                    Int32 pages = records / take;
                    if (pages * take < records)
                    {
                        pages++;
                    }
                    RecordsPagesCount = pages;
                }
                // Pages count from 0, so page 2 with TakeRecords 10 skips 20 records.
                // QueryOnPropertyChanged ignores SkipRecords changes, so this write does not start
                // another rebuild.
                query.Data.SkipRecords = take * CurrentRecordsPage;

                enumerable = GetQueryable(Set, query);
            }
            else
            {
                // Without a runnable query the whole source is shown, and RecordsPagesCount keeps
                // its last value.
                enumerable = Set;
            }

            ObservableCollection<TItem> newItems = new ObservableCollection<TItem>();
            // Enumerating here executes the query, so Items holds a snapshot taken at rebuild
            // time.
            foreach (TItem item in enumerable)
            {
                newItems.Add(item);
            }
            Items = newItems;
        }

        #endregion Private methods

        #region Query

        protected virtual void OnQueryChanged()
        {
            GenerateCollection();
        }

        protected virtual Boolean CanQuery()
        {
            return query != null;
        }

        private void QueryOnPropertyChanged(Object inSender, System.ComponentModel.PropertyChangedEventArgs inPropertyChangedEventArgs)
        {
            // GenerateCollection writes SkipRecords itself, so reacting to that change would
            // rebuild again; every other property change of the query rebuilds Items.
            if (String.Equals(inPropertyChangedEventArgs.PropertyName, "SkipRecords", StringComparison.Ordinal)
                || String.Equals(inPropertyChangedEventArgs.PropertyName, "Data_SkipRecords", StringComparison.Ordinal))
            {
                return;
            }

            GenerateCollection();
        }

        #endregion Query
    }
}
