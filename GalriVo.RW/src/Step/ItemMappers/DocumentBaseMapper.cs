/*
 * Maps a DOCUMENT record to and from an item through abstract accessors. It adds four attributes
 * after those the base mapper handles: three strings and a reference to a document type. Read
 * consumes values from the syntax list in the same order Write emits them, so both must change
 * together. The reference is also reported by GetReferencedItems.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DocumentBaseMapper<TItem, TDocumentType>
        : ItemMapper<TItem>
        where TItem : class, new()
        where TDocumentType : class
    {
        #region Private Fields

        /// <summary>
        /// The single record name this mapper claims; GetSyntaxes and GetSyntax both return it.
        /// </summary>
        private static readonly string[] syntaxes = new[]
        {
            "DOCUMENT"
        };

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Derived mappers supply these accessors, so the read and write logic here does not depend
        /// on the concrete item class.
        /// </summary>
        protected abstract void SetId(TItem inItem, string inId);
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetKind(TItem inItem, TDocumentType inKind);
        protected abstract string GetId(TItem inItem);
        protected abstract string GetName(TItem inItem);
        protected abstract string GetDescription(TItem inItem);
        protected abstract TDocumentType GetKind(TItem inItem);

        #endregion Protected Methods

        #region Public Methods

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(
            string inSyntax,
            IBinder inBinder,
            SyntaxList inSyntaxList,
            TItem inItem,
            ref int ioPos,
            bool inOnlySyntaxData)
        {
            // The base attributes come first, so ioPos already points past them when this method
            // starts reading its own values.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // The kind is a reference, so it goes through the binder, whose callback casts the
            // bound value to TDocumentType and stores it.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (IBinder b, object v, Syntax s) => SetKind(inItem, b.Cast<TDocumentType>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            // The kind is the only reference this level adds; the three strings are plain values
            // and are not listed.
            yield return GetKind(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetName(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceSyntax<TDocumentType>(GetKind(inItem));
        }

        #endregion Protected Methods
    }
}
