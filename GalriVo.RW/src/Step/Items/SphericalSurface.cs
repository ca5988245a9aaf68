/*
 * An elementary surface described by one radius, which defaults to zero.
 */
namespace GalriVo.RW.Step.Items
{
    class SphericalSurface : ElementarySurface
    {
        public double Radius { get; set; }
    }
}
