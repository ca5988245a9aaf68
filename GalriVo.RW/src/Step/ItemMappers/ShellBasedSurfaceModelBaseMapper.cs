/*
 * Maps SHELL_BASED_SURFACE_MODEL records, whose one attribute beyond the base is a list of shell
 * references. Read attaches the item's list before binding, then registers one binder callback per
 * entry, each writing its cast shell into a fixed index. The list must therefore already contain
 * that many slots. Write emits the list as one reference-list value, and GetReferencedItems
 * reports each shell.
 */
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ShellBasedSurfaceModelBaseMapper<TItem, TShell>
        : GeometricRepresentationItemMapper<TItem>
        where TItem : class, new()
        where TShell : class
    {
        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "SHELL_BASED_SURFACE_MODEL"
        };

        #endregion Private Fields

        #region Protected Methods

        protected abstract void SetSbsmBoundaryList(TItem inItem, List<TShell> inSbsmBoundaryList);
        protected abstract void SetSbsmBoundary(TItem inItem, int inIndix, TShell inSbsmBoundary);

        protected abstract List<TShell> GetSbsmBoundaryList(TItem inItem);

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
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The whole list occupies a single position, so ioPos moves by one regardless of how
            // many shells it holds.
            var sbsmBoundaryList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            var shells = ListExtensions.NewList<TShell>(sbsmBoundaryList.Values.Count);
            // The list is attached to the item before binding, so each callback's SetSbsmBoundary
            // writes into the item's own list.
            SetSbsmBoundaryList(inItem, shells);
            for (var i = 0; i < sbsmBoundaryList.Values.Count; i++)
            {
                // Copies the loop counter because a lambda captures the for variable itself.
                // Without the copy, callbacks run after the loop would all see the final count,
                // for example 3 for a three-shell list, instead of 0, 1 and 2.
                var ii = i;
                inBinder.BindValue(
                    sbsmBoundaryList.Values[ii],
                    (IBinder b, object v, Syntax s) => SetSbsmBoundary(inItem, ii, b.Cast<TShell>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            foreach (var shell in GetSbsmBoundaryList(inItem))
                yield return shell;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceListSyntax<TShell>(GetSbsmBoundaryList(inItem));
        }

        #endregion Protected Methods
    }
}
