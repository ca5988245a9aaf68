/*
 * Connected face set that is also a Shell; it adds nothing beyond the inherited FaceList.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    internal class ClosedShell :
        ConnectedFaceSet,
        Shell
    {
        public ClosedShell() : base()
        {
        }
    }
}
