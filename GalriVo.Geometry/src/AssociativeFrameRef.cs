/*
 * Models a frame whose origin and axes are links to other editable objects. The origin is a
 * PointRef, and there are up to three UnitVectorRef axes. GetFrame rebuilds a Frame on demand from
 * whichever links are present and not parallel. Copy, clone, equality, similarity and reference
 * replacement each handle the four links, then defer to FrameRef. The binary writer and both read
 * paths handle the links in the fixed order PoRef, VxRef, VyRef, VzRef, after the base data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Actions ;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

using GalriVo.Base.Context ;

using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes ;

using static GalriVo.Base.Editables.PropertyModifications ;


namespace GalriVo.Geometry
{
  // ( AssociativeFrameRef, AssociativeFrameRef.Properties )
  [DataContract]
  [KnownType( "GetKnownType" )]
  public partial class AssociativeFrameRef : FrameRef, IEquatable<AssociativeFrameRef>
  {

    #region propertyModifications
    /// <summary>
    /// Each of the four links is tagged with the Value modification kind.
    /// </summary>
    private const PropertyModifications PoRefPM = PropertyModifications.Value ;
    private const PropertyModifications VxRefPM = PropertyModifications.Value ;
    private const PropertyModifications VyRefPM = PropertyModifications.Value ;
    private const PropertyModifications VzRefPM = PropertyModifications.Value ;
    #endregion propertyModifications
    #region fields

    /// <summary>
    /// The origin link; GetFrame throws while it is null. The three axis links below are optional.
    /// </summary>
    private PointRef    poRef ;
    private UnitVectorRef vxRef ;
    private UnitVectorRef vyRef ;
    private UnitVectorRef vzRef ;
    #endregion fields
    #region constructeurs
    /// <summary>
    /// A new instance owns a fresh BasicPointRef at Point.P0 and has no axes, so GetFrame returns
    /// the origin-only frame at P0.
    /// </summary>
    public AssociativeFrameRef()
    {
      poRef = new BasicPointRef( Point.P0 ) ;
      vxRef = null ;
      vyRef = null ;
      vzRef = null ;
    }
    /// <summary>
    /// Reads the base data first, then the four addresses in the same order WriteRaw writes them;
    /// the callbacks set the fields directly and raise no OnFrameChanged.
    /// </summary>
    protected AssociativeFrameRef( IReader inReader ) : base( inReader )
    {
      inReader.ReadAddress<PointRef>( nameof( PoRef ), this, r => poRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VxRef ), this, r => vxRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VyRef ), this, r => vyRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VzRef ), this, r => vzRef = r ) ;
    }
    // Constructeur de copy
    public AssociativeFrameRef( AssociativeFrameRef inAssociativeFrameRef, CopyingInfos inInfos )
      : base( inAssociativeFrameRef, inInfos )
    {
      // Without CopyingInfos the copy shares the same linked objects. With it, poRef is passed to
      // inInfos.Copy unconditionally, while each axis is passed only when non-null.
      poRef   = inInfos!=null ? inInfos.Copy( inAssociativeFrameRef.poRef ) : inAssociativeFrameRef.poRef ;
      vxRef   = inInfos!=null && inAssociativeFrameRef.vxRef!=null ? inInfos.Copy( inAssociativeFrameRef.vxRef ) : inAssociativeFrameRef.vxRef ;
      vyRef   = inInfos!=null && inAssociativeFrameRef.vyRef!=null ? inInfos.Copy( inAssociativeFrameRef.vyRef ) : inAssociativeFrameRef.vyRef ;
      vzRef   = inInfos!=null && inAssociativeFrameRef.vzRef!=null ? inInfos.Copy( inAssociativeFrameRef.vzRef ) : inAssociativeFrameRef.vzRef ;
    }
    /// <summary>
    /// Passes null infos, so the clone links to the very same point and vector objects as the
    /// source.
    /// </summary>
    public AssociativeFrameRef( AssociativeFrameRef inAssociativeFrameRef )
      : this( inAssociativeFrameRef, null )
    {
    }
    #endregion constructeurs
    #region service

    // is tjs a FrameRef mais pas basique
    public override bool IsBasic => false ;
    /// <summary>
    /// This frame reference never acts as a constraints provider.
    /// </summary>
    public override IConstrainsProvider IsConstrainsProvider => null ;

    /// <summary>
    /// Always throws; no macro action can be built from an associative frame.
    /// </summary>
    public override IFrameRefMacroAction CreateMacroAction( IPositionableSceneObject inPositionableSceneObject )
    {
      throw new InvalidOperationException( "Can not create IFrameRefMacroAction from AssociativeFrameRef" ) ;
    }

    #endregion service
    #region ref / UnRef
    /// <summary>
    /// Clears each link through its setter, so every clearing passes through SetAddress and raises
    /// OnFrameChanged before the base unreferences its own items.
    /// </summary>
    public override void Unreference( bool inManageUndoRedo )
    {
      SetPoRef( null, inManageUndoRedo ) ;
      SetVxRef( null, inManageUndoRedo ) ;
      SetVyRef( null, inManageUndoRedo ) ;
      SetVzRef( null, inManageUndoRedo ) ;
      base.Unreference( inManageUndoRedo ) ;
    }
    /// <summary>
    /// Base items come first, then each non-null link in the order point, X, Y, Z.
    /// </summary>
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach(var editable in base.GetReferencedItems())
        yield return editable ;

      if (poRef != null)
        yield return poRef ;
      if (vxRef != null)
        yield return vxRef ;
      if (vyRef != null)
        yield return vyRef ;
      if (vzRef != null)
        yield return vzRef ;
    }
    #endregion ref / UnRef
    #region geometry
    /// <summary>
    /// The first matching branch wins. With X, Y and Z set and X parallel to neither Y nor Z, the
    /// full frame is built; Y is not tested against Z. With X parallel to Z but not to Y, the
    /// second branch uses the origin, X and Y. The third branch passes X, Z and then the point,
    /// which selects a different Frame constructor. Z alone, or with parallel axes, gives the
    /// origin and Z. With only Y set, no branch uses it, and the result is the origin-only frame.
    /// </summary>
    protected override Frame GetFrame()
    {
      if (poRef is null)
        throw new InvalidOperationException( this.GetType().FullName + " : Can not get frame if PoRef is null.") ;
      else if (vxRef != null && vyRef != null && vzRef != null && !vxRef.UnitVector.IsParallelTo( vyRef.UnitVector, false ) && !vxRef.UnitVector.IsParallelTo( vzRef.UnitVector, false ))
        return new Frame( poRef.Pt, vxRef.UnitVector, vyRef.UnitVector, vzRef.UnitVector ) ;
      else if (vxRef != null && vyRef != null                         && !vxRef.UnitVector.IsParallelTo( vyRef.UnitVector, false ))
        return new Frame( poRef.Pt, vxRef.UnitVector, vyRef.UnitVector ) ;
      else if (vxRef != null &&                        vzRef != null && !vxRef.UnitVector.IsParallelTo( vzRef.UnitVector, false ))
        return new Frame( vxRef.UnitVector, vzRef.UnitVector, poRef.Pt ) ;
      else if (                                        vzRef != null)
        return new Frame( poRef.Pt, vzRef.UnitVector ) ;
      else if (                                        vzRef is null && vxRef != null  )
        return new Frame( poRef.Pt, vxRef.UnitVector.GetOrtho() ) ;
      else
        return new Frame( poRef.Pt ) ;
    }
    #endregion geometry
    #region similar
    /// <summary>
    /// Fails on the first link that Editable.AreSimilar rejects; only if all four pass does the
    /// base comparison decide.
    /// </summary>
    public override bool IsSimilar( object inOther )
    {
      if (!( inOther is AssociativeFrameRef other )                               ) return false ;
      if ( !GalriVo.Base.Editables.Editable.AreSimilar( poRef, other.poRef ) ) return false ;
      if ( !GalriVo.Base.Editables.Editable.AreSimilar( vxRef, other.vxRef ) ) return false ;
      if ( !GalriVo.Base.Editables.Editable.AreSimilar( vyRef, other.vyRef ) ) return false ;
      if ( !GalriVo.Base.Editables.Editable.AreSimilar( vzRef, other.vzRef ) ) return false ;
      return base.IsSimilar( other ) ;
    }
    #endregion similar
    #region equalise
    /// <summary>
    /// Links are compared with != and not by similarity, so two frames on distinct but identical
    /// points are not equal.
    /// </summary>
    public bool Equals( AssociativeFrameRef other )
    {
      if (other is null) return false ;
      if (this.poRef!=other.poRef) return false ;
      if (this.vxRef!=other.vxRef) return false ;
      if (this.vyRef!=other.vyRef) return false ;
      if (this.vzRef!=other.vzRef) return false ;
      return base.Equals( other ) ;
    }
    /// <summary>
    /// Copies each differing link through its public setter, so each change records undo and raises
    /// OnFrameChanged. The non-short-circuit | makes base.Equalise run even when a link already
    /// changed.
    /// </summary>
    public override bool Equalise( object inOther )
    {
      if (!( inOther is AssociativeFrameRef other )) return false ;
      var done = false ;
      if (this.poRef != other.poRef) { PoRef = other.poRef ; done = true ; }
      if (this.vxRef != other.vxRef) { VxRef = other.vxRef ; done = true ; }
      if (this.vyRef != other.vyRef) { VyRef = other.vyRef ; done = true ; }
      if (this.vzRef != other.vzRef) { VzRef = other.vzRef ; done = true ; }
      return done | base.Equalise( other ) ;
    }

    #endregion equalise
    #region IEditable

    public override bool Equals( object obj )
    {
      return Equals( obj as AssociativeFrameRef ) ;
    }
    /// <summary>
    /// Built from the same links that Equals compares, so equal instances hash alike.
    /// </summary>
    public override int GetHashCode()
    {
      return HashCode.Combine( poRef, vxRef, vyRef, vzRef ) ;
    }

    #region cloning
    public override object Clone()
    {
      return new AssociativeFrameRef( this ) ;
    }
    #endregion cloning
    #region copying
    public override object Copy( CopyingInfos inInfos )
    {
      return new AssociativeFrameRef( this, inInfos ) ;
    }
    #endregion copying
    #region serialization
    /// <summary>
    /// The returned size is the base size plus each address's written length; the field order here
    /// must match ReadRaw and the reader constructor.
    /// </summary>
    protected override long WriteRaw( IWriter inWriter )
    {
      long dataLength = base.WriteRaw( inWriter ) ;
      dataLength += inWriter.WriteAddress( nameof( PoRef ), poRef ) ;
      dataLength += inWriter.WriteAddress( nameof( VxRef ), vxRef ) ;
      dataLength += inWriter.WriteAddress( nameof( VyRef ), vyRef ) ;
      dataLength += inWriter.WriteAddress( nameof( VzRef ), vzRef ) ;
      return dataLength ;
    }

    /// <summary>
    /// Mirrors WriteRaw: base data first, then the four addresses in the same order.
    /// </summary>
    protected override void ReadRaw( IReader inReader )
    {
      base.ReadRaw( inReader ) ;
      inReader.ReadAddress<PointRef>( nameof( PoRef ), this, r => poRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VxRef ), this, r => vxRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VyRef ), this, r => vyRef = r ) ;
      inReader.ReadAddress<UnitVectorRef>( nameof( VzRef ), this, r => vzRef = r ) ;
    }

    /// <summary>
    /// Rejects any object that is not an AssociativeFrameRef; otherwise the outcome is
    /// base.Replace's.
    /// </summary>
    public override bool Replace( object inOther, ReplacingInfos inInfos )
    {
      if (!( inOther is AssociativeFrameRef other )) return false ;
      return base.Replace( other, inInfos ) ;
    }
    /// <summary>
    /// Every link is offered to inInfos.Replace along with its undo-aware setter. Because |= does
    /// not short-circuit, every link is tried even after one matches, and base.ReplaceReference
    /// always runs.
    /// </summary>
    public override bool ReplaceReference( IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos )
    {
      var done = inInfos.Replace( this, poRef, inOld, inNew, ( v, b ) => SetPoRef( v, b ) ) ;
      done |= inInfos.Replace( this, vxRef, inOld, inNew, ( v, b ) => SetVxRef( v, b ) ) ;
      done |= inInfos.Replace( this, vyRef, inOld, inNew, ( v, b ) => SetVyRef( v, b ) ) ;
      done |= inInfos.Replace( this, vzRef, inOld, inNew, ( v, b ) => SetVzRef( v, b ) ) ;
      return done | base.ReplaceReference( inOld, inNew, inInfos ) ;
    }
    /// <summary>
    /// Named by the KnownType attribute on the class; it supplies every type the application's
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
    private static readonly Guid TypeIdentifier = new Guid("F62B2D41-ED92-4C3E-B503-B443557AC28F");
    /// <summary>
    /// A fixed GUID identifies this type in persisted data.
    /// </summary>
    public override Guid   GetTypeIdentifier() { return TypeIdentifier ; }
    #endregion typeUID

    #region instanciator
    /// <summary>
    /// Factory hooks: one builds a default instance, the other builds one from a reader through the
    /// protected constructor.
    /// </summary>
    public override InstanciateKnownObjectDelegate           GetInstanciateKnownObjectDelegate()           => () => new AssociativeFrameRef() ;
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new AssociativeFrameRef( reader ) ;
    public override Type[] GetKnownTypes() { return new[] { typeof( AssociativeFrameRef ) } ; }
    #endregion instanciator
    #endregion IEditable
  }
}
