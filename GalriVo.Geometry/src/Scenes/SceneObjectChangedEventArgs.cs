/*
 * Event data for SceneObjectValueChanged, pairing the scene object whose parameter changed with
 * that parameter; both are readonly fields set at construction.
 */
using System;
using GalriVo.Base.Parameters;

namespace GalriVo.Geometry.Scenes {
    public class SceneObjectChangedEventArgs : EventArgs {
        // Members
        public readonly ISceneObject SceneObject;
        public readonly IParameter Parameter;

        // Constructor
        public SceneObjectChangedEventArgs(ISceneObject inSceneObject, IParameter inParameter) : base() {
            this.SceneObject = inSceneObject;
            this.Parameter = inParameter;
        }
    }
}
