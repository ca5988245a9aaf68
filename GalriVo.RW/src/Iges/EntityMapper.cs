namespace GalriVo.RW.Iges
{
    /// <summary>
    /// A mapper used to write / read a Item into an IGES file.
    /// </summary>
    /// <typeparam name="TItem">The type of the item.</typeparam><seealso cref="IEntityMapper" />
    public abstract class EntityMapper<TItem> : IEntityMapper
      where TItem : class, new()
    {
        /// <inheritdoc/>
        public abstract GalriVo.RW.Iges.Entities.IgesEntityType GetSyntaxes();

        /// <summary>
        /// Gets the most specialized synax for the specified item.
        /// </summary>
        /// <inheritdoc cref="GetItemSyntax(object)"/>
        protected abstract GalriVo.RW.Iges.Entities.IgesEntityType GetSyntax(TItem inItem);

        /// <inheritdoc/>
        public virtual System.Type GetItemType()
        {
            return typeof(TItem);
        }

        /// <inheritdoc/>
        public GalriVo.RW.Iges.Entities.IgesEntityType GetItemSyntax(object inItem)
        {
            // Throws InvalidCastException if inItem is not a TItem. A null inItem passes through
            // as null.
            return GetSyntax((TItem)inItem);
        }

        /// <inheritdoc/>
        public virtual System.Collections.Generic.IEnumerable<object> GetReferencedItems(object inItem)
        {
            // Nulls yielded by the typed override are dropped here, so overrides may yield null
            // for absent references.
            foreach (var item in GetReferencedItems((TItem)inItem))
            {
                if (item != null)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Gets the entities referenced in the file by the specified item.
        /// </summary>
        /// <param name="inItem">Item to write.</param>
        /// <inheritdoc cref="GetReferencedItems"/>
        protected virtual System.Collections.Generic.IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            // By default an item references no other entities.
            yield break;
        }

        /// <inheritdoc/>
        public virtual object InstanciateItem(GalriVo.RW.Iges.Entities.IgesEntityType inSyntax)
        {
            return Instanciate(inSyntax);
        }

        /// <summary>
        /// Instanciates a new item of the type of the writer.
        /// </summary>
        /// <inheritdoc cref="InstanciateItem"/>
        protected virtual TItem Instanciate(GalriVo.RW.Iges.Entities.IgesEntityType inSyntax)
        {
            // inSyntax is ignored here. Override to pick the item type or initial state per
            // syntax.
            return new TItem();
        }

        /// <inheritdoc/>
        public virtual void ReadItem(object inItem, GalriVo.RW.Iges.Entities.IgesEntityType inSyntax, IIgesBinder inBinder, IgesDirectoryData directoryData, System.Collections.Generic.List<string> parameters, bool inOnlySyntaxData)
        {
            // Parsing starts at the first parameter. Read advances pos as it consumes values.
            var pos = 0;
            Read(inSyntax, inBinder, directoryData, parameters, (TItem)inItem, ref pos, inOnlySyntaxData);
        }

        /// <summary>
        /// Reads an item of the type of the mapper.
        /// </summary>
        /// <param name="inItem">Item to read. It is of the correct type.</param>
        /// <inheritdoc cref="ReadItem"/>
        protected virtual void Read(GalriVo.RW.Iges.Entities.IgesEntityType inSyntax, IIgesBinder inBinder, IgesDirectoryData directoryData, System.Collections.Generic.List<string> parameters, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
        }

        /// <inheritdoc/>
        public virtual void ApplyUnits(int inId, object inItem, IIgesBinder inBinder, IgesFile inFile)
        {
            ApplyUnitsTyped(inId, (TItem)inItem, inBinder, inFile);
        }

        /// <summary>
        /// Applies the units const.
        /// </summary>
        protected virtual void ApplyUnitsTyped(int inId, TItem inItem, IIgesBinder inBinder, IgesFile inFile)
        {
        }

        /// <inheritdoc/>
        public virtual void AfterReadingFile(int inId, object inItem, IIgesBinder inBinder, IgesFile inFile)
        {
            AfterReadingFileTyped(inId, (TItem)inItem, inBinder, inFile);
        }

        /// <summary>
        /// After reading the file.
        /// </summary>
        protected virtual void AfterReadingFileTyped(int inId, TItem inItem, IIgesBinder inBinder, IgesFile inFile)
        {
        }

        /// <inheritdoc/>
        public virtual object InstanciateAndReadItem(GalriVo.RW.Iges.Entities.IgesEntityType inSyntax, IIgesBinder inBinder, IgesDirectoryData directoryData, System.Collections.Generic.List<string> parameters)
        {
            var ret = Instanciate(inSyntax);
            // Unlike ReadItem, this always reads the full data (inOnlySyntaxData is false).
            int t = 0;
            Read(inSyntax, inBinder, directoryData, parameters, ret, ref t, false);
            return ret;
        }
    }
}
