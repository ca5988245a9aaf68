/*
 * Creates the handle for a generator object. It maps the object's runtime type to a registered
 * handle type, then invokes that type's constructor that takes the generator type.
 */
using System;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Handles
{
    public class HandleFromFactory : AssociatedTypesFactory<IHandleFrom>, IHandleFromFactory
    {
        public HandleFromFactory()
        {
        }

        public IHandleFrom CreateHandleFromInstance(object inGeneratorObject)
        {
            Type generatorType = inGeneratorObject.GetType();
            Type handleFromType = this.GetTypeByAssociatedType(generatorType, false);
            // Returns null, not an exception, when no handle type is mapped or the type has no
            // matching constructor. A null generator throws at GetType.
            if (handleFromType == null)
            {
                return null;
            }

            var ctor = handleFromType.GetConstructor(new[] { generatorType }, false);
            if (ctor == null)
            {
                return null;
            }

            return (IHandleFrom)ctor.Invoke(new[] { inGeneratorObject });
        }
    }
}
