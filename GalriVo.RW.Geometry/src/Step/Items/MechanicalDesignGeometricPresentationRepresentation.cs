/*
 * Adds no members to the geometry Representation it derives from.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Items
{
    public class MechanicalDesignGeometricPresentationRepresentation : Representation {}
}
