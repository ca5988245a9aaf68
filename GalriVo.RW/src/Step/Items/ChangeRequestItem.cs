namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a change request can concern.
    /// </summary>
    public interface ChangeRequestItem
    {
    }
}
