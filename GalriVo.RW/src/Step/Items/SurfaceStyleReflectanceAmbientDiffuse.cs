namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Определяет отражающую способность, окружающую среду и диффузию, следует использовать для отображения
    /// для примитивов, расположенных в элементе окружения.
    /// </summary>
    public class SurfaceStyleReflectanceAmbientDiffuse : SurfaceStyleReflectanceAmbient
    {
        /// <summary>
        /// Коэффициент рассеянного (диффузного) отражения света.
        /// </summary>
        public double DiffuseReflectance { get; set; }
    }
}
