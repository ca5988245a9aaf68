namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Method called when navigatehome command should be executed.
    /// </summary>
    public delegate CommandReturns NavigateHomeDelegate();

}
