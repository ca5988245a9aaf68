/*
 * Connects the surface-side-style base mapper to SurfaceSideStyle, keeping the name and the list
 * of SurfaceStyleElementSelect references directly in the item's properties.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    class SurfaceSideStyleMapper : SurfaceSideStyleBaseMapper<SurfaceSideStyle, SurfaceStyleElementSelect>
    {
        protected override void SetName(SurfaceSideStyle inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetStyles(SurfaceSideStyle inItem, List<SurfaceStyleElementSelect> inStyles)
        {
            inItem.Styles = inStyles;
        }

        protected override void SetStyle(SurfaceSideStyle inItem, int inIndix, SurfaceStyleElementSelect inStyle)
        {
            // The List indexer replaces only an existing entry, so this relies on SetStyles having
            // attached a list that already has a slot at this index, which the base Read does
            // before binding.
            inItem.Styles[inIndix] = inStyle;
        }

        protected override string GetName(SurfaceSideStyle inItem)
        {
            return inItem.Name;
        }

        protected override List<SurfaceStyleElementSelect> GetStyles(SurfaceSideStyle inItem)
        {
            return inItem.Styles;
        }
    }
}
