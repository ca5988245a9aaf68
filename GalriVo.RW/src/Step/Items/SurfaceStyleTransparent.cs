namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет прозрачность рендеринга.
    /// 1 - совершенно прозрачный, 0 - непрозрачный.
    /// </summary>
    public sealed class SurfaceStyleTransparent : RenderingPropertiesSelect
    {
        /// <summary>
        /// Значение между 1 и 0.
        /// </summary>
        public double Transparency { get; set; }
    }
}
