using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Набор именованных стилей, которые применяются на одном уровне прогресса в формировании графического объекта.
    /// например: пиковые действия, такие как неоднократное рисунок линии, текст, поверхность заполнения и т.д.
    /// </summary>
    public class PresentationStyleAssignment
    {
        /// <summary>
        /// Not initialised, so it may be null.
        /// </summary>
        public List<PresentationStyleSelect> Styles { get; set; }
    }
}
