/*
 * Handles PRODUCT_DEFINITION_SHAPE records by reusing the property definition mapper's reading,
 * writing and referenced-item logic and only replacing the syntax name it reports.
 */
namespace GalriVo.RW.Step.ItemMappers
{
   #region usages

   using Express.Syntaxes;
   using Express;

   #endregion

   public abstract class ProductDefinitionShapeBaseMapper<TItem, TCharacterizedDefinition> : PropertyDefinitionBaseMapper<TItem, TCharacterizedDefinition>
      where TItem : class, new() where TCharacterizedDefinition : class
   {
      #region consts, readonly, statics

      /// <summary>
      /// Replaces the base's PROPERTY_DEFINITION name with this record's own name.
      /// </summary>
      private static readonly string[] syntaxes = {"PRODUCT_DEFINITION_SHAPE"};

      #endregion

      #region Methods

      #region Methods: protected override

      public override string[] GetSyntaxes()
      {
         return syntaxes;
      }

      protected override string GetSyntax(TItem inItem)
      {
         return syntaxes[0];
      }

      #endregion
      #endregion
   }
}
