/*
 * Maps STEP lines onto ByPointAndVectorLineCurve objects. The base mapper's point becomes the
 * curve's origin and its direction becomes the curve's direction vector. The getters return the
 * same two properties for writing.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Curves;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a line mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class LineMapper : LineBaseMapper<ByPointAndVectorLineCurve, PointRef, VectorRef>
    {
        /// <inheritdoc />
        protected override void SetName(ByPointAndVectorLineCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetPoint(ByPointAndVectorLineCurve inItem, PointRef inPoint)
        {
            inItem.SetOriginRaw(inPoint);
        }

        /// <inheritdoc />
        protected override void SetDirection(ByPointAndVectorLineCurve inItem, VectorRef inDirection)
        {
            // The direction is handed over as the VectorRef that was read, with no normalising in
            // this mapper.
            inItem.SetDirectionRaw(inDirection);
        }

        /// <inheritdoc />
        protected override string GetName(ByPointAndVectorLineCurve inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override PointRef GetPoint(ByPointAndVectorLineCurve inItem)
        {
            // Origin is written back as the line's point, mirroring SetPoint.
            return inItem.Origin;
        }

        /// <inheritdoc />
        protected override VectorRef GetDirection(ByPointAndVectorLineCurve inItem)
        {
            return inItem.Direction;
        }
    }
}
