namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Loops;
    using GalriVo.Geometry.Vertexes;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents a vertex loop mapper.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class VertexLoopMapper : VertexLoopBaseMapper<VertexLoop, Vertex>
    {
        /// <inheritdoc />
        protected override void SetName(VertexLoop inItem, string inName)
        {
            // A vertex loop bounds a face with a single vertex instead of a list of edges.
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetLoopVertex(VertexLoop inItem, Vertex inLoopVertex)
        {
            // Warning: dont' check for vertex references in this set method, it'll be done after all the items
            // have been loaded (connect of references)
            inItem.SetVertexRaw(inLoopVertex);
        }

        /// <inheritdoc />
        protected override string GetName(VertexLoop inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override Vertex GetLoopVertex(VertexLoop inItem)
        {
            return inItem.Vertex;
        }
    }
}
