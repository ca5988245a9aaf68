/*
 * Fits the face-surface mapper to FaceSurface items, with FaceBound bounds and Surface geometry,
 * by forwarding each accessor to a FaceSurface member.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class FaceSurfaceMapper : FaceSurfaceBaseMapper<FaceSurface, FaceBound, Surface>
    {
        protected override void SetName(FaceSurface inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBounds(FaceSurface inItem, System.Collections.Generic.List<FaceBound> inBounds)
        {
            inItem.Bounds = inBounds;
        }

        /// <summary>
        /// Assigns into the existing Bounds list by index, so Bounds must already hold a list with
        /// a slot at inIndix when a bound resolves.
        /// </summary>
        protected override void SetBound(FaceSurface inItem, int inIndix, FaceBound inBound)
        {
            inItem.Bounds[inIndix] = inBound;
        }

        /// <summary>
        /// Geometry is set through the item's SetFaceGeometry method, but it is read back through
        /// the FaceGeometry property.
        /// </summary>
        protected override void SetFaceGeometry(FaceSurface inItem, Surface inFaceGeometry)
        {
            inItem.SetFaceGeometry(inFaceGeometry);
        }

        protected override void SetSameSense(FaceSurface inItem, bool inSameSense)
        {
            inItem.SameSense = inSameSense;
        }

        protected override string GetName(FaceSurface inItem)
        {
            return inItem.Name;
        }

        protected override System.Collections.Generic.List<FaceBound> GetBounds(FaceSurface inItem)
        {
            return inItem.Bounds;
        }

        protected override Surface GetFaceGeometry(FaceSurface inItem)
        {
            return inItem.FaceGeometry;
        }

        protected override bool GetSameSense(FaceSurface inItem)
        {
            return inItem.SameSense;
        }
    }
}
