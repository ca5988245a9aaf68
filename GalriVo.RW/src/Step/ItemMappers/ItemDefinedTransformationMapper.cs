/*
 * Fixes the generic transformation mapper's representation item type to RepresentationItem.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ItemDefinedTransformationMapper : ItemDefinedTransformationMapper<RepresentationItem>
	{
	}
}
