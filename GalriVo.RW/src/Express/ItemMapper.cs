using System.Collections.Generic;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Express
{
    /// <summary>
    /// Class is used to map item types with their string values.
    /// </summary>
    /// <typeparam name="TItem">Type of the item.</typeparam>
    public abstract class ItemMapper<TItem> : IItemMapper where TItem : class, new()
    {
        /// <summary>
        /// Gets the medatata syntaxes for TItem.
        /// </summary>
        public abstract string[] GetSyntaxes();

        /// <summary>
        /// Gets the syntax for this instance.
        /// </summary>
        /// <param name="inItem">The relative TItem instance.</param>
        protected abstract string GetSyntax(TItem inItem);

        public virtual bool IsSub => false;

        /// <summary>
        /// Returns the type of this item mapper item.
        /// </summary>
        public virtual System.Type GetItemType()
        {
            return typeof (TItem);
        }

        /// <summary>
        /// Gets the item syntax.
        /// </summary>
        /// <param name="inItem">The item.</param>
        public string GetItemSyntax(object inItem)
        {
            return GetSyntax((TItem)inItem);
        }

        /// <summary>
        /// Gets the item main syntax.
        /// </summary>
        /// <param name="inItem">The item.</param>
        public virtual string GetMainSyntax(object inItem)
        {
            return GetItemSyntax(inItem);
        }

        /// <summary>
        /// True if the item is not a simple one.
        /// </summary>
        public virtual bool IsComplex()
        {
            return false;
        }

        /// <summary>
        /// When the syntax of the item has a reference to other entities, this method must be overridden to return the referenced entities.
        /// </summary>
        /// <param name="inItem">The item.</param>
        public virtual IEnumerable<object> GetReferencedItems(object inItem)
        {
            // Skips null references, so overrides may yield null for optional attributes.
            foreach (object localItem in this.GetReferencedItems((TItem)inItem))
                if (localItem != null)
                    yield return localItem;
        }

        /// <summary>
        /// When the syntax of the item has a reference to other entities, this method must be overridden to return the referenced entities.
        /// </summary>
        /// <param name="inItem">The item.</param>
        protected virtual IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            yield break;
        }

        /// <summary>
        /// Like GetReferencedItems but for items written inline; nulls are skipped the same way.
        /// </summary>
        public virtual IEnumerable<object> GetEmbeddedItems(object inItem)
        {
            foreach (object localItem in this.GetEmbeddedItems((TItem)inItem))
                if (localItem != null)
                    yield return localItem;
        }

        protected virtual IEnumerable<object> GetEmbeddedItems(TItem inItem)
        {
            yield break;
        }

        /// <summary>
        /// Returns false when the item has no place for an embedded item.
        /// </summary>
        public virtual bool SetEmbeddedItem(object inItem, object inEmbeddedItem)
        {
            return SetEmbeddedItem((TItem)inItem, inEmbeddedItem);
        }

        protected virtual bool SetEmbeddedItem(TItem inItem, object inEmbeddedItem)
        {
            return false;
        }

        /// <summary>
        /// Returns a new instance of default TItem.
        /// </summary>
        /// <param name="inSyntax">Serialized entity into the express file.</param>
        public virtual object InstanciateItem(string inSyntax)
        {
            return this.Instanciate(inSyntax);
        }

        /// <summary>
        /// Returns a new instance of default TItem.
        /// </summary>
        /// <param name="inSyntax">Serialized entity into the express file.</param>
        protected virtual TItem Instanciate(string inSyntax)
        {
            return new TItem();
        }

        /// <summary>
        /// Each call parses from position 0 of inSyntax. With inOnlySyntaxData set, Read should
        /// fill only the fields the syntax carries, because the item may already hold data.
        /// </summary>
        public virtual void ReadItem(object inItem, string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, bool inOnlySyntaxData)
        {
            var pos = 0;
            this.Read(inSyntax, inBinder, inSyntaxList, (TItem) inItem, ref pos, inOnlySyntaxData);
        }

        protected virtual void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
        }

        public virtual void ApplyUnits(int inId, object inItem, IBinder inBinder, ExpressFile inFile)
        {
            this.ApplyUnitsTyped(inId, (TItem) inItem, inBinder, inFile);
        }

        protected virtual void ApplyUnitsTyped(int inId, TItem inItem, IBinder inBinder, ExpressFile inFile)
        {
        }

        public virtual void AfterReadingFile(int inId, object inItem, IBinder inBinder, ExpressFile inFile)
        {
            this.AfterReadingFileTyped(inId, (TItem)inItem, inBinder, inFile);
        }

        protected virtual void AfterReadingFileTyped(int inId, TItem inItem, IBinder inBinder, ExpressFile inFile)
        {
        }

        /// <summary>
        /// Read is called with inOnlySyntaxData false because the item is new.
        /// </summary>
        public virtual object InstanciateAndReadItem(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList)
        {
            var result = this.Instanciate(inSyntax);
            var pos = 0;
            this.Read(inSyntax, inBinder, inSyntaxList, result, ref pos, false);
            return result;
        }

        public IEnumerable<Syntax> WriteItem(IExpressWriter inWriter, object inItem)
        {
            return this.Write(inWriter, (TItem)inItem);
        }

        protected virtual IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            yield break;
        }

        protected virtual IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            yield break;
        }
    }
}
