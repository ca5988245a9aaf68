/*
 * Maps a SURFACE_STYLE_FILL_AREA record, whose only attribute after the base ones is a reference
 * to a fill-area style. Read hands that value to the binder, whose callback casts the bound object
 * to TFillAreaStyle and stores it through SetFillArea. GetReferencedItems and Write each add the
 * same reference after the base's output, which keeps reading and writing aligned.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using Express;
    using Express.Syntaxes;
    using System.Collections.Generic;

    public abstract class SurfaceStyleFillAreaBaseMapper<TItem, TFillAreaStyle> : ItemMapper<TItem>
        where TItem : class, new()
        where TFillAreaStyle : class
    {
        #region Abstract Methods

        protected abstract void SetFillArea(TItem inItem, TFillAreaStyle inFillArea);

        protected abstract TFillAreaStyle GetFillArea(TItem inItem);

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

        protected override void Read(string inSyntax, IBinder inBinder,
            SyntaxList inSyntaxList, TItem inItem, ref int ioPos,
            bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // When base.Read returns, ioPos points at the fill-area value; it is moved one past it
            // after the binding call.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetFillArea(inItem, b.Cast<TFillAreaStyle>(v, s)));

            ioPos++;
        }

        /// <summary>
        /// The fill-area style is the only object this level adds to the references reported by the
        /// base.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
                yield return item;

            yield return GetFillArea(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TFillAreaStyle>(GetFillArea(inItem));
        }

        #endregion

        /// <summary>
        /// GetSyntax returns this single keyword for every item.
        /// </summary>
        private static readonly string[] syntaxes =
        {
            "SURFACE_STYLE_FILL_AREA"
        };
    }
}
