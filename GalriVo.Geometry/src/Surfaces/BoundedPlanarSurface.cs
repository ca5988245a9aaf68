/*
 * Represents a planar surface limited to a two-dimensional range, and adds that range to the frame
 * and orientation that PlanarSurface handles. Comparison, copy and serialization each deal with
 * the range and call into the base class for everything else. Reading must follow the order of
 * writing: base data first, then the "Range" entry. The reader constructor, ReadRaw and WriteRaw
 * all keep that order. The plane queries build their result from the frame and return whether a
 * frame was present.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Surfaces
{
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class BoundedPlanarSurface : PlanarSurface, IEquatable<BoundedPlanarSurface>
  {
    #region Constants

    /// <summary>
    /// Fixed identifier returned by GetTypeIdentifier for this known-object type.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid(@"3990299D-6958-4A73-8202-444B9BE54D06");

    #endregion

    #region Properties

    [DataMember]
    public Range2D Range
    {
      get { return range; }
      // The assignment and the "Range" change notification both run inside the delegate handed to
      // SetValue, with true as the final flag, which Texture.SetWrapMode calls inManageUndoRedo.
      set { this.SetValue(range, value, v => { range = v; this.OnPropertyChanged("Range", PropertyModifications.Value); }, "Range", true); }
    }

    #endregion

    #region Fields

    private Range2D range;

    #endregion

    #region Constructors

    public BoundedPlanarSurface()
    {
      // Without arguments the surface starts with Range2D.Unit, which is also what the
      // parameterless instantiation delegate produces.
      range = Range2D.Unit;
    }

    public BoundedPlanarSurface(bool inIsReversed, FrameRef inFrame, Range2D inRange)
      : base(inIsReversed, inFrame)
    {
      range = inRange;
    }

    private BoundedPlanarSurface(IReader inReader)
      : base(inReader)
    {
      // The base constructor has already consumed the base data, so "Range" must come next,
      // matching the order WriteRaw writes.
      range = inReader.ReadReadableStruct<Range2D>("Range");
    }

    #endregion

    #region Copy

    public BoundedPlanarSurface(BoundedPlanarSurface inBoundedPlanarSurface) : this(inBoundedPlanarSurface, null) { }

    public BoundedPlanarSurface(BoundedPlanarSurface inBoundedPlanarSurface, CopyingInfos inInfos)
      : base(inBoundedPlanarSurface, inInfos)
    {
      // Builds a new Range2D from the source's range after the base copy; inInfos is used only by
      // the base constructor.
      range = new Range2D(inBoundedPlanarSurface.range);
    }

    #endregion

    #region Methods

    public override Boolean Equals(Object obj)
    {
      return Equals(obj as BoundedPlanarSurface);
    }

    public override Int32 GetHashCode()
    {
      // Hash is derived from the range, which Equals compares, so equal surfaces hash the same.
      return range.GetHashCode();
    }

    #endregion

    #region ISpatialMappingResult Members

    public override Boolean IsSpatialMappingResult
    {
      get { return true; }
    }

    public override bool TryGetPlane(out Plane outPlane)
    {
      // With no frame the plane falls back to Plane.Oxy and the method returns false, but reversal
      // still applies, so a reversed surface without a frame yields a reversed Oxy plane.
      outPlane = (Frame != null) ? new Plane(Frame.Pxy) : Plane.Oxy;
      if (IsReversed) outPlane.Reverse();

      return (Frame != null);
    }

    public override bool TryGetBoundedPlane(out BoundedPlane outPlane)
    {
      // As in TryGetPlane, reversal is applied; the fallback ignores the range.
      outPlane = (Frame != null) ? new BoundedPlane(Frame.Pxy, Range) : BoundedPlane.Oxy;
      if (IsReversed) outPlane.Reverse();

      return (Frame != null);
    }

    #endregion

    #region IEquatable<BoundedPlanarSurface> Members

    public override Boolean IsSimilar(Object inOther)
    {
      BoundedPlanarSurface otherBoundedPlanarSurface = inOther as BoundedPlanarSurface;
      // Any object that is not a BoundedPlanarSurface is never similar; a differing range ends the
      // check before PlanarSurface.IsSimilar runs.
      if (otherBoundedPlanarSurface == null) return false;

      if (!range.Equals(otherBoundedPlanarSurface.range))
        return false;

      return base.IsSimilar(otherBoundedPlanarSurface);
    }

    public Boolean Equals(BoundedPlanarSurface other)
    {
      // Equals(Object) reaches here with null for other types, so those give false as well.
      if (other == null) return false;

      if (!range.Equals(other.range))
        return false;

      return base.Equals(other);
    }

    public override Boolean Equalise(Object inOther)
    {
      BoundedPlanarSurface otherBoundedPlanarSurface = inOther as BoundedPlanarSurface;
      if (otherBoundedPlanarSurface == null) return false;

      Boolean isModified = false;

      if (!range.Equals(otherBoundedPlanarSurface.range))
      {
        // Assigns through the Range property rather than the field, so the change goes through
        // SetValue and raises the notification.
        Range = otherBoundedPlanarSurface.range;
        isModified = true;
      }

      // The non-short-circuit | ensures base.Equalise always runs, even when the range was already
      // changed.
      return isModified | base.Equalise(inOther);
    }

    #endregion

    #region IKnown Members

    [PreserveAttribute]
    private static IEnumerable<Type> GetKnownType()
    {
      // Referenced by the KnownType attribute; it offers the data-contract serializer every type
      // registered in the current application's known-object factory.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => { return new BoundedPlanarSurface(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return (reader) => { return new BoundedPlanarSurface(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(BoundedPlanarSurface) };
    }

    #endregion

    #region ICloneable Members

    public override Object Clone()
    {
      return new BoundedPlanarSurface(this);
    }

    #endregion

    #region ICopyable Members

    public override Object Copy(CopyingInfos inInfos)
    {
      return new BoundedPlanarSurface(this, inInfos);
    }

    #endregion

    #region IReadable & IWritable Members

    protected override Int64 WriteRaw(IWriter inWriter)
    {
      Int64 writtenByteCount = base.WriteRaw(inWriter);

      // Range is written after the base data, and its byte count is added to the base total;
      // ReadRaw and the reader constructor depend on this order.
      writtenByteCount += inWriter.WriteWritableStruct("Range", ref range);

      return writtenByteCount;
    }

    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);

      range = inReader.ReadReadableStruct<Range2D>("Range");
    }

    #endregion
  }
}
