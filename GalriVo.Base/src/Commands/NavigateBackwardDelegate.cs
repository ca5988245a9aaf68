namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Method called when navigatebackward command should be executed.
    /// </summary>
    public delegate CommandReturns NavigateBackwardDelegate();
}
