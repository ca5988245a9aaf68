/*
 * Binds the plane angle unit mapper to PlaneAngleUnit under NamedUnit.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using Express.Syntaxes;
   using Express;
   using Items;

   internal class PlaneAngleUnitMapper : PlaneAngleUnitBaseMapper<PlaneAngleUnit, NamedUnit>
   {
   }
}
