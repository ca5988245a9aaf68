/*
 * Binds the predefined item mapper to PreDefinedItem, mapping its Name property as the only
 * attribute in both directions.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class PreDefinedItemMapper : PreDefinedItemBaseMapper<PreDefinedItem>
	{
		protected override void SetName(PreDefinedItem inItem, String inName)
		{
			inItem.Name = inName;
		}

		protected override String GetName(PreDefinedItem inItem)
		{
			return inItem.Name;
		}
	}
}
