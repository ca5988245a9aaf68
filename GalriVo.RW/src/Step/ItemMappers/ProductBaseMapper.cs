/*
 * Maps PRODUCT items: after the base attributes come three strings (id, name, description) and a
 * list of references to product contexts. Read takes the strings directly and routes each list
 * element through the binder, using a callback that fills one slot. Write and GetReferencedItems
 * walk the same fields in the same order. Derived mappers provide two frame-of-reference setters:
 * one attaches the whole list and one fills a single index.
 */
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductBaseMapper<TItem, TProductContext> : ItemMapper<TItem>
        where TItem : class, new()
        where TProductContext : class
    {
        static readonly string[] syntaxes = new [] { "PRODUCT" };

        protected abstract void SetId(TItem inItem, string inId);
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetDescription(TItem inItem, string inDescription);
        protected abstract void SetFrameOfReference(TItem inItem, List<TProductContext> inFrameOfReference);
        /// <summary>
        /// Called from each binder callback with the element's position in the source list, so it
        /// relies on writing into the list that the other overload attached.
        /// </summary>
        protected abstract void SetFrameOfReference(TItem inItem, int inIndix, TProductContext inFrameOfReference);
        protected abstract string GetId(TItem inItem);
        protected abstract string GetName(TItem inItem);
        protected abstract string GetDescription(TItem inItem);
        protected abstract List<TProductContext> GetFrameOfReference(TItem inItem);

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

            SetId(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;

            // With base values ending at p, id, name and description come from p, p+1 and p+2, and
            // the reference list comes from p+3; ioPos ends at p+4.
            var frameOfReferenceEntities = inSyntaxList.Values[ioPos].GetValueList(); ioPos++;
            var frameOfReference = frameOfReferenceEntities.Values.Count.NewList<TProductContext>();
            // The list is attached before any binding so that the index-based setter finds it in
            // place. With List<T>, assigning at an index not below Count throws, so the list must
            // already hold a slot for each element.
            SetFrameOfReference(inItem, frameOfReference);

            for (var i = 0; i < frameOfReferenceEntities.Values.Count; i++)
            {
                // A copy per iteration is needed because a for loop's variable is shared by every
                // lambda that captures it. Without the copy, a callback run after the loop would
                // see the final count as its index.
                var index = i;
                inBinder.BindValue(frameOfReferenceEntities.Values[index], (b, v, s) => { SetFrameOfReference(inItem, index, b.Cast<TProductContext>(v, s)); });
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var value in base.GetReferencedItems(inItem))
                yield return value;

            foreach (var value in GetFrameOfReference(inItem))
                yield return value;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            yield return writer.GetStringSyntax(GetId(inItem));
            yield return writer.GetStringSyntax(GetName(inItem));
            yield return writer.GetStringSyntax(GetDescription(inItem));
            yield return writer.GetReferenceListSyntax<TProductContext>(GetFrameOfReference(inItem));
        }
    }
}
