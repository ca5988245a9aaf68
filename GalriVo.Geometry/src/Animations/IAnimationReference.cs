/*
 * Declares a reference, in the sense of IReference, whose target is exposed as an Animation.
 */
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Animations
{
    public interface IAnimationReference
            : IReference
    {
        #region Properties -------------------------------------------------------------------------
        
        Animation Animation { get; }

        #endregion
    }
}
