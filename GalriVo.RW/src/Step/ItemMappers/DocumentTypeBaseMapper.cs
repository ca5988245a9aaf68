/*
 * Maps a DOCUMENT_TYPE record, adding one string attribute after those the base mapper reads and
 * writes. The item's field is reached only through the two abstract accessors, and Read takes
 * exactly one value from the syntax list, matching the single string Write emits.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DocumentTypeBaseMapper<TItem>
        : ItemMapper<TItem>
        where TItem : class, new()
    {
        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "DOCUMENT_TYPE"
        };

        #endregion Private Fields

        #region Protected Methods

        protected abstract void SetProductDataType(TItem inItem, string inProductDataType);

        protected abstract string GetProductDataType(TItem inItem);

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
            // Base attributes are consumed first; afterwards ioPos indexes this type's own value.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetProductDataType(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            // Advancing ioPos by one leaves it at the first value after this record's attributes,
            // for any caller that continues reading.
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetProductDataType(inItem));
        }

        #endregion Protected Methods
    }
}
