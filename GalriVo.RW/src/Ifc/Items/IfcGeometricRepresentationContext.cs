/*
 * Describes a geometric representation context: coordinate dimension, optional precision, world
 * coordinate system and true-north direction, the last two typed by the type arguments.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcGeometricRepresentationContext<TIfcAxis2Placement, TIfcDirection> :
        IfcRepresentationContext
        where TIfcAxis2Placement : class
        where TIfcDirection : class
    {
        public short CoordinateSpaceDimension { get; set; }
        public double? Precision { get; set; }
        public TIfcAxis2Placement WorldCoordinateSystem { get; set; }
        public TIfcDirection TrueNorth { get; set; }

        public IfcGeometricRepresentationContext()
        {
            // Dimension defaults to three; precision, coordinate system and true north start
            // unset.
            this.CoordinateSpaceDimension = 3;
            this.Precision = default(double?);
            this.WorldCoordinateSystem = default(TIfcAxis2Placement);
            this.TrueNorth = default(TIfcDirection);
        }
    }
}
