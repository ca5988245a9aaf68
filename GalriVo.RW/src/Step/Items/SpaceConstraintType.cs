/*
 * Three constraint types prefixed Sc_, numbered 0 to 2; Sc_Equal is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SpaceConstraintType
    {
        Sc_Equal = 0,
        Sc_Subspace = 1,
        Sc_Member = 2
    }
}
