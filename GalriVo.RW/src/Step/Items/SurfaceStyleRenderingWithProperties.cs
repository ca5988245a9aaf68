using System.Collections.Generic;
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Устройство отображения в цвете и привод.
    /// Дополнительные свойства, определенные в дополнительном коллекции RenderingProperties.
    /// </summary>
    public sealed class SurfaceStyleRenderingWithProperties : SurfaceStyleRendering
    {
        /// <summary>
        /// Null until assigned; callers must check before enumerating.
        /// </summary>
        public List<RenderingPropertiesSelect> Properties { get; set; } = null;
    }
}
