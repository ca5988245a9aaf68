/*
 * Declares a scene-object reference that also exposes the referenced IShape through a read-only
 * Shape property.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Shapes
{
    public interface IShapeReference : IPositionableSceneObjectReference
    {
        IShape Shape { get; }
    }
}
