namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Id - Идентификатор объекта свойств. Id свойств.
    /// Name - определяет свойства, например, цвет, диаметр, температура, давление, плотность, скорость, напряжение, вес, масса, имя калибра, частота оборотов двигателя, выход мощности.
    /// Description - описывает тип объекта свойств.
    /// </summary>
    public class GeneralProperty : RepresentedDefinition, DateAndTimeItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// All strings start empty, never null.
        /// </summary>
        public GeneralProperty() {
            Id = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
        }
    }
}
