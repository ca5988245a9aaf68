/*
 * Carries the scene object that a properties-editing command acts on, set by the constructor or
 * later through FillParameter.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Geometry.Scenes
{
    public class EditSceneObjectPropertiesCommandParameters : CommandParameters
    {
        private ISceneObject sceneObject;

        public EditSceneObjectPropertiesCommandParameters()
        {
            this.sceneObject = null;
        }

        public EditSceneObjectPropertiesCommandParameters(ISceneObject inSceneObject) : base(inSceneObject)
        {
            this.sceneObject = inSceneObject;
        }

        public override bool FillParameter(object inParameter)
        {
            // A parameter that is not an ISceneObject leaves the field null; the base
            // FillParameter still receives the raw parameter and its result is returned.
            this.sceneObject = inParameter as ISceneObject;

            return base.FillParameter(inParameter);
        }

        public ISceneObject SceneObject
        {
            get
            {
                return sceneObject;
            }
            set
            {
                sceneObject = value;
            }
        }
    }
}
