namespace GalriVo.Base.Assets
{
    /// <summary>
    /// Delegate raised after assets are loaded
    /// </summary>
    /// <param name="inSender">the sender is of type <see cref="IAssetsService"/></param>
    /// <param name="inEventArgs">the sender's event args is of type <see cref="AssetsLoadedEventArgs"/></param>
    public delegate void AssetsLoadedEventHandler(IAssetsService inSender, AssetsLoadedEventArgs inEventArgs);
}
