namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the representations that model a shape.
    /// </summary>
    public interface ShapeModel
    {
    }
}
