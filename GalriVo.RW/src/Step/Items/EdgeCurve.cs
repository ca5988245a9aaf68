/*
 * Edge whose shape is given by a curve, plus a flag saying whether it runs in the curve's sense.
 * The geometry setter rejects null.
 */
using System;

namespace GalriVo.RW.Step.Items
{
    internal class EdgeCurve :
        Edge
    {
        private Curve _edgeGeometry;
        public Curve EdgeGeometry
        {
            get { return _edgeGeometry; }
            set
            {
                // Rejecting null means geometry can be missing only on an EdgeCurve made with the
                // parameterless constructor.
                if (value == null)
                    throw new ArgumentNullException();
                else
                    _edgeGeometry = value;
            }
        }
        public bool IsSameSense { get; set; }

        public EdgeCurve() : base()
        {
        }
        /// <summary>
        /// The base constructor sets the name and vertices first, so a null geometry throws only
        /// after those are set.
        /// </summary>
        public EdgeCurve(string name, Vertex edgeStart, Vertex edgeEnd, Curve edgeGeometry, bool isSameSense) :
            base(name, edgeStart, edgeEnd)
        {
            this.EdgeGeometry = edgeGeometry;
            this.IsSameSense = isSameSense;
        }
    }
}
