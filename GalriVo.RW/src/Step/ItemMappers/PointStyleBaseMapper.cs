/*
 * Maps POINT_STYLE records, adding three reference attributes after the name handled by
 * NamedItemMapper: a marker, a marker size and a marker colour. Each is handed to the binder with
 * a callback that casts the bound value to its type parameter and stores it through an abstract
 * setter. Read, Write and GetReferencedItems all walk the three in the same order, which must stay
 * aligned with the record layout.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PointStyleBaseMapper<TItem, TMarkerSelect, TSizeSelect, TColour>
        : NamedItemMapper<TItem>
        where TItem : class, new()
        where TMarkerSelect : class
        where TSizeSelect : class
        where TColour : class
    {

        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "POINT_STYLE"
        };


        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Called from the binder callbacks in Read, each receiving a value already cast to its
        /// type parameter.
        /// </summary>
        protected abstract void SetMarker(TItem inItem, TMarkerSelect inCurveFont);
        protected abstract void SetMarkerSize(TItem inItem, TSizeSelect inCurveWidth);
        protected abstract void SetMarkerColour(TItem inItem, TColour inCurveColour);

        protected abstract TMarkerSelect GetMarker(TItem inItem);
        protected abstract TSizeSelect GetMarkerSize(TItem inItem);
        protected abstract TColour GetMarkerColour(TItem inItem);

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
            // The named item's values come first, leaving ioPos on the marker.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Each of the three values advances ioPos by one, so a record adds exactly three
            // positions here. For example, if ioPos is 1 on entry, the marker, size and colour sit
            // at 1, 2 and 3, and ioPos ends at 4.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (IBinder b, object v, Syntax s) => SetMarker(inItem, b.Cast<TMarkerSelect>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (IBinder b, object v, Syntax s) => SetMarkerSize(inItem, b.Cast<TSizeSelect>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (IBinder b, object v, Syntax s) => SetMarkerColour(inItem, b.Cast<TColour>(v, s)));
            ioPos++;
        }

        /// <summary>
        /// All three attributes are references, so all three are reported after the base
        /// references.
        /// </summary>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            yield return GetMarker(inItem);
            yield return GetMarkerSize(inItem);
            yield return GetMarkerColour(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TMarkerSelect>(GetMarker(inItem));
            yield return writer.GetReferenceSyntax<TSizeSelect>(GetMarkerSize(inItem));
            yield return writer.GetReferenceSyntax<TColour>(GetMarkerColour(inItem));
        }

        #endregion Protected Methods
    }
}
