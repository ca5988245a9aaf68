using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Meshes.Makers
{
    /// <summary>
    /// An auxiliary structure for the construction of a Mesh.
    /// </summary>
    [DebuggerDisplay("U={U} V={V} 2D={Po2D} 3D={Po3D}")]
    public sealed class MeshMakerPoint : IEquatable<MeshMakerPoint>, ISimilar
    {
        /// <summary>
        /// Unique identifier.
        /// </summary>
        public readonly int Id;

        /// <summary>
        /// Its parametric position on the surface.
        /// </summary>
        public Point2D Po2D;

        /// <summary>
        /// Its position in the space.
        /// </summary>
        public Point Po3D;

        /// <summary>
        /// Parametric coordinate of Its position on the surface in U.
        /// </summary>
        public double U;

        /// <summary>
        /// Parametric coordinate of Its position on the surface in V.
        /// </summary>
        public double V;

        /// <summary>
        /// Constructor using parameters.
        /// </summary>
        public MeshMakerPoint(int inId)
        {
            Id = inId;
        }

        /// <summary>
        /// Constructor using parameters.
        /// </summary>
        public MeshMakerPoint(int inId, Point2D inPo2D)
        {
            Id = inId;
            Po2D = inPo2D;
            U = inPo2D.X;
            V = inPo2D.Y;
        }

        /// <summary>
        /// Constructor using parameters.
        /// </summary>
        public MeshMakerPoint(int inId, Point2D inPo2D, Point inPo3D)
        {
            Id = inId;
            Po2D = inPo2D;
            Po3D = inPo3D;
            U = inPo2D.X;
            V = inPo2D.Y;
        }

        /// <summary>
        /// Constructor using parameters.
        /// </summary>
        public MeshMakerPoint(int inId, Point2D inPo2D, Point inPo3D, double inU, double inV)
        {
            Id = inId;
            Po2D = inPo2D;
            Po3D = inPo3D;
            U = inU;
            V = inV;
        }

        /// <summary>
        /// Constructor using parameters.
        /// </summary>
        public MeshMakerPoint(int inId, Point2D inPo2D, double inU, double inV)
        {
            Id = inId;
            Po2D = inPo2D;
            U = inU;
            V = inV;
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as MeshMakerPoint);
        }

        /// <summary>
        /// Get HashCode
        /// </summary>
        public override int GetHashCode()
        {
            return Id;
        }

        /// <summary>
        /// Equality of objects.
        /// </summary>
        public bool Equals(MeshMakerPoint other)
        {
            // Identity is the Id alone; two points with the same Id but other positions are equal.
            return other != null && Id == other.Id;
        }

        /// <summary>
        /// Returns a copy of this point.
        /// </summary>
        /// <param name="inShift">Shifts the Identifier of the point.</param>
        /// <returns>The copy of this point.</returns>
        public MeshMakerPoint Copy(ref int inShift)
        {
            // The copy takes the current value of inShift as its id and moves the counter on, so
            // copying many points one after another gives ids that follow each other.
            return new MeshMakerPoint(inShift++)
            {
                Po2D = this.Po2D,
                Po3D = this.Po3D,
                U = this.U,
                V = this.V
            };
        }

        /// <summary>
        /// Converts to a shape a list of an array of 2D point.
        /// </summary>
        public static List<PolylineCurve2D> ToPolylineList(List<MeshMakerPointList> inCurveList)
        {
            List<PolylineCurve2D> retval = new List<PolylineCurve2D>(inCurveList.Count);
            for (int i = 0; i < inCurveList.Count; i++)
            {
                List<MeshMakerPoint> curvePoints = inCurveList[i];
                PolylineCurve2D curve = new PolylineCurve2D(curvePoints.Count);
                for (int j = 0; j < curvePoints.Count; j++)
                {
                    curve.Add(curvePoints[j].Po2D);
                }
                // Each output polyline is marked periodic, so its last point links back to its
                // first.
                curve.IsPeriodic = true;
                retval.Add(curve);
            }
            return retval;
        }

        /// <summary>
        /// Is Similar
        /// </summary>
        public bool IsSimilar(object inOther)
        {
            MeshMakerPoint meshMakerPoint = inOther as MeshMakerPoint;
            if (meshMakerPoint == null)
            {
                return false;
            }
            // Similarity compares only the 2D parametric position and ignores Id, 3D position and
            // U, V.
            if (!Po2D.CoincidesWith(meshMakerPoint.Po2D))
            {
                return false;
            }
            return true;
        }
    }
}
