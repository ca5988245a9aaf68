namespace GalriVo.Core.Net.Updater
{
    /// <summary>
    /// Represent the method that will handle the Progess event of an Updater service.
    /// </summary>
    public delegate void UpdateProgressChangedEventHandler(IUpdaterService inService, int inPercentage);
}
