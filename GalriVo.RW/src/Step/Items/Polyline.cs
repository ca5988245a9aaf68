/*
 * Bounded curve through an ordered list of points; Points starts as an empty list.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class Polyline<TCartesianPoint> : BoundedCurve where TCartesianPoint : class
    {
        public List<TCartesianPoint> Points { get; set; }

        public Polyline()
        {
            Points = new List<TCartesianPoint>();
        }
    }
}
