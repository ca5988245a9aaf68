namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a project can hold.
    /// </summary>
    public interface ProjectItem
    {
    }
}
