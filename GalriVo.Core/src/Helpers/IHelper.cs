namespace GalriVo.Core.Helpers
{
    /// <summary>
    /// Marks a helper that the application context holds and hands out by its type.
    /// </summary>
    public interface IHelper
    {
    }
}
