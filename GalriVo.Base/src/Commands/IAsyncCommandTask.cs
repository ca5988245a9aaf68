namespace GalriVo.Base.Commands
{
    /// <summary>
    /// A command task that runs in the background and can be cancelled.
    /// </summary>
    public interface IAsyncCommandTask : ICommandTask
    {
    }
}
