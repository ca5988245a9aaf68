/*
 * Concrete mapper for SurfaceOfRevolution with Curve and Axis1Placement. It implements the name,
 * swept curve and axis position hooks as plain property access on the item.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class SurfaceOfRevolutionMapper : SurfaceOfRevolutionBaseMapper<SurfaceOfRevolution, Curve, Axis1Placement>
    {
        protected override void SetName(SurfaceOfRevolution inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetSweptCurve(SurfaceOfRevolution inItem, Curve inSweptCurve)
        {
            inItem.SweptCurve = inSweptCurve;
        }

        /// <summary>
        /// Only the axis position hook belongs to SurfaceOfRevolutionBaseMapper; the name and swept
        /// curve hooks override the same base hooks as the other swept surface mappers.
        /// </summary>
        protected override void SetAxisPosition(SurfaceOfRevolution inItem, Axis1Placement inAxisPosition)
        {
            inItem.AxisPosition = inAxisPosition;
        }

        protected override string GetName(SurfaceOfRevolution inItem)
        {
            return inItem.Name;
        }

        protected override Curve GetSweptCurve(SurfaceOfRevolution inItem)
        {
            return inItem.SweptCurve;
        }

        protected override Axis1Placement GetAxisPosition(SurfaceOfRevolution inItem)
        {
            return inItem.AxisPosition;
        }
    }
}
