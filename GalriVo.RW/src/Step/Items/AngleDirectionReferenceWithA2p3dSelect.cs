namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items giving a reference direction for an angle, placements included.
    /// </summary>
    public interface AngleDirectionReferenceWithA2p3dSelect
    {
    }
}
