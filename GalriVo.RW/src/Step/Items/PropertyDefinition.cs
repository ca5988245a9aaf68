namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// описывает свойства элемента.
    /// </summary>
    public class PropertyDefinition : PropertyOrShapeSelect, DerivedPropertySelect, RepresentedDefinition, DateAndTimeItem, IdAttributeSelect
    {
        /// <summary>
        /// подробнее описание свойств конкретного типа свойства.
        /// </summary>
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public CharacterizedDefinition Definition { get; set; }

        public PropertyDefinition()
        {
            Name = string.Empty;
            Description = string.Empty;
            Definition = null;
        }
    }
}
