/*
 * Reads and writes the four root attributes that subclasses build on: a global identifier, an
 * owner history reference, a name and a description. Read, GetReferencedItems and Write each call
 * the base ItemMapper first and then handle these attributes in that fixed order.
 */
namespace GalriVo.RW.Ifc.ItemMappers
{
    using System.Collections.Generic;
    using Express;
    using Express.Syntaxes;

    public abstract class IfcRootBaseMapper<TItem, TIfcOwnerHistory> : ItemMapper<TItem> where TItem : class, new() where TIfcOwnerHistory : class
    {
        protected abstract void SetGlobalId(TItem inItem, string inGlobalId);

        protected abstract void SetOwnerHistory(TItem inItem, TIfcOwnerHistory inOwnerHistory);

        protected abstract void SetName(TItem inItem, string inName);

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract string GetGlobalId(TItem inItem);

        protected abstract TIfcOwnerHistory GetOwnerHistory(TItem inItem);

        protected abstract string GetName(TItem inItem);

        protected abstract string GetDescription(TItem inItem);

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetGlobalId(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            // The owner history is a reference, so it is set from the binder callback after a cast
            // to TIfcOwnerHistory instead of being read as a value.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetOwnerHistory(inItem, b.Cast<TIfcOwnerHistory>(v, s)));
            ++ioPos;

            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;

            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ++ioPos;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }

            // The owner history is the only reference this level adds.
            yield return GetOwnerHistory(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }

            // The global identifier uses the plain string form, while name and description use the
            // optional form; Read takes all four with GetStringValue in the same order.
            yield return writer.GetStringSyntax(GetGlobalId(inItem));
            yield return writer.GetReferenceSyntax(GetOwnerHistory(inItem));
            yield return writer.GetOptionalStringSyntax(GetName(inItem));
            yield return writer.GetOptionalStringSyntax(GetDescription(inItem));
        }
    }
}
