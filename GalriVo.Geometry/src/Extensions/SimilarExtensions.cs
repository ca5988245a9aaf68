using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry.Extensions
{
    /// <summary>
    /// similar specific extensions
    /// </summary>
    public static class SimilarExtensions
    {
        /// <summary>
        /// checks whether the references to <see cref="ISceneObject"/> are similar
        /// </summary>
        public static bool ReferenceSimilar<TSceneObject>(this TSceneObject inObject1, TSceneObject inObject2)
            where TSceneObject : class, ISceneObject
        {
            // Two missing references count as similar, one missing does not.
            if (inObject1 == null && inObject2 == null) { return (true); }
            if (inObject1 == null || inObject2 == null) { return (false); }
            // Scene objects in different models correspond when their identifiers are equal.
            return (inObject1.Identifier == inObject2.Identifier);
        }
        /// <summary>
        /// checks whether the references to <see cref="IFace"/> are similar
        /// </summary>
        public static bool ReferenceSimilar<TFace, TSceneObject>(this TFace inFace1, TFace inFace2, TSceneObject inObject1, TSceneObject inObject2)
            where TFace : class, IFace
            where TSceneObject : class, IWithFacesShape
        {
            if (inFace1 == null && inFace2 == null) { return (true); }
            if (inFace1 == null || inFace2 == null) { return (false); }
            // Faces correspond when they sit at the same index in their shapes; two faces absent
            // from both shapes give equal indexes and so count as similar.
            return (inObject1.IndexOfFace(inFace1) == inObject2.IndexOfFace(inFace2));
        }
        /// <summary>
        /// checks whether the references to <see cref="FaceBound"/> are similar
        /// </summary>
        public static bool ReferenceSimilar<TFace>(this FaceBound inFaceBound1, FaceBound inFaceBound2, TFace inFace1, TFace inFace2)
            where TFace : class, IFace
        {
            if (inFace1 == null && inFace2 == null) { return (true); }
            if (inFace1 == null || inFace2 == null) { return (false); }
            // Bounds correspond by their position within their faces.
            return (inFace1.IndexOfFaceBound(inFaceBound1) == inFace2.IndexOfFaceBound(inFaceBound2));
        }
        /// <summary>
        /// checks whether the references to <see cref="Edge"/> are similar
        /// </summary>
        public static bool ReferenceSimilar(this Edge inEdge1, Edge inEdge2, FaceBound inFaceBound1, FaceBound inFaceBound2)
        {
            if (inEdge1 == null && inEdge2 == null) { return (true); }
            if (inEdge1 == null || inEdge2 == null) { return (false); }
            // Requires both face bounds and their loops to be set; edges correspond by index in
            // the loop.
            return (inFaceBound1.Bound.IndexOf(inEdge1) == inFaceBound2.Bound.IndexOf(inEdge2));
        }
        /// <summary>
        /// checks whether the references to <see cref="Vertex"/> are similar
        /// </summary>
        public static bool ReferenceSimilar(this Vertex inVertex1, Vertex inVertex2, Edge inEdge1, Edge inEdge2)
        {
            if (inVertex1 == null && inVertex2 == null) { return (true); }
            if (inVertex1 == null || inVertex2 == null) { return (false); }
            // Vertices correspond when each is, or each is not, the start vertex of its original
            // edge, so two end vertices also match.
            return ((inEdge1.GetOriginalEdge().StartVertex == inVertex1) == (inEdge2.GetOriginalEdge().StartVertex == inVertex2));
        }
    }
}
