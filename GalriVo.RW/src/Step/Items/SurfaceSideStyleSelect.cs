/*
 * An empty abstract base that serves as the type for surface side styles.
 */
namespace GalriVo.RW.Step.Items
{
    public abstract class SurfaceSideStyleSelect
    {
        protected SurfaceSideStyleSelect()
        {
            
        }
    }
}
