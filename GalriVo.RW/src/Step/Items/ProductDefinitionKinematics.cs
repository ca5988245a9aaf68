/*
 * Property definition subtype with no members of its own.
 */
namespace GalriVo.RW.Step.Items
{
    public class ProductDefinitionKinematics : PropertyDefinition
    {
    }
}
