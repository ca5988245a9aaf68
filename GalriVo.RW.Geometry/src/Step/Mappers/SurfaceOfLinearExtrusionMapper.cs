/*
 * Maps STEP surfaces of linear extrusion onto ExtrudedSurface objects, in which a curve is swept
 * along a vector. On reading, the base mapper passes the swept curve and the extrusion axis to
 * these setters. On writing, it takes them back from the getters.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a surface of linear extrusion mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class SurfaceOfLinearExtrusionMapper : SurfaceOfLinearExtrusionBaseMapper<ExtrudedSurface, Curve, VectorRef>
    {
        /// <inheritdoc />
        protected override void SetName(ExtrudedSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetSweptCurve(ExtrudedSurface inItem, Curve inSweptCurve)
        {
            // The profile curve is stored as read; nothing in this mapper resolves what it refers
            // to.
            inItem.SetSweptCurveRaw(inSweptCurve);
        }

        /// <inheritdoc />
        protected override void SetExtrusionAxis(ExtrudedSurface inItem, VectorRef inExtrusionAxis)
        {
            // The extrusion axis is a VectorRef, the same kind of value LineMapper uses for a
            // line's direction.
            inItem.SetExtrusionAxisRaw(inExtrusionAxis);
        }

        /// <inheritdoc />
        protected override string GetName(ExtrudedSurface inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override Curve GetSweptCurve(ExtrudedSurface inItem)
        {
            return inItem.SweptCurve;
        }

        /// <inheritdoc />
        protected override VectorRef GetExtrusionAxis(ExtrudedSurface inItem)
        {
            return inItem.ExtrusionAxis;
        }
    }
}
