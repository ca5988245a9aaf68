/*
 * Extends the open shell mapping into ORIENTED_OPEN_SHELL by appending two attributes after the
 * face set: a reference to an open shell and a boolean orientation. Read consumes them in that
 * order from the syntax list and Write emits them in the same order, so the two must change
 * together. The open shell reference is added to GetReferencedItems, while the boolean is a plain
 * value.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class OrientedOpenShellBaseMapper<TItem, TFace, TOpenShell>
        : OpenShellBaseMapper<TItem, TFace>
        where TItem : class, new()
        where TFace : class
        where TOpenShell : class
    {
        #region Private Fields

        private static readonly string[] syntaxes = new[]
        {
            "ORIENTED_OPEN_SHELL"
        };

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Subclasses supply storage for the two extra attributes; the base face set accessors are
        /// still required.
        /// </summary>
        protected abstract void SetOpenShellElement(TItem inItem, TOpenShell inOpenShellElement);
        protected abstract void SetOrientation(TItem inItem, bool inOrientation);

        protected abstract TOpenShell GetOpenShellElement(TItem inItem);
        protected abstract bool GetOrientation(TItem inItem);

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
            // The face set values are consumed first, leaving ioPos on the open shell reference.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The reference goes through the binder, whose callback casts it to TOpenShell before
            // storing it.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (IBinder b, object v, Syntax s) => SetOpenShellElement(inItem, b.Cast<TOpenShell>(v, s)));
            ioPos++;
            // The orientation is read directly as a boolean, not bound.
            SetOrientation(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            yield return GetOpenShellElement(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetReferenceSyntax<TOpenShell>(GetOpenShellElement(inItem));
            yield return writer.GetBooleanSyntax(GetOrientation(inItem));
        }

        #endregion Protected Methods
    }
}
