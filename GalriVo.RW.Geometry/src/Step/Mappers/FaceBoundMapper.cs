namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Loops;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a face bound mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class FaceBoundMapper : FaceBoundBaseMapper<FaceBound, Loop>
    {
        /// <summary>
        /// The order matters: index 1 means an outer bound in GetSyntax and Instanciate, so it must
        /// stay "FACE_OUTER_BOUND".
        /// </summary>
        private static readonly string[] syntaxes = { "FACE_BOUND", "FACE_OUTER_BOUND" };

        /// <inheritdoc />
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <inheritdoc />
        protected override string GetSyntax(FaceBound inItem)
        {
            // Only Outer is written as FACE_OUTER_BOUND; any other bound type is written as
            // FACE_BOUND.
            return inItem.BoundType == FaceBound.FaceBoundType.Outer ? syntaxes[1] : syntaxes[0];
        }

        /// <inheritdoc />
        protected override FaceBound Instanciate(string inSyntax)
        {
            FaceBound bound = base.Instanciate(inSyntax);
            // The bound type comes from the keyword read, because both keywords share this mapper;
            // anything other than the outer keyword gives None.
            bound.SetBoundTypeRaw(inSyntax == syntaxes[1] ? FaceBound.FaceBoundType.Outer : FaceBound.FaceBoundType.Unknown);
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
            // Warning: dont' check for loop references in this set method, it'll be done after all the items
            // have been loaded (connect of references)
            inItem.SetBound(inBound, false);
        }

        /// <inheritdoc />
        protected override void SetOrientation(FaceBound inItem, bool inOrientation)
        {
            // STEP orientation is true when the loop follows the bound, while the model stores
            // IsReversed, hence the negation.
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
