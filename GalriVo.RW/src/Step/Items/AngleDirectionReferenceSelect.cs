namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items giving a reference direction for an angle.
    /// </summary>
    public interface AngleDirectionReferenceSelect
    {
    }
}
