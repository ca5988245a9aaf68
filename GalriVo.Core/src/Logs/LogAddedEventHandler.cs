namespace GalriVo.Core.Logs
{
    /// <summary>
    /// Define an handler for new added message.
    /// </summary>
    /// <param name="inMessage">The message.</param>
    public delegate void LogAddedEventHandler(string inMessage);
}
