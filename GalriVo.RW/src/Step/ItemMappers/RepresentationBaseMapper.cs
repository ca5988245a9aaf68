/*
 * Maps REPRESENTATION items: after the name handled by NamedItemMapper come a list of references
 * to representation items and one reference to a representation context. Read first attaches a
 * list for the items to the target. It then binds each element with a callback that fills that
 * element's index, and binds the context the same way. Write and GetReferencedItems follow the
 * same order, items then context.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class RepresentationBaseMapper<TItem, TRepresentationItem, TRepresentationContext> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        static readonly string[] syntaxes = new [] { "REPRESENTATION" };

        protected abstract void SetItems(TItem inItem, List<TRepresentationItem> inItems);
        protected abstract void SetItem(TItem inItem, int inIndix, TRepresentationItem inRepresentationItem);
        protected abstract void SetContextOfItems(TItem inItem, TRepresentationContext inContextOfItems);
        protected abstract List<TRepresentationItem> GetItems(TItem inItem);
        protected abstract TRepresentationContext GetContextOfItems(TItem inItem);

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

            // If the base leaves ioPos at p, the item list is at p and the context reference at
            // p+1; ioPos ends at p+2.
            var itemsEntities = inSyntaxList.Values[ioPos].GetValueList(); ioPos++;
            var items = itemsEntities.Values.Count.NewList<TRepresentationItem>();
            SetItems(inItem, items);

            for (var i = 0; i < itemsEntities.Values.Count; i++)
            {
                // Copied per iteration so that each callback keeps its own index rather than the
                // loop variable shared by all of them.
                var index = i;
                inBinder.BindValue(itemsEntities.Values[index], (b, v, s) => { SetItem(inItem, index, b.Cast<TRepresentationItem>(v, s)); });
            }

            // ioPos did not move inside the loop, because the element references live in the
            // nested list and not in inSyntaxList, so it now points at the context.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetContextOfItems(inItem, b.Cast<TRepresentationContext>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var value in base.GetReferencedItems(inItem))
                yield return value;

            foreach (var value in GetItems(inItem))
                yield return value;
            
            yield return GetContextOfItems(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceListSyntax<TRepresentationItem>(GetItems(inItem));
            yield return writer.GetReferenceSyntax<TRepresentationContext>(GetContextOfItems(inItem));
        }
    }
}
