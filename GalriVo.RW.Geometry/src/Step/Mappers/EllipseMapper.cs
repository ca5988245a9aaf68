/*
 * Maps STEP ellipses onto EllipseCurve objects and pairs each setter with the getter used when
 * writing. The position becomes the curve's frame, semi_axis_1 its X radius and semi_axis_2 its Y
 * radius.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Curves;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents an ellipse mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class EllipseMapper : EllipseBaseMapper<EllipseCurve, FrameRef>
    {
        /// <inheritdoc />
        protected override void SetName(EllipseCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetPosition(EllipseCurve inItem, FrameRef inPosition)
        {
            inItem.SetFrameRaw(inPosition);
        }

        /// <inheritdoc />
        protected override void SetSemiAxis1(EllipseCurve inItem, double inSemiAxis1)
        {
            // The first semi axis goes to the X radius. For an ellipse read with semi axes 5 and
            // 2, SetRadiusXRaw receives 5 and SetRadiusYRaw receives 2.
            inItem.SetRadiusXRaw(inSemiAxis1);
        }

        /// <inheritdoc />
        protected override void SetSemiAxis2(EllipseCurve inItem, double inSemiAxis2)
        {
            inItem.SetRadiusYRaw(inSemiAxis2);
        }

        /// <inheritdoc />
        protected override string GetName(EllipseCurve inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override FrameRef GetPosition(EllipseCurve inItem)
        {
            return inItem.Frame;
        }

        /// <inheritdoc />
        protected override double GetSemiAxis1(EllipseCurve inItem)
        {
            // Writing mirrors reading: RadiusX is written as semi_axis_1 and RadiusY as
            // semi_axis_2. Swapping either pair of lines alone would exchange the axes on a round
            // trip.
            return inItem.RadiusX;
        }

        /// <inheritdoc />
        protected override double GetSemiAxis2(EllipseCurve inItem)
        {
            return inItem.RadiusY;
        }
    }
}
