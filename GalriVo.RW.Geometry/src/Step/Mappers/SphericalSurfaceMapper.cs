/*
 * Maps STEP spherical surfaces onto SphericalSurface objects. The base mapper hands over the name,
 * the position frame and the radius, and the getters return the same three values when writing.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a spherical surface mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class SphericalSurfaceMapper : SphericalSurfaceBaseMapper<SphericalSurface, FrameRef>
    {
        /// <inheritdoc />
        protected override void SetName(SphericalSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetPosition(SphericalSurface inItem, FrameRef inPosition)
        {
            inItem.SetFrameRaw(inPosition);
        }

        /// <inheritdoc />
        protected override void SetRadius(SphericalSurface inItem, double inRadius)
        {
            // The radius is passed on unchanged: a sphere read with radius 2.5 leads to
            // SetRadiusRaw(2.5), and GetRadius returns Radius for writing.
            inItem.SetRadiusRaw(inRadius);
        }

        /// <inheritdoc />
        protected override string GetName(SphericalSurface inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override FrameRef GetPosition(SphericalSurface inItem)
        {
            // The frame written back is the surface's Frame, mirroring SetPosition.
            return inItem.Frame;
        }

        /// <inheritdoc />
        protected override double GetRadius(SphericalSurface inItem)
        {
            return inItem.Radius;
        }
    }
}
