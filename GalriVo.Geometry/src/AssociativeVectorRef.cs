/*
 * Represents a vector as a linked unit direction scaled by a signed length; GetVector multiplies
 * the two when asked. Reversing only negates the length, so the shared direction object is never
 * touched. Equality compares the direction link by reference and the length within a tolerance,
 * and the hash uses the direction alone to stay consistent with that. Copying, unit conversion,
 * serialization and reference bookkeeping each cover the two fields, then defer to VectorRef.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic ;

using GalriVo.Base ;
using GalriVo.Base.Attributes ;
using GalriVo.Base.Editables;
using GalriVo.Base.Actions ;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

using GalriVo.Base.Context ;

using GalriVo.Base.Parameters.Units ;

using GalriVo.Base.Extensions ;

using static GalriVo.Base.Editables.PropertyModifications ;


namespace GalriVo.Geometry
{
  // ( AssociativeVectorRef, AssociativeVectorRef.Properties )
  [DataContract]
  [KnownType( "GetKnownType" )]
  public partial class AssociativeVectorRef : VectorRef, IEquatable<AssociativeVectorRef>
  {

    #region propertyModifications
    private const PropertyModifications DirectionPM = PropertyModifications.Value ;
    #endregion propertyModifications
    #region fields

    private UnitVectorRef direction ;
    private double length ;
    #endregion fields
    #region constructeurs
    /// <summary>
    /// Defaults to a new unit Z direction with length 1, so GetVector yields the unit Z vector.
    /// </summary>
    public AssociativeVectorRef()
    {
      direction = new UnitVectorRef( UnitVector.VZ ) ;
      length    = 1 ;
    }
    /// <summary>
    /// Stores the link as given; a null direction is accepted here, but GetVector will then throw.
    /// </summary>
    public AssociativeVectorRef( UnitVectorRef inDirection, double inLength )
    {
      this.direction = inDirection ;
      this.length    = inLength ;
    }
    protected AssociativeVectorRef( IReader inReader ) : base( inReader )
    {
      inReader.ReadAddress<UnitVectorRef>( nameof( Direction ), this, r => direction = r ) ;
      length    = inReader.ReadDouble(  nameof( Length )    ) ;
    }
    // Constructeur de copy
    public AssociativeVectorRef( AssociativeVectorRef inAssociativeVectorRef, CopyingInfos inInfos )
      : base( inAssociativeVectorRef, inInfos )
    {
      // With CopyingInfos the direction goes through inInfos.Copy. Without it the copy shares the
      // source's direction object. The length is always copied by value.
      direction = inInfos!=null ? inInfos.Copy( inAssociativeVectorRef.direction ) : inAssociativeVectorRef.direction ;
      length    = inAssociativeVectorRef.length    ;
    }
    public AssociativeVectorRef( AssociativeVectorRef inAssociativeVectorRef ) : this( inAssociativeVectorRef, null ) { }
    #endregion constructeurs
    #region equals


    public override bool Equals( object obj )
    {
      return Equals( obj as AssociativeVectorRef ) ;
    }
    public override int GetHashCode()
    {
      // Only the direction link: Equals compares the length within a tolerance.
      return direction is null ? 0 : direction.GetHashCode() ;
    }
    #endregion equals
    #region units
    /// <summary>
    /// Scales the length by the configuration's factor; a factor of 10 turns 2.5 into 25. The
    /// change goes through SetLength with undo off, but it still raises OnVectorChanged.
    /// </summary>
    public override bool ApplyUnits( UnitsConfiguration inConfiguration )
    {
      var f = inConfiguration.LengthFactorFromUnit() ;
      SetLength( this.length*f, false ) ;
      return base.ApplyUnits( inConfiguration ) ;
    }
    /// <summary>
    /// Same scaling, written raw with no change notification.
    /// </summary>
    public override bool ApplyUnitsRaw( UnitsConfiguration inConfiguration )
    {
      var f = inConfiguration.LengthFactorFromUnit() ;
      SetLengthRaw( this.length*f ) ;
      return base.ApplyUnitsRaw( inConfiguration ) ;
    }


    #endregion units
    #region service
    /// <summary>
    /// A length of 3 becomes -3, so the vector flips while the direction link stays the same.
    /// </summary>
    public override void Reverse( bool inManageUndoRedo )
    {
      SetLength( -length, inManageUndoRedo ) ;
    }
    public override void ReverseRaw()
    {
      SetLengthRaw( -length ) ;
    }
    #endregion service
    #region ref / UnRef
    /// <summary>
    /// Clears the direction through its setter, so OnVectorChanged fires before the base
    /// unreferences its own items.
    /// </summary>
    public override void Unreference( bool inManageUndoRedo )
    {
      SetDirection( null, inManageUndoRedo ) ;
      base.Unreference( inManageUndoRedo ) ;
    }
    /// <summary>
    /// Base items first, then the direction when one is linked.
    /// </summary>
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach(var editable in base.GetReferencedItems())
        yield return editable ;
      if (direction != null)
        yield return direction ;
    }
    #endregion ref / UnRef
    #region geometry
    /// <summary>
    /// A direction (1,0,0) with length 2.5 gives (2.5,0,0); a negative length points the other way.
    /// </summary>
    protected override Vector GetVector()
    {
      if (direction is null)
        throw new InvalidOperationException( this.GetType().FullName + " : Can not get vector if Direction is null.") ;
      else
        return direction.UnitVector*length ;
    }
    #endregion geometry
    #region similar
    /// <summary>
    /// The direction is compared by Editable.AreSimilar and the length by EqualsWithTol; only if
    /// both pass does the base comparison decide.
    /// </summary>
    public override bool IsSimilar( object inOther )
    {
      if (!( inOther is AssociativeVectorRef other )) return false ;
      if ( !GalriVo.Base.Editables.Editable.AreSimilar( direction, other.direction ) ) return false ;
      if ( !length.EqualsWithTol( other.length ) ) return false ;
      return base.IsSimilar( other ) ;
    }
    #endregion similar
    #region equalise
    /// <summary>
    /// The direction link is compared with !=, not by similarity, while the length only has to
    /// match within EqualsWithTol's tolerance.
    /// </summary>
    public bool Equals( AssociativeVectorRef other )
    {
      if (other is null) return false ;
      if (this.direction!=other.direction) return false ;
      if (!this.length.EqualsWithTol( other.length )) return false ;
      return base.Equals( other ) ;
    }
    /// <summary>
    /// Assigns through the public properties, so each change records undo and notifies. The length
    /// is copied only when it differs beyond the tolerance, and base.Equalise runs regardless.
    /// </summary>
    public override bool Equalise( object inOther )
    {
      if (!( inOther is AssociativeVectorRef other )) return false ;
      var done = false ;
      if (this.direction != other.direction) { Direction = other.direction ; done = true ; }
      if (!this.length.EqualsWithTol( other.length )) { Length = other.length ; done = true ; }
      return done | base.Equalise( other ) ;
    }

    #endregion equalise
    #region IEditable

    #region cloning
    public override object Clone()
    {
      return new AssociativeVectorRef( this ) ;
    }
    #endregion cloning
    #region copying
    public override object Copy( CopyingInfos inInfos )
    {
      return new AssociativeVectorRef( this, inInfos ) ;
    }
    #endregion copying
    #region serialization
    /// <summary>
    /// The base data comes first, then the direction address and then the length; ReadRaw and the
    /// reader constructor expect this order.
    /// </summary>
    protected override long WriteRaw( IWriter inWriter )
    {
      long dataLength = base.WriteRaw( inWriter ) ;
      dataLength += inWriter.WriteAddress( nameof( Direction ), direction ) ;
      dataLength += inWriter.WriteDouble(  nameof( Length    ), length    ) ;
      return dataLength ;
    }

    /// <summary>
    /// Mirrors WriteRaw's order.
    /// </summary>
    protected override void ReadRaw( IReader inReader )
    {
      base.ReadRaw( inReader ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( Direction ), this, r => direction = r ) ;
      length    = inReader.ReadDouble(  nameof( Length    ) ) ;
    }
    /// <summary>
    /// Referenced by name from the KnownType attribute; it returns every type the application's
    /// known-object factory lists.
    /// </summary>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Déclarer au construit des types possibles lors de la déserialization
      return ApplicationContext.Current.KnownObjectFactory.GetAll() ;
    }
    #endregion serialization
    #region typeUID
    // Identification unique du type au niveau Persistance
    private static readonly Guid TypeIdentifier = new Guid("83F26FFD-8EA0-4038-B8E8-2A44E5B05CEE");
    /// <summary>
    /// A fixed GUID identifies this type in persisted data.
    /// </summary>
    public override Guid   GetTypeIdentifier() { return TypeIdentifier ; }
    #endregion typeUID

    #region instanciator
    /// <summary>
    /// Factory hooks for a default instance and for one read through the protected reader
    /// constructor.
    /// </summary>
    public override InstanciateKnownObjectDelegate           GetInstanciateKnownObjectDelegate()           => () => new AssociativeVectorRef() ;
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new AssociativeVectorRef( reader ) ;
    public override Type[] GetKnownTypes() { return new[] { typeof( AssociativeVectorRef ) } ; }
    #endregion instanciator
    #endregion IEditable
  }
}
