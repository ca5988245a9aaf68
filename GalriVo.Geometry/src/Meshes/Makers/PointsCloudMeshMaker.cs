/*
 * Writes a point cloud's prepared rendering vertex buffers to a mesh writer without tessellating
 * anything: BeforeWrite, then one writer mesh per rendering, then AfterWrite. Each rendering's
 * 16-byte colored vertices are copied one by one into that mesh's vertex list, and a bounding box
 * grown from the same vertices is set on the mesh afterwards. When the cloud has no renderings,
 * the method returns false after BeforeWrite without calling AfterWrite. A rendering with more
 * vertices than the writer accepts throws partway through.
 */
using System;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Writers;
using System.Threading;
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes.Makers
{
    public sealed class PointsCloudMeshMaker : MeshMaker
    {
        private readonly PointsCloud pointsCloud;

        public PointsCloudMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner, PointsCloud inPointsCloud)
            : base(inParameters, inOwner)
        {
            pointsCloud = inPointsCloud;
        }

        /// <summary>
        /// Reports that this maker does not apply the linear and angular tolerances.
        /// </summary>
        public override bool IsTolerancesManaged => false;

        public override bool Tesselate(IMeshFWriter inWriter, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            inWriter.BeforeWrite(this);
            if (pointsCloud.Renderings == null )
            {
                return false;
            }
            // Creates one writer mesh per rendering, so meshId addresses both the rendering and
            // its writer mesh.
            inWriter.GrowAndFillMeshList(pointsCloud.Renderings.Length);
            for (int meshId = 0; meshId < pointsCloud.Renderings.Length; meshId++)
            {
                RenderingColoredVertex16[] points = pointsCloud.Renderings[meshId].Mesh.Vertexes16;
                int pointsCount = points.Length;

                // Checked before any vertex of this rendering is written, although earlier
                // renderings are already in the writer when it throws.
                if (inWriter.PositionsMax < pointsCount)
                {
                    throw new NotImplementedException("Number of Mesh Positions is too high. TODO : Take account inWriter.PositionsMax, and eventually split mesh");
                }
                WriteVertexes16(inWriter, meshId, points);
            }
            inWriter.AfterWrite(this);
            return true;
        }

        private void WriteVertexes16(IMeshFWriter inWriter, int inMeshId, RenderingColoredVertex16[] points)
        {
            // Regrouper en un seul appel
            int pointsCount = points.Length;
            // The vertex list is grown for the slot given by inMeshId.
            inWriter.GrowAndFillVertexList(inMeshId, pointsCount, RenderingVertexSize.Bytes16);

            // Starts from the empty box and is extended by every vertex, so a rendering with no
            // vertices sets an empty box.
            RangeF3D meshBox = new RangeF3D(RangeF3D.Empty);
            for (int pointId = 0; pointId < pointsCount; pointId++)
            {
                RenderingColoredVertex16 point = points[pointId];
                inWriter.SetVertex(inMeshId, pointId, ref point);
                meshBox.Extend(point.X, point.Y, point.Z);
            }

            // Positionner la boite d'encombrement
            inWriter.SetMeshBox(inMeshId, meshBox);
            
        }
    }
}
