/*
 * Ties a represented definition to the representation used for it. Both are generic references
 * that start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class PropertyDefinitionRepresentation<TRepresentedDefinition, TRepresentation> : DescriptionAttributeSelect, NameAttributeSelect
        where TRepresentedDefinition : class
        where TRepresentation : class
    {
        public TRepresentedDefinition Definition { get; set; }
        public TRepresentation UsedRepresentation { get; set; }
    }
}
