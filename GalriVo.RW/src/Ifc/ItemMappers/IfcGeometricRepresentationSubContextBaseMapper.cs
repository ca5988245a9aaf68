/*
 * Maps the IFCGEOMETRICREPRESENTATIONSUBCONTEXT entity by adding four attributes after the
 * geometric representation context ones: a parent context reference, an optional target scale, a
 * target view enumeration and a user-defined target view string. Read, GetReferencedItems and
 * Write each run their base version first, so these attributes follow the inherited ones in both
 * the position counter and the output. Subclasses provide the concrete item types and the storage
 * behind the abstract accessors.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    ///     An <see cref="Express.ItemMapper{T}" /> for IFCGEOMETRICREPRESENTATIONSUBCONTEXT.
    /// </summary>
    public abstract class IfcGeometricRepresentationSubContextBaseMapper<TItem, TIfcAxis2Placement, TIfcDirection, TIfcGeometricRepresentationContext, TIfcGeometricProjectionEnum> : IfcGeometricRepresentationContextBaseMapper<TItem, TIfcAxis2Placement, TIfcDirection> where TItem : class, new() where TIfcAxis2Placement : class where TIfcDirection : class where TIfcGeometricRepresentationContext : class where TIfcGeometricProjectionEnum : struct
    {
        /// <summary>
        /// This is the only keyword this mapper handles; GetSyntaxes returns this shared array
        /// itself and GetSyntax always writes its first entry, whatever the item.
        /// </summary>
        private static readonly string[] syntaxes =
        {
            "IFCGEOMETRICREPRESENTATIONSUBCONTEXT"
        };

        protected abstract void SetParentContext(TItem inItem, TIfcGeometricRepresentationContext inParentContext);

        protected abstract void SetTargetScale(TItem inItem, double? inTargetScale);

        protected abstract void SetTargetView(TItem inItem, TIfcGeometricProjectionEnum inReflectanceMethod);

        protected abstract void SetUserDefinedTargetView(TItem inItem, string inUserDefinedTargetView);

        protected abstract TIfcGeometricRepresentationContext GetParentContext(TItem inItem);

        protected abstract double? GetTargetScale(TItem inItem);

        protected abstract TIfcGeometricProjectionEnum GetTargetView(TItem inItem);

        protected abstract string GetUserDefinedTargetView(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The parent context is a reference, so its value arrives through the binder callback
            // and is cast to the parent context type before it is stored.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetParentContext(inItem, b.Cast<TIfcGeometricRepresentationContext>(v, s)));
            ++ioPos;

            // A double? carries the scale, so an absent value can stay null and is handed back to
            // the optional real form on write.
            SetTargetScale(inItem, inSyntaxList.Values[ioPos].GetOptionalRealValue());
            ++ioPos;

            SetTargetView(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcGeometricProjectionEnum>());
            ++ioPos;

            SetUserDefinedTargetView(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            // Only the parent context is added here; target scale, target view and the
            // user-defined string are plain values and not referenced items.
            yield return GetParentContext(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetReferenceSyntax(GetParentContext(inItem));
            yield return writer.GetOptionalRealSyntax(GetTargetScale(inItem));
            yield return writer.GetEnumerationValueSyntax(GetTargetView(inItem));
            // The user-defined target view is written with the optional form, like other nullable
            // text fields.
            yield return writer.GetOptionalStringSyntax(GetUserDefinedTargetView(inItem));
        }
    }
}
