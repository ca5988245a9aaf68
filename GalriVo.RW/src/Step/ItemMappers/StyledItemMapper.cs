/*
 * Provides concrete styled item mappers at three levels of generality: the two-parameter class
 * implements every accessor on StyledItem, the one-parameter class fixes the style type to
 * PresentationStyleAssignment, and the internal non-generic class also fixes the item type to
 * RepresentationItem.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   using System.Collections.Generic;
   using GalriVo.RW.Express.Syntaxes;
   using GalriVo.RW.Express;
   using GalriVo.RW.Step.Items;

   internal class StyledItemMapper : StyledItemMapper<RepresentationItem, PresentationStyleAssignment>
   {
   }

   public class StyledItemMapper<TRepresentationItem>
      : StyledItemMapper<TRepresentationItem, PresentationStyleAssignment>
      where TRepresentationItem : class
   {
   }

   public class StyledItemMapper<TRepresentationItem, TPresentationStyleAssignment>
      : StyledItemBaseMapper<StyledItem<TRepresentationItem, TPresentationStyleAssignment>,
         TPresentationStyleAssignment, TRepresentationItem>    
      where TRepresentationItem : class where TPresentationStyleAssignment : class
   {
      /// <summary>
      /// Name accessor from the base chain, mapped to StyledItem.Name.
      /// </summary>
      protected override void SetName(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, string inName)
      {
         inItem.Name = inName;
      }

      protected override void SetStyles(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, List<TPresentationStyleAssignment> inStyles)
      {
         inItem.Styles = inStyles;
      }

      /// <summary>
      /// Indexes into Styles, so Styles must already hold an entry at inIndix; the base Read calls
      /// this only when the list was present and had been attached first.
      /// </summary>
      protected override void SetStyle(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, int inIndix, TPresentationStyleAssignment inStyle)
      {
         inItem.Styles[inIndix] = inStyle;
      }

      protected override void SetItem(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem, TRepresentationItem inRepresentationItem)
      {
         inItem.Item = inRepresentationItem;
      }

      protected override string GetName(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem)
      {
         return inItem.Name;
      }

      protected override List<TPresentationStyleAssignment> GetStyles(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem)
      {
         return inItem.Styles;
      }

      protected override TRepresentationItem GetItem(StyledItem<TRepresentationItem, TPresentationStyleAssignment> inItem)
      {
         return inItem.Item;
      }
   }
}
