/*
 * Maps an organization item as three string values after the base mapper's fields: the id, the
 * name and the description. Read takes each one from consecutive positions with GetStringValue and
 * passes it to an abstract setter. Write emits them through GetStringSyntax in the same order. No
 * field is a reference, so no binder callbacks are involved.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class OrganizationBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new string[] { "ORGANIZATION" };

        protected abstract void SetId(TItem inItem, string inId);
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract string GetId(TItem inItem);
        protected abstract string GetName(TItem inItem);
        protected abstract string GetDescription(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Leaves ioPos three past where base.Read put it. Starting at 0, the id comes from 0, the
        /// name from 1 and the description from 2.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetId(
                inItem
                , inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetName(
                inItem
                , inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            SetDescription(
                inItem
                , inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // The order must match Read exactly, because the values carry no field names.
            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetName(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
        }
    }
}
