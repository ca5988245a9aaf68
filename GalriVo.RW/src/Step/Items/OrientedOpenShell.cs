/*
 * Open shell that refers to another OpenShell element with an orientation flag; the element starts
 * null and the flag false.
 */
namespace GalriVo.RW.Step.Items
{
    internal class OrientedOpenShell : OpenShell
    {
        public OpenShell OpenShellElement { get; set; }
        public bool Orientation { get; set; }

        public OrientedOpenShell()
            : base()
        {
            OpenShellElement = null;
            Orientation = false;
        }
    }
}
