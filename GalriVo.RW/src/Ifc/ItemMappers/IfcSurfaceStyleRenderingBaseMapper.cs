/*
 * Extends the surface-style shading mapping to IFCSURFACESTYLERENDERING. The shading base handles
 * surface colour and transparency. This class then handles five colour-or-factor references, a
 * specular highlight reference and a reflectance method enumeration. Read, Write and
 * GetReferencedItems each call the base first and then process the rendering attributes in the
 * same fixed order, so attribute positions line up between reading and writing. Concrete
 * subclasses choose how values are stored through the abstract accessors.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcSurfaceStyleRenderingBaseMapper<
        TItem,
        TIfcColourRgb,
        TIfcColourOrFactor,
        TIfcSpecularHighlightSelect,
        TIfcReflectanceMethodEnum> : IfcSurfaceStyleShadingBaseMapper<
        TItem,
        TIfcColourRgb>
        where TItem : class, new()
        where TIfcColourRgb : class
        where TIfcColourOrFactor : class
        where TIfcSpecularHighlightSelect : class
        where TIfcReflectanceMethodEnum : struct
    {
        /// <summary>
        /// Replaces the shading keyword. Because GetSyntaxes and GetSyntax are overridden below,
        /// this mapper claims and writes only the rendering keyword.
        /// </summary>
        private static readonly string[] syntaxes = { "IFCSURFACESTYLERENDERING" };

        protected abstract void SetDiffuseColour(TItem inItem, TIfcColourOrFactor inDiffuseColour);
        protected abstract void SetTransmissionColour(TItem inItem, TIfcColourOrFactor inDiffuseColour);
        protected abstract void SetDiffuseTransmissionColour(TItem inItem, TIfcColourOrFactor inDiffuseColour);
        protected abstract void SetReflectionColour(TItem inItem, TIfcColourOrFactor inDiffuseColour);
        protected abstract void SetSpecularColour(TItem inItem, TIfcColourOrFactor inDiffuseColour);
        protected abstract void SetSpecularHighlight(TItem inItem, TIfcSpecularHighlightSelect inDiffuseColour);
        protected abstract void SetReflectanceMethod(TItem inItem, TIfcReflectanceMethodEnum inReflectanceMethod);

        protected abstract TIfcColourOrFactor GetDiffuseColour(TItem inItem);
        protected abstract TIfcColourOrFactor GetTransmissionColour(TItem inItem);
        protected abstract TIfcColourOrFactor GetDiffuseTransmissionColour(TItem inItem);
        protected abstract TIfcColourOrFactor GetReflectionColour(TItem inItem);
        protected abstract TIfcColourOrFactor GetSpecularColour(TItem inItem);
        protected abstract TIfcSpecularHighlightSelect GetSpecularHighlight(TItem inItem);
        protected abstract TIfcReflectanceMethodEnum GetReflectanceMethod(TItem inItem);

        #region Overrides of IfcSurfaceStyleShadingBaseMapper<TItem,TIfcColourRgb>

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// After the base moves ioPos past its attributes, six references are handed to the binder,
        /// each with a callback that casts to the expected type and stores the result. The
        /// enumeration is set directly. If the base leaves ioPos at 2, diffuse colour is taken from
        /// 2, specular highlight from 7 and the reflectance method from 8, and ioPos ends at 9.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetDiffuseColour(inItem, b.Cast<TIfcColourOrFactor>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetTransmissionColour(inItem, b.Cast<TIfcColourOrFactor>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetDiffuseTransmissionColour(inItem, b.Cast<TIfcColourOrFactor>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetReflectionColour(inItem, b.Cast<TIfcColourOrFactor>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetSpecularColour(inItem, b.Cast<TIfcColourOrFactor>(v, s)));
            ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetSpecularHighlight(inItem, b.Cast<TIfcSpecularHighlightSelect>(v, s)));
            ioPos++;
            // Parsed in place without the binder, since it names a value rather than another
            // entity.
            SetReflectanceMethod(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcReflectanceMethodEnum>());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;

            // Every rendering attribute except the reflectance method is an entity reference, so
            // six items follow those of the base.
            yield return GetDiffuseColour(inItem);
            yield return GetTransmissionColour(inItem);
            yield return GetDiffuseTransmissionColour(inItem);
            yield return GetReflectionColour(inItem);
            yield return GetSpecularColour(inItem);
            yield return GetSpecularHighlight(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            // Each colour-or-factor is written as a required reference, in the same order Read
            // binds them.
            yield return writer.GetReferenceSyntax<TIfcColourOrFactor>(GetDiffuseColour(inItem));
            yield return writer.GetReferenceSyntax<TIfcColourOrFactor>(GetTransmissionColour(inItem));
            yield return writer.GetReferenceSyntax<TIfcColourOrFactor>(GetDiffuseTransmissionColour(inItem));
            yield return writer.GetReferenceSyntax<TIfcColourOrFactor>(GetReflectionColour(inItem));
            yield return writer.GetReferenceSyntax<TIfcColourOrFactor>(GetSpecularColour(inItem));
            yield return writer.GetReferenceSyntax<TIfcSpecularHighlightSelect>(GetSpecularHighlight(inItem));
            // Written last, matching the position Read takes the enumeration from.
            yield return writer.GetEnumerationValueSyntax<TIfcReflectanceMethodEnum>(GetReflectanceMethod(inItem));
        }
        #endregion
    }
}
