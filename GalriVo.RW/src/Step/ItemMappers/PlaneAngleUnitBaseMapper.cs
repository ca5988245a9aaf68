/*
 * Maps a PLANE_ANGLE_UNIT record as a sub-item whose main syntax is NAMED_UNIT, with no attributes
 * beyond those the SubItemMapper base reads and writes.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using Express.Syntaxes;
   using Express;
   using Items;

   #endregion

   public abstract class PlaneAngleUnitBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem>
      where TItem : class, new() where TMainItem : class
   {
      #region consts, readonly, statics

      /// <summary>
      /// The only syntax name; GetSyntax answers it for every item.
      /// </summary>
      private static readonly string[] syntaxes = {"PLANE_ANGLE_UNIT"};

      #endregion

      #region methods: override

      public override string[] GetSyntaxes()
      {
         return syntaxes;
      }

      protected override string GetSyntax(TItem inItem)
      {
         return syntaxes[0];
      }

      #endregion

      #region  [Rigion: Public Methods]   

      // ----------------------------------------------- Public Methods -------------------------------------

      public override string GetMainSyntax(object inItem)
      {
         // Enclosing record name, fixed regardless of the item passed.
         return "NAMED_UNIT";
      }

      #endregion
   }
}
