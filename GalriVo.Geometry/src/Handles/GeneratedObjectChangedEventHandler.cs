namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// Event handler used when generated object is changed.
	/// </summary>
	/// <param name="inSender">The sender of the event.</param>
	/// <param name="inEvent">The arguments of the event.</param>
	public delegate void GeneratedObjectChangedEventHandler(IHandleTo inSender, GeneratedObjectChangedEventArgs inEvent);
}
