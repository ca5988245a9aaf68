/*
 * Abstract geometric item carrying a location point of the type-argument type; the location starts
 * unset.
 */
namespace GalriVo.RW.Ifc.Items
{
    public abstract class IfcPlacement<TIfcCartesianPoint> :
        IfcGeometricRepresentationItem
        where TIfcCartesianPoint : class
    {
        public TIfcCartesianPoint Location { get; set; }

        protected IfcPlacement()
        {
            this.Location = default(TIfcCartesianPoint);
        }
    }
}
