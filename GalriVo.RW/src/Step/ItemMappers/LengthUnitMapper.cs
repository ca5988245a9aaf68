/*
 * Maps a LENGTH_UNIT record as a sub-item whose main syntax is NAMED_UNIT; it adds no attributes
 * of its own, so reading and writing are left to the SubItemMapper base.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using Express.Syntaxes;
   using Express;
   using Items;

   #endregion

   public abstract class LengthUnitBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem>
      where TItem : class, new() where TMainItem : class
   {
      #region consts, readonly, statics

      /// <summary>
      /// The only syntax name; GetSyntax answers it for every item.
      /// </summary>
      private static readonly string[] syntaxes = {"LENGTH_UNIT"};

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
         return "NAMED_UNIT";
      }

      #endregion
   }

   /// <summary>
   /// Concrete mapper for LengthUnit under NamedUnit; it needs no overrides because the base
   /// classes handle everything.
   /// </summary>
   internal class LengthUnitMapper : LengthUnitBaseMapper<LengthUnit, NamedUnit>
   {
   }
}
