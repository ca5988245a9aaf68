/*
 * Maps a REPRESENTATION_MAP record, which adds two references after the ItemMapper attributes: a
 * mapping origin item and the mapped representation. Read hands each reference to the binder with
 * a callback that casts the resolved value and stores it on the item. GetReferencedItems lists
 * both after the inherited references, and Write emits them as references in the same order.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class RepresentationMapBaseMapper<TItem, TRepresentationItem, TRepresentation> : ItemMapper<TItem>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentation : class
    {
        private static readonly string[] syntaxes = new string[] { "REPRESENTATION_MAP" };

        protected abstract void SetMappingOrigin(TItem inItem, TRepresentationItem inMappingOrigin);
        protected abstract void SetMappedRepresentation(TItem inItem, TRepresentation inMappedRepresentation);
        protected abstract TRepresentationItem GetMappingOrigin(TItem inItem);
        protected abstract TRepresentation GetMappedRepresentation(TItem inItem);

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

            // The origin must be taken before the representation, because ioPos advances one
            // position per attribute and Write emits them in this order.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetMappingOrigin(inItem, b.Cast<TRepresentationItem>(v, s))); ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetMappedRepresentation(inItem, b.Cast<TRepresentation>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            yield return GetMappingOrigin(inItem);
            yield return GetMappedRepresentation(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Writes both references in the positions Read expects, origin first and then
            // representation; swapping these lines without changing Read would bind each value to
            // the wrong setter.
            yield return writer.GetReferenceSyntax<TRepresentationItem>(GetMappingOrigin(inItem));

            yield return writer.GetReferenceSyntax<TRepresentation>(GetMappedRepresentation(inItem));
            
        }
    }
}
