namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Loops;
    using GalriVo.Geometry.Surfaces;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a face outer bound mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class FaceOuterBoundMapper : FaceOuterBoundBaseMapper<FaceBound, Loop>
    {
        /// <inheritdoc />
        protected override FaceBound Instanciate(string inSyntax)
        {
            FaceBound bound = base.Instanciate(inSyntax);
            // This mapper always builds outer bounds, whatever keyword it was given.
            bound.SetBoundTypeRaw(FaceBound.FaceBoundType.Outer);
            return bound;
        }

        /// <inheritdoc />
        protected override void SetName(FaceBound inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetBound(FaceBound inItem, Loop inBound)
        {
            // The loop is set raw, unlike FaceBoundMapper, which passes false to SetBound to defer
            // reference checks.
            inItem.SetBoundRaw(inBound);
        }

        /// <inheritdoc />
        protected override void SetOrientation(FaceBound inItem, bool inOrientation)
        {
            // Inverted for the same reason as in GetOrientation: the model stores IsReversed, not
            // orientation.
            inItem.SetIsReversedRaw(!inOrientation);
        }

        /// <inheritdoc />
        protected override string GetName(FaceBound inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override Loop GetBound(FaceBound inItem)
        {
            return inItem.Bound;
        }

        /// <inheritdoc />
        protected override bool GetOrientation(FaceBound inItem)
        {
            /*
             * Step : "true, if the orientation of Loop has the same sense as the orientation of this."
             * 
             * In GalriVo, we could think in the same way, but we prefer to use the opposite logic.
             */
            return !inItem.IsReversed;
        }
    }
}
