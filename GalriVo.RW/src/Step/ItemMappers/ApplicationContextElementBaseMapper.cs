/*
 * Maps APPLICATION_CONTEXT_ELEMENT records, which add one attribute after the name handled by
 * NamedItemMapper: a reference to an application context, stored and fetched through the abstract
 * frame-of-reference accessors. Read, GetReferencedItems and Write each call the base first and
 * then handle that reference, so the attribute order in files follows the order of the base calls.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApplicationContextElementBaseMapper<TItem, TApplicationContext> : NamedItemMapper<TItem>
         where TItem : class, new()
        where TApplicationContext : class
    {
        private static readonly string[] syntaxes = { "APPLICATION_CONTEXT_ELEMENT" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The reference goes to the binder with a setter callback instead of being assigned
            // directly, and the callback casts the bound value to TApplicationContext before
            // storing it.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetFrameOfReference(inItem, b.Cast<TApplicationContext>(v, s)));
            // Advancing separately consumes exactly the one reference value, so the next attribute
            // starts at the right position.
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var att in base.GetReferencedItems(inItem))
                yield return att;
            yield return GetFrameOfReference(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetReferenceSyntax<TApplicationContext>(GetFrameOfReference(inItem));
        }

        protected abstract void SetFrameOfReference(TItem inItem, TApplicationContext inFrameOfReference);
        protected abstract TApplicationContext GetFrameOfReference(TItem inItem);
    }
}
