namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// ProductDefinitionRelationship - используется, чтобы дать понимание, что две формы продукта последовательны, общий в некотором смысле.
    /// </summary>
    public class ProductDefinitionRelationship : CharacterizedProductDefinition, CharacterizedDefinition, DateAndTimeItem
    {
        /// <summary>
        /// Id - ссылка на объект однозначно в идентификатор схемы.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Strings start empty; both product definitions stay null until assigned.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        public ProductDefinitionOrReference RelatingProductDefinition { get; set; }
        public ProductDefinitionOrReference RelatedProductDefinition { get; set; }

        public ProductDefinitionRelationship() { 
            Id = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            RelatingProductDefinition = null;
            RelatedProductDefinition = null;
        }

        /// <summary>
        /// Returns Id - the identifier of the relationship.
        /// </summary>
        /// <returns></returns>
        public string GetUserName() { return Id; }
        /// <summary>
        /// Returns Description - the description of the relationship.
        /// </summary>
        /// <returns></returns>
        public string GetUserDescr() { return Description; }
    }
}
