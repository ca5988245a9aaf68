/*
 * Face bound subtype with no members of its own.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class FaceOuterBound :
        FaceBound
    {
        public FaceOuterBound() : base()
        {
        }
    }
}
