/*
 * Internal shell made of a connected face set, adding no members.
 */
namespace GalriVo.RW.Step.Items
{
    internal class OpenShell : ConnectedFaceSet, Shell
    {
        public OpenShell() : base()
        {

        }
    }
}
