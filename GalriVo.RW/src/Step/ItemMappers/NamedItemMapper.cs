/*
 * Adds a single name string as the first attribute after those of ItemMapper. Read takes the
 * string at ioPos and advances by one, Write emits it after the base syntaxes, and subclasses
 * append their own attributes after it.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class NamedItemMapper<TItem> : ItemMapper<TItem>
          where TItem : class, new()
    {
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
