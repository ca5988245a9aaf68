/*
 * Maps a NULL_STYLE record that adds one enumeration value of type TNullEnum to the attributes
 * handled by ItemMapper. Read and Write both place that value after the base attributes, and the
 * concrete subclass decides where the value is stored on the item.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class NullStyleBaseMapper<TItem, TNullEnum> : ItemMapper<TItem> 
        where TItem : class, new()
        where TNullEnum : struct
    {
        private static readonly string[] syntaxes = new string[] { "NULL_STYLE" };

        protected abstract void SetNull(TItem inItem, TNullEnum inSide);
        protected abstract TNullEnum GetNull(TItem inItem);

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

            // The value is parsed as an enumeration of TNullEnum, and then ioPos advances so that
            // any later reader starts past it.
            SetNull(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TNullEnum>()); ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            yield return writer.GetEnumerationValueSyntax<TNullEnum>(GetNull(inItem));
        }
    }
}
