namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a class usage effectivity applies to.
    /// </summary>
    public interface ClassUsageEffectivityContextItem
    {
    }
}
