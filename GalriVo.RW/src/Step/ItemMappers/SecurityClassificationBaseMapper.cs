/*
 * Maps SECURITY_CLASSIFICATION items: after the name from NamedItemMapper come a purpose string
 * and a reference to a security level. Read stores the purpose directly and hands the level
 * reference to the binder with a callback that casts and stores it. Write emits the purpose and
 * then the level reference, and GetReferencedItems lists the level after the base's references.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class SecurityClassificationBaseMapper<TItem, TSecurityClassificationLevel> : NamedItemMapper<TItem>
        where TItem : class, new()
        where TSecurityClassificationLevel : class
    {
        static readonly string[] syntaxes = new [] { "SECURITY_CLASSIFICATION" };

        protected abstract void SetPurpose(TItem inItem, string inPurpose);
        protected abstract void SetSecurityLevel(TItem inItem, TSecurityClassificationLevel inSecurityLevel);
        protected abstract string GetPurpose(TItem inItem);
        protected abstract TSecurityClassificationLevel GetSecurityLevel(TItem inItem);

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

            // With base values ending at p, the purpose is at p and the level reference at p+1,
            // leaving ioPos at p+2.
            SetPurpose(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetSecurityLevel(inItem, b.Cast<TSecurityClassificationLevel>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var value in base.GetReferencedItems(inItem))
                yield return value;

            // Only the level is listed; the purpose is plain text and refers to no other item.
            yield return GetSecurityLevel(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetPurpose(inItem));
            yield return writer.GetReferenceSyntax<TSecurityClassificationLevel>(GetSecurityLevel(inItem));
        }
    }
}
