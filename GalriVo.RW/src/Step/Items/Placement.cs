/*
 * Abstract geometric placement with a location point, null until assigned.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Placement : GeometricRepresentationItem
    {
        public CartesianPoint Location { get; set; }

        protected Placement() : base()
        {
            Location = null;
        }
    }
}
