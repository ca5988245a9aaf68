/*
 * Straight line given by a point and a vector. FromPoints builds one from two coordinates, using
 * the first point as origin and the normalized difference as direction.
 */
using System;

using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class Line :
        Curve
    {
        public CartesianPoint Point { get; set; }
        public Vector Vector { get; set; }

        public Line() : base()
        {
        }

        public Line(string inName, CartesianPoint inPoint, Vector inVector)
        {
            this.Name = inName;
            this.Point = inPoint;
            this.Vector = inVector;
        }

        /// <summary> Create a Line from two points (x1, y1, z1) and (x2, y2, z2) </summary>
        public static Line FromPoints(
            double x1,
            double y1,
            double z1,
            double x2,
            double y2,
            double z2)
        {
            CartesianPoint pnt = new CartesianPoint("", x1, y1, z1);
            // Example: from (0,0,0) to (3,4,0), dx=3 and dy=4, so mag=5, the direction is
            // (0.6,0.8,0) and the vector magnitude is 5.
            double dx = (x2 - x1), dy = (y2 - y1), dz = (z2 - z1);
            // Coincident points give a mag of 0, so each cosine becomes NaN from 0/0.
            double mag = Math.Sqrt(dx * dx + dy * dy + dz * dz);
            double cosX = dx / mag, cosY = dy / mag, cosZ = dz / mag;
            // The vector keeps the full distance as its magnitude, so the second point lies at
            // parameter 1 along the line.
            Vector dir = new Vector("", new Direction("", cosX, cosY, cosZ), mag);
            return new Line("", pnt, dir);
        }
    }
}
