/*
 * Wraps a MeshMakerPoint with state flags, an angle and Previous/Next links, so vertices can be
 * chained into a ring. Identity rests on Point.Id alone, so two vertices with the same id are one
 * key in hash sets such as PartitionModel.VertexList.
 */
using System;
using System.Runtime.Serialization;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Meshes.Makers;

namespace GalriVo.Geometry.Algos
{
    [System.Diagnostics.DebuggerDisplay("{Point} ; A={IsActive} ; C={IsConvex} ; E={IsEar} ; Ang={Angle}")]
    public class PartitionVertex : IEquatable<PartitionVertex>
	{
		public readonly MeshMakerPoint Point;

		public bool IsActive;
		public bool IsConvex;
		public bool IsEar;
		[DataMember]
		public bool UniqueByTriangle;
		[DataMember]
		public double Angle;
		/// <summary>
		/// Both links start null and are set only by callers.
		/// </summary>
		public PartitionVertex Previous;
		public PartitionVertex Next;

        
		public PartitionVertex(int inId, Point2D inPoint)
            : this(new MeshMakerPoint(inId, inPoint))
        { }

        public PartitionVertex(MeshMakerPoint inPoint)
		{
			// The point is fixed for the vertex's lifetime. Every flag starts false, Angle starts
			// at 0 and the links start null.
			Point = inPoint;

			IsActive = false;
			IsConvex = false;
			IsEar = false;
			UniqueByTriangle = false;
			Angle = 0.0;
			Previous = null;
			Next = null;
		}



        public override bool Equals(object obj)
        {
            return Equals(obj as PartitionVertex);
        }


        public override int GetHashCode()
        {
            // Hashing by Point.Id matches Equals, so changing flags, angle or links never moves a
            // vertex within a set.
            return Point.Id;
        }


        public bool Equals(PartitionVertex other)
        {
            // Equals(object) passes any non-PartitionVertex through the as cast as null, so it
            // returns false here.
            if(other == null) return false;

            return Point.Id == other.Point.Id;
        }
    }
}
