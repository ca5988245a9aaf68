/*
 * Reuses the assembly-component-usage reading and writing unchanged, and replaces only the syntax
 * name with NEXT_ASSEMBLY_USAGE_OCCURRENCE, both in the list this mapper reports and for every
 * item it writes.
 */
using GalriVo.RW.Step.Items;
using System.Runtime.CompilerServices;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class NextAssemblyUsageOccurrenceBaseMapper<TItem, TProductDefinitionOrReference> : AssemblyComponentUsageBaseMapper<TItem, TProductDefinitionOrReference>
        where TItem : class, new()
        where TProductDefinitionOrReference : class
    {
		private static readonly string[] syntaxes = new string[]
		{
			"NEXT_ASSEMBLY_USAGE_OCCURRENCE"
		};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
