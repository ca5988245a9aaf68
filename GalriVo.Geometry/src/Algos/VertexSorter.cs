using System.Collections.Generic;

namespace GalriVo.Geometry.Algos
{
    /// <summary>
    /// Holds a list of MonotoneVertex. The parameterless constructor leaves Vertices null until
    /// assigned.
    /// </summary>
    class VertexSorter
    {
        public List<MonotoneVertex> Vertices;

        public VertexSorter()
        {
			Vertices = null;
        }


        public VertexSorter(List<MonotoneVertex> inVertices)
        {
			Vertices = inVertices;
        }
    }
}
