/*
 * Loop defined by an ordered list of points; the list starts empty, ready for appending points.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.Items
{
    public class IfcPolyLoop<TIfcCartesianPoint> :
        IfcLoop
        where TIfcCartesianPoint : class
    {
        public List<TIfcCartesianPoint> Polygon { get; set; }

        public IfcPolyLoop()
        {
            this.Polygon = new List<TIfcCartesianPoint>();
        }
    }
}
