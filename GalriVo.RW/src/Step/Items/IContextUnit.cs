namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks the units that give a named unit its context (SI, conversion based, context dependent).
    /// </summary>
    public interface IContextUnit
    {
    }
}
