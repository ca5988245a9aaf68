/*
 * Reads and writes the PRODUCT_DEFINITION_REFERENCE entity as five string attributes that follow
 * whatever the base ItemMapper handles, leaving storage to subclasses through abstract get and set
 * pairs. Read consumes values by position and Write emits them in the same order, so the two must
 * change together.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionReferenceBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        static readonly string[] syntaxes = new string[] { "PRODUCT_DEFINITION_REFERENCE" };

        protected abstract void SetProductId(TItem inItem, string inProductId);
        protected abstract void SetProductDefinitionFormationId(TItem inItem, string inProductDefinitionFormationId);
        protected abstract void SetProductDefinitionId(TItem inItem, string inProductDefinitionId);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetIdOwningOrganizationName(TItem inItem, string inIdOwningOrganizationName);

        protected abstract string GetProductId(TItem inItem);
        protected abstract string GetProductDefinitionFormationId(TItem inItem);
        protected abstract string GetProductDefinitionId(TItem inItem);
        protected abstract string GetDescription(TItem inItem);
        protected abstract string GetIdOwningOrganizationName(TItem inItem);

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
            // The base may read its own leading values and advance ioPos first. Each field then
            // takes the value at ioPos and moves it on by one. If the base leaves ioPos at 2,
            // product id comes from 2, description from 5, the owning organization name from 6,
            // and ioPos ends at 7 for the caller.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetProductId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetProductDefinitionFormationId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetProductDefinitionId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetIdOwningOrganizationName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            // Base syntaxes come first, then the five strings in the same order the reads above
            // consume them.
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;
            yield return writer.GetStringSyntax(GetProductId(inItem));
            yield return writer.GetStringSyntax(GetProductDefinitionFormationId(inItem));
            yield return writer.GetStringSyntax(GetProductDefinitionId(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
            yield return writer.GetStringSyntax(GetIdOwningOrganizationName(inItem));
        }
    }
}
