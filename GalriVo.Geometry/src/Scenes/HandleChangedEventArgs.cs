/*
 * Event data for a handle change: the scene object plus its handle before and after the change,
 * held in read-only fields set once by the constructor.
 */
using System;
using GalriVo.Geometry.Handles;
namespace GalriVo.Geometry.Scenes
{
    public class HandleChangedEventArgs : EventArgs 
    {
        public readonly ISceneObject SceneObject;
        public readonly IHandleTo OldHandle;
        public readonly IHandleTo NewHandle;
        public HandleChangedEventArgs(ISceneObject inSceneObject, IHandleTo inOldHandle, IHandleTo inNewHandle)
        {
            SceneObject = inSceneObject;
            this.OldHandle = inOldHandle;
            this.NewHandle = inNewHandle;
        }
    }
}
