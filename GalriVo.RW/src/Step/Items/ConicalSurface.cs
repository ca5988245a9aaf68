/*
 * Elementary surface with a radius and a semi-angle; both default to 0 and are not checked.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class ConicalSurface :
        ElementarySurface
    {
        public double Radius { get; set; }
        public double SemiAngle { get; set; }

        public ConicalSurface() : base()
        {
        }
    }
}
