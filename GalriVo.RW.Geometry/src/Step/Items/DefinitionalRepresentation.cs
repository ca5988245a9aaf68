/*
 * Adds no members, so it behaves exactly like the geometry Representation base.
 */
namespace GalriVo.RW.Geometry.Step.Items
{
    public class DefinitionalRepresentation : Representation {}
}
