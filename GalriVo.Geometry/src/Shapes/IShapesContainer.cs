/*
 * Declares access to shapes by count and index, or by filling caller-supplied hash sets in which
 * duplicates collapse. GetRecursively also takes a set of assemblies.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Shapes
{
    public interface IShapesContainer
    {
        int ShapesCount { get; }
        IShape GetShape(int inIndex);
        void GetShapes(HashSet<IShape> inShapes);
        void GetShapesRecursively(HashSet<IShape> inShapes);
        void GetRecursively(HashSet<IAssembly> inAssemblies, HashSet<IShape> inShapes);
    }
}
