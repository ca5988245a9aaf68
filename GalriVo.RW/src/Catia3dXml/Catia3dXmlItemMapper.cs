/*
 * Keeps the mappers that turn 3DXML model objects into items, grouped by schema version, and gives
 * mappers a typed base class. The singleton store creates one Mapping for every
 * Catia3dXmlShemaVersion value and then registers the default mappers. Each Mapping holds a
 * default table and a user table, both keyed by syntax string and by item type. Lookups try the
 * user table first, then the defaults, and return null if neither has a match. Catia3dXmlReader
 * finds a mapper by the model's type name and calls InstanciateAndReadItemFrom. The base class
 * casts each untyped interface argument to TItem and forwards it to a protected typed virtual that
 * subclasses override.
 */
using GalriVo.RW.Catia3dXml.Extensions;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;

namespace GalriVo.RW.Catia3dXml
{
    public sealed class Catia3dXmlItemMapperStore
    {
        /// <summary>
        /// Built once by the static constructor. While the private constructor runs, including
        /// AddDefaultMappers, this field and Current are still null, so registration code must use
        /// the store it is handed.
        /// </summary>
        private static readonly Catia3dXmlItemMapperStore instance;
        private readonly Dictionary<Catia3dXmlShemaVersion, Mapping> mappings;

        public static Catia3dXmlItemMapperStore Current => instance;

        static Catia3dXmlItemMapperStore()
        {
            instance = new Catia3dXmlItemMapperStore();
        }

        private Catia3dXmlItemMapperStore()
        {
            mappings = new Dictionary<Catia3dXmlShemaVersion, Mapping>(2);
            // Every enum value gets a Mapping before any mapper is added, so indexing mappings
            // with a defined value never misses; a value outside the enum throws
            // KeyNotFoundException.
            foreach (Catia3dXmlShemaVersion format in Enum.GetValues(typeof(Catia3dXmlShemaVersion)))
            {
                mappings.Add(format, new Mapping());
            }
            AddDefaultMappers();
        }

        internal Mapping GetMapping(Catia3dXmlShemaVersion inFormat)
        {
            return mappings[inFormat];
        }

        /// <summary>
        /// Removes only user-added mappers; the defaults stay, so later lookups fall back to them.
        /// </summary>
        public void Clear()
        {
            foreach (Mapping mapping in mappings.Values)
            {
                mapping.Clear();
            }
        }

        /// <summary>
        /// Throws ArgumentException if a user mapper with the same syntax was already added for
        /// this version.
        /// </summary>
        public void AddMapper(Catia3dXmlShemaVersion inFormat, ICatia3dXmlItemMapper inItemMapper)
        {
            mappings[inFormat].AddMapper(inItemMapper);
        }

        public ICatia3dXmlItemMapper GetItemMapperFromSyntax(Catia3dXmlShemaVersion inFormat, string inSyntax)
        {
            return mappings[inFormat].GetItemMapperFromSyntax(inSyntax);
        }

        public ICatia3dXmlItemMapper GetItemMapperFromItemType(Catia3dXmlShemaVersion inFormat, Type inItemType)
        {
            return mappings[inFormat].GetItemMapperFromItemType(inItemType);
        }

        internal void AddDefaultMapper(Catia3dXmlShemaVersion inFormat, ICatia3dXmlItemMapper inItemMapper)
        {
            mappings[inFormat].AddDefaultMapper(inItemMapper);
        }

        internal void AddDefaultMappers()
        {
            ItemMapperStoreExtensions.AddDefaultCatia3dXmlMappers(this);
        }
    }

    public abstract partial class Catia3dXmlItemMapper<TItem> : ICatia3dXmlItemMapper where TItem : class, new()
    {
        public virtual Type GetItemType()
        {
            return typeof(TItem);
        }

        public abstract string GetSyntax();

        /// <summary>
        /// Drops null results of the typed overload; the cast throws InvalidCastException if inItem
        /// is a non-null object of another type.
        /// </summary>
        public virtual IEnumerable<object> GetReferencedItems(object inItem)
        {
            foreach (object item in GetReferencedItems((TItem)inItem))
            {
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        protected virtual IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            yield break;
        }

        public virtual object InstanciateItem(string inSyntax)
        {
            return Instanciate(inSyntax);
        }

        /// <summary>
        /// The syntax is ignored by default; the new() constraint on TItem is what allows this
        /// parameterless construction.
        /// </summary>
        protected virtual TItem Instanciate(string inSyntax)
        {
            return new TItem();
        }

        /// <summary>
        /// The arguments are reordered: the item is first here and fourth in Read.
        /// </summary>
        public virtual void ReadItem(object inItem, string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader, bool inOnlySyntaxData)
        {
            Read(inSyntax, inBinder, inReader, (TItem)inItem, inOnlySyntaxData);
        }

        protected virtual void Read(string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader, TItem inItem, bool inOnlySyntaxData)
        {
        }

        public virtual void ApplyUnits(int inId, object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile)
        {
            ApplyUnitsTyped(inId, (TItem)inItem, inBinder, inFile);
        }

        protected virtual void ApplyUnitsTyped(int inId, TItem inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile)
        {
        }

        public virtual void AfterReadingFile(int inId, object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile)
        {
            AfterReadingFileTyped(inId, (TItem)inItem, inBinder, inFile);
        }

        protected virtual void AfterReadingFileTyped(int inId, TItem inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile)
        {
        }

        /// <summary>
        /// Creates the item through Instanciate, so an override there also applies here.
        /// </summary>
        public virtual object InstanciateAndReadItem(string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader)
        {
            TItem item = Instanciate(inSyntax);
            Read(inSyntax, inBinder, inReader, item, false);

            return item;
        }

        public virtual object InstanciateAndReadItemFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, object inItemFrom)
        {
            // The syntax passed to Instanciate is this mapper's own syntax, so overrides of
            // Instanciate see that name.
            string syntax = GetSyntax();
            TItem item = Instanciate(syntax);
            // Catia3dXmlReader passes the deserialized root model as inItemFrom, together with the
            // opened archive and the still-empty file.
            ReadItemFrom(inArchive, inFile, item, inBinder, inItemFrom, false);

            return item;
        }

        public virtual void SetGeneralAttributes(object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            SetGeneralAttributesTyped((TItem)inItem, inBinder, inFile, inVisible, inSelectable);
        }

        /// <summary>
        /// Besides GetSyntax, this is the only abstract typed hook, so every concrete mapper must
        /// implement it.
        /// </summary>
        protected abstract void SetGeneralAttributesTyped(TItem inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable);
    }

    internal class Mapping
    {
        private readonly Dictionary<string, ICatia3dXmlItemMapper> itemMapperFromSyntax;
        private readonly Dictionary<Type, ICatia3dXmlItemMapper> itemMapperFromItemType;
        private readonly Dictionary<string, ICatia3dXmlItemMapper> userItemMapperFromSyntax;
        private readonly Dictionary<Type, ICatia3dXmlItemMapper> userItemMapperFromItemType;

        public Mapping()
        {
            // Ordinal comparison makes syntax lookup case-sensitive and culture-independent.
            itemMapperFromSyntax = new Dictionary<string, ICatia3dXmlItemMapper>(StringComparer.Ordinal);
            itemMapperFromItemType = new Dictionary<Type, ICatia3dXmlItemMapper>();

            userItemMapperFromSyntax = new Dictionary<string, ICatia3dXmlItemMapper>(StringComparer.Ordinal);
            userItemMapperFromItemType = new Dictionary<Type, ICatia3dXmlItemMapper>();
        }

        public void Clear()
        {
            userItemMapperFromSyntax.Clear();
            userItemMapperFromItemType.Clear();
        }

        /// <summary>
        /// The syntax must be new among user mappers, but the type check looks only at the user
        /// table. A user mapper for a type that already has a default mapper is added and wins type
        /// lookups. A second user mapper for a type already in the user table is reachable only by
        /// syntax.
        /// </summary>
        public void AddMapper(ICatia3dXmlItemMapper inItemMapper)
        {
            userItemMapperFromSyntax.Add(inItemMapper.GetSyntax(), inItemMapper);
            bool sameTypeAsDefault = userItemMapperFromItemType.ContainsKey(inItemMapper.GetItemType());
            if (!sameTypeAsDefault)
            {
                userItemMapperFromItemType.Add(inItemMapper.GetItemType(), inItemMapper);
            }
        }

        /// <summary>
        /// A null inSyntax throws ArgumentNullException from TryGetValue.
        /// </summary>
        public ICatia3dXmlItemMapper GetItemMapperFromSyntax(string inSyntax)
        {
            if (userItemMapperFromSyntax.TryGetValue(inSyntax, out ICatia3dXmlItemMapper mapper))
            {
                return mapper;
            }
            if (itemMapperFromSyntax.TryGetValue(inSyntax, out mapper))
            {
                return mapper;
            }
            return null;
        }

        public ICatia3dXmlItemMapper GetItemMapperFromItemType(Type inItemType)
        {
            if (userItemMapperFromItemType.TryGetValue(inItemType, out ICatia3dXmlItemMapper mapper))
            {
                return mapper;
            }
            if (itemMapperFromItemType.TryGetValue(inItemType, out mapper))
            {
                return mapper;
            }
            return null;
        }

        /// <summary>
        /// Example: default mappers A then B, both for item type T, with syntaxes "A" and "B". Both
        /// are found by syntax, but a lookup by T returns A, because only the first mapper added
        /// for a type is kept.
        /// </summary>
        internal void AddDefaultMapper(ICatia3dXmlItemMapper inItemMapper)
        {
            itemMapperFromSyntax.Add(inItemMapper.GetSyntax(), inItemMapper);
            bool sameTypeAsDefault = itemMapperFromItemType.ContainsKey(inItemMapper.GetItemType());
            if (!sameTypeAsDefault)
            {
                itemMapperFromItemType.Add(inItemMapper.GetItemType(), inItemMapper);
            }
        }
    }
}
