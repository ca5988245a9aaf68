namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет свойства рендеринга для окружающего среду.
    /// </summary>
    public class SurfaceStyleReflectanceAmbient : RenderingPropertiesSelect
    {
        /// <summary>
        /// Коэффициент окружающего света отражения поверхности.
        /// </summary>
        public double AmbientReflectance { get; set; }
    }
}
