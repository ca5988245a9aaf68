/*
 * An abstract surface base that can act as a geometric-set selection or a pcurve-or-surface
 * choice; its parameterless constructor passes an empty name.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class Surface : GeometricRepresentationItem, GeometricSetSelect, PcurveOrSurface
    {
        #region Constructor

        protected Surface()
            : base(string.Empty)
        {
        }

        protected Surface(string inName)
            : base(inName)
        {

        }

        #endregion
    }
}
