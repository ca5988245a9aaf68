/*
 * Base mapper for IFCSURFACESTYLESHADING that reads and writes two attributes after those of
 * ItemMapper: a surface colour reference, resolved through the binder, and an optional
 * transparency value. The rendering base mapper derives from it and calls these methods before
 * handling its own attributes. The positions consumed here therefore come first in its attribute
 * list too.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcSurfaceStyleShadingBaseMapper<
        TItem,
        TIfcColourRgb> : ItemMapper<TItem> 
        where TItem : class, new()
        where TIfcColourRgb : class
    {
        private static readonly string[] syntaxes = { "IFCSURFACESTYLESHADING" };

        protected abstract void SetSurfaceColour(TItem inItem, TIfcColourRgb inSurfaceColour);
        protected abstract void SetTransparency(TItem inItem, double? inTransparency);

        protected abstract TIfcColourRgb GetSurfaceColour(TItem inItem);
        protected abstract double? GetTransparency(TItem inItem);

        #region Overrides of ItemMapper<TItem>

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// The colour reference is stored from the binder callback. Transparency is read straight
        /// from the syntax value as a nullable real. ioPos moves one step per attribute.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetSurfaceColour(inItem, b.Cast<TIfcColourRgb>(v, s)));
            ioPos++;
            SetTransparency(inItem, inSyntaxList.Values[ioPos].GetOptionalRealValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;

            // Transparency is a plain number, so only the colour is reported as a referenced item.
            yield return GetSurfaceColour(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TIfcColourRgb>(GetSurfaceColour(inItem));
            yield return writer.GetOptionalRealSyntax(GetTransparency(inItem));
        }
        #endregion
    }
}
