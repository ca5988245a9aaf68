/*
 * Connects a DegenerateToroidalSurface to the base mapper for degenerate toroidal surfaces. Each
 * Set override stores one attribute through the surface's Raw setter: name, placement frame, major
 * radius, minor radius or outer-selection flag. Each Get override returns the matching property,
 * so every attribute handled here has one setter and one getter.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class DegenerateToroidalSurfaceMapper : DegenerateToroidalSurfaceBaseMapper<DegenerateToroidalSurface, FrameRef>
    {
        protected override void SetName(DegenerateToroidalSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <summary>
        /// The base mapper's position attribute is held as the surface's frame, so position and
        /// frame are the same value.
        /// </summary>
        protected override void SetPosition(DegenerateToroidalSurface inItem, FrameRef inPosition)
        {
            inItem.SetFrameRaw(inPosition);
        }

        protected override void SetMajorRadius(DegenerateToroidalSurface inItem, double inMajorRadius)
        {
            inItem.SetMajorRadiusRaw(inMajorRadius);
        }

        protected override void SetMinorRadius(DegenerateToroidalSurface inItem, double inMinorRadius)
        {
            inItem.SetMinorRadiusRaw(inMinorRadius);
        }

        /// <summary>
        /// The flag is passed straight to SetSelectOuterRaw, and no check against the radii is made
        /// here.
        /// </summary>
        protected override void SetSelectOuter(DegenerateToroidalSurface inItem, bool inSelectOuter)
        {
            inItem.SetSelectOuterRaw(inSelectOuter);
        }

        protected override string GetName(DegenerateToroidalSurface inItem)
        {
            return inItem.UserName;
        }

        protected override FrameRef GetPosition(DegenerateToroidalSurface inItem)
        {
            return inItem.Frame;
        }

        protected override double GetMajorRadius(DegenerateToroidalSurface inItem)
        {
            return inItem.MajorRadius;
        }

        protected override double GetMinorRadius(DegenerateToroidalSurface inItem)
        {
            return inItem.MinorRadius;
        }

        protected override bool GetSelectOuter(DegenerateToroidalSurface inItem)
        {
            return inItem.SelectOuter;
        }
    }
}
