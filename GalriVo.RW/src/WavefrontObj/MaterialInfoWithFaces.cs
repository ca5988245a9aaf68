using System.Collections.Generic;

namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// Structure that bring together material information with a list of
    /// faces
    /// </summary>
    internal class MaterialInfoWithFaces
    {
        // Information about the material (linked in from the MTL file)
        public WavefrontMTLInfo mtl;

        // A list of faces
        public List<Face> faces = new List<Face>();

        /// <summary>
        /// Stores the reference to the material, not a copy.
        /// </summary>
        public MaterialInfoWithFaces(WavefrontMTLInfo sourceMtl)
        {
            mtl = sourceMtl;
        }


        /// <summary>
        /// Convenience method to create an implicit material with no illumination or anything
        /// else - just a name.
        /// </summary>
        public static MaterialInfoWithFaces CreateImplicitMaterialWithFaces()
        {
            // Gives the faces a material to belong to when no material is named. The name in
            // brackets marks it as generated.
            MaterialInfoWithFaces mat = new MaterialInfoWithFaces(new WavefrontMTLInfo());
            mat.mtl.name = "[ implicit material ]";
            return mat;
        }


        /// <summary>
        /// Number of indices which will be required to render the faces in this material
        /// </summary>
        public int nbrIndices;
    }
}
