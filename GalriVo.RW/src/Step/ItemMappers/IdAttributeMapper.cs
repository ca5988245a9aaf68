/*
 * Maps ID_ATTRIBUTE entities between parsed syntax lists and item objects. The abstract base reads
 * a string attribute value and then a reference to the identified item. The reference is handed to
 * a binder together with a callback that casts and stores the resolved item. Writing and
 * referenced-item enumeration use the same two parameters in the same order, after whatever the
 * base mapper contributes. IdAttributeMapper supplies the four accessors for IdAttribute with
 * IdAttributeSelect.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class IdAttributeMapper : IdAttributeBaseMapper<IdAttribute, IdAttributeSelect>
    {
        protected override void SetAttributeValue(IdAttribute inItem, string inAttributeValue)
        {
            inItem.AttributeValue = inAttributeValue;
        }

        protected override void SetIdentifiedItem(IdAttribute inItem, IdAttributeSelect inIdentifiedItem)
        {
            inItem.IdentifiedItem = inIdentifiedItem;
        }

        protected override string GetAttributeValue(IdAttribute inItem)
        {
            return inItem.AttributeValue;
        }

        protected override IdAttributeSelect GetIdentifiedItem(IdAttribute inItem)
        {
            return inItem.IdentifiedItem;
        }
    }

    public abstract class IdAttributeBaseMapper<TItem,TIdAttributeSelect> : ItemMapper<TItem>
        where TItem : class,new()
        where TIdAttributeSelect : class 
    {
        #region Properties

        /// <summary>
        /// The single keyword this mapper handles; GetSyntax returns it for every item.
        /// </summary>
        private static readonly string[] syntaxes = new[] { "ID_ATTRIBUTE" };

        #endregion

        protected abstract void SetAttributeValue(TItem inItem, string inAttributeValue);

        protected abstract void SetIdentifiedItem(TItem inItem, TIdAttributeSelect inIdentifiedItem);

        protected abstract string GetAttributeValue(TItem inItem);

        protected abstract TIdAttributeSelect GetIdentifiedItem(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes exactly two values after the base read and leaves ioPos one past the reference;
        /// for example, if the base leaves ioPos at 0, the string is read at 0, the reference at 1,
        /// and ioPos ends at 2.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem,
            ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            var attributeValue = inSyntaxList.Values[ioPos].GetStringValue();
            SetAttributeValue(inItem, attributeValue);
            ioPos++;

            // The identified item is not read directly; it is assigned only inside the callback
            // the binder runs, after casting the bound value to TIdAttributeSelect.
            inBinder.BindValue(inSyntaxList.Values[ioPos],
                (b, v, s) => SetIdentifiedItem(inItem, b.Cast<TIdAttributeSelect>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
            // The identified item is the only reference this level adds, after any the base
            // yields.
            yield return GetIdentifiedItem(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // The order must match Read, with the string first and the reference second, or a
            // round trip would swap the parameters.
            yield return writer.GetStringSyntax(GetAttributeValue(inItem));
            yield return writer.GetReferenceSyntax<TIdAttributeSelect>(GetIdentifiedItem(inItem));
        }
    }
}
