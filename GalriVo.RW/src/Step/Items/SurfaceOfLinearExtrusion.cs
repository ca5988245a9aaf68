
namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Профиль кривой поверхности, зафиксированной на указанном направлении, называется поверхностью линейного выдавливания.
    /// </summary>
    public class SurfaceOfLinearExtrusion : SweptSurface
    {
        /// <summary>
        /// Not initialised, so it may be null.
        /// </summary>
        public Vector ExtrusionAxis { get; set; }
    }
}
