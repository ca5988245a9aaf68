/*
 * Exposes a vector's two parts: a linked UnitVectorRef direction and a plain double length.
 * Direction follows the link pattern, with an undo-aware setter, a raw setter and an integer id
 * (-1 when null) that is the serialized form. Length is serialized directly under the data-member
 * name "L" and is declared as a millimetre length parameter. Both undo-aware setters raise
 * OnVectorChanged through their callbacks.
 */
using System.Runtime.Serialization ;
using System.Runtime.CompilerServices ;

using GalriVo.Base ;
using GalriVo.Base.Attributes ;
using GalriVo.Base.Geometry ;
using GalriVo.Base.RW.Serializers ;
using GalriVo.Base.Actions ;

namespace GalriVo.Geometry
{
  public partial class AssociativeVectorRef
	{
		#region properties

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public UnitVectorRef Direction
		{
			get { return direction ; }
			set { SetDirection( value, true ) ; }
		}

		/// <summary>
		/// The callback runs only through SetAddress, so assigning direction and raising
		/// OnVectorChanged happen together.
		/// </summary>
		public       void SetDirection( UnitVectorRef inValue, bool inManageUndoRedo )
		{
			SetAddress( direction, inValue, v => { direction = v ; OnVectorChanged( nameof( Direction ) ) ; }, nameof( Direction ), inManageUndoRedo ) ;
		}

		public       void SetDirectionRaw( UnitVectorRef inValue )
		{
			direction = inValue ;
		}

		[DataMember]
		public       int  DirectionId
		{
			get { return Direction is null ? -1 : Direction.RefId ; }
			// The resolved object is cast to UnitVectorRef and stored into the field without
			// OnVectorChanged.
			set { ResolveAddress( value, Direction, r => direction = ( UnitVectorRef )r, nameof( Direction ) ) ; }
		}
		[LengthParameterType( Name = nameof( Properties.Resources.AssociativeVectorRef_Length ), ResourceType = typeof( Properties.Resources ), Unit = GalriVo.Base.Parameters.Units.Length.Millimeter )]
		[DataMember( Name = "L" )]
		public double Length
		{
			get { return length ; }
			set { SetLength( value, true ) ; }
		}

		public       void SetLength( double inValue, bool inManageUndoRedo )
		{
			// The five-argument overload receives old value, new value and callback; the callback
			// stores the length and raises OnVectorChanged.
			SetLength( length, inValue, v => { length = v ; OnVectorChanged( nameof( Length ) ) ; }, nameof( Length ), inManageUndoRedo ) ;
		}

		public       void SetLengthRaw( double inValue )
		{
			length = inValue ;
		}

		#endregion
	}
}
