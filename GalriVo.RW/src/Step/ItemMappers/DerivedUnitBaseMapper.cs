/*
 * Reads and writes DERIVED_UNIT items, whose one attribute of its own is a list of references to
 * unit elements that follows the base attributes. Read sizes and attaches a list, then binds each
 * entry by index. GetReferencedItems reports every element, and Write emits them as one reference
 * list in the position Read expects. Subclasses supply the list storage.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DerivedUnitBaseMapper<TItem, TDerivedUnitElement> : ItemMapper<TItem>
              where TItem : class, new()
              where TDerivedUnitElement : class
    {
        private static readonly string[] syntaxes = new string[] { "DERIVED_UNIT" };
        protected abstract void SetElements(TItem inItem, List<TDerivedUnitElement> inElements);
        protected abstract void SetElement(TItem inItem, int inIndix, TDerivedUnitElement inElement);
        protected abstract List<TDerivedUnitElement> GetElements(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax,
                              IBinder inBinder,
                              SyntaxList inSyntaxList,
                              TItem inItem,
                              ref int ioPos,
                              bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The value at ioPos must itself be a list. With zero entries an empty list is
            // attached and nothing is bound.
            var elementSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;
            var list = ListExtensions.NewList<TDerivedUnitElement>(elementSyntaxList.Values.Count);
            // Attached before binding because each callback writes into this list by index through
            // SetElement.
            SetElements(inItem, list);
            for (int i = 0; i < elementSyntaxList.Values.Count; i++)
            {
                // A copy made on each iteration so each callback captures its own index. For
                // elements 0, 1 and 2 the callbacks fill slots 0, 1 and 2 rather than all using
                // the final loop value.
                var ifinal = i;
                inBinder.BindValue(elementSyntaxList.Values[ifinal],
                                   (b, v, s) => SetElement(inItem, ifinal, b.Cast<TDerivedUnitElement>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var i in base.GetReferencedItems(inItem))
            {
                yield return i;
            }

            foreach (var i in GetElements(inItem))
            {
                yield return i;
            }
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer,
                                          TItem inItem)
        {
            foreach (var i in base.Write(writer, inItem))
            {
                yield return i;
            }

            yield return writer.GetReferenceListSyntax<TDerivedUnitElement>(GetElements(inItem));
        }
    }
}
