namespace GalriVo.RW.Step.Items
{
    public class SurfaceStyleReflectanceAmbientDiffuseSpecular : SurfaceStyleReflectanceAmbientDiffuse
    {
        /// <summary>
        /// Combined with SpecularExponent and SpecularColour; no range check is made here.
        /// </summary>
        public double SpecularReflectance { get; set; }
        /// <summary>
        /// Степень блеска.
        /// Экспонента. Если значения зеркальных экспоненты равны 0, (нулей), то поверхность становится полностью блестящей
        /// и значения цвета диффузного отраженного света будут равны 0, если зеркальное отражение положительно (>0).
        /// </summary>
        public double SpecularExponent { get; set; }
        /// <summary>
        /// Цвет зеркального света.
        /// </summary>
        public Colour SpecularColour { get; set; } = null;
    }
}
