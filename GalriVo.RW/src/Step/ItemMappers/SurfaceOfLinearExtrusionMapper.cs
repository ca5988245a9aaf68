/*
 * Concrete mapper for SurfaceOfLinearExtrusion with Curve and Vector. It forwards the name, swept
 * curve and extrusion axis hooks to the item's matching properties.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class SurfaceOfLinearExtrusionMapper : SurfaceOfLinearExtrusionBaseMapper<SurfaceOfLinearExtrusion, Curve, Vector>
    {
        protected override void SetName(SurfaceOfLinearExtrusion inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// The swept curve hooks satisfy SweptSurfaceBaseMapper, while the extrusion axis pair
        /// satisfies the linear-extrusion base. Each getter returns exactly what its setter stored.
        /// </summary>
        protected override void SetSweptCurve(SurfaceOfLinearExtrusion inItem, Curve inSweptCurve)
        {
            inItem.SweptCurve = inSweptCurve;
        }

        protected override void SetExtrusionAxis(SurfaceOfLinearExtrusion inItem, Vector inExtrusionAxis)
        {
            inItem.ExtrusionAxis = inExtrusionAxis;
        }

        protected override string GetName(SurfaceOfLinearExtrusion inItem)
        {
            return inItem.Name;
        }

        protected override Curve GetSweptCurve(SurfaceOfLinearExtrusion inItem)
        {
            return inItem.SweptCurve;
        }

        protected override Vector GetExtrusionAxis(SurfaceOfLinearExtrusion inItem)
        {
            return inItem.ExtrusionAxis;
        }
    }
}
