/*
 * Treats two scene objects as equal only when they are the same instance, while hashing by
 * Identifier. An instance therefore matches only itself, and lookups hold as long as its
 * Identifier does not change while stored. Current is a shared instance.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Scene Object Reference Equality Comparer.
    /// </summary>
    /// <typeparam name="T">A type that implement <see cref="GalriVo.Geometry.Scenes.ISceneObject"/>.</typeparam>
    public sealed class SceneObjectReferenceEqualityComparer<T> : EqualityComparer<T> where T : class, ISceneObject
    {
        public static readonly SceneObjectReferenceEqualityComparer<T> Current = new SceneObjectReferenceEqualityComparer<T>();

        public override bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);

        }

        public override int GetHashCode(T obj)
        {
            return obj.Identifier.GetHashCode();
        }
    }
}
