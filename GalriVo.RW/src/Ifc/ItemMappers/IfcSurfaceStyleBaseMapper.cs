/*
 * Binds the surface style base mapper to IfcSurfaceStyle, forwarding name, side and style list to
 * the item's properties so the inherited Read and Write handle them in that order, and closes the
 * rendering mapper over IfcColourRgb.
 */
using System.Collections.Generic;

using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    internal class IfcSurfaceStyleMapper : IfcSurfaceStyleBaseMapper<IfcSurfaceStyle, IfcSurfaceSide, IfcSurfaceStyleElementSelect> 
    {
        protected override void SetName(IfcSurfaceStyle inItem, string inName)
        {
            inItem.Name = inName;
        }
        protected override void SetSide(IfcSurfaceStyle inItem, IfcSurfaceSide inSide)
        {
            inItem.Side = inSide;
        }
        protected override void SetStyles(IfcSurfaceStyle inItem, List<IfcSurfaceStyleElementSelect> inStyles)
        {
            inItem.Styles = inStyles;
        }
        /// <summary>
        /// Index write into the list set by SetStyles during Read, once per bound style element.
        /// </summary>
        protected override void SetStyle(IfcSurfaceStyle inItem, int inIndix, IfcSurfaceStyleElementSelect inStyle)
        {
            inItem.Styles[inIndix] = inStyle;
        }
        protected override string GetName(IfcSurfaceStyle inItem)
        {
            return inItem.Name;
        }
        protected override IfcSurfaceSide GetSide(IfcSurfaceStyle inItem)
        {
            return inItem.Side;
        }
        protected override List<IfcSurfaceStyleElementSelect> GetStyles(IfcSurfaceStyle inItem)
        {
            return inItem.Styles;
        }
    }

    internal class IfcSurfaceStyleRenderingMapper : IfcSurfaceStyleRenderingMapper<IfcColourRgb>{}
}
