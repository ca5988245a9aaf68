/*
 * An elementary surface described by major and minor radii, both defaulting to zero.
 */
namespace GalriVo.RW.Step.Items
{
    class ToroidalSurface : ElementarySurface
    {
        public double MajorRadius { get; set; }

        public double MinorRadius { get; set; }
    }
}
