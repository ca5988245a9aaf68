/*
 * Reads and writes ITEM_DEFINED_TRANSFORMATION data after the named-item attributes: a description
 * string and two references to representation items. The references are resolved through the
 * binder, whose callbacks cast the resolved value to TRepresentationItem and store it in the first
 * or second slot. Write emits the description and both references in the same order, and
 * GetReferencedItems lists both references after the base's references.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ItemDefinedTransformationBaseMapper<TItem, TRepresentationItem> : NamedItemMapper<TItem>
		where TItem : class, new()
		where TRepresentationItem : class
	{
		private static readonly string[] syntaxes = new string[]
		{
			"ITEM_DEFINED_TRANSFORMATION"
		};

        protected abstract void SetDescription(TItem inItem, string inDescription);

        protected abstract void SetTransformItem1(TItem inItem, TRepresentationItem inTransformItem1);
        protected abstract void SetTransformItem2(TItem inItem, TRepresentationItem inTransformItem2);
        protected abstract string GetDescription(TItem inItem);
        protected abstract TRepresentationItem GetTransformItem1(TItem inItem);
        protected abstract TRepresentationItem GetTransformItem2(TItem inItem);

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
            this.SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

			// ioPos moves on right after the callback is registered, not when it runs, so the
			// position stays correct however the binder schedules the callback.
			inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
            {
                this.SetTransformItem1(inItem, b.Cast<TRepresentationItem>(v, s));
            });
            ioPos++;

			// Each callback writes only its own slot, so the order in which the binder completes
			// them cannot swap TransformItem1 and TransformItem2.
			inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
            {
                this.SetTransformItem2(inItem, b.Cast<TRepresentationItem>(v, s));
            });
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object item in base.GetReferencedItems(inItem))
            {
                yield return item;
            }
            // The first item comes before the second, matching the attribute order.
            yield return GetTransformItem1(inItem);

			yield return GetTransformItem2(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax item in base.Write(writer, inItem))
            {
                yield return item;
            }
            // Order mirrors Read: description, then the first transform item, then the second.
            yield return writer.GetStringSyntax(GetDescription(inItem));

			yield return writer.GetReferenceSyntax<TRepresentationItem>(GetTransformItem1(inItem));

			yield return writer.GetReferenceSyntax<TRepresentationItem>(GetTransformItem2(inItem));
        }
    }
}
