namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Форма продукта.
    /// </summary>
    public class ProductDefinitionShape : PropertyDefinition, ShapeDefinition, PropertyOrShapeSelect, CharacterizedDefinition
    {
        /// <summary>
        /// Returns Name - the name of product.
        /// </summary>
        /// <returns></returns>
        public string GetUserName() { return Name; }
        /// <summary>
        /// Returns Description - the description of product.
        /// </summary>
        /// <returns></returns>
        public string GetUserDescr() { return Description; }
    }
}
