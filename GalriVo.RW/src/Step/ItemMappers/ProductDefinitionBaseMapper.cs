/*
 * Maps a PRODUCT_DEFINITION record onto an item with an id, a description, a formation reference
 * and a frame-of-reference context. Read takes the base attributes first, then reads the two
 * strings directly and passes the two references to the binder, whose callbacks cast and store
 * them through the abstract setters. GetReferencedItems reports the formation and the context
 * after the base's items. Write emits all four attributes after the base syntaxes, in the order
 * Read consumes them.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class ProductDefinitionBaseMapper<TItem, TProductDefinitionFormation, TProductDefinitionContext>
        : ItemMapper<TItem>
        where TItem : class, new()
        where TProductDefinitionFormation : class
        where TProductDefinitionContext : class
    {
        #region Abstract Methods

        protected abstract void SetId(TItem inItem, string inId);

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract void SetFormation(TItem inItem, TProductDefinitionFormation inFormation);

        protected abstract void SetFrameOfReference(TItem inItem,
            TProductDefinitionContext inFrameOfReference);

        protected abstract string GetId(TItem inItem);

        protected abstract string GetDescription(TItem inItem);

        protected abstract TProductDefinitionFormation GetFormation(TItem inItem);

        protected abstract TProductDefinitionContext GetFrameOfReference(TItem inItem);

        #endregion

        #region Base Methods  

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes four values after the base ones. If base.Read leaves ioPos at p, the id is at
        /// p, the description at p+1, the formation at p+2 and the context at p+3, and ioPos leaves
        /// at p+4.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder,
            SyntaxList inSyntaxList, TItem inItem, ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // Formation and context go through the binder because they refer to other records;
            // each callback casts the bound object with b.Cast to the expected type before storing
            // it.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetFormation(inItem, b.Cast<TProductDefinitionFormation>(v, s)));

            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetFrameOfReference(inItem, b.Cast<TProductDefinitionContext>(v, s)));

            ioPos++;
        }

        /// <summary>
        /// Yields the two referenced objects but not the id or description, which are strings.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetFormation(inItem);
            yield return GetFrameOfReference(inItem);
        }

        /// <summary>
        /// A change to the attribute order here must also be made in Read, or written records would
        /// be read back into the wrong fields.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));

            yield return writer.GetReferenceSyntax<TProductDefinitionFormation>(GetFormation(inItem));

            yield return writer.GetReferenceSyntax<TProductDefinitionContext>(GetFrameOfReference(inItem));
        }

        #region Static Members

        /// <summary>
        /// Holds the one record keyword; GetSyntax returns its first entry for every item.
        /// </summary>
        private static readonly string[] syntaxes =
        {
            "PRODUCT_DEFINITION"
        };

        #endregion

        #endregion
    }
}
