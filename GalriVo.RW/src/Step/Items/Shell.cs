namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the shells (open and closed) bounding a solid or surface model.
    /// </summary>
    public interface Shell
    {
    }
}
