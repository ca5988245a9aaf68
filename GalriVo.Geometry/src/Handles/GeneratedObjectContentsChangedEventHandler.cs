namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// An event handler used when generated object contents are changed.
	/// </summary>
	/// <param name="inSender">The sender of the event.</param>
	/// <param name="inEvent">The arguments of the event.</param>
	public delegate void GeneratedObjectContentsChangedEventHandler(IHandleTo inSender, GeneratedObjectContentsChangedEventArgs inEvent);
}
