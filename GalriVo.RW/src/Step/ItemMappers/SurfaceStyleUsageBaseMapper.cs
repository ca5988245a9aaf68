/*
 * Maps a surface-style-usage item as two values after the base fields: an enumeration naming the
 * side, and a reference to the style applied on that side. Read parses the side directly as
 * TSurfaceSideEnum but routes the style through a binder callback that casts the bound object.
 * Write emits the enumeration first and then the reference. GetReferencedItems adds the style
 * after the base's items, while the side is a plain value and is not reported.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SurfaceStyleUsageBaseMapper<TItem, TSurfaceSideEnum, TSurfaceSideStyleSelect> : ItemMapper<TItem>
        where TItem : class, new()
        where TSurfaceSideEnum : struct
        where TSurfaceSideStyleSelect : class
    {
        static readonly string[] syntaxes = new string[] { "SURFACE_STYLE_USAGE" };

        protected abstract void SetSide(TItem inItem, TSurfaceSideEnum inSide);
        protected abstract void SetStyle(TItem inItem, TSurfaceSideStyleSelect inStyle);
        protected abstract TSurfaceSideEnum GetSide(TItem inItem);
        protected abstract TSurfaceSideStyleSelect GetStyle(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes two positions. Starting at 0, the side is read from 0 and the style is bound
        /// from 1, leaving ioPos at 2.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The side is set at once, unlike the style, which is set only when the binder runs
            // its callback.
            SetSide(
                inItem
                , inSyntaxList.Values[ioPos].GetEnumerationValue<TSurfaceSideEnum>());
            ioPos++;

            inBinder.BindValue(
                inSyntaxList.Values[ioPos]
                , (inBind, inValue, inValueSyntax) =>
            {
                SetStyle(
                    inItem
                    , inBind.Cast<TSurfaceSideStyleSelect>(inValue, inValueSyntax));
            });
            ioPos++;

        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }
            // The style is yielded as GetStyle returns it, without any filtering.
            yield return GetStyle(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // The side comes first and the style second, mirroring the positions that Read
            // expects.
            yield return writer.GetEnumerationValueSyntax<TSurfaceSideEnum>(
                GetSide(inItem));
            yield return writer.GetReferenceSyntax<TSurfaceSideStyleSelect>(
                GetStyle(inItem));
        }
    }
}
