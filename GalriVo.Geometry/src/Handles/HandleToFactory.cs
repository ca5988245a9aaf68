/*
 * Creates the handle for a scene object. It maps the object's runtime type to a registered handle
 * type, then calls that type's constructor taking the scene and the object's runtime type.
 */
using System;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    public class HandleToFactory : AssociatedTypesFactory<IHandleTo>, IHandleToFactory
    {
        public HandleToFactory()
        {
        }

        public IHandleTo CreateHandleToInstance(IScene inScene, ISceneObject inSceneObject)
        {
            Type sceneObjectType = inSceneObject.GetType();
            Type handleToType = this.GetTypeByAssociatedType(sceneObjectType, false);
            // Returns null when no handle type is mapped or no constructor has that signature. A
            // null scene object throws at GetType.
            if (handleToType == null)
            {
                return null;
            }

            var ctor = handleToType.GetConstructor(new[] { typeof(IScene), sceneObjectType }, false);
            if (ctor == null)
            {
                return null;
            }

            return (IHandleTo)ctor.Invoke(new object[] { inScene, inSceneObject });

        }
    }
}
