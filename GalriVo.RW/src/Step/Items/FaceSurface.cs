/*
 * Face whose geometry is a surface, with a same-sense flag comparing the face's orientation to the
 * surface's.
 */
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    internal class FaceSurface : Face
    {
        public Surface FaceGeometry { get; set; }

        /// <summary>
        /// Assigns the property without checks; the full constructor routes through it.
        /// </summary>
        public void SetFaceGeometry(Surface value)
        {
            this.FaceGeometry = value;
        }

        public bool SameSense { get; set; }

        public FaceSurface() : base(string.Empty)
        {
        }

        /// <summary>
        /// The base constructor turns a null bounds list into an empty one; the geometry is not
        /// checked.
        /// </summary>
        public FaceSurface(string inName, List<FaceBound> inBounds, Surface inFaceGeometry, bool inSameSense) : base(inName, inBounds)
        {
            SetFaceGeometry(inFaceGeometry);
            this.SameSense = inSameSense;
        }
    }
}
