/*
 * Holds the string identifiers of a referenced product, its formation and its definition, plus the
 * owning organization's name. All of these default to empty except Description, which starts null.
 */
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Отношения продукта можно определить.
    /// </summary>
    public class ProductDefinitionReference
    {
        public string ProductId { get; set; } = string.Empty;
        public string ProductDefinitionFormationId { get; set; } = string.Empty;
        public string ProductDefinitionId { get; set; } = string.Empty;
        public string Description { get; set; }
        public string IdOwningOrganizationName { get; set; } = string.Empty;
    }
}
