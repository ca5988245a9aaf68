namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Method called when navigateforward command should be executed.
    /// </summary>
    public delegate CommandReturns NavigateForwardDelegate();
}
