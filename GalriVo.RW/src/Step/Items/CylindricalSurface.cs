/*
 * Elementary surface with a single radius, which defaults to 0 and is not checked.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class CylindricalSurface :
        ElementarySurface
    {
        public double Radius { get; set; }

        public CylindricalSurface() : base()
        {
        }
    }
}
