/*
 * Describes a cut as a list of point indices into one outer or inner loop, picked by Outer and
 * LoopId, with V bounds and the sector numbers on either side. Each method resolves those indices
 * against the loop lists passed in. They copy the cut's points into a partition, test a segment
 * against the cut's open polyline, and compute a neighbouring sector from the U of the loop point
 * just before or after the cut.
 */
namespace GalriVo.Geometry.Algos.Splitting
{

    using System.Collections.Generic;
    using GalriVo.Base.Extensions;
    using GalriVo.Base.Geometry;
    using GalriVo.Geometry.Meshes.Makers;

    internal class SectorCut
    {

        /// <summary>
        /// Start at opposite extremes, so any real value is below MinV and above MaxV.
        /// </summary>
        public double MinV;
        public double MaxV;
        public bool Outer;
        public int LoopId;
        /// <summary>
        /// Indices into the selected loop, in cut order.
        /// </summary>
        public List<int> Vertexes;
        public int PreviousSector;
        public int NextSector;

        public SectorCut(bool inOuter, int inLoopId)
        {
            MinV = double.MaxValue;
            MaxV = double.MinValue;
            Outer = inOuter;
            LoopId = inLoopId;
            // -2 until set; for a point with U at or above inMin, the sector getters return zero
            // or a positive even number, so -2 stays distinct.
            PreviousSector = -2;
            NextSector = -2;
            Vertexes = new List<int>();
        }

        /// <summary>
        /// Appends the referenced loop points to ioPartitionVertexes in cut order.
        /// </summary>
        public void AddToPartitionVertexes(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops, List<MeshMakerPoint> ioPartitionVertexes)
        {
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            for (int i = 0; i < Vertexes.Count; i++)
            {
                ioPartitionVertexes.Add(vertexes[Vertexes[i]]);
            }
        }

        public bool IsOuter()
        {
            return Outer;
        }

        public bool IsInner()
        {
            return !Outer;
        }

        /// <summary>
        /// True when the cut starts and ends beside the same sector number.
        /// </summary>
        public bool IsEar()
        {
            return PreviousSector == NextSector;
        }

        public static bool HaveInner(IList<SectorCut> inCuts)
        {
            for (int i = 0; i < inCuts.Count; i++)
            {
                if (inCuts[i].IsInner())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Vertexes must not be empty; the same holds for GetLastVertex.
        /// </summary>
        public MeshMakerPoint GetFirstVertex(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops)
        {
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            return vertexes[Vertexes[0]];
        }

        public MeshMakerPoint GetLastVertex(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops)
        {
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            return vertexes[Vertexes[Vertexes.Count - 1]];
        }

        public static bool IntersectsCuts(List<SectorCut> inCuts, List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops,
            MeshMakerPoint inVertex1, MeshMakerPoint inVertex2)
        {
            for (int i = 0; i < inCuts.Count; i++)
            {
                if (inCuts[i].Intersect(inOuterLoops, inInnerLoops, inVertex1, inVertex2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the segment inVertex1-inVertex2 against each piece between consecutive cut
        /// vertices. The last vertex is not joined back to the first, and a cut with fewer than two
        /// vertices never intersects.
        /// </summary>
        public bool Intersect(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops,
            MeshMakerPoint inVertex1, MeshMakerPoint inVertex2)
        {
            Point2D po1 = inVertex1.Po2D;
            Point2D po2 = inVertex2.Po2D;
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            for (int id = 1; id < Vertexes.Count; id++)
            {
                Point2D po3 = vertexes[Vertexes[id - 1]].Po2D;
                Point2D po4 = vertexes[Vertexes[id]].Po2D;
                if (Point2D.Intersects(ref po1, ref po2, ref po3, ref po4))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the loop point just before the first cut vertex, wrapping from index 0 to the last.
        /// For example, with U 3, inMin 1 and inDelta 1, the quotient is 2, giving sector 4.
        /// </summary>
        public int GetPreviousSector(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops, double inDelta, double inMin)
        {
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            int id = Vertexes[0];
            id--;
            if (id < 0) { id = vertexes.Count - 1; }
            double v = vertexes[id].U - inMin;
            return (v / inDelta).ToInt32() * 2;
        }

        /// <summary>
        /// Uses the loop point just after the last cut vertex, wrapping past the end to index 0,
        /// and maps its U the same way as GetPreviousSector.
        /// </summary>
        public int GetNextSector(List<List<MeshMakerPoint>> inOuterLoops, List<List<MeshMakerPoint>> inInnerLoops, double inDelta, double inMin)
        {
            List<MeshMakerPoint> vertexes = Outer ? inOuterLoops[LoopId] : inInnerLoops[LoopId];
            int id = Vertexes[Vertexes.Count - 1];
            id++;
            if (id > vertexes.Count - 1) { id = 0; }
            double v = vertexes[id].U - inMin;
            return (v / inDelta).ToInt32() * 2;
        }
    }
}
