using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Представляет кривую на поверхности.
    /// <para>
    /// 2D представление в пространстве параметров поверхности.
    /// 3D представление - геометрическая линия в пространстве моделирования.
    /// </para>
    /// </summary>
    class SurfaceCurve : Curve
    {
        /// <summary>
        /// The 3D geometry is used by default, as MasterRepresentation starts as Curve_3d.
        /// </summary>
        public Curve Curve3d { get; set; } = null;
        /// <summary>
        /// Null until assigned; holds pcurves or surfaces linked to this curve.
        /// </summary>
        public List<PcurveOrSurface> AssociatedGeometry { get; set; } = null;
        public PreferredSurfaceCurveRepresentation MasterRepresentation { get; set; } = 
            PreferredSurfaceCurveRepresentation.Curve_3d;
    }
}
