using System;
using System.Linq;
using System.Collections.Generic;
using GalriVo.Base.Context;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Types;
using GalriVo.Core.Types;
using GalriVo.RW.Iges.Entities;

namespace GalriVo.RW.Iges
{
    /// <summary>
    /// Represents a dynamic mapper store.
    /// </summary>
    public sealed class EntityMapperStore
    {
        #region Singleton
        private static readonly EntityMapperStore instance;

        /// <summary>
        /// Obtains the current instance.
        /// </summary>
        public static EntityMapperStore Current
        {
            get { return instance; }
        }

        /// <summary>
        /// Initializes the static members of the <see cref="EntityMapperStore"/> class.
        /// </summary>
        static EntityMapperStore()
        {
            // The static constructor creates the single instance before first use, so Current
            // needs no lock.
            instance = new EntityMapperStore();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityMapperStore"/> class.
        /// </summary>
        private EntityMapperStore()
        {
            itemMapperFromSyntax = new Dictionary<IgesEntityType, IEntityMapper>();
            itemMapperFromItemType = new Dictionary<Type, IEntityMapper>();

            userItemMapperFromSyntax = new Dictionary<IgesEntityType, IEntityMapper>();
            userItemMapperFromItemType = new Dictionary<Type, IEntityMapper>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// These dictionaries hold the built-in mappers added through AddDefaultMapper. Clear never
        /// empties them.
        /// </summary>
        readonly Dictionary<IgesEntityType, IEntityMapper> itemMapperFromSyntax;
        readonly Dictionary<Type, IEntityMapper> itemMapperFromItemType;

        /// <summary>
        /// These dictionaries hold the mappers added through AddMapper. They take priority over the
        /// built-in ones on lookup.
        /// </summary>
        readonly Dictionary<IgesEntityType, IEntityMapper> userItemMapperFromSyntax;
        readonly Dictionary<Type, IEntityMapper> userItemMapperFromItemType;

        #endregion

        /// <summary>
        /// Clean all loaded mappers.
        /// </summary>
        public void Clear()
        {
            // Only the mappers added through AddMapper are removed, so lookups fall back to the
            // built-in ones again.
            userItemMapperFromSyntax.Clear();
            userItemMapperFromItemType.Clear();
        }

        /// <summary>
        /// Adds an item mapper in the store.
        /// </summary>
        /// <param name="inItemMapper">Item mapper.</param>
        public void AddMapper(IEntityMapper inItemMapper)
        {
            // Each mapper is keyed by one syntax and one item type. Dictionary.Add throws
            // ArgumentException if either key is already registered, so replacing a mapper needs
            // Clear first.
            userItemMapperFromSyntax.Add(inItemMapper.GetSyntaxes(), inItemMapper);
            userItemMapperFromItemType.Add(inItemMapper.GetItemType(), inItemMapper);
        }

        /// <summary>
        /// Gets an item mapper from a item syntax.
        /// </summary>
        /// <param name="inSyntax">Syntax.</param>
        /// <returns>Item mapper or null.</returns>
        public IEntityMapper GetItemMapperFromSyntax(IgesEntityType inSyntax)
        {
            // A mapper added through AddMapper wins over a built-in mapper for the same syntax.
            // Null means neither store knows the syntax.
            if (userItemMapperFromSyntax.TryGetValue(inSyntax, out IEntityMapper entityMapper))
            {
                return entityMapper;
            }

            if (itemMapperFromSyntax.TryGetValue(inSyntax, out entityMapper))
            {
                return entityMapper;
            }

            return null;
        }

        /// <summary>
        /// Gets an item mapper from a item type.
        /// </summary>
        /// <param name="inItemType">Item type.</param>
        /// <returns>Item mapper or null.</returns>
        public IEntityMapper GetItemMapperFromItemType(Type inItemType)
        {
            // A mapper added through AddMapper wins over a built-in mapper for the same type. Only
            // the exact type is matched, not base types.
            if (userItemMapperFromItemType.TryGetValue(inItemType, out IEntityMapper entityMapper))
            {
                return entityMapper;
            }

            if (itemMapperFromItemType.TryGetValue(inItemType, out entityMapper))
            {
                return entityMapper;
            }

            return null;
        }

        /// <summary>
        /// Adds an item mapper in the store.
        /// </summary>
        /// <param name="inItemMapper">Item mapper.</param>
        internal void AddDefaultMapper(IEntityMapper inItemMapper)
        {
            // Duplicate keys throw here as well, so each built-in syntax and type can be
            // registered only once.
            itemMapperFromSyntax.Add(inItemMapper.GetSyntaxes(), inItemMapper);
            itemMapperFromItemType.Add(inItemMapper.GetItemType(), inItemMapper);
        }
    }
}
