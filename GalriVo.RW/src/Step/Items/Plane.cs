/*
 * Elementary surface with no members of its own beyond its 3D position.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class Plane :
        ElementarySurface
    {
        public Plane() : base()
        {
        }
    }
}
