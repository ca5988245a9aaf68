/*
 * Maps APPROVAL records, which carry two attributes after whatever ItemMapper reads: a reference
 * to an approval status and a level string. Read consumes them in that order and Write emits them
 * in the same order, so the two methods must change together. GetReferencedItems adds the status
 * to the items the base reports.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ApprovalBaseMapper<TItem, TApprovalStatus> : ItemMapper<TItem>
         where TItem : class, new()
         where TApprovalStatus : class
    {
        private static readonly string[] syntaxes = { "APPROVAL" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The status is resolved through the binder callback and cast to TApprovalStatus,
            // while the level on the next line is read directly.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetStatus(inItem, b.Cast<TApprovalStatus>(v, s)));
            ioPos++;
            // Example: if the status sits at position p, the level is read from p + 1 and ioPos
            // ends at p + 2.
            SetLevel(inItem, inSyntaxList.Values[ioPos++].GetStringValue());
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var att in base.GetReferencedItems(inItem))
                yield return att;
            yield return GetStatus(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetReferenceSyntax<TApprovalStatus>(GetStatus(inItem));
            yield return writer.GetStringSyntax(GetLevel(inItem));
        }

        protected abstract void SetStatus(TItem inItem, TApprovalStatus inStatus);
        protected abstract void SetLevel(TItem inItem, string inLevel);

        protected abstract TApprovalStatus GetStatus(TItem inItem);
        protected abstract string GetLevel(TItem inItem);
    }
}
