/*
 * Handle that builds a Light from a generator object and, when added to a scene, appends it to the
 * scene's light list.
 */
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    public abstract class LightHandleFrom<TGeneratorObject> : HandleFrom<TGeneratorObject, Light>
        where TGeneratorObject : class
    {
        protected LightHandleFrom()
        {
        }
        protected LightHandleFrom(TGeneratorObject inGeneratorObject)
            : base(inGeneratorObject)
        {
        }

        public override bool AddInScene(Scene inScene)
        {
            // The base check runs first; its default always succeeds, so the light is added unless
            // an override of the base check refuses.
            if (!base.AddInScene(inScene))
            {
                return false;
            }

            inScene.LightList.Add(this.SceneObject);
            return true;
        }
    }
}
