/*
 * Meshes each face of an IWithFacesShape from its bound polylines. Bounds are sampled at the
 * parameters' linear and angular tolerances, projected to 2D and triangulated with holes, and the
 * resulting facets are added under the face id. No brep simplifier is created.
 */
using System;
using System.Collections.Generic;
using GalriVo.Core.Types;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Meshes.Writers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.Geometry.Meshes.Makers
{
	public class FacetedBrepMeshMaker : BaseBrepMeshMaker<IWithFacesShape>
	{
		public FacetedBrepMeshMaker(
			MeshMakerParameter inParameters, 
			ISceneObject inOwner, 
			IWithFacesShape inShape)
			: base(inParameters, inOwner, inShape)
		{
		}
		
		public override bool IsTolerancesManaged => false;

		protected override bool CanTesselate()
		{
			return FacesContainer.FacesCount > 0;
		}
		
		protected override IBrepSimplifier CreateBrepSimplifier()
		{
			return null;
		}

		protected override void CreateMeshOnFace(IFace inFace, int inFaceId, IBrepSimplifier inBrepSimplifier)
		{
			// A face with no bounds produces no triangles.
			if (inFace.FaceBoundCount == 0) return;

			var outerPolylines = new List<PolylineCurve>(2);
			List<PolylineCurve> innerPolylines = null;
			double linearTolerance = this.Parameters.LinearTolerance;
			double angularTolerance = this.Parameters.AngularTolerance;
			for (int faceBoundId = 0; faceBoundId < inFace.FaceBoundCount; faceBoundId++)
			{
				var faceBound = inFace.GetFaceBound(faceBoundId);
				var polyline = faceBound.GetPolyline(linearTolerance, angularTolerance);
				// A bound whose polyline comes back null is skipped.
				if (polyline == null) continue;
				if (faceBound.IsOuter) outerPolylines.Add(polyline);
				else
				{
					if (innerPolylines == null) innerPolylines = new List<PolylineCurve>(2);
					innerPolylines.Add(polyline);
				}
			}

			int pointsCount = 0;
			List<MeshMakerPointList> outerContours = null;
			List<MeshMakerPointList> innerContours = null;
			var surface = inFace.GetSurface();
			// The face surface, when present, supplies the 2D projection. Otherwise a plane is
			// built from the first two points of the first outer polyline and the first later
			// point for which Set succeeds.
			I2DSpaceTransformer transformer;
			if (surface != null)
			{
				transformer = surface;
			}
			else
			{
				var transformer2d = new Planar2DSpaceTransformer();
				var pline = outerPolylines[0];
				for (int i = 2; i < pline.Count; i++)
				{
					if (transformer2d.Set(pline[0], pline[1], pline[i])) break;
				}
				transformer = transformer2d;
			}
			if (outerPolylines != null)
			{
				outerContours = new List<MeshMakerPointList>(outerPolylines.Count);
				for (int i = 0; i < outerPolylines.Count; i++)
				{
					// Outer contours are converted counter-clockwise and inner ones clockwise with
					// the extra flag set; pointsCount accumulates across all contours.
					outerContours.Add(outerPolylines[i].To2DSpace(transformer, MeshMakerPointList.Orientation.CCW, false, ref pointsCount));
				}
			}
			if (innerPolylines != null)
			{
				innerContours = new List<MeshMakerPointList>(innerPolylines.Count);
				for (int i = 0; i < innerPolylines.Count; i++)
				{
					innerContours.Add(innerPolylines[i].To2DSpace(transformer, MeshMakerPointList.Orientation.CW, true, ref pointsCount));
				}
			}

			// Only faces with exactly one outer contour are handled. If triangulation fails, the
			// face is skipped without error.
			if (outerContours.Count != 1) throw new NotImplementedException();
			if (!Partition.Triangulate(outerContours[0], innerContours, out var partitionModel)) return;
			this.AddFacetsToMesh(inFaceId, partitionModel);
		}
	}
}
