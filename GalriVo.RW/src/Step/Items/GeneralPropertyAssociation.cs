/*
 * Pairs a base general property with a derived property definition under a name and description.
 * Both links start null.
 */
namespace GalriVo.RW.Step.Items
{
    public class GeneralPropertyAssociation<TGeneralProperty, TDerivedPropertySelect>
        where TGeneralProperty : class
        where TDerivedPropertySelect : class
    {
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public TGeneralProperty BaseDefinition { get; set; }
        public TDerivedPropertySelect DerivedDefinition { get; set; }
    }
}
