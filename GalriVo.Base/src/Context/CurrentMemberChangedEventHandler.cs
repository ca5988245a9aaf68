namespace GalriVo.Base.Context
{
    /// <summary>
    /// Represent the methods to a system to know about the changes of current member.
    /// </summary>
    /// <param name="sender">The sender that notify</param>
    /// <param name="e"><see cref="CurrentMemberChangedEventArgs"/> instance with event parameters</param>
    public delegate void CurrentMemberChangedEventHandler(object sender, CurrentMemberChangedEventArgs e);
}
