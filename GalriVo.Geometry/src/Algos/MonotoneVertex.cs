/*
 * Links a 2D point to its previous and next vertex by index; -1 in either marks no neighbour yet.
 */
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Makers;
using System;

namespace GalriVo.Geometry.Algos
{
    internal class MonotoneVertex
    {
        public Point2D Point;
        public Int32 Previous;
        public Int32 Next;

        public MonotoneVertex()
        {
            this.Point = Point2D.P0;
            this.Previous = -1;
            this.Next = -1;
        }
    }
}
