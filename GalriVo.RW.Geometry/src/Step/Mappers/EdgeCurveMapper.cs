namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Edges;
    using GalriVo.Geometry.Vertexes;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents an edge curve mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class EdgeCurveMapper : EdgeCurveBaseMapper<CurveEdge, Vertex, Curve>
    {
        /// <inheritdoc />
        protected override void SetName(CurveEdge inItem, string inName)
        {
            // The name is stored without checks because referenced items may not be resolved yet
            // while the file is being read.
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetEdgeStart(CurveEdge inItem, Vertex inEdgeStart)
        {
            inItem.SetStartVertexRaw(inEdgeStart);
        }

        /// <inheritdoc />
        protected override void SetEdgeEnd(CurveEdge inItem, Vertex inEdgeEnd)
        {
            inItem.SetEndVertexRaw(inEdgeEnd);
        }

        /// <inheritdoc />
        protected override void SetEdgeGeometry(CurveEdge inItem, Curve inEdgeGeometry)
        {
            inItem.SetCurveRaw(inEdgeGeometry);
        }

        /// <inheritdoc />
        protected override void SetSameSense(CurveEdge inItem, bool inSameSense)
        {
            // STEP stores same_sense, the model stores the opposite, so the flag is inverted here
            // and in GetSameSense; both must change together.
            inItem.SetIsReversedRaw(!inSameSense);
        }

        /// <inheritdoc />
        protected override string GetName(CurveEdge inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override Vertex GetEdgeStart(CurveEdge inItem)
        {
            // Returned as stored; reading and writing must agree on which vertex is the start.
            return inItem.StartVertex;
        }

        /// <inheritdoc />
        protected override Vertex GetEdgeEnd(CurveEdge inItem)
        {
            return inItem.EndVertex;
        }

        /// <inheritdoc />
        protected override Curve GetEdgeGeometry(CurveEdge inItem)
        {
            // The curve is written as the edge geometry; its direction is read together with
            // GetSameSense.
            return inItem.Curve;
        }

        /// <inheritdoc />
        protected override bool GetSameSense(CurveEdge inItem)
        {
            /*
             * Step : "Value TRUE Indicates that the edge was created in a context where its direction was
             * well defined and it has an assigned curve defined; the direction flag is true if directed edge
             * direction has the same value as edge direction."
             * 
             * In GalriVo, we could say the same, but we prefer to define it by its opposite.
             */
            return !inItem.IsReversed;
        }
    }
}
