namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Represents the target of an event raised when the handle of a scene object changes.
    /// </summary>
    /// <param name="inSender">The scene object whose handle has changed.</param>
    /// <param name="inE">The event data.</param>
    public delegate void HandleChangedEventHandler(ISceneObject inSender, HandleChangedEventArgs inE);
}
