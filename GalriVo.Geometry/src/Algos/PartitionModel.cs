/*
 * Collects triangles as facets of point ids, plus their vertices, into two sets. AddFacet stores
 * the triangle's vertices, checks the 2D orientation of the three points through
 * MeshMakerTriangulation, and orders the ids so the facet matches the requested orientation.
 * UnionWith merges another model's sets into this one.
 */
using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Algos
{
	public class PartitionModel
	{
        public readonly HashSet<Facet> FacetList = new HashSet<Facet>();
		/// <summary>
		/// Vertices compare by Point.Id, so adding a vertex whose id is already present keeps the
		/// instance that was added first.
		/// </summary>
		public readonly HashSet<PartitionVertex> VertexList = new HashSet<PartitionVertex>();



		public void AddFacet(PartitionVertex inVertex1, PartitionVertex inVertex2,
		                     PartitionVertex inVertex3, FacetOrientation inOrientation)
		{
			VertexList.Add(inVertex1);
			VertexList.Add(inVertex2);
			VertexList.Add(inVertex3);

			var orientation = GetOrientation(inVertex1, inVertex2, inVertex3);

			// An Undefined result keeps the given order. A mismatch swaps the second and third
			// ids, which reverses the winding to match inOrientation.
			if (orientation == inOrientation || orientation == FacetOrientation.Undefined)
				FacetList.Add(new Facet(inVertex1.Point.Id, inVertex2.Point.Id, inVertex3.Point.Id));
			else
				FacetList.Add(new Facet(inVertex1.Point.Id, inVertex3.Point.Id, inVertex2.Point.Id));
		}


		/// <summary>
		/// The argument's sets are only read. Entries whose keys are already present are not
		/// replaced.
		/// </summary>
		public void UnionWith(PartitionModel inPartitionModel)
		{
			FacetList.UnionWith(inPartitionModel.FacetList);
			VertexList.UnionWith(inPartitionModel.VertexList);
		}


		public static FacetOrientation GetOrientation(PartitionVertex inVertex1, PartitionVertex inVertex2, PartitionVertex inVertex3)
		{
			return GetOrientation(inVertex1.Point.Po2D, inVertex2.Point.Po2D, inVertex3.Point.Po2D);
		}


		public static FacetOrientation GetOrientation(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3)
		{
			return MeshMakerTriangulation.GetOrientation(inPoint1, inPoint2, inPoint3);
		}
	}
}
