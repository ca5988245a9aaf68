/*
 * Maps a solid with voids, adding one attribute after the inherited outer-shell handling: a list
 * of oriented closed shells. Read lets the base consume its fields first, then steps into the
 * nested list at the current position, sizes the item's void list and asks the binder to fill each
 * slot. GetReferencedItems and Write both emit the base's output first and the voids after it.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System;
    using System.Collections.Generic;
    using GalriVo.Base.Extensions;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.Items;

    public abstract class BrepWithVoidsBaseMapper<TItem, TOrientedClosedShell, TClosedShell> : ManifoldSolidBrepBaseMapper<TItem, TClosedShell>
        where TItem : class, new()
        where TOrientedClosedShell : class
        where TClosedShell : class
    {
        private static readonly string[] syntaxes = new[] { "BREP_WITH_VOIDS" };

        protected abstract void SetVoids(TItem inItem, List<TOrientedClosedShell> inVoids);
        
        protected abstract void SetVoid(TItem inItem, int inIndix, TOrientedClosedShell inVoid);
        
        protected abstract List<TOrientedClosedShell> GetVoids(TItem inItem);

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
            // The voids attribute is itself a list, so the nested list replaces the outer one
            // locally, and ioPos moves past that single entry of the outer list.
            inSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            // SetVoid assigns by index, so this list must already hold one slot per entry; for
            // three entries it needs a Count of 3 before any callback runs.
            var list = ListExtensions.NewList<TOrientedClosedShell>(inSyntaxList.Values.Count);
            this.SetVoids(inItem, list);
            
            for (var i = 0; i < inSyntaxList.Values.Count; i++)
            {
                // Copied on each pass so that each callback writes to its own index, even if the
                // binder invokes it after the loop has moved on.
                var li = i;
                inBinder.BindValue(inSyntaxList.Values[li],
                    (b, v, s) =>
                    {
                        this.SetVoid(inItem, li, b.Cast<TOrientedClosedShell>(v, s)); 
                    });
            }
        }
        
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            foreach (var voidShell in GetVoids(inItem))
            {
                yield return voidShell;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            
            yield return writer.GetReferenceListSyntax<TOrientedClosedShell>(GetVoids(inItem));
        }
    }
}
