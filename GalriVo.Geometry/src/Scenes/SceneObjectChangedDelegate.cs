namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// This delegate will be used when a scene object is changed.
    /// </summary>
    /// <param name="inSender">The sender</param>
    /// <param name="inE">The argument of the change.</param>
    public delegate void SceneObjectChangedEventHandler(ISceneObject inSender, SceneObjectChangedEventArgs inE);
}
