/*
 * Binds the solid angle unit mapper to SolidAngleUnit under NamedUnit.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class SolidAngleUnitMapper : SolidAngleUnitBaseMapper<SolidAngleUnit, NamedUnit>
   {
   }
}
