/*
 * Internal Edge subtype with no members of its own.
 */
namespace GalriVo.RW.Step.Items
{
    internal class KinematicJoint : Edge
    {

    }
}
