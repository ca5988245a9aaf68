/*
 * Connects a RevoluteSurface to the surface-of-revolution base mapper. The name, swept curve and
 * axis position are each written through the surface's Raw setter and read back from the matching
 * property.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class SurfaceOfRevolutionMapper : SurfaceOfRevolutionBaseMapper<RevoluteSurface, Curve, AxisRef>
    {
        protected override void SetName(RevoluteSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <summary>
        /// The Curve given by the base mapper is passed on unchanged by this override, with no
        /// check made here.
        /// </summary>
        protected override void SetSweptCurve(RevoluteSurface inItem, Curve inSweptCurve)
        {
            inItem.SetSweptCurveRaw(inSweptCurve);
        }

        protected override void SetAxisPosition(RevoluteSurface inItem, AxisRef inAxisPosition)
        {
            inItem.SetAxisPositionRaw(inAxisPosition);
        }

        protected override string GetName(RevoluteSurface inItem)
        {
            return inItem.UserName;
        }

        protected override Curve GetSweptCurve(RevoluteSurface inItem)
        {
            return inItem.SweptCurve;
        }

        protected override AxisRef GetAxisPosition(RevoluteSurface inItem)
        {
            return inItem.AxisPosition;
        }
    }
}
