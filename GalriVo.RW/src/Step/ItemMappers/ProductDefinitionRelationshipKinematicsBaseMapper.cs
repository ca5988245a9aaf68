/*
 * Binds the PRODUCT_DEFINITION_RELATIONSHIP_KINEMATICS keyword to the mapping inherited from
 * PropertyDefinitionBaseMapper, so the entity is read and written through its name, description
 * and definition accessors in whatever layout that base defines. The internal
 * ProductDefinitionRelationshipKinematicsMapper keeps those three attributes in plain properties
 * of ProductDefinitionRelationshipKinematics. It uses CharacterizedDefinition as the definition
 * type.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class ProductDefinitionRelationshipKinematicsBaseMapper<TItem, TCharacterizedDefinition> : PropertyDefinitionBaseMapper<TItem, TCharacterizedDefinition> where TItem : class, new() where TCharacterizedDefinition : class
    {
        static readonly string[] syntaxes = new string[] { "PRODUCT_DEFINITION_RELATIONSHIP_KINEMATICS"};

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Returns the one keyword for each item, so the entity name written never depends on the
        /// item's contents.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    class ProductDefinitionRelationshipKinematicsMapper : ProductDefinitionRelationshipKinematicsBaseMapper<ProductDefinitionRelationshipKinematics, CharacterizedDefinition>
    {
        protected override void SetName(ProductDefinitionRelationshipKinematics inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(ProductDefinitionRelationshipKinematics inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        /// <summary>
        /// The definition is stored as given, with no null check.
        /// </summary>
        protected override void SetDefinition(ProductDefinitionRelationshipKinematics inItem, CharacterizedDefinition inDefinition)
        {
            inItem.Definition = inDefinition;
        }

        protected override string GetName(ProductDefinitionRelationshipKinematics inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(ProductDefinitionRelationshipKinematics inItem)
        {
            return inItem.Description;
        }

        protected override CharacterizedDefinition GetDefinition(ProductDefinitionRelationshipKinematics inItem)
        {
            return inItem.Definition;
        }
    }
}
