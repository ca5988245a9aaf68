namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the properties a general property can be associated with.
    /// </summary>
    public interface DerivedPropertySelect
    {
    }
}
