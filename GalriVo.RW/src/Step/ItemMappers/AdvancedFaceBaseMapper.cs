/*
 * Maps ADVANCED_FACE records to and from face items by reusing the face-surface mapper's reading
 * and writing unchanged, replacing only the keyword it recognises and emits. AdvancedFaceMapper
 * fits that generic logic to AdvancedFace, FaceBound and Surface by forwarding each accessor to a
 * property or method of the item.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class AdvancedFaceBaseMapper<TItem, TFaceBound, TSurface> : FaceSurfaceBaseMapper<TItem, TFaceBound, TSurface>
        where TItem : class, new()
        where TFaceBound : class
        where TSurface : class
    {
        /// <summary>
        /// GetSyntaxes returns this same array on every call, and entry 0 is the keyword written
        /// for each item.
        /// </summary>
        private static readonly string[] syntaxes = { "ADVANCED_FACE" };
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }

    internal class AdvancedFaceMapper : AdvancedFaceBaseMapper<AdvancedFace, FaceBound, Surface>
    {
        protected override void SetName(AdvancedFace inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBounds(AdvancedFace inItem, System.Collections.Generic.List<FaceBound> inBounds)
        {
            inItem.Bounds = inBounds;
        }

        /// <summary>
        /// Writes into a slot of the Bounds list that is already there, so Bounds must hold a list
        /// with a slot at inIndix by the time a bound is resolved.
        /// </summary>
        protected override void SetBound(AdvancedFace inItem, int inIndix, FaceBound inBound)
        {
            inItem.Bounds[inIndix] = inBound;
        }

        /// <summary>
        /// Geometry goes through the item's SetFaceGeometry method rather than a property
        /// assignment.
        /// </summary>
        protected override void SetFaceGeometry(AdvancedFace inItem, Surface inFaceGeometry)
        {
            inItem.SetFaceGeometry(inFaceGeometry);
        }

        protected override void SetSameSense(AdvancedFace inItem, bool inSameSense)
        {
            inItem.SameSense = inSameSense;
        }

        protected override string GetName(AdvancedFace inItem)
        {
            return inItem.Name;
        }

        protected override System.Collections.Generic.List<FaceBound> GetBounds(AdvancedFace inItem)
        {
            return inItem.Bounds;
        }

        protected override Surface GetFaceGeometry(AdvancedFace inItem)
        {
            return inItem.FaceGeometry;
        }

        protected override bool GetSameSense(AdvancedFace inItem)
        {
            return inItem.SameSense;
        }
    }
}
