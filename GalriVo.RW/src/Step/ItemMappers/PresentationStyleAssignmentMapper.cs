/*
 * Points the style assignment mapper at the Styles list of PresentationStyleAssignment.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using System.Collections.Generic;
   using GalriVo.RW.Express.Syntaxes;
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class
      PresentationStyleAssignmentMapper : PresentationStyleAssignmentBaseMapper<PresentationStyleAssignment,
         PresentationStyleSelect>
   {
      protected override void SetStyles(PresentationStyleAssignment inItem, List<PresentationStyleSelect> inStyles)
      {
         inItem.Styles = inStyles;
      }

      /// <summary>
      /// Writes by index into Styles, so it relies on SetStyles having already attached a list with
      /// an entry at inIndix; otherwise the List indexer throws.
      /// </summary>
      protected override void SetStyle(PresentationStyleAssignment inItem, int inIndix,
         PresentationStyleSelect inStyle)
      {
         inItem.Styles[inIndix] = inStyle;
      }

      protected override List<PresentationStyleSelect> GetStyles(PresentationStyleAssignment inItem)
      {
         return inItem.Styles;
      }
   }
}
