/*
 * Maps PRODUCT_DEFINITION_CONTEXT records by adding a life cycle stage string to the application
 * context element mapper. Its keyword replaces APPLICATION_CONTEXT_ELEMENT, and the attributes are
 * read and written in base order: name, frame-of-reference reference, then the stage. It adds no
 * referenced items of its own.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionContextBaseMapper<TItem, TApplicationContext> : ApplicationContextElementBaseMapper<TItem, TApplicationContext>
         where TItem : class, new()
        where TApplicationContext : class
    {
        private static readonly string[] syntaxes = { "PRODUCT_DEFINITION_CONTEXT" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The stage comes after base.Read has consumed the name and the reference, so it is
            // the third attribute of this chain.
            SetLifeCycleStage(inItem, inSyntaxList.Values[ioPos++].GetStringValue());
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetStringSyntax(GetLifeCycleStage(inItem));
        }

        protected abstract void SetLifeCycleStage(TItem inItem, string inLifeCycleStage);
        protected abstract string GetLifeCycleStage(TItem inItem);
    }
}
