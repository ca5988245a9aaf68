/*
 * Maps a VALUE_REPRESENTATION_ITEM record, which is a representation item followed by one
 * reference to a measure value of type TMeasureValue. Read binds that reference through the
 * binder, so the resolved value is cast and stored on the item. Write emits the inherited
 * attributes and then the value reference.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ValueRepresentationItemBaseMapper<TItem, TMeasureValue> : RepresentationItemMapper<TItem> 
        where TItem : class, new()
        where TMeasureValue : class 
    {
        private static readonly string[] syntaxes = new string[] { "VALUE_REPRESENTATION_ITEM" };

        // Abstract set-method for every property
        protected abstract void SetValueComponent(TItem inItem, TMeasureValue inValueComponent);

        // Abstract get-method for every property
        protected abstract TMeasureValue GetValueComponent(TItem inItem);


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
            // A record that ends right after the inherited attributes is accepted. Reading stops
            // here, and the value component is left as the item had it instead of indexing past
            // the end of the value list.
            if (ioPos >= inSyntaxList.Values.Count)
            {
                return;
            }

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetValueComponent(inItem, b.Cast<TMeasureValue>(v, s))); ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var referencedItem in base.GetReferencedItems(inItem))
            {
                yield return referencedItem;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            // The value component is written last, matching its position in Read.
            yield return writer.GetReferenceSyntax<TMeasureValue>(GetValueComponent(inItem), true);
        }
    }
}
