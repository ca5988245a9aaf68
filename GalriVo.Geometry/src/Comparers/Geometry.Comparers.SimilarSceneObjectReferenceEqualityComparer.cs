/*
 * Compares scene object references through the referenced scene object. A null pair matches and a
 * single null fails. Equal SceneObject.Identifier values match immediately, and
 * Editable.AreSimilar decides otherwise. Hashing uses SceneObject.Identifier, and Instance is a
 * shared comparer.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Compare two <see cref="GalriVo.Geometry.Scenes.ISceneObjectReference"/>with their Similarity to be sure they are the same.
    /// </summary>
    public sealed class SimilarSceneObjectReferenceEqualityComparer : EqualityComparer<ISceneObjectReference>
    {
        public static readonly SimilarSceneObjectReferenceEqualityComparer Instance = new SimilarSceneObjectReferenceEqualityComparer();

        public override bool Equals(ISceneObjectReference x, ISceneObjectReference y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            // For example, two distinct reference objects pointing at scene objects with the same
            // Identifier are equal here without AreSimilar being called.
            if (x.SceneObject.Identifier == y.SceneObject.Identifier)
                return true;

            return GalriVo.Base.Editables.Editable.AreSimilar(x, y);
        }

        public override int GetHashCode(ISceneObjectReference obj)
        {
            return obj.SceneObject.Identifier.GetHashCode();
        }
    }
}
