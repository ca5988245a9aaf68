namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// описывает свойства рендеринга функциональной поверхности.
    /// </summary>
    public class SurfaceStyleRendering : SurfaceStyleElementSelect
    {
        /// <summary>
        /// Модель освещенности: отображение однородного тона, отображение Гуро, фонг отображения.
        /// </summary>
        public ShadingSurfaceMethod? RenderingMethod { get; set; } = ShadingSurfaceMethod.Colour_Shading;
        /// <summary>
        /// Цвет (РВГ цвет) или РВГ модель(один из цветов предоставленных доменом), определяет цвет для тонировки поверхности.
        /// </summary>
        public IColour SurfaceColour { get; set; } = null;
    }
}
