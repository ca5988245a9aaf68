/*
 * Maps the STEP entity CONTEXT_DEPENDENT_SHAPE_REPRESENTATION to an item of type TItem and back,
 * and leaves field storage to subclasses through four abstract get/set hooks. Read lets the base
 * mapper consume its attributes first, then takes two references from the shared ioPos cursor.
 * Write emits the same two references in the same order after the base syntaxes, and
 * GetReferencedItems yields both after the base items.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ContextDependentShapeRepresentationBaseMapper<TItem, TShapeRepresentationRelationship, TProductDefinitionShape> : ItemMapper<TItem>
        where TItem : class, new()
        where TShapeRepresentationRelationship : class
        where TProductDefinitionShape : class
    {
        /// <summary>
        /// One-element array shared by GetSyntaxes and GetSyntax, so the keyword this mapper
        /// accepts and the keyword it writes are always the same.
        /// </summary>
        private static readonly string[] syntaxes = new[] { "CONTEXT_DEPENDENT_SHAPE_REPRESENTATION" };

        protected abstract void SetRepresentationRelation(TItem inItem, TShapeRepresentationRelationship inRepresentationRelation);

        protected abstract void SetRepresentedProductRelation(TItem inItem, TProductDefinitionShape inRepresentedProductRelation);

        protected abstract TShapeRepresentationRelationship GetRepresentationRelation(TItem inItem);

        protected abstract TProductDefinitionShape GetRepresentedProductRelation(TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax(TItem inItem) => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The setter runs inside the binder callback, so the field is assigned only when the
            // binder invokes it with the cast value; ioPos advances past the slot either way.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRepresentationRelation(inItem, b.Cast<TShapeRepresentationRelationship>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRepresentedProductRelation(inItem, b.Cast<TProductDefinitionShape>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var o in base.GetReferencedItems(inItem))
                yield return o;

            yield return GetRepresentationRelation(inItem);
            yield return GetRepresentedProductRelation(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var s in base.Write(writer, inItem))
                yield return s;

            // The order must mirror Read, with the representation relation first and the product
            // definition shape second; swapping them would shift every attribute one slot for the
            // reader.
            yield return writer.GetReferenceSyntax<TShapeRepresentationRelationship>(GetRepresentationRelation(inItem));

            yield return writer.GetReferenceSyntax<TProductDefinitionShape>(GetRepresentedProductRelation(inItem));
        }
    }
}
