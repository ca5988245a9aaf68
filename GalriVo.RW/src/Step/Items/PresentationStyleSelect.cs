namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the styles a presentation style assignment holds.
    /// </summary>
    public interface PresentationStyleSelect
    {
    }
}
