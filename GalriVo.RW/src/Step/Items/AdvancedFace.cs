/*
 * Face type that adds nothing to FaceSurface and is internal to this assembly.
 */
namespace GalriVo.RW.Step.Items
{
    class AdvancedFace : FaceSurface
    {
    }
}
