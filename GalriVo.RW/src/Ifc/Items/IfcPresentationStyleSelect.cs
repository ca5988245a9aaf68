namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Select of the styles a presentation style assignment holds.
    /// </summary>
    public interface IfcPresentationStyleSelect
    {
    }
}
