using GalriVo.Base.Geometry;

namespace GalriVo.Geometry {
    /// <summary>
    /// Represents an axis, which is bounded by a minimum and a maximum parameter along its direction.
    /// </summary>
    public struct BoundedAxis {

        /// <summary>
        /// Bounded Z axis from the origin.
        /// </summary>
        public static readonly BoundedAxis OZ = new BoundedAxis(Axis.OZ, Range1D.Unit);

        /// <summary>
        /// Bounded X axis centered on the origin.
        /// </summary>
        public static readonly BoundedAxis OXCentered = new BoundedAxis(Axis.OX, Range1D.UnitCentered);

        /// <summary>
        /// The axis.
        /// </summary>
        public Axis Axis;

        /// <summary>
        /// The range of parameters along the axis.
        /// </summary>
        public Range1D Extent;

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedAxis"/> struct.
        /// </summary>
        /// <param name="inAxis">The axis.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedAxis(Axis inAxis, Range1D inExtent) {
            this.Axis = inAxis;
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedAxis"/> struct.
        /// </summary>
        /// <param name="inPo">The origin point.</param>
        /// <param name="inVx">The direction.</param>
        /// <param name="inExtent">The bounds.</param>
        public BoundedAxis(Point inPo, UnitVector inVx, Range1D inExtent) {
            this.Axis = new Axis(inPo, inVx);
            this.Extent = inExtent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedAxis"/> struct going from the first point to the second one.
        /// </summary>
        /// <param name="inPo">The origin point.</param>
        /// <param name="inPx">The end point.</param>
        public BoundedAxis(Point inPo, Point inPx) {
            this.Axis = new Axis(inPo, inPx);
            this.Extent = new Range1D(0.0, inPo.GetDistance(inPx));
        }

        /// <summary>
        /// Gets the origin.
        /// </summary>
        public Point Po {
            get { return this.Axis.Po; }
        }

        /// <summary>
        /// Gets the direction.
        /// </summary>
        public UnitVector Vx {
            get { return this.Axis.Vx; }
        }

        /// <summary>
        /// Reverses the direction; the range is negated so that it covers the same points.
        /// </summary>
        public void Reverse() {
            this.Axis.Reverse();
            this.Extent = new Range1D(-this.Extent.Max, -this.Extent.Min);
        }

        /// <summary>
        /// Creates a new instance using the absoluteness of the transformation to the reference frame.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <returns>The absolute bounded axis.</returns>
        public BoundedAxis ToAbsolute(Frame inFrame) {
            return new BoundedAxis(inFrame.ToAbsolute(this.Axis), this.Extent);
        }
    }
}
