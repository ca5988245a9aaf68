/*
 * Adds a single string name attribute to mappers of colour specifications, read and written after
 * the parent's attributes. It declares no keyword itself, and being abstract it is only usable
 * through subclasses.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ColourSpecificationMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        /// <summary>
        /// Reads the name from the value at ioPos and advances the cursor by one; Write emits it at
        /// the same position.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }
        
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;
            yield return writer.GetStringSyntax(GetName(inItem));
        }

        protected abstract void SetName(TItem inItem, string inName);

        protected abstract string GetName(TItem inItem);
    }
}
