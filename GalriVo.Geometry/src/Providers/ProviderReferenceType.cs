/*
 * The byte-backed kinds of element a provider reference can target, such as a scene object, a
 * face, an edge or a vertex.
 */
namespace GalriVo.Geometry.Providers
{
    public enum ProviderReferenceType : byte
    {
        SceneObject = 0,
        Face = 1,
        Edge = 2,
        Vertex = 3,
        CloudPoint = 4,
        Shape = 5,
        Assembly = 6,
        MeshVertex = 7
    }
}
