/*
 * Holds one process-wide registry, built by the static constructor, that keeps the item mappers
 * for each ExpressFormat and turns keyword strings into ushort ids and back. The constructor fixes
 * the ids of eight ISO 10303-21 structure keywords, creates an empty Mapping for every
 * ExpressFormat value, then registers the STEP and IFC default mappers. Registering a mapper
 * through AddMapper or AddDefaultMapper also interns every syntax it reports, so GetKeyword can
 * turn that id back into its string. The two keyword dictionaries are filled together, one pair at
 * a time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GalriVo.RW.Ifc.Extensions;
using GalriVo.RW.Step.Extensions;

namespace GalriVo.RW.Express
{
    public sealed class ItemMapperStore
    {
        private static readonly ItemMapperStore instance;
        /// <summary>
        /// One Mapping per ExpressFormat value; every lookup indexes it directly, and the
        /// constructor adds each defined enum value so these lookups find an entry.
        /// </summary>
        private readonly Dictionary<ExpressFormat, Mapping> mappings;

        /// <summary>
        /// Next keyword id to hand out; advanced in the constructor and, after that, only inside
        /// the lock in GetKeywordId.
        /// </summary>
        private ushort lastKeywordId;
        private readonly ConcurrentDictionary<string, ushort> idByKeyword;
        private readonly ConcurrentDictionary<ushort, string> keywordById;

        /// <summary>
        /// Ids of the fixed structure keywords, set once in the constructor in order: ISO-10303-21
        /// is 0, END-ISO-10303-21 is 1, and so on up to FILE_SCHEMA at 7.
        /// </summary>
        private readonly int magicHeaderId;
        private readonly int magicFooterId;
        private readonly int headerKeywordId;
        private readonly int endSectionKeywordId;
        private readonly int dataKeywordId;
        private readonly int fileDescriptionKeywordId;
        private readonly int fileNameKeywordId;
        private readonly int fileSchemaKeywordId;

        public int MagicHeaderId => magicHeaderId;
        public int MagicFooterId => magicFooterId;
        public int HeaderKeywordId => headerKeywordId;
        public int DataKeywordId => dataKeywordId;
        public int FileDescriptionKeywordId => fileDescriptionKeywordId;
        public int FileNameKeywordId => fileNameKeywordId;
        public int FileSchemaKeywordId => fileSchemaKeywordId;

        public static ItemMapperStore Current => instance;

        static ItemMapperStore()
        {
            instance = new ItemMapperStore();
        }

        private ItemMapperStore()
        {
            mappings = new Dictionary<ExpressFormat, Mapping>(2);
            idByKeyword = new ConcurrentDictionary<string, ushort>(StringComparer.Ordinal);
            keywordById = new ConcurrentDictionary<ushort, string>();
            // Each line adds the pair to both dictionaries, stores the current id, then advances
            // it; the first keyword gets 0 because lastKeywordId starts at its default value.
            idByKeyword.TryAdd("ISO-10303-21", lastKeywordId); keywordById.TryAdd(lastKeywordId, "ISO-10303-21"); magicHeaderId = lastKeywordId++;
            idByKeyword.TryAdd("END-ISO-10303-21", lastKeywordId); keywordById.TryAdd(lastKeywordId, "END-ISO-10303-21"); magicFooterId = lastKeywordId++;
            idByKeyword.TryAdd("HEADER", lastKeywordId); keywordById.TryAdd(lastKeywordId, "HEADER"); headerKeywordId = lastKeywordId++;
            idByKeyword.TryAdd("ENDSEC", lastKeywordId); keywordById.TryAdd(lastKeywordId, "ENDSEC"); endSectionKeywordId = lastKeywordId++;
            idByKeyword.TryAdd("DATA", lastKeywordId); keywordById.TryAdd(lastKeywordId, "DATA"); dataKeywordId = lastKeywordId++;
            idByKeyword.TryAdd("FILE_DESCRIPTION", lastKeywordId); keywordById.TryAdd(lastKeywordId, "FILE_DESCRIPTION"); fileDescriptionKeywordId = lastKeywordId++;
            idByKeyword.TryAdd("FILE_NAME", lastKeywordId); keywordById.TryAdd(lastKeywordId, "FILE_NAME"); fileNameKeywordId = lastKeywordId++;
            idByKeyword.TryAdd("FILE_SCHEMA", lastKeywordId); keywordById.TryAdd(lastKeywordId, "FILE_SCHEMA"); fileSchemaKeywordId = lastKeywordId++;

            // Every format gets its Mapping before AddDefaultMappers runs, because registration
            // indexes mappings by format.
            foreach (ExpressFormat expressFormat in Enum.GetValues(typeof(ExpressFormat)))
                mappings.Add(expressFormat, new Mapping());

            AddDefaultMappers();
        }

        /// <summary>
        /// Utilized mainly for test purposes.
        /// It allows to reset all substitutors and read a file without any previous item information.
        /// </summary>
        public void Clear()
        {
            // Only the mappers are dropped; interned keywords and their ids stay, so ids handed
            // out earlier still resolve through GetKeyword.
            foreach (var mapping in mappings.Values)
                mapping.Clear();
        }

        public void AddMapper(ExpressFormat inFormat, IItemMapper inItemMapper)
        {
            mappings[inFormat].AddMapper(inItemMapper);
            // Interning each syntax here gives it an id at registration time; the returned id is
            // not needed.
            var syntaxes = inItemMapper.GetSyntaxes();
            foreach (var syntax in syntaxes)
            {
                GetKeywordId(syntax);
            }
        }

        public IItemMapper GetItemMapperFromSyntax(ExpressFormat inFormat, string inSyntax)
        {
            return mappings[inFormat].GetItemMapperFromSyntax(inSyntax);
        }

        public IItemMapper GetItemMapperFromItemType(ExpressFormat inFormat, Type inItemType)
        {
            return mappings[inFormat].GetItemMapperFromItemType(inItemType);
        }

        internal Mapping GetMapping(ExpressFormat inFormat)
        {
            return mappings[inFormat];
        }

        internal void AddDefaultMapper(ExpressFormat inFormat, IItemMapper inItemMapper)
        {
            mappings[inFormat].AddDefaultMapper(inItemMapper);
            var syntaxes = inItemMapper.GetSyntaxes();
            foreach (var syntax in syntaxes)
            {
                GetKeywordId(syntax);
            }
        }

        internal void AddDefaultMappers()
        {
            this.AddDefaultStepMappers();
            this.AddDefaultIfcMappers();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal string GetKeyword(ushort inKeywordId)
        {
            // An id never handed out by the constructor or GetKeywordId makes the dictionary
            // indexer throw KeyNotFoundException.
            return keywordById[inKeywordId];
        }

        /// <summary>
        /// The lock-free lookup handles the common case. Two threads adding the same new keyword
        /// may both take the lock; the second finds the keyword already added and returns its id.
        /// </summary>
        internal ushort GetKeywordId(string inKeyword)
        {
            if (idByKeyword.TryGetValue(inKeyword, out var result))
                return result;
            lock (this)
            {
                if (idByKeyword.TryGetValue(inKeyword, out result))
                    return result;
                // New ids continue after the eight fixed ones in the order keywords are first
                // requested, so the first keyword interned by the default mappers gets 8.
                result = lastKeywordId++;
                idByKeyword.TryAdd(inKeyword, result);
                keywordById.TryAdd(result, inKeyword);
            }

            return result;
        }
    }
}
