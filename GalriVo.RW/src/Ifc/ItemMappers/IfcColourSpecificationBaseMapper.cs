/*
 * Base mapper for colour specifications. It reads and writes the single name attribute after
 * whatever the generic item mapper handles, so subclasses add their own attributes starting at the
 * next position.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using GalriVo.Base.Extensions;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcColourSpecificationBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        protected abstract void SetName(TItem inItem, string inName);

        protected abstract string GetName(TItem inItem);

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Reads the name from the current slot and advances ioPos by one, which leaves derived
            // mappers such as the RGB one positioned at their first attribute.
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // The name is optional: a null name is written as omitted ($).
            yield return writer.GetOptionalStringSyntax(GetName(inItem));
        }
    }
}
