/*
 * Provides FACE_OUTER_BOUND handling with the same layout as a plain face bound. The base class
 * changes only the keyword it recognises and writes. The concrete mapper forwards name, bound loop
 * and orientation to FaceOuterBound properties, while reading, writing and referenced items all
 * come from the face-bound base.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class FaceOuterBoundMapper : FaceOuterBoundBaseMapper<FaceOuterBound, Loop>
    {
        protected override void SetName(FaceOuterBound inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetBound(FaceOuterBound inItem, Loop inBound)
        {
            inItem.Bound = inBound;
        }

        protected override void SetOrientation(FaceOuterBound inItem, bool inOrientation)
        {
            inItem.Orientation = inOrientation;
        }

        protected override string GetName(FaceOuterBound inItem)
        {
            return inItem.Name;
        }

        protected override Loop GetBound(FaceOuterBound inItem)
        {
            return inItem.Bound;
        }

        protected override bool GetOrientation(FaceOuterBound inItem)
        {
            return inItem.Orientation;
        }
    }

    /// <summary>
    /// Shares the FACE_BOUND attribute layout. Overriding GetSyntaxes and GetSyntax is enough to
    /// switch the record keyword.
    /// </summary>
    public abstract class FaceOuterBoundBaseMapper<TItem, TLoop> : FaceBoundBaseMapper<TItem, TLoop>
        where TItem : class, new()
        where TLoop : class
    {
        private static readonly string[] syntaxes = { "FACE_OUTER_BOUND" };
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }
    }
}
