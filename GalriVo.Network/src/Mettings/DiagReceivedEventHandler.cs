namespace GalriVo.Network.Mettings
{
	/// <summary>
	/// Handles <see cref="DiagMeetingClient.DiagReceived"/>: the meetings read from a diagnostic answer.
	/// </summary>
	public delegate void DiagReceivedEventHandler(object sender, DiagReceivedEventArgs e);
}
