namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Edges;
    using GalriVo.Geometry.Vertexes;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents an oriented edge mapper.
    /// <para>
    /// An oriented edge is an oriented element of an <see cref="EdgeLoop"/>. 
    /// So its geometry follows an edge in different ways depending on an Orientation flag.
    /// </para>
    /// 
    /// <para>
    /// Oriented edges allow to share the same edges in different loops with different orientations.
    /// For example we can share the same edge in the interface of two touching volumes.
    /// Both faces can use that edge but oriented in opposite ways.
    /// </para>
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class OrientedEdgeMapper : OrientedEdgeBaseMapper<OrientedEdge, Vertex, Edge>
    {
        /// <inheritdoc />
        protected override void SetName(OrientedEdge inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetEdgeStart(OrientedEdge inItem, Vertex inEdgeStart)
        {
            // False defers vertex checks until references are connected; the referenced edge may
            // not be loaded yet.
            inItem.SetStartVertex(inEdgeStart, false);
        }

        /// <inheritdoc />
        protected override void SetEdgeEnd(OrientedEdge inItem, Vertex inEdgeEnd)
        {
            // Same deferral as the start vertex.
            inItem.SetEndVertex(inEdgeEnd, false);
        }

        /// <inheritdoc />
        protected override void SetEdgeElement(OrientedEdge inItem, Edge inEdgeElement)
        {
            // The shared edge is kept as a reference, so several oriented edges may point to the
            // same edge.
            inItem.SetEdgeRaw(inEdgeElement);
        }

        /// <inheritdoc />
        protected override void SetOrientation(OrientedEdge inItem, bool inOrientation)
        {
            // Orientation true means the same sense as the edge, stored as IsReversed = false; for
            // example, a file value of false gives IsReversed = true.
            inItem.SetIsReversedRaw(!inOrientation);
        }

        /// <inheritdoc />
        protected override string GetName(OrientedEdge inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override Vertex GetEdgeStart(OrientedEdge inItem)
        {
            return inItem.StartVertex;
        }

        /// <inheritdoc />
        protected override Vertex GetEdgeEnd(OrientedEdge inItem)
        {
            // Returned as stored on the oriented edge, not taken from the referenced edge.
            return inItem.EndVertex;
        }

        /// <inheritdoc />
        protected override Edge GetEdgeElement(OrientedEdge inItem)
        {
            return inItem.Edge;
        }

        /// <inheritdoc />
        protected override bool GetOrientation(OrientedEdge inItem)
        {
            /*
             * Step : "true, if this points to a path that has the same sense as the Edge_Element it reference
             * (condition [orientation]), i.e. the edge_start of the edge referenced by edge_element is the
             * edge_start of this."
             * 
             * In GalriVo, we could think in the same way, but we prefer to use the opposite logic.
             */
            return !inItem.IsReversed;
        }
    }
}
