using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express.Tokens;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Abstract class for Express files.
    /// </summary>
    /// <seealso cref="GalriVo.Core.RW.IFile" />
    public abstract class ExpressFile : Core.RW.IFile
    {
        #region Constants

        internal const string MagicHeader = @"ISO-10303-21";
        internal const string MagicFooter = @"END-ISO-10303-21";
        internal const string HeaderText = "HEADER";
        internal const string EndSectionText = "ENDSEC";
        internal const string DataText = "DATA";
        internal const string FileDescriptionText = "FILE_DESCRIPTION";
        internal const string FileNameText = "FILE_NAME";
        internal const string FileSchemaText = "FILE_SCHEMA";

        #endregion

        #region Fields

        //Parsing helper values in order to optimize access
        private int itemsCountLastEval = 0;
        /// <summary>
        /// Per-type count cache, keyed by exact runtime type. It is only valid while Items.Count
        /// still equals itemsCountLastEval.
        /// </summary>
        private readonly Dictionary<Type, int> itemNumberByType = new Dictionary<Type, int>(50);

        //Global variable for static lock on parsing tuning
        private static readonly object ThreadLock = new object();

        #endregion

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>The format.</value>
        public abstract ExpressFormat Format { get; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the implementation level.
        /// </summary>
        /// <value>The implementation level.</value>
        public string ImplementationLevel { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime? Timestamp { get; set; }
        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        /// <value>The author.</value>
        public string Author { get; set; }
        /// <summary>
        /// Gets or sets the organization.
        /// </summary>
        /// <value>The organization.</value>
        public string Organization { get; set; }
        /// <summary>
        /// Gets or sets the preprocessor version.
        /// </summary>
        /// <value>The preprocessor version.</value>
        public string PreprocessorVersion { get; set; }
        /// <summary>
        /// Gets or sets the originating system.
        /// </summary>
        /// <value>The originating system.</value>
        public string OriginatingSystem { get; set; }
        /// <summary>
        /// Gets or sets the authorization.
        /// </summary>
        /// <value>The authorization.</value>
        public string Authorization { get; set; }

        /// <summary>
        /// Gets the schemas.
        /// </summary>
        /// <value>The schemas.</value>
        public HashSet<SchemaTypes> Schemas { get; }

        /// <summary>
        /// Gets the definition strings of unsupported schemas.
        /// </summary>
        public List<string> UnsupportedSchemas { get; }

        /// <summary>
        /// Gets the parsed items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public ConcurrentBag<object> Items { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressFile"/> class.
        /// </summary>
        protected ExpressFile()
        {
            // Defaults to the local creation time, so a file that is never given a timestamp still
            // writes one.
            Timestamp = DateTime.Now;
            Schemas = new HashSet<SchemaTypes>();
            UnsupportedSchemas = new List<string>();
            Items = new ConcurrentBag<object>();
        }

        /// <summary>
        /// Determines whether [contains] [the specified type].
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified in type]; otherwise, <c>false</c>.
        /// </returns>
        public bool Any(Type inType)
        {
            // The lock is static, so Any and Count calls are serialized across all files, even
            // though each file has its own cache.
            lock (ThreadLock)
            {
                System.Int32 itemNumber;
                // A cache hit is used only if the item count has not changed since it was stored.
                // Otherwise the whole cache is dropped, because every entry was computed at the
                // old count.
                if (itemNumberByType.TryGetValue(inType, out itemNumber))
                {
                    //check if hash is still valid, if so return result, otherwise remove entry
                    if (itemsCountLastEval == Items.Count)
                        return itemNumber > 0;
                    else
                        itemNumberByType.Clear();
                }

                itemNumber = 0;
                foreach (var item in Items)
                {
                    // Matches the exact type only, so instances of derived types are not counted.
                    // This differs from GetItems<TItem>.
                    if (inType.Equals(item.GetType()))
                        itemNumber++;
                }

                // Example: {A:3} is cached at count 10, and one item is then added. At count 11
                // the cache is cleared before B is stored, so the stale A entry is not kept.
                if (itemsCountLastEval != Items.Count)
                    itemNumberByType.Clear();
                itemNumberByType[inType] = itemNumber;
                itemsCountLastEval = Items.Count;
                // Any is the same computation as Count with a result greater than zero, and it
                // shares the same cache.
                return itemNumber > 0;
            }
        }

        /// <summary>
        /// Counts the specified in type.
        /// </summary>
        /// <param name="inType">Type of the in.</param>
        /// <returns></returns>
        public int Count(Type inType)
        {
            lock (ThreadLock)
            {
                // Same cache rule as Any: an entry is trusted only while Items.Count is unchanged.
                System.Int32 itemNumber;
                if (itemNumberByType.TryGetValue(inType, out itemNumber))
                {
                    //check if hash is still valid, if so return result, otherwise remove entry
                    if (itemsCountLastEval == Items.Count)
                        return itemNumber;
                    else
                        itemNumberByType.Clear();
                }

                itemNumber = 0;
                foreach (var item in Items)
                {
                    // Exact type match only, as in Any.
                    if (inType.Equals(item.GetType()))
                        itemNumber++;
                }

                if (itemsCountLastEval != Items.Count)
                    itemNumberByType.Clear();
                itemNumberByType[inType] = itemNumber;
                itemsCountLastEval = Items.Count;
                return itemNumber;
            }
        }

        /// <summary>
        /// Gets all items that are not reference by other items.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<object> GetTopLevelItems()
        {
            // visitedItems stops the walk from revisiting shared subgraphs and from looping on
            // reference cycles.
            var visitedItems = new HashSet<object>();
            // The result is a lazy query. It is filtered against Items when enumerated, using the
            // referencedItems set fixed here. Items added after this call come back as top-level
            // unless they were already marked.
            var referencedItems = new HashSet<object>();

            //gather all referenced items
            foreach (var item in Items)
            {
                // The walk starts from every item, so an item is excluded if any item references
                // it. An item that only references itself is also excluded.
                MarkReferencedItems(Format, item, visitedItems, referencedItems);
            }

            //return those item which are not referenced by others
            return from item in Items
                   where !referencedItems.Contains(item)
                   select item;
        }

        /// <summary>
        /// Marks the referenced props.
        /// </summary>
        /// <param name="inFormat">The in format.</param>
        /// <param name="item">The item.</param>
        /// <param name="visitedItems">The visited items.</param>
        /// <param name="referencedItems">The referenced items.</param>
        private static void MarkReferencedItems(ExpressFormat inFormat, object item, HashSet<object> visitedItems, HashSet<object> referencedItems)
        {
            // HashSet.Add returns false for an item already seen, which ends the recursion.
            // Recursion depth can reach the length of the longest reference chain.
            if (!visitedItems.Add(item))
                return;

            //get all references and mark all walk the references
            IItemMapper itemMapper = ItemMapperStore.Current.GetItemMapperFromItemType(inFormat, item.GetType());
            // The mapper is found by the item's exact runtime type and this file's Format.
            foreach (var referenceitem in itemMapper.GetReferencedItems(item))
            {
                // Referenced objects are marked and walked even if they are not in Items
                // themselves.
                referencedItems.Add(referenceitem);
                MarkReferencedItems(inFormat, referenceitem, visitedItems, referencedItems);
            }
        }
        /// <summary>
        /// Parses one entity body by wrapping it as "#1=&lt;value&gt;;" inside a minimal DATA
        /// section. Returns null on any exception, on an empty section, or when the result is not a
        /// TObject.
        /// </summary>
        internal static TObject ReadSingleSyntax<TObject>(string inSyntaxValue, IBinder inBinder)
            where TObject : class
        {
            try
            {
                //There is no context of parsing file, so use minimal valid parsing source 
                var fakeFileText = "DATA;" + Environment.NewLine + "#1=" + inSyntaxValue + ";" + Environment.NewLine + "ENDSEC;";
                // The corruption flag from tokenizing is read but not acted on here.
                System.Boolean isCorrupt;
                RootToken rootToken;
                using (var tokenizer = new Tokenizer(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(fakeFileText))))
                {
                    rootToken = tokenizer.GetTokens(CancellationToken.None, null, false, out isCorrupt);
                }

                var lexer = new Lexer(rootToken);
                DataSectionSyntax dataSyntax = lexer.LexDataSection();

                List<EntityInstanceSyntax> items = dataSyntax.ItemInstances;
                // An empty or unparsable body yields no instances, so the result is null rather
                // than an error.
                if (items == null || items.Count == 0)
                    return null;

                //get first EntityInstanceSyntax, and construct Item from it
                EntityInstanceSyntax itemSyntax = items[0];
                if (itemSyntax == null)
                    return null;

                // "as" turns a type mismatch into null instead of throwing.
                return itemSyntax.ItemSyntax.ReadItem(inBinder, inBinder.Format) as TObject;
            }
            catch (Exception)
            {
                // Every exception is swallowed, so callers cannot tell a parse failure from a
                // wrong type.
                return null;
            }
        }

        /// <summary>
        /// Gets the header syntax.
        /// </summary>
        /// <returns></returns>
        internal virtual HeaderSectionSyntax GetHeaderSyntax()
        {
            var headerMacros = new List<HeaderMacroSyntax>();
            // The macros are added in the order FILE_DESCRIPTION, FILE_NAME, FILE_SCHEMA, which is
            // the order the ISO 10303-21 header uses. Description is split with
            // SplitStringIntoParts(256) into a list of strings.
            headerMacros.Add(new HeaderMacroSyntax(ExpressFile.FileDescriptionText,
                new SyntaxList(new SyntaxList(Description.SplitStringIntoParts(256).Select(s => new StringSyntax(s))), new StringSyntax(ImplementationLevel))));

            // Author and Organization are split into lists the same way as Description. The other
            // fields are written as single strings.
            headerMacros.Add(new HeaderMacroSyntax(ExpressFile.FileNameText,
                new SyntaxList(new StringSyntax(Name),
                                    new StringSyntax(Timestamp.HasValue ? Timestamp.Value.ToString("O") : "Unknown"),
                                    new SyntaxList(Author.SplitStringIntoParts(256).Select(s => new StringSyntax(s))),
                                    new SyntaxList(Organization.SplitStringIntoParts(256).Select(s => new StringSyntax(s))),
                                    new StringSyntax(PreprocessorVersion),
                                    new StringSyntax(OriginatingSystem),
                                    new StringSyntax(Authorization))));
            // Supported schemas come first, converted by ToSchemaName, followed by the unsupported
            // definition strings as they were kept. The supported schemas come from a HashSet, so
            // their relative order is not fixed.
            headerMacros.Add(new HeaderMacroSyntax(ExpressFile.FileSchemaText,
                new SyntaxList(new SyntaxList(Schemas.Select(s => s.ToSchemaName()).Concat(UnsupportedSchemas).Select(s => new StringSyntax(s))))));

            return new HeaderSectionSyntax(headerMacros);
        }

        #region Coordinate systems

        private bool isCorrupt = false;
        /// <summary>
        /// Gets a value indicating whether this instance is corrupt.
        /// </summary>
        /// <value><c>true</c> if this instance is corrupt; otherwise, <c>false</c>.</value>
        public bool IsCorrupt
        {
            get { return isCorrupt; }
            set { isCorrupt = value; }
        }


        private CoordinateSystemUpVector coordinateSystemUpVector = CoordinateSystemUpVector.Z;
        /// <summary>
        /// Gets or sets the coordinate system up vector.
        /// </summary>
        /// <value>The coordinate system up vector.</value>
        public CoordinateSystemUpVector CoordinateSystemUpVector
        {
            get { return coordinateSystemUpVector; }
            set
            {
                if (coordinateSystemUpVector == value)
                    return;
                else
                    coordinateSystemUpVector = value;
            }
        }

        private CoordinateSystemFrontVector coordinateSystemFrontVector = CoordinateSystemFrontVector.ParityOddNegative;

        /// <summary>
        /// Gets or sets the coordinate system front vector.
        /// </summary>
        /// <value>The coordinate system front vector.</value>
        public CoordinateSystemFrontVector CoordinateSystemFrontVector
        {
            get { return coordinateSystemFrontVector; }
            set
            {
                if (coordinateSystemFrontVector == value)
                    return;
                else
                    coordinateSystemFrontVector = value;
            }
        }

        private CoordinateSystemType coordinateSystemType = CoordinateSystemType.RightHanded;
        /// <summary>
        /// Gets or sets the type of the coordinate system.
        /// </summary>
        /// <value>The type of the coordinate system.</value>
        public CoordinateSystemType CoordinateSystemType
        {
            get { return coordinateSystemType; }
            set
            {
                if (coordinateSystemType == value)
                    return;
                else
                    coordinateSystemType = value;
            }
        }

        /// <summary>
        /// Tries to get the coordinate system.
        /// </summary>
        /// <param name="outCoordinateSystem">The out coordinate system.</param>
        /// <returns></returns>
        public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
        {
            // Always succeeds. The result is built from the three stored settings, which default
            // to Z up, negative Y front and right-handed.
            outCoordinateSystem = new CoordinateSystem(coordinateSystemUpVector, coordinateSystemFrontVector,
                coordinateSystemType);
            return true;
        }
        #endregion

        #region File

        /// <summary>
        /// Gets a value indicating whether this instance has root item.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has root item; otherwise, <c>false</c>.
        /// </value>
        public bool HasRootItem { get { return false; } }
        /// <summary>
        /// Gets the root item.
        /// </summary>
        /// <returns></returns>
        public object GetRootItem() { return null; }

        /// <summary>
        /// Gets all loaded items.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<object> GetItems() { return Items; }

        /// <summary>
        /// Gets all loaded items of an exact type.
        /// </summary>
        /// <param name="inType">Type of the object</param>
        /// <returns></returns>
        public IEnumerable<object> GetItems(Type inType)
        {
            foreach (var item in Items)
            {
                // Exact type match. Derived types are excluded here but included by
                // GetItems<TItem>.
                if (item.GetType() == inType) yield return item;
            }
        }

        /// <summary>
        /// Gets all loaded items of a given type.
        /// </summary>
        /// <typeparam name="TItem">Type of the object.</typeparam>
        /// <returns></returns>
        public IEnumerable<TItem> GetItems<TItem>() where TItem : class
        {
            foreach (var item in Items)
            {
                // "as" also matches derived types and interfaces.
                var typedItem = item as TItem;
                if (typedItem != null) yield return typedItem;
            }
        }

        /// <summary>
        /// Tries to get all the items of a specific type.
        /// </summary>
        /// <typeparam name="TItem1">Type of the T item1.</typeparam>
        /// <param name="outItems1">The items1.</param>
        public void GetItems<TItem1>(out HashSet<TItem1> outItems1)
            where TItem1 : class
        {
            // Reference equality keeps distinct items that compare equal by value as separate
            // entries.
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            foreach (var item in Items)
            {
                var item1 = item as TItem1;
                if (item1 != null)
                    outItems1.Add(item1);
            }
        }

        /// <summary>
        /// Tries to get all the items of a specific type.
        /// </summary>
        /// <typeparam name="TItem1">Type of the T item1.</typeparam>
        /// <typeparam name="TItem2">Type of the T item2.</typeparam>
        /// <param name="outItems1">The items1.</param>
        /// <param name="outItems2">The items2.</param>
        public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
            where TItem1 : class
            where TItem2 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            foreach (var item in Items)
            {
                // The checks are independent, so one item can land in several of the output sets.
                var item1 = item as TItem1;
                if (item1 != null)
                    outItems1.Add(item1);
                var item2 = item as TItem2;
                if (item2 != null)
                    outItems2.Add(item2);
            }
        }

        /// <summary>
        /// Gets all the item by specified types.
        /// </summary>
        /// <typeparam name="TItem1">Type of the T item1.</typeparam>
        /// <typeparam name="TItem2">Type of the T item2.</typeparam>
        /// <typeparam name="TItem3">Type of the T item3.</typeparam>
        /// <param name="outItems1">The items1.</param>
        /// <param name="outItems2">The items2.</param>
        /// <param name="outItems3">The items3.</param>
        public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            foreach (var item in Items)
            {
                // As in the two-type overload, an item matching several type parameters is added
                // to each set.
                var item1 = item as TItem1;
                if (item1 != null)
                    outItems1.Add(item1);
                var item2 = item as TItem2;
                if (item2 != null)
                    outItems2.Add(item2);
                var item3 = item as TItem3;
                if (item3 != null) outItems3.Add(item3);
            }
        }

        /// <summary>
        /// Gets all the item by specified types.
        /// </summary>
        /// <typeparam name="TItem1">Type of the T item1.</typeparam>
        /// <typeparam name="TItem2">Type of the T item2.</typeparam>
        /// <typeparam name="TItem3">Type of the T item3.</typeparam>
        /// <typeparam name="TItem4">Type of the T item4.</typeparam>
        /// <param name="outItems1">The items1.</param>
        /// <param name="outItems2">The items2.</param>
        /// <param name="outItems3">The items3.</param>
        /// <param name="outItems4">The items4.</param>
        public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2, out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4)
            where TItem1 : class
            where TItem2 : class
            where TItem3 : class
            where TItem4 : class
        {
            outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
            outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
            outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
            outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());
            foreach (var item in Items)
            {
                // The same single pass over Items fills all four sets, with independent checks per
                // type.
                var item1 = item as TItem1;
                if (item1 != null)
                    outItems1.Add(item1);
                var item2 = item as TItem2;
                if (item2 != null)
                    outItems2.Add(item2);
                var item3 = item as TItem3;
                if (item3 != null)
                    outItems3.Add(item3);
                var item4 = item as TItem4;
                if (item4 != null)
                    outItems4.Add(item4);
            }
        }
        #endregion
    }
}
