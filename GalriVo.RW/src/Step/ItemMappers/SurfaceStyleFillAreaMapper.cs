/*
 * Connects the surface-style-fill-area base mapper to SurfaceStyleFillArea, storing and returning
 * its FillAreaStyle directly through the FillArea property.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Express;
using GalriVo.Base.Extensions;

namespace GalriVo.RW.Step.ItemMappers
{
    class SurfaceStyleFillAreaMapper : SurfaceStyleFillAreaBaseMapper<SurfaceStyleFillArea, FillAreaStyle>
    {
        protected override void SetFillArea(SurfaceStyleFillArea inItem, FillAreaStyle inFillArea)
        {
            inItem.FillArea = inFillArea;
        }

        protected override FillAreaStyle GetFillArea(SurfaceStyleFillArea inItem)
        {
            return inItem.FillArea;
        }
    }
}
