/*
 * Treats the items that implement IFace as a sequence of faces numbered from 0, skipping every
 * other item. For example, in the item sequence [curve, face A, curve, face B], face B has face
 * index 1. Each member does a linear scan over Items, so cost grows with the item count.
 */
namespace GalriVo.Geometry
{
    using GalriVo.Geometry.Faces;
    using GalriVo.Geometry.Meshes.Makers;

    partial class GeometryItemList : IFacesContainer
    {
        public int FacesCount
        {
            get
            {
                var count = 0;
                for (var i = 0; i < this.Items.Count; i++)
                    if (this.Items[i] is IFace)
                        count++;

                return count;
            }
        }

        public IFace GetFace(int inIndex)
        {
            // Negative indices are mapped as -(inIndex + 1): -1 gives face 0 and -3 gives face 2.
            // A face index beyond the last face falls through the loop and returns null.
            var index = (inIndex < 0) ? -(inIndex + 1) : inIndex;
            var iIndex = 0;
            for (var i = 0; i < this.Items.Count; i++)
            {
                var face = this.Items[i] as IFace;
                if (face == null)
                    continue;

                if (iIndex == index)
                    return face;

                iIndex++;
            }

            return null;
        }

        public int IndexOfFace(IFace inFace)
        {
            var index = 0;
            for (var i = 0; i < this.Items.Count; i++)
            {
                var face = this.Items[i] as IFace;
                if (face == null)
                    continue;

                // Faces are matched by reference, and the position counts only faces seen so far.
                // Returns -1 when inFace is not in the list.
                if (inFace == face)
                    return index;

                index++;
            }

            return -1;
        }

        public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
        {
            outFaceRenderingStats = new FaceRenderingStats();

            // Index holds the face's position among faces, or -1 when the face is absent.
            var index = this.IndexOfFace(inFace);
            outFaceRenderingStats.Index = index;

            return false;
        }
    }
}
