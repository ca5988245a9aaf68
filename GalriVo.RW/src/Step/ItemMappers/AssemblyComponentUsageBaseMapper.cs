/*
 * Maps ASSEMBLY_COMPONENT_USAGE records to TItem and back by adding one string attribute after the
 * product-definition-usage attributes. Read lets the base consume its attributes first and then
 * takes the value at ioPos as the reference designator. Write yields the base syntaxes first and
 * then that string, so a record that is written reads back in the same order.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class AssemblyComponentUsageBaseMapper<TItem, TProductDefinitionOrReference> : ProductDefinitionUsageBaseMapper<TItem, TProductDefinitionOrReference>
        where TItem : class, new()
        where TProductDefinitionOrReference : class
    {
		private static readonly string[] syntaxes = new string[]
		{
			"ASSEMBLY_COMPONENT_USAGE"
		};

        protected abstract void SetReferenceDesignator(TItem inItem, string inReferenceDesignator);

        protected abstract string GetReferenceDesignator(TItem inItem);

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

			// The base Read has already moved ioPos past its own attributes, so this position
			// holds the designator. The increment that follows leaves ioPos on the next attribute
			// for any derived mapper.
			this.SetReferenceDesignator(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax item in base.Write(writer, inItem))
            {
                yield return item;
            }
            // The designator must come last to match Read; yielding it before the base syntaxes
            // would shift every attribute by one when the record is read back.
            yield return writer.GetStringSyntax(GetReferenceDesignator(inItem));
        }
    }
}
