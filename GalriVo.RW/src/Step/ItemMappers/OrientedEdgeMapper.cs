/*
 * Concrete ORIENTED_EDGE mapper that links the accessors of OrientedEdgeBaseMapper to
 * OrientedEdge. It uses Vertex for the start and end and Edge for the referenced edge element.
 * Each getter returns the property its matching setter assigns, including the orientation flag, so
 * Write sees exactly the values Read stored.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	class OrientedEdgeMapper : OrientedEdgeBaseMapper<OrientedEdge, Vertex, Edge>
	{
		protected override void SetName(OrientedEdge inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetEdgeStart(OrientedEdge inItem, Vertex inEdgeStart)
		{
			inItem.EdgeStart = inEdgeStart;
		}

		protected override void SetEdgeEnd(OrientedEdge inItem, Vertex inEdgeEnd)
		{
			inItem.EdgeEnd = inEdgeEnd;
		}

		protected override void SetEdgeElement(OrientedEdge inItem, Edge inEdgeElement)
		{
			inItem.EdgeElement = inEdgeElement;
		}

		protected override void SetOrientation(OrientedEdge inItem, bool inOrientation)
		{
			inItem.Orientation = inOrientation;
		}

		protected override string GetName(OrientedEdge inItem)
		{
			return inItem.Name;
		}

		protected override Vertex GetEdgeStart(OrientedEdge inItem)
		{
			return inItem.EdgeStart;
		}

		protected override Vertex GetEdgeEnd(OrientedEdge inItem)
		{
			return inItem.EdgeEnd;
		}

		protected override Edge GetEdgeElement(OrientedEdge inItem)
		{
			return inItem.EdgeElement;
		}

		protected override bool GetOrientation(OrientedEdge inItem)
		{
			return inItem.Orientation;
		}
	}
}
