using System.Collections.Generic;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Represents the delegate used to get a <see cref="IEnumerable{Object}"/>.
    /// </summary>
    /// <typeparam name="TRootGeneratorObject">The object that generates the list.</typeparam>
    /// <param name="inRootGeneratorObject">The object that generates the list.</param>
    public delegate IEnumerable<object> GetGeneratorObjectEnumerableDelegate<TRootGeneratorObject>
        (TRootGeneratorObject inRootGeneratorObject);
}
