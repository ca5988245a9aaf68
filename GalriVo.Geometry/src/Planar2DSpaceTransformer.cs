using System.Collections.Generic;
using System;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry {
    /// <summary>
    /// Maps 3D points onto the plane through three points. The origin is the first point, X points
    /// toward the second, and the third only picks the side of Y.
    /// </summary>
    public class Planar2DSpaceTransformer : I2DSpaceTransformer {
        #region Properties

        /// <summary>
        /// Gets or sets the point.
        /// </summary>
        /// <value>
        /// The point.
        /// </value>
        public Point Po { get; private set; }

        /// <summary>
        /// Gets or sets the X direction.
        /// </summary>
        /// <value>
        /// The X direction.
        /// </value>
        public Vector Vx { get; private set; }

        /// <summary>
        /// Gets or sets the Vy.
        /// </summary>
        /// <value>
        /// The Vy.
        /// </value>
        public Vector Vy { get; private set; }

        /// <summary>
        /// Gets or sets the direction.
        /// </summary>
        /// <value>
        /// The direction.
        /// </value>
        public Vector Vz { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Planar2DSpaceTransformer"/> class.
        /// </summary>
        public Planar2DSpaceTransformer() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Planar2DSpaceTransformer"/>.
        /// </summary>
        /// <param name="inPoint0">The point 0.</param>
        /// <param name="inPoint1">The point 1.</param>
        /// <param name="inPoint2">The point 2.</param>
        public Planar2DSpaceTransformer(Point inPoint0, Point inPoint1, Point inPoint2) {
            if (!this.Set(inPoint0, inPoint1, inPoint2)) {
                throw new InvalidOperationException("Points aligned");
            }
        }

        /// <summary>
        /// Sets the specified point 0.
        /// </summary>
        /// <param name="inPoint0">The point 0.</param>
        /// <param name="inPoint1">The point 1.</param>
        /// <param name="inPoint2">The point 2.</param>
        /// <returns>
        ///   <c>true</c> if this instance could compte a well defined direction; otherwise, <c>false</c>.
        /// </returns>
        public bool Set(Point inPoint0, Point inPoint1, Point inPoint2) {
            // Po and Vx may already be changed when Set returns false, so the instance is not left
            // as it was.
            this.Po = inPoint0;

            this.Vx = (inPoint0 | inPoint1);
            // The squared-length limit of 1e-18 means any length below 1e-9 counts as coincident
            // points.
            if (this.Vx.SqrNorm < 1.0e-18) {
                return false;
            }

            this.Vx = new UnitVector(this.Vx);

            this.Vy = (inPoint0 | inPoint2);
            if (this.Vy.SqrNorm < 1.0e-18) {
                return false;
            }

            this.Vy = new UnitVector(this.Vy);
            // Equal unit directions mean the third point lies on the same ray as the second.
            if (this.Vx.Equals(this.Vy)) {
                return false;
            }

            // Rejects the case where the second and third points coincide.
            Vector workVector2 = inPoint1 | inPoint2;
            if (workVector2.SqrNorm < 1.0e-18) {
                return false;
            }

            UnitVector unitVectorOfVz;
            // The cross product vanishes for collinear points on opposite sides as well.
            if (!UnitVector.TryCreate(this.Vx ^ this.Vy, out unitVectorOfVz)) {
                return false;
            }

            UnitVector unitVectorOfY;
            // Y is rebuilt as Z cross X, so X, Y and Z are orthonormal even when the third point
            // is not at a right angle.
            if (!UnitVector.TryCreate(unitVectorOfVz ^ this.Vx, out unitVectorOfY)) {
                return false;
            }

            this.Vz = unitVectorOfVz;
            this.Vy = unitVectorOfY;

            return true;
        }
        #endregion

        #region Points

        /// <summary>
        /// To 2s.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <returns>The 2D point.</returns>
        public Point2D To2DSpace(Point inPoint) {
            Vector vector = this.Po | inPoint;
            // Dot products with the unit axes give the local coordinates. For example, Po at
            // (0,0,0), Vx along x and a point at (2,3,0) give (2,3).
            return new Point2D(vector * this.Vx, vector * this.Vy);
        }

        /// <summary>
        /// Points to 2D this instance.
        /// </summary>
        /// <param name="inPolyline">The polyline.</param>
        /// <param name="ioVertexIdShift">The vertex UID.</param>
        /// <returns>The 2D point list.</returns>
        public MeshMakerPointList To2DSpace(PolylineCurve inPolyline, ref int ioVertexIdShift) {
            var vertices = new MeshMakerPointList(inPolyline.Count);

            for (int i = 0; i < inPolyline.Count; i++) {
                Point point = inPolyline[i];
                // Vertex ids are consecutive starting from the shift, and the shift ends advanced
                // by the polyline count.
                vertices.Add(new MeshMakerPoint(ioVertexIdShift, this.To2DSpace(point), point));
                ioVertexIdShift++;
            }

            // Keeps the closed or open status of the polyline.
            vertices.IsPeriodic = inPolyline.IsPeriodic;
            return vertices;
        }

        /// <summary>
        /// Points to 2D of each polyline.
        /// </summary>
        /// <param name="inPolylines">The polylines.</param>
        /// <param name="ioUniqueId">The vertex UID.</param>
        /// <returns>The 2D point lists, one for each polyline.</returns>
        public List<MeshMakerPointList> To2DSpace(List<PolylineCurve> inPolylines, ref int ioUniqueId) {
            var lists = new List<MeshMakerPointList>(inPolylines.Count);
            for (int i = 0; i < inPolylines.Count; i++) {
                lists.Add(this.To2DSpace(inPolylines[i], ref ioUniqueId));
            }
            return lists;
        }

        /// <summary>
        /// Point from 2D.
        /// </summary>
        /// <param name="inPoint2D">The 2D point.</param>
        /// <param name="outU">The U parameter.</param>
        /// <param name="outV">The V parameter.</param>
        /// <returns>The 3D point.</returns>
        public Point From2DSpace(Point2D inPoint2D, out double outU, out double outV) {
            outU = inPoint2D.X;
            outV = inPoint2D.Y;
            // U and V are the 2D coordinates themselves, and the point is rebuilt from Po along Vx
            // and Vy.
            return this.Po + inPoint2D.X * this.Vx + inPoint2D.Y * this.Vy;
        }
        #endregion
    }
}
