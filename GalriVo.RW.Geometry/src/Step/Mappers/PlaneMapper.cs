/*
 * Maps STEP planes onto PlanarSurface objects. A plane carries only a name and a position, so the
 * position frame is the single geometric value passed to the surface and read back from its Frame
 * when writing.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a plane mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class PlaneMapper : PlaneBaseMapper<PlanarSurface, FrameRef>
    {
        /// <inheritdoc />
        protected override void SetName(PlanarSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetPosition(PlanarSurface inItem, FrameRef inPosition)
        {
            // The frame read for the plane is the only geometric value this mapper sets.
            inItem.SetFrameRaw(inPosition);
        }

        /// <inheritdoc />
        protected override string GetName(PlanarSurface inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override FrameRef GetPosition(PlanarSurface inItem)
        {
            return inItem.Frame;
        }
    }
}
