/*
 * Fits the face-bound mapper to FaceBound items with Loop bounds, forwarding name, bound and
 * orientation straight to FaceBound properties.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class FaceBoundMapper : FaceBoundBaseMapper<FaceBound, Loop>
    {
        protected override void SetName(FaceBound inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// Called from the binder callback, once the loop reference is resolved.
        /// </summary>
        protected override void SetBound(FaceBound inItem, Loop inBound)
        {
            inItem.Bound = inBound;
        }

        protected override void SetOrientation(FaceBound inItem, bool inOrientation)
        {
            inItem.Orientation = inOrientation;
        }

        protected override string GetName(FaceBound inItem)
        {
            return inItem.Name;
        }

        protected override Loop GetBound(FaceBound inItem)
        {
            return inItem.Bound;
        }

        protected override bool GetOrientation(FaceBound inItem)
        {
            return inItem.Orientation;
        }
    }
}
