/*
 * Concrete EDGE_CURVE mapper that connects the abstract accessors of EdgeCurveBaseMapper to the
 * properties of EdgeCurve. It uses Vertex for both ends and Curve for the geometry. Each getter
 * returns the same property its setter assigns, so Write sees exactly the values Read stored.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	class EdgeCurveMapper : EdgeCurveBaseMapper<EdgeCurve, Vertex, Curve>
	{
		protected override void SetName(EdgeCurve inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetEdgeStart(EdgeCurve inItem, Vertex inEdgeStart)
		{
			inItem.EdgeStart = inEdgeStart;
		}

		protected override void SetEdgeEnd(EdgeCurve inItem, Vertex inEdgeEnd)
		{
			inItem.EdgeEnd = inEdgeEnd;
		}

		protected override void SetEdgeGeometry(EdgeCurve inItem, Curve inEdgeGeometry)
		{
			inItem.EdgeGeometry = inEdgeGeometry;
		}

		protected override void SetSameSense(EdgeCurve inItem, bool inSameSense)
		{
			inItem.IsSameSense = inSameSense;
		}

		protected override string GetName(EdgeCurve inItem)
		{
			return inItem.Name;
		}

		protected override Vertex GetEdgeStart(EdgeCurve inItem)
		{
			return inItem.EdgeStart;
		}

		protected override Vertex GetEdgeEnd(EdgeCurve inItem)
		{
			return inItem.EdgeEnd;
		}

		protected override Curve GetEdgeGeometry(EdgeCurve inItem)
		{
			return inItem.EdgeGeometry;
		}

		protected override bool GetSameSense(EdgeCurve inItem)
		{
			return inItem.IsSameSense;
		}
	}
}
