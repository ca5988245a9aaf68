/*
 * Binds the PRODUCT_DEFINITION_KINEMATICS keyword to the mapping inherited from
 * PropertyDefinitionBaseMapper, so the kinematics entity goes through its name, description and
 * definition accessors. The abstract generic class only supplies the keyword. The internal
 * ProductDefinitionKinematicsMapper fills in the accessors for the ProductDefinitionKinematics
 * item, with CharacterizedDefinition as the definition type.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionKinematicsBaseMapper<TItem, TCharacterizedDefinition> : PropertyDefinitionBaseMapper<TItem, TCharacterizedDefinition> where TItem : class, new() where TCharacterizedDefinition : class
    {
        static readonly string[] syntaxes = new string[] { "PRODUCT_DEFINITION_KINEMATICS"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// The keyword does not depend on the item, so each item written by this mapper gets the
        /// single entry of the array.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    class ProductDefinitionKinematicsMapper : ProductDefinitionKinematicsBaseMapper<ProductDefinitionKinematics, CharacterizedDefinition>
    {
        protected override void SetName(ProductDefinitionKinematics inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ProductDefinitionKinematics inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// The definition is stored as given, with no null check.
        /// </summary>
        protected override void SetDefinition(ProductDefinitionKinematics inItem, CharacterizedDefinition inDefinition)
        {
            inItem.Definition = inDefinition;
        }

        protected override string GetName(ProductDefinitionKinematics inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ProductDefinitionKinematics inItem)
        {
            return inItem.Description;
        }

        protected override CharacterizedDefinition GetDefinition(ProductDefinitionKinematics inItem)
        {
            return inItem.Definition;
        }
    }
}
