namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the representation items a shape representation can hold.
    /// </summary>
    public interface ShapeRepresentationItem
    {
    }
}
