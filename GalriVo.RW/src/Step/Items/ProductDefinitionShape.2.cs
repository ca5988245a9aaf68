/*
 * Property definition naming the characterized definition whose shape it describes; the link
 * starts null.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductDefinitionShape :
        PropertyDefinition
    {
        public CharacterizedDefinition Definition { get; set; }

        public ProductDefinitionShape() : base()
        {
            Definition = null;
        }
    }
}
