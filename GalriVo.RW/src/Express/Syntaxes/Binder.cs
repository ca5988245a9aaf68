/*
 * Holds the objects built while reading the data section, indexed by instance id, and resolves
 * references between them. Readers call AddItem as each instance is created and BindReference
 * whenever a parameter points at an id. If the item for that id already exists, the callback runs
 * at once; otherwise it is queued on that id's ItemData. BindRemainingValues must run after all
 * items are added: it records each item as a parent of its children and replays the queued
 * callbacks, either in order or across thread-pool ranges. The parent and child queries, item
 * enumerations and cast helpers then read the filled map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.RW.Express.Syntaxes
{
    internal class Binder : IBinder
    {
        /// <summary>
        /// Every slot is created up front, so lookups never see a null slot and each slot's object
        /// can serve as that id's lock.
        /// </summary>
        private readonly ItemData[] itemMap;

        public ExpressFormat Format { get; private set; }
        public IGeometrySimplifier GeometrySimplifier { get; private set; }

        public Binder(int inIdMax, ExpressFormat inFormat, IGeometrySimplifier inGeometrySimplifier)
        {
            this.Format = inFormat;
            this.GeometrySimplifier = inGeometrySimplifier;

            // The size is inIdMax + 1 so that the largest id is a valid index; for example,
            // inIdMax 5 gives slots 0 to 5.
            itemMap = new ItemData[inIdMax + 1];

            for (int id = 0; id < itemMap.Length; id++)
            {
                itemMap[id] = new ItemData();
            }
        }

        public TValue Cast<TValue>(object inValue, Syntax inSyntax) where TValue : class
        {
            return Cast<TValue>(inValue, inSyntax, true);
        }
        public TValue TryCast<TValue>(object inValue, Syntax inSyntax) where TValue : class
        {
            return Cast<TValue>(inValue, inSyntax, false);
        }
        /// <summary>
        /// Resolves a bound value to TValue. Null and VoidObject give null, and a direct instance
        /// is returned as is. For a value whose mapper reports it as complex, the first embedded
        /// item that is a TValue is returned; anything else gives null.
        /// </summary>
        private TValue Cast<TValue>(object inValue, Syntax inSyntax, bool inThrowException) where TValue : class
        {
            if (inValue == null || inValue == Syntax.VoidObject)
            {
                return null;
            }
            var itemRef = inValue as TValue;
            if (itemRef != null)
            {
                return itemRef;
            }
            if (inValue != null)
            {
                // A complex value wraps several items, and the mapper for its runtime type exposes
                // them, so a caller asking for one of the embedded types still gets a match.
                var itemMapper = ItemMapperStore.Current.GetItemMapperFromItemType(Format, inValue.GetType());
                if (itemMapper?.IsComplex() == true)
                {
                    foreach (var item in itemMapper.GetEmbeddedItems(inValue))
                    {
                        itemRef = item as TValue;
                        if (itemRef != null)
                        {
                            return itemRef;
                        }
                    }
                }
            }

            return null;
        }

        public void BindValue(Syntax inSyntax, Action<IBinder, object, Syntax> inBindAction)
        {
            // Dispatches on the syntax's own override: literals call the action at once,
            // references go through BindReference, and the base implementation throws.
            inSyntax.BindValue(this, Format, inBindAction);
        }

        public void BindReference(int inId, Syntax inSyntax, Action<IBinder, object, Syntax> inBindAction)
        {
            // The id is checked before indexing, so an out-of-range reference raises
            // ExpressReadException rather than an index error.
            EnsureIdInRange(inId);
            var itemData = itemMap[inId];
            // This lock pairs with the one in AddItem, so checking for the item and queueing the
            // callback happen as one step with respect to an item being set.
            lock (itemData)
            {
                if (itemData.item != null)
                {
                    inBindAction(this, itemData.item, inSyntax);
                }
                else
                {
                    itemData.AddUnboundPointer(inSyntax, inBindAction);
                }
            }
        }

        /// <summary>
        /// All child ids are range-checked before anything is stored, so a bad child id leaves the
        /// slot untouched. A second call for an id that already holds an item throws
        /// InvalidOperationException. Storing a null item leaves the slot counted as empty by every
        /// later check.
        /// </summary>
        public void AddItem(int inId, object inItem, int[] inChildren)
        {
            EnsureIdInRange(inId);
            if (inChildren != null)
            {
                for (int i = 0; i < inChildren.Length; i++)
                {
                    EnsureIdInRange(inChildren[i]);
                }
            }
            var itemData = itemMap[inId];
            lock (itemData)
            {
                if (itemData.item != null)
                {
                    throw new InvalidOperationException("Duplicate item instance");
                }
                itemData.SetItem(inItem, inChildren);
            }
        }

        private void EnsureIdInRange(int inId)
        {
            // The uint cast folds the negative check into one comparison: -1 becomes 4294967295,
            // which is never below the length, so negative and too-large ids both throw.
            if ((uint)inId >= (uint)itemMap.Length)
            {
                throw new ExpressReadException(string.Format("Cannot bind undefined pointer {0}", inId));
            }
        }
        #region Range processing functions
        /// <summary>
        /// Splits [from, to) into consecutive half-open ranges of inRangeSize, with the last one
        /// cut short; for example, 0 to 10 with size 4 gives (0,4), (4,8) and (8,10). An empty span
        /// gives no ranges.
        /// </summary>
        private static IList<Tuple<int, int>> CreateRanges(int inFromInclusive, int inToExclusive, int inRangeSize)
        {
            var ranges = new List<Tuple<int, int>>(10); // arbitrary starting size of 10
            for (int i = inFromInclusive; i < inToExclusive; i += inRangeSize)
            {
                var start = i;
                var end = i + inRangeSize;
                if (end > inToExclusive)
                {
                    end = inToExclusive;
                }
                ranges.Add(Tuple.Create(start, end));
            }
            return ranges;
        }
        /// <summary>
        /// Uses one fewer worker than there are processors, with a minimum of one. Integer division
        /// can add a short extra range: 100 ids on 8 processors gives procCount 7, size 14, and
        /// eight ranges, the last being (98,100). A span smaller than procCount falls back to size
        /// 1.
        /// </summary>
        private static void ForRange(int inFromInclusive, int inToExclusive, Action<int, int> inAction, ParallelOptions inParallelOptions)
        {
            var procCount = Math.Max(1, Environment.ProcessorCount - 1);
            var rangeSize = (inToExclusive - inFromInclusive) / procCount;
            if (rangeSize == 0)
            {
                rangeSize = 1;
            }
            var ranges = CreateRanges(inFromInclusive, inToExclusive, rangeSize);
            // An exception in one range is collected rather than stopping the others. All
            // collected exceptions are rethrown together as one AggregateException after every
            // range finishes.
            var exceptions = new ConcurrentQueue<Exception>();
            Parallel.ForEach(ranges, inParallelOptions, (range) => {
                try
                {
                    inAction(range.Item1, range.Item2);
                }
                catch(Exception ex)
                {
                    exceptions.Enqueue(ex);
                }
            });
            if (exceptions.Count > 0)
            {
                throw new AggregateException("Binder.BindRemainingValues : Exception(s) in ForRange", exceptions);
            }
        }
        #endregion
        /// <summary>
        /// Runs once, after every AddItem call. Reported progress starts at 80 and rises by one
        /// point per tenth of the map. For example, 1000 slots give progressEnd 100, so slot 500
        /// reports 85 and the last slot in the sequential path reports 89, while the parallel
        /// counter reaches 90.
        /// </summary>
        public void BindRemainingValues(bool inParallelProcessing, CancellationToken inCancellationToken, IProgress<GalriVo.Core.Types.ProgressValue> inProgress)
        {
            double progressEnd = itemMap.Length / 10.0;
            // bind pointers to items we create
            if (inParallelProcessing)
            {
                var progress = 0;
                var lastProgress = 0;
                var parallelOptions = new ParallelOptions() { CancellationToken = inCancellationToken };
                ForRange(0, itemMap.Length, (start, end) =>
                {
                    // Each range is walked from its end down to its start. Ranges do not overlap,
                    // so no two workers handle the same slot; AddParent still locks child slots,
                    // because those can lie in another worker's range.
                    for ( int id = end - 1; id >= start; id-- )
                    {
                        // The counter is shared by all workers, so the percentage reflects slots
                        // finished anywhere rather than within one range.
                        Interlocked.Increment(ref progress);
                        if (inProgress != null)
                        {
                            var thisProgress = 80 + (int)(progress / progressEnd);
                            if (thisProgress > lastProgress)
                            {
                                lastProgress = thisProgress;
                                inProgress.Report(new Core.Types.ProgressValue(thisProgress));
                            }
                        }

                        var itemData = itemMap[id];
                        // Parent links for a slot are added before its callbacks run. A callback
                        // can still run before later slots record their links, so parent queries
                        // are complete only after this method returns.
                        itemData.AddParent(id, this);

                        var unboundPointers = itemData.unboundPointers;
                        if (unboundPointers != null)
                        { // exception for undefined is not needed here
                            // In this path, a queued reference to an id that never received an
                            // item is replayed with a null item.
                            var item = itemData.item;
                            for (int i = 0; i < unboundPointers.Count; i++)
                            {
                                var unbound = unboundPointers[i];
                                var syntax = unbound.Item1;
                                unbound.Item2(this, item, syntax);
                            }
                        }
                    }
                }, parallelOptions);
                inCancellationToken.ThrowIfCancellationRequested();
            }
            else
            {
                var lastProgress = 0;
                for (int id = 0; id < itemMap.Length; id++)
                {
                    if (inProgress != null)
                    {
                        var thisProgress = 80 + (int)(id / progressEnd);
                        if (thisProgress > lastProgress)
                        {
                            lastProgress = thisProgress;
                            inProgress.Report(new Core.Types.ProgressValue(thisProgress));
                        }
                    }

                    var itemData = itemMap[id];
                    itemData.AddParent(id, this);

                    var unboundPointers = itemData.unboundPointers;
                    if (unboundPointers != null)
                    {
                        var item = itemData.item;
                        // Queued callbacks with no item mean a reference to an undefined id. Id 0
                        // is exempt, so references to it are replayed with null.
                        if (item == null && id != 0)
                        {
                            var unbound = unboundPointers[0];
                            var syntax = unbound.Item1;
                            throw new ExpressReadException(string.Format("Cannot bind undefined pointer {0}", id));
                        }

                        for (int i = 0; i < unboundPointers.Count; i++)
                        {
                            var unbound = unboundPointers[i];
                            var syntax = unbound.Item1;
                            unbound.Item2(this, item, syntax);
                        }
                        // Cancellation is checked only after slots that had queued callbacks, so a
                        // long run of slots without references is not interrupted.
                        inCancellationToken.ThrowIfCancellationRequested();
                    }
                }
            }

        }

        /// <summary>
        /// Returns true only when the item at inId exists and at least one recorded parent slot
        /// holds an item. Parents are filled by BindRemainingValues, so before that runs this
        /// returns false.
        /// </summary>
        public bool HasParentItems(int inId)
        {
            var itemData = itemMap[inId];
            if (itemData.item != null)
            {
                foreach (var parentId in itemData.parents)
                {
                    if (itemMap[parentId].item != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lazily yields the item of each parent slot. The set keeps each parent id once, even if
        /// that parent lists the child several times, and gives no particular order.
        /// </summary>
        public IEnumerable<object> GetParentItems(int inId)
        {
            var itemData = itemMap[inId];
            if (itemData.item != null)
            {
                foreach (var parentId in itemData.parents)
                {
                    var parentData = itemMap[parentId];
                    if (parentData.item != null)
                    {
                        yield return parentData.item;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only parents whose item is a TItem; empty slots fail the as-cast and are skipped.
        /// </summary>
        public IEnumerable<TItem> GetParentItems<TItem>(int inId) where TItem : class
        {
            var itemData = itemMap[inId];
            if (itemData.item != null)
            {
                foreach (var parentId in itemData.parents)
                {
                    var parentData = itemMap[parentId];
                    var item = parentData.item as TItem;
                    if (item != null)
                    {
                        yield return item;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first parent of type TItem in set order, with its id in outId. When the item
        /// at inId is missing or no parent matches, outId stays -1 and null is returned.
        /// </summary>
        public TItem GetFirstParentItemOrDefault<TItem>(int inId, out int outId) where TItem : class
        {
            outId = -1;
            var itemData = itemMap[inId];
            if (itemData.item != null)
            {
                foreach (var parentId in itemData.parents)
                {
                    var parentData = itemMap[parentId];
                    var item = parentData.item as TItem;
                    if (item != null)
                    {
                        outId = parentId;
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns null, not an empty list, when the item at inId is absent. Otherwise it returns
        /// the (parent id, parent item) pairs for parents of type TItem, which may be an empty
        /// list.
        /// </summary>
        public IList<Tuple<int, TItem>> GetParentTuples<TItem>(int inId) where TItem : class
        {
            var itemData = itemMap[inId];
            if (itemData.item != null)
            {
                var list = new List<Tuple<int, TItem>>(itemData.parents.Count);
                foreach (var parentId in itemData.parents)
                {
                    var parentData = itemMap[parentId];
                    var item = parentData.item as TItem;
                    if (item != null)
                    {
                        list.Add(new Tuple<int, TItem>(parentId, item));
                    }
                }
                return list;
            }
            return null;
        }
        /// <summary>
        /// Adds into the caller's set, so an item reached more than once is stored once. The
        /// non-recursive branch adds only direct children that have items; the recursive branch
        /// adds every descendant reachable through present items.
        /// </summary>
        public void GetChildItems(int inId, bool inRecursive, HashSet<object> inSet)
        {
            var itemData = itemMap[inId];
            if (itemData.item != null && itemData.children != null)
            {
                if (!inRecursive)
                {
                    for (int i = 0; i < itemData.children.Length; i++)
                    {
                        var childItemData = itemMap[itemData.children[i]];
                        if (childItemData.item != null)
                        {
                            inSet.Add(childItemData.item);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < itemData.children.Length; i++)
                    {
                        GetChildren(this, itemData.children[i], inSet);
                    }
                }

            }
        }
        /// <summary>
        /// Works depth-first: descendants are added before the item itself, and an empty slot stops
        /// the descent at that point.
        /// </summary>
        private static void GetChildren(Binder inBinder, int inId, HashSet<object> inSet)
        {
            var itemData = inBinder.itemMap[inId];
            if (itemData.item != null)
            {
                if (itemData.children != null)
                {
                    for (int i = 0; i < itemData.children.Length; i++)
                    {
                        GetChildren(inBinder, itemData.children[i], inSet);
                    }
                }
                inSet.Add(itemData.item);
            }
        }
        /// <summary>
        /// Finds which listed child id holds inChild, comparing by reference. Returns -1 when inId
        /// has no children or none matches.
        /// </summary>
        public int GetChildId(int inId, object inChild)
        {
            var itemData = itemMap[inId];
            if (itemData.children == null)
            {
                return -1;
            }
            for (int i = 0; i < itemData.children.Length; i++)
            {
                var childId = itemData.children[i];
                if (inChild == itemMap[childId].item)
                {
                    return childId;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the live array, not a copy, so changes made through it affect this binder.
        /// </summary>
        public ItemData[] GetItemMap()
        {
            return this.itemMap;
        }
        /// <summary>
        /// Yields items in ascending id order and skips empty slots.
        /// </summary>
        public IEnumerable<object> GetItems()
        {
            for (int id = 0; id < itemMap.Length; id++)
            {
                var dataItem = itemMap[id];
                var item = dataItem.item;
                if (item != null)
                {
                    yield return item;
                }
            }
        }
        /// <summary>
        /// Matches the exact runtime type only, so subclasses of inType are not returned, unlike
        /// GetItems&lt;TItem&gt;.
        /// </summary>
        public IEnumerable<object> GetItems(Type inType)
        {
            for (int id = 0; id < itemMap.Length; id++)
            {
                var dataItem = itemMap[id];
                var item = dataItem.item;
                if (item != null && item.GetType() == inType)
                {
                    yield return item;
                }
            }
        }
        public IEnumerable<TItem> GetItems<TItem>() where TItem : class
        {
            for (int id = 0; id < itemMap.Length; id++)
            {
                var dataItem = itemMap[id];
                var item = dataItem.item as TItem;
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Scans linearly with reference equality and returns the lowest matching id, or -1; each
        /// call costs time in proportion to the map size.
        /// </summary>
        public int GetId(object inItem)
        {
            for (int id = 0; id < itemMap.Length; id++)
            {
                var dataItem = itemMap[id];
                if (dataItem.item == inItem)
                {
                    return id;
                }
            }
            return -1;
        }
        /// <summary>
        /// A plain int comparer for the parent sets, where equality and hash are the value itself.
        /// </summary>
        internal sealed class IntEqualityComparer : IEqualityComparer<int>
        {
            public static readonly IntEqualityComparer Instance = new IntEqualityComparer();
            public bool Equals(int x, int y) => x == y;

            public int GetHashCode(int obj) => obj;
        }
        /// <summary>
        /// One slot per id. It holds the created item, the ids that item references (children), the
        /// ids that reference it (parents, filled during BindRemainingValues) and callbacks queued
        /// until the item exists. The instance also serves as the lock used by BindReference,
        /// AddItem and AddParent.
        /// </summary>
        internal sealed class ItemData
        {
            public object item { get; private set; }
            public List<Tuple<Syntax, Action<IBinder, object, Syntax>>> unboundPointers { get; private set; }
            public readonly HashSet<int> parents;
            public int[] children { get; private set; }

            public ItemData()
            {
                item = null;
                unboundPointers = null;
                children = null;
                parents = new HashSet<int>(IntEqualityComparer.Instance);
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void SetItem(object inItem, int[] inChildren)
            {
                this.item = inItem;
                this.children = inChildren;
            }

            /// <summary>
            /// The list is created only on first use, so slots that are never referenced before
            /// their item exists carry no list; callers hold the slot lock.
            /// </summary>
            public void AddUnboundPointer(Syntax inSyntax, Action<IBinder, object, Syntax> inBindAction)
            {
                var unboundPointer = Tuple.Create(inSyntax, inBindAction);

                if (unboundPointers == null)
                {
                    unboundPointers = new List<Tuple<Syntax, Action<IBinder, object, Syntax>>>() { unboundPointer };
                }
                else
                {
                    unboundPointers.Add(unboundPointer);
                }
            }

            /// <summary>
            /// Registers inId as a parent in each child slot, locking the child because, during
            /// parallel binding, parents in different ranges may share a child.
            /// </summary>
            public void AddParent(int inId, Binder inBinder)
            {
                if (children == null)
                {
                    // not all parts have children
                    return;
                }
                for (int i = 0; i < children.Length; i++)
                {
                    var childId = children[i];
                    var childData = inBinder.itemMap[childId];
                    lock (childData)
                    {
                        childData.parents.Add(inId);
                    }
                }
            }
        }
    }
}
