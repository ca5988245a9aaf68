/*
 * Maps a local placement, made of the placement it is relative to and a relative placement, both
 * held as references. Read consumes the base attributes and then the two references in order, each
 * resolved through the binder, which calls the matching setter with the cast value.
 * GetReferencedItems reports both after the base's items, and Write emits them in the same order.
 * Storage lives in a subclass through the abstract accessors.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using SyntaxExt = GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcLocalPlacementBaseMapper<TItem, TIfcObjectPlacement, TIfcAxis2Placement>
        : ItemMapper<TItem>
        where TItem : class, new()
        where TIfcObjectPlacement : class
        where TIfcAxis2Placement : class
    {
        /// <summary>
        /// Keyword for this mapper. GetSyntax writes its only entry for every item.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "IFCLOCALPLACEMENT"
        };

        protected abstract void SetPlacementRelTo (TItem inItem, TIfcObjectPlacement inPlacementRelTo);
        protected abstract void SetRelativePlacement (TItem inItem, TIfcAxis2Placement inRelativePlacement);

        protected abstract TIfcObjectPlacement GetPlacementRelTo (TItem inItem);
        protected abstract TIfcAxis2Placement  GetRelativePlacement (TItem inItem);

        public override string[] GetSyntaxes() => syntaxes;

        protected override string GetSyntax (TItem inItem) => syntaxes[0];

        protected override void Read (string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
                                      ref int ioPos,    bool   inOnlySyntaxData)
        {
            base.Read (inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Two values are consumed here, so ioPos ends two past where base.Read left it, and a
            // derived Read continues from there.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetPlacementRelTo(inItem, b.Cast<TIfcObjectPlacement>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetRelativePlacement (inItem, b.Cast <TIfcAxis2Placement>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems (TItem inItem)
        {
            foreach (object item in base.GetReferencedItems (inItem))
                yield return item;

            // Both values are yielded even when null, so consumers of this sequence see a null
            // entry when the placement has no PlacementRelTo.
            yield return GetPlacementRelTo (inItem);
            yield return GetRelativePlacement (inItem);
        }

        protected override IEnumerable<Syntax> Write (IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write (writer, inItem))
                yield return syntax;

            // The write order must match the read order above, PlacementRelTo first and then
            // RelativePlacement. PlacementRelTo is optional: a top-level placement has none.
            yield return writer.GetOptionalReferenceSyntax<TIfcObjectPlacement> (GetPlacementRelTo (inItem));
            yield return writer.GetReferenceSyntax<TIfcAxis2Placement>  (GetRelativePlacement (inItem));
        }
    }
}
