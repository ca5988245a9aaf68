/*
 * Two orderings: Extremity_Order 0, the default, and Detected_Order 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum PreferredOrdering
    {
        Extremity_Order = 0,
        Detected_Order = 1
    }
}
