/*
 * Maps VALUE_FORMAT_TYPE_QUALIFIER entities, which carry one string, the format type. Reading
 * takes the string at the current position after the base read; writing emits it as a string
 * syntax after the base parameters. GetReferencedItems is not overridden, since the value is a
 * plain string rather than a reference.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ValueFormatTypeQualifierBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        #region Properties

        private static readonly string[] syntaxes = new[] { "VALUE_FORMAT_TYPE_QUALIFIER" };

        #endregion

        protected abstract void SetFormatType(TItem inItem, string inFormatType);

        protected abstract string GetFormatType(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
            ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            var formatType = inSyntaxList.Values[ioPos].GetStringValue();
            SetFormatType(inItem, formatType);
            
            // Advancing past the one consumed value leaves the position at the next parameter for
            // any further reader.
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // Written as a string, which matches the GetStringValue call in Read.
            yield return writer.GetStringSyntax(GetFormatType(inItem));
        }
    }
}
