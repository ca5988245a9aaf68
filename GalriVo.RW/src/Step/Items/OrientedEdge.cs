/*
 * Edge that reuses another edge with a chosen orientation; the EdgeElement setter rejects null.
 */
using System;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class OrientedEdge :
        Edge
    {
        private Edge _edgeElement;
        public Edge EdgeElement
        {
            get { return _edgeElement; }
            set
            {
                // Rejecting null means the element can be missing only on an OrientedEdge made
                // with the parameterless constructor.
                if (value == null)
                    throw new ArgumentNullException();
                else
                    _edgeElement = value;
            }
        }
        public bool Orientation { get; set; }

        public OrientedEdge() : base()
        {
        }
        /// <summary>
        /// The base constructor sets the name and vertices before the element is checked, so a null
        /// element throws after partial setup.
        /// </summary>
        public OrientedEdge(string name, Vertex edgeStart, Vertex edgeEnd, Edge edgeElement, bool orientation) :
            base(name, edgeStart, edgeEnd)
        {
            EdgeElement = edgeElement;
            Orientation = orientation;
        }
    }
}
