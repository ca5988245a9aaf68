/*
 * Maps STEP toroidal surfaces onto ToroidalSurface objects. On reading, the base mapper supplies a
 * name, a position frame and two radii. The getters return the same values for writing, with the
 * major and minor radius kept in separate slots.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a toroidal surface mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class ToroidalSurfaceMapper : ToroidalSurfaceBaseMapper<ToroidalSurface, FrameRef>
    {
        /// <inheritdoc />
        protected override void SetName(ToroidalSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetPosition(ToroidalSurface inItem, FrameRef inPosition)
        {
            inItem.SetFrameRaw(inPosition);
        }

        /// <inheritdoc />
        protected override void SetMajorRadius(ToroidalSurface inItem, double inMajorRadius)
        {
            // The major radius is the distance from the torus centre to the tube centre. For a
            // torus read with major radius 10 and minor radius 2, SetMajorRadiusRaw receives 10
            // and SetMinorRadiusRaw receives 2.
            inItem.SetMajorRadiusRaw(inMajorRadius);
        }

        /// <inheritdoc />
        protected override void SetMinorRadius(ToroidalSurface inItem, double inMinorRadius)
        {
            inItem.SetMinorRadiusRaw(inMinorRadius);
        }

        /// <inheritdoc />
        protected override string GetName(ToroidalSurface inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override FrameRef GetPosition(ToroidalSurface inItem)
        {
            return inItem.Frame;
        }

        /// <inheritdoc />
        protected override double GetMajorRadius(ToroidalSurface inItem)
        {
            // MajorRadius and MinorRadius are written back in the order they were read, so
            // exchanging them would swap the radii on a round trip.
            return inItem.MajorRadius;
        }

        /// <inheritdoc />
        protected override double GetMinorRadius(ToroidalSurface inItem)
        {
            return inItem.MinorRadius;
        }
    }
}
