namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Marks every unit item.
    /// </summary>
    public interface IUnit
    {
    }
}
