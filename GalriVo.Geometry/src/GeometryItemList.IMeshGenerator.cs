/*
 * Builds meshes from the list's faces by handing the list, as its own faces container, to a
 * FacesContainerBrepMeshMaker. CreateMesh tessellates into the caller's writer and returns the
 * writer's meshes, or null when tessellation reports failure.
 */
namespace GalriVo.Geometry
{
    using System.Threading;

    using GalriVo.Geometry.Meshes;
    using GalriVo.Geometry.Meshes.Makers;
    using GalriVo.Geometry.Meshes.Writers;
	using GalriVo.Geometry.Scenes;

    partial class GeometryItemList : IMeshGenerator
    {
        public IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
        {
            return new FacesContainerBrepMeshMaker(inParameters, inOwner, this);
        }

        public TMesh[] CreateMesh<TMesh, TMeshStorage>(MeshMakerParameter inParameters, IMeshFWriter<TMesh, TMeshStorage> inWriter)
            where TMesh : class, new()
            where TMeshStorage : class, new()
        {
            // No owner scene object is given here, and tessellation runs with
            // CancellationToken.None, so it cannot be cancelled.
            var meshMaker = this.CreateMeshMaker(inParameters, null);
            if (!meshMaker.Tesselate(inWriter, CancellationToken.None, null))
                return null;

            return inWriter.CreateMeshes();
        }
    }
}
