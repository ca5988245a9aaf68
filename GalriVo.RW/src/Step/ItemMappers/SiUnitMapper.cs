/*
 * Binds the SI unit mapper to SiUnit under NamedUnit, with SiPrefix as the optional prefix enum
 * and SiUnitName as the unit name enum.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class SiUnitMapper : SiUnitBaseMapper<SiUnit, NamedUnit, SiPrefix, SiUnitName>
   {
      /// <summary>
      /// inPrefix is null when the record carried no prefix.
      /// </summary>
      protected override void SetPrefix(SiUnit inItem, SiPrefix? inPrefix)
      {
         inItem.Prefix = inPrefix;
      }

      protected override void SetName(SiUnit inItem, SiUnitName inName)
      {
         inItem.Name = inName;
      }

      protected override SiPrefix? GetPrefix(SiUnit inItem)
      {
         return inItem.Prefix;
      }

      protected override SiUnitName GetName(SiUnit inItem)
      {
         return inItem.Name;
      }
   }
}
