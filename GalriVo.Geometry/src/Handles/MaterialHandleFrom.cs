/*
 * Handle that builds a Material from a generator object and appends it to a scene's material list.
 */
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    public abstract class MaterialHandleFrom<TGeneratorObject>
        : HandleFrom<TGeneratorObject, Material>
        where TGeneratorObject : class
    {
        protected MaterialHandleFrom(TGeneratorObject inGeneratorObject)
            : base(inGeneratorObject)
        {
        }

        public override bool AddInScene(Scene inScene)
        {
            // Returns false for a null scene. The base method is not called, so this null check
            // alone decides.
            if (inScene is null) { return false; }

            inScene.MaterialList.Add(this.SceneObject);
            return true;
        }
    }
}
