using System.Collections.Generic;

using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// Class allowing to produce a Mesh from a Brep.
    /// </summary>
    public class WithFacesShapeBrepMeshMaker : BrepMeshMaker<IWithFacesShape>
    {
        /// <summary>
        /// Constructor using parameters, and given MeshMakerFace
        /// </summary>
        public WithFacesShapeBrepMeshMaker(MeshMakerParameter inParameters,
                                           ISceneObject inOwner,
                                           IWithFacesShape inWithFacesShape)
            : base(inParameters, inOwner, inWithFacesShape)
        { }

        /// <summary>
        /// Returns a value indicating if object can be tesselated.
        /// </summary>
        protected override bool CanTesselate()
        {
            // A shape with no faces gives no tessellation.
            return FacesContainer.FacesCount > 0;
        }

        /// <summary>
        /// Generate Browser following to mesh through inMeshInfos
        /// </summary>
        protected override GalriVo.Geometry.Meshes.Browsers.MeshBrowser[] GenerateBrowsers(IWithFacesShape inFacesContainer,
                                                                                        List<WithFacesShapeMeshMaker<IWithFacesShape>.MeshInfo> inMeshInfos)
        {
            // A null container gives null and not an empty array, so callers must check for null.
            if (inFacesContainer == null)
            {
                return null;
            }

            // One browser is made for each mesh info, in the same order, so index i of the result
            // matches inMeshInfos[i]; the browsers start empty.
            MeshBrowser[] retval = new MeshBrowser[inMeshInfos.Count];
            for (int i = 0; i < inMeshInfos.Count; i++)
            {
                retval[i] = new MeshBrowser();
            }
            return retval;
        }

    }
}
