/*
 * Abstract edge between two vertices that feeds the writer. GetReferencedItems yields each
 * non-null endpoint, and GetParameters appends both endpoints after the base parameters.
 */
using System.Collections.Generic;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal abstract class Edge :
        TopologicalRepresentationItem
    {
        public Vertex EdgeStart { get; set; }
        public Vertex EdgeEnd { get; set; }

        /// <summary>
        /// Passes an empty name and leaves both vertices null.
        /// </summary>
        protected Edge() : base(string.Empty)
        {
        }

        protected Edge(string name, Vertex edgeStart, Vertex edgeEnd) : base(name)
        {
            EdgeStart = edgeStart;
            EdgeEnd = edgeEnd;
        }

        internal override IEnumerable<Item> GetReferencedItems()
        {
            // Null endpoints are skipped, so this walk never yields null.
            if (EdgeStart != null)
                yield return EdgeStart;
            if (EdgeEnd != null)
                yield return EdgeEnd;
        }

        internal override IEnumerable<Syntax> GetParameters(StepWriter writer)
        {
            // Base parameters come first so the inherited attributes keep their position ahead of
            // the endpoints.
            foreach (var param in base.GetParameters(writer))
                yield return param;
            // Unlike GetReferencedItems, both endpoints are passed on even when null, leaving that
            // case to GetItemSyntaxOrAuto.
            yield return writer.GetItemSyntaxOrAuto(this.EdgeStart);
            yield return writer.GetItemSyntaxOrAuto(this.EdgeEnd);
        }
    }
}
