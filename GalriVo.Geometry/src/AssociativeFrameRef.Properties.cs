/*
 * Exposes the four links of an associative frame (an origin point and X, Y and Z unit vectors) in
 * three forms each. The object property's setter goes through SetAddress with undo/redo on, and
 * its callback stores the field and raises OnFrameChanged. The Set...Raw method writes the field
 * with no notification and no undo entry. The integer id property is the one marked [DataMember].
 * Its getter gives -1 for a missing link, and its setter passes the id to ResolveAddress, whose
 * callback fills the field directly without OnFrameChanged.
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
  public partial class AssociativeFrameRef
	{
		#region properties

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public PointRef PoRef
		{
			get { return poRef ; }
			set { SetPoRef( value, true ) ; }
		}

		/// <summary>
		/// The callback runs only through SetAddress, so the field changes and OnFrameChanged fires
		/// together; inManageUndoRedo decides whether an undo step is recorded.
		/// </summary>
		public       void SetPoRef( PointRef inValue, bool inManageUndoRedo )
		{
			SetAddress( poRef, inValue, v => { poRef = v ; OnFrameChanged( nameof( PoRef ) ) ; }, nameof( PoRef ), inManageUndoRedo ) ;
		}

		/// <summary>
		/// Bypasses SetAddress, so no frame-changed notification and no undo step follow this
		/// assignment.
		/// </summary>
		public       void SetPoRefRaw( PointRef inValue )
		{
			poRef = inValue ;
		}

		[DataMember]
		public       int  PoId
		{
			// -1 marks "no point linked".
			get { return PoRef is null ? -1 : PoRef.RefId ; }
			// The resolved object is cast to PointRef and stored straight into the field.
			set { ResolveAddress( value, PoRef, r => poRef = ( PointRef )r, nameof( PoRef ) ) ; }
		}
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public UnitVectorRef VxRef
		{
			get { return vxRef ; }
			set { SetVxRef( value, true ) ; }
		}

		/// <summary>
		/// Same pattern as SetPoRef: the callback assigns vxRef and then raises OnFrameChanged with
		/// the VxRef name.
		/// </summary>
		public       void SetVxRef( UnitVectorRef inValue, bool inManageUndoRedo )
		{
			SetAddress( vxRef, inValue, v => { vxRef = v ; OnFrameChanged( nameof( VxRef ) ) ; }, nameof( VxRef ), inManageUndoRedo ) ;
		}

		public       void SetVxRefRaw( UnitVectorRef inValue )
		{
			vxRef = inValue ;
		}

		[DataMember]
		public       int  VxId
		{
			// -1 marks "no X axis linked"; VyId and VzId below use the same convention.
			get { return VxRef is null ? -1 : VxRef.RefId ; }
			set { ResolveAddress( value, VxRef, r => vxRef = ( UnitVectorRef )r, nameof( VxRef ) ) ; }
		}
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public UnitVectorRef VyRef
		{
			get { return vyRef ; }
			set { SetVyRef( value, true ) ; }
		}

		public       void SetVyRef( UnitVectorRef inValue, bool inManageUndoRedo )
		{
			SetAddress( vyRef, inValue, v => { vyRef = v ; OnFrameChanged( nameof( VyRef ) ) ; }, nameof( VyRef ), inManageUndoRedo ) ;
		}

		public       void SetVyRefRaw( UnitVectorRef inValue )
		{
			vyRef = inValue ;
		}

		[DataMember]
		public       int  VyId
		{
			get { return VyRef is null ? -1 : VyRef.RefId ; }
			set { ResolveAddress( value, VyRef, r => vyRef = ( UnitVectorRef )r, nameof( VyRef ) ) ; }
		}
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public UnitVectorRef VzRef
		{
			get { return vzRef ; }
			set { SetVzRef( value, true ) ; }
		}

		public       void SetVzRef( UnitVectorRef inValue, bool inManageUndoRedo )
		{
			SetAddress( vzRef, inValue, v => { vzRef = v ; OnFrameChanged( nameof( VzRef ) ) ; }, nameof( VzRef ), inManageUndoRedo ) ;
		}

		public       void SetVzRefRaw( UnitVectorRef inValue )
		{
			vzRef = inValue ;
		}

		[DataMember]
		public       int  VzId
		{
			get { return VzRef is null ? -1 : VzRef.RefId ; }
			set { ResolveAddress( value, VzRef, r => vzRef = ( UnitVectorRef )r, nameof( VzRef ) ) ; }
		}
		#endregion
	}
}
