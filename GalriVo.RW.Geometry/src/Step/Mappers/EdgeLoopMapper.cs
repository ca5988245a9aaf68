/*
 * Maps STEP edge loops onto EdgeLoop objects. The base mapper drives reading and writing through
 * these name and edge accessors. After all items are read, the loop is pruned of edges it cannot
 * use.
 */
namespace GalriVo.RW.Geometry.Step.Mappers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using GalriVo.Geometry.Edges;
    using GalriVo.Geometry.Loops;
    using GalriVo.RW.Express;
    using GalriVo.RW.Express.Syntaxes;
    using GalriVo.RW.Step.ItemMappers;

    /// <summary>
    /// Represents an edge loop mapper.
    /// <para>
    /// Edge loops represent a face bound, a connected list of <see cref="OrientedEdge"/>.
    /// </para>
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Type encapsulated in namespace")]
    internal class EdgeLoopMapper : EdgeLoopBaseMapper<EdgeLoop, OrientedEdge>
    {
        /// <inheritdoc />
        protected override void SetName(EdgeLoop inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        /// <inheritdoc />
        protected override void SetEdges(EdgeLoop inItem, List<OrientedEdge> inEdges)
        {
            // Takes the whole oriented edge list at once, while SetEdge below fills a single slot
            // by index.
            inItem.SetEdgeListRaw(inEdges);
        }

        /// <inheritdoc />
        protected override void SetEdge(EdgeLoop inItem, int inIndix, OrientedEdge inEdge)
        {
            inItem.SetEdgeRaw(inIndix, inEdge);
        }

        /// <inheritdoc />
        protected override void AfterReadingFileTyped(int inId, EdgeLoop inItem, IBinder inBinder, ExpressFile inFile)
        {
            // The base post-read step runs first, so the two cleanups below work on the edge list
            // as that step left it. Entries with null pointers are removed before edges with null
            // vertices are cleaned.
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            inItem.RemoveEdgesWithNullPointer();
            inItem.CleanEdgesWithNullVertex();
        }

        /// <inheritdoc />
        protected override string GetName(EdgeLoop inItem)
        {
            return inItem.UserName;
        }

        /// <inheritdoc />
        protected override List<OrientedEdge> GetEdges(EdgeLoop inItem)
        {
            return inItem.EdgeList;
        }
    }
}
