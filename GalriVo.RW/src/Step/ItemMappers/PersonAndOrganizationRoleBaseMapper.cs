/*
 * Maps PERSON_AND_ORGANIZATION_ROLE records, which hold only a name string after the ItemMapper
 * attributes. It derives from ItemMapper directly and reads and writes the name itself in the same
 * way as NamedItemMapper: the string is taken from ioPos, which then advances by one, and Write
 * emits it after the base syntaxes.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class PersonAndOrganizationRoleBaseMapper<TItem> : ItemMapper<TItem>
       where TItem : class, new()
    {
        private static readonly string[] syntaxes = { "PERSON_AND_ORGANIZATION_ROLE" };

        public override string[] GetSyntaxes()
            => syntaxes;

        protected override string GetSyntax(TItem inItem)
            => syntaxes[0];

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetName(inItem, inSyntaxList.Values[ioPos++].GetStringValue());
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var att in base.Write(writer, inItem))
                yield return att;
            yield return writer.GetStringSyntax(GetName(inItem));
        }

        protected abstract void SetName(TItem inItem, string inName);

        protected abstract string GetName(TItem inItem);
    }
}
