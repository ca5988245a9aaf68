namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Select of the items a date and time can be assigned to.
    /// </summary>
    public interface DateAndTimeItem
    {
    }
}
