/*
 * Concrete EDGE_LOOP mapper that stores edges in EdgeLoop.EdgeList. SetEdges replaces that list
 * and SetEdge fills one position by index, so SetEdge relies on SetEdges having run first.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	class EdgeLoopMapper : EdgeLoopBaseMapper<EdgeLoop, OrientedEdge>
	{
		protected override void SetName(EdgeLoop inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetEdges(EdgeLoop inItem, List<OrientedEdge> inEdges)
		{
			inItem.EdgeList = inEdges;
		}

		protected override void SetEdge(EdgeLoop inItem, int inIndix, OrientedEdge inEdge)
		{
			inItem.EdgeList[inIndix] = inEdge;
		}

		protected override string GetName(EdgeLoop inItem)
		{
			return inItem.Name;
		}

		protected override List<OrientedEdge> GetEdges(EdgeLoop inItem)
		{
			return inItem.EdgeList;
		}
	}
}
