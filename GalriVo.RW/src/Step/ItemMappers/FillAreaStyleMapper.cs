/*
 * Connects the fill-area-style base mapper to FillAreaStyle, storing the name and the list of
 * FillStyleSelect references directly on the item's properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    class FillAreaStyleMapper : FillAreaStyleBaseMapper<FillAreaStyle, FillStyleSelect>
    {
        protected override void SetName(FillAreaStyle inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetFillStyles(FillAreaStyle inItem, List<FillStyleSelect> inFillStyles)
        {
            inItem.FillStyles = inFillStyles;
        }

        protected override void SetFillStyle(FillAreaStyle inItem, int inIndix, FillStyleSelect inFillStyle)
        {
            // Assigns through the List indexer, which only replaces an entry that already exists.
            // It therefore depends on SetFillStyles having attached a list with a slot at this
            // index, as the base Read does before binding.
            inItem.FillStyles[inIndix] = inFillStyle;
        }

        protected override string GetName(FillAreaStyle inItem)
        {
            return inItem.Name;
        }

        protected override List<FillStyleSelect> GetFillStyles(FillAreaStyle inItem)
        {
            return inItem.FillStyles;
        }
    }
}
