/*
 * Routes the surface style usage mapper's side and style accessors to SurfaceStyleUsage, using
 * SurfaceSide for the side and SurfaceSideStyleSelect for the style.
 */
namespace GalriVo.RW.Step.ItemMappers
{

   using GalriVo.RW.Express.Syntaxes;
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class SurfaceStyleUsageMapper : SurfaceStyleUsageBaseMapper<SurfaceStyleUsage, SurfaceSide, SurfaceSideStyleSelect>
   {
      protected override void SetSide(SurfaceStyleUsage inItem, SurfaceSide inSide)
      {
         inItem.Side = inSide;
      }

      protected override void SetStyle(SurfaceStyleUsage inItem, SurfaceSideStyleSelect inStyle)
      {
         inItem.Style = inStyle;
      }

      protected override SurfaceSide GetSide(SurfaceStyleUsage inItem)
      {
         return inItem.Side;
      }

      protected override SurfaceSideStyleSelect GetStyle(SurfaceStyleUsage inItem)
      {
         return inItem.Style;
      }
   }
}
