/*
 * Shows another faced shape (the source) at this object's own position instead of holding geometry
 * of its own. Meshes, boxes, faces, snapping lookups, stats and mesh makers are forwarded to the
 * source, and meshes are paired with this object's absolute display frame. While
 * sharesMaterialAndColorWithSource is true and a source is set, material and color are read from
 * the source, and setters write to both the source and the base. The source is held as a
 * by-reference link: SetSource goes through undo/redo and back-reference handling, SetSourceRaw
 * only moves back-references, and serialization stores it as a reference id. Files before 1.0.2
 * carry no sharing flag, so reading defaults it to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Geometry.Meshes;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.Shapes
{
  /// <summary>
  /// KnownType names GetKnownType, which hands DataContract serialization every type the
  /// known-object factory lists.
  /// </summary>
  [DebuggerDisplay("ShapeOccurrence '{UserName}' Source={source}")]
  [DataContract]
  [KnownType("GetKnownType")]
  public class ShapeOccurrence : Shape, IRepresentationItem, IWithFacesShape, IShape, IPositionableSceneObject, IEquatable<ShapeOccurrence>
  {
    /// <summary>
    /// Returned by GetTypeIdentifier as this type's identity for the known-object machinery.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("783013F6-0079-4704-A877-ADD2C0E114DF");

    /// <summary>
    /// Flags reported with Source changes and used wherever the by-reference link is registered
    /// (SetSource, SetSourceRaw, ReadByReference, GetByReferenceItems); they include the two
    /// back-reference flags that NotifyReferenceableChanged checks.
    /// </summary>
    private const PropertyModifications SourcePM = PropertyModifications.Color | PropertyModifications.BackReferenceChanged | PropertyModifications.BackReferenceRemoved;
    /// <summary>
    /// Only Color, because toggling sharing changes which color and material the getters return.
    /// </summary>
    private const PropertyModifications SharesMaterialAndColorWithSourcePM = PropertyModifications.Color;

    /// <summary>
    /// Shape whose geometry this occurrence shows; when null, the mesh, box, stats and snapping
    /// members return empty, null or false.
    /// </summary>
    private IWithFacesShape source;
    /// <summary>
    /// Set to true by the public and copy-free constructors; when true and source is set, material
    /// and color come from the source.
    /// </summary>
    private bool sharesMaterialAndColorWithSource;

    public override bool HaveReadableMeshes
    {
      // True only when a source exists and has at least one rendering.
      get { return source != null && source.Renderings.Length > 0; }
    }

    public override IEnumerable<Tuple<IReadableMeshF, Frame>> ReadableMeshes
    {
      get
      {
        if (source == null)
          yield break;

        // The source's own frame (t.Item2) is dropped; every source mesh is paired with this
        // occurrence's frame, so the same mesh data is drawn at this object's position.
        var f = AbsoluteDisplayPositioningFrame;

        foreach (var t in source.ReadableMeshes)
          yield return new Tuple<IReadableMeshF, Frame>(t.Item1, f);
      }
    }

    #region 3D Object properties...........

    public static string LocalizedClassName { get { return Properties.Resources.Shape_Shape; } }

    protected override string GetLocalizedName()
    {
      return LocalizedClassName;
    }

    protected override string GetImageResourceName()
    {
      return "GalriVo.Geometry.Images.shape";
    }

    protected override Assembly GetResourceAssembly()
    {
      // Uses the runtime type, so a subclass in another assembly looks up its image there.
      return GetType().GetTypeInfo().Assembly;
    }

    // Source
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public IWithFacesShape Source
    {
      get { return source; }
      set { SetSource(value, true); }
    }

    public void SetSource(IWithFacesShape inValue, bool inManageUndoRedo)
    {
      // SetByReference receives old and new values; the lambda assigns the field and raises the
      // change, and inManageUndoRedo decides whether the change is recorded.
      SetByReference(source, inValue, v => { source = v; OnPropertyChanged("Source", SourcePM); }, "Source", SourcePM, inManageUndoRedo);
    }

    public void SetSourceRaw(IWithFacesShape inValue)
    {
      // Back-references are moved from the old source before the field changes; no
      // property-changed notice or undo entry is produced.
      this.ModifyBackReferencesRaw(source, inValue, "Source", SourcePM);
      source = inValue;
    }

    // SourceId
    [DataMember]
    public int SourceId
    {
      // -1 stands for no source; this id is the serialized form, since Source itself is ignored
      // for data contracts.
      get { return (source != null ? source.RefId : -1); }
      // ResolveReference turns the id back into the object and assigns it through the lambda.
      set { ResolveReference(value, source, r => source = (IWithFacesShape)r, "Source", SourcePM); }
    }

    // SharesMaterialAndColorWithSource
    [DataMember(EmitDefaultValue = false)]
    public bool SharesMaterialAndColorWithSource
    {
      get { return sharesMaterialAndColorWithSource; }
      set { SetSharesMaterialAndColorWithSource(value, true); }
    }

    public void SetSharesMaterialAndColorWithSource(bool inValue, bool inManageUndoRedo)
    {
      // Recorded for undo when asked and raised with the Color flag.
      SetValue(sharesMaterialAndColorWithSource, inValue, v => { sharesMaterialAndColorWithSource = v; OnPropertyChanged("SharesMaterialAndColorWithSource", SharesMaterialAndColorWithSourcePM); }, "SharesMaterialAndColorWithSource", inManageUndoRedo);
    }

    public void SetSharesMaterialAndColorWithSourceRaw(bool inValue)
    {
      // Plain assignment with no notice or undo.
      sharesMaterialAndColorWithSource = inValue;
    }

    #endregion ///////////////////////////////

    #region Constructors...................

    public ShapeOccurrence()
      : base()
    {
      source = null;
      sharesMaterialAndColorWithSource = true;
    }

    public ShapeOccurrence(Color inColor, IWithFacesShape inItems)
      : base(inColor)
    {
      // Assigned directly, not through SetSource, so no back-reference or undo handling runs here.
      source = inItems;
      sharesMaterialAndColorWithSource = true;
    }

    protected ShapeOccurrence(IReader inReader)
      : base(inReader)
    {
      // Same reading steps as ReadRaw.
      inReader.ReadByReference<IWithFacesShape>("Source", this, v => source = v, SourcePM);
      // Files older than 1.0.2 have no SharesMaterialAndColorWithSource entry, so sharing is
      // assumed.
      if (inReader.FileVersion.IsBefore(1, 0, 2))
        sharesMaterialAndColorWithSource = true;
      else
        sharesMaterialAndColorWithSource = inReader.ReadBool("SharesMaterialAndColorWithSource");
    }

    public ShapeOccurrence(ShapeOccurrence inShapeOccurrence)
      : this(inShapeOccurrence, null)
    {
    }

    public ShapeOccurrence(ShapeOccurrence inShapeOccurrence, CopyingInfos inInfos)
      : base(inShapeOccurrence, inInfos)
    {
      // With copy infos the source goes through inInfos.Copy; without them it is cloned, so the
      // copy points at a clone of the original's source.
      if (inInfos != null)
        source = (inShapeOccurrence.source != null ? inInfos.Copy(inShapeOccurrence.source) : null);
      else
        source = (inShapeOccurrence.source != null ? (IWithFacesShape)inShapeOccurrence.source.Clone() : null);
      sharesMaterialAndColorWithSource = inShapeOccurrence.sharesMaterialAndColorWithSource;
    }

    public override bool Equals(object obj)
    {
      // Non-ShapeOccurrence arguments become null, which the typed Equals rejects.
      return Equals(obj as ShapeOccurrence);
    }

    #endregion ///////////////////////////////

    #region IPositionableSceneObject Members...........

    public override bool IsMesh
    {
      get { return false; }
    }

    public override bool IsOccurrence
    {
      get { return true; }
    }

    public override bool TryGetOccurrenceSource(out IShape outSource)
    {
      // Returns true even with no source, in which case outSource is null.
      outSource = source;
      return true;
    }

    protected override IMaterial GetMaterial()
    {
      if (sharesMaterialAndColorWithSource && source != null)
        return source.Material;
      else
        return base.GetMaterial();
    }

    public override void SetMaterial(IMaterial inMaterial, bool inManageUndoRedo)
    {
      if (sharesMaterialAndColorWithSource && source != null)
        source.SetMaterial(inMaterial, inManageUndoRedo);
      // The base value is also set, so turning sharing off later still yields this material.
      base.SetMaterial(inMaterial, inManageUndoRedo);
    }

    public override void SetMaterialRaw(IMaterial inValue)
    {
      if (sharesMaterialAndColorWithSource && source != null)
        source.SetMaterialRaw(inValue);
      base.SetMaterialRaw(inValue);
    }

    protected override Color GetShapeColor()
    {
      if (sharesMaterialAndColorWithSource && source != null)
        return source.Color;
      else
        return base.GetShapeColor();
    }

    public override void SetColor(Color inValue, bool inManageUndoRedo)
    {
      if (sharesMaterialAndColorWithSource && source != null)
        source.SetColor(inValue, inManageUndoRedo);
      // As with material, the base color is kept in step with the source's.
      base.SetColor(inValue, inManageUndoRedo);
    }

    public override void SetColorRaw(Color inValue)
    {
      if (sharesMaterialAndColorWithSource && source != null)
        source.SetColorRaw(inValue);
      base.SetColorRaw(inValue);
    }

    public override void SetTextureCoordinatesFromColor()
    {
      if (sharesMaterialAndColorWithSource && source != null)
        source.SetTextureCoordinatesFromColor();
      // Applied to the source when shared and always to the base.
      base.SetTextureCoordinatesFromColor();
    }

    public override Range3D ComputeBox()
    {
      // Box is the source's relative box; no source gives an empty range.
      if (source == null)
        return Range3D.Empty;
      return source.GetRelativeBox();
    }

    public override Range3D ComputeOrientedBox(Frame inFrame)
    {
      if (source == null)
        return Range3D.Empty;
      return source.ComputeOrientedBox(inFrame);
    }

    public override void Unreference(bool inManageUndoRedo)
    {
      // The source link is dropped first, recorded for undo if asked, then the base unreferences
      // the rest.
      SetSource(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
    {
      // When the source back-reference is removed, the source's color is copied into this
      // occurrence's own color (recorded for undo); this reads source.Color, so source must still
      // be assigned when the notice arrives.
      if (inModifications.Contains(PropertyModifications.BackReferenceRemoved) && inBackReference.IsProperty("Source"))
      {
        SetColor(source.Color, true);
        return PropertyModifications.BackReferenceRemoved;
      }
      // A changed source back-reference is reported back with no further action; any other notice
      // goes to the base.
      if (inModifications.Contains(PropertyModifications.BackReferenceChanged) && inBackReference.IsProperty("Source"))
      {
        return PropertyModifications.BackReferenceChanged;
      }
      return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
    }

    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      // Base items first, then the source if set.
      foreach (var item in base.GetReferencedItems())
        yield return item;
      if (source != null)
        yield return source;
    }

    protected override IEnumerable<ByReference> GetByReferenceItems()
    {
      foreach (var item in base.GetByReferenceItems())
        yield return item;
      // The source is listed under "Source" with SourcePM so reference tracking can follow it.
      if (source != null)
        yield return new ByReference(source, "Source", SourcePM);
    }

    /// <summary>
    /// Snapping lookups pass inOwner through unchanged, so the returned reference is built for the
    /// caller's owner rather than the source; each returns false or null without a source.
    /// </summary>
    public virtual bool TryGetNearestEdgeProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IEdgeProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestEdgeProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Hit inHit, double inDistance, out IPointProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestPointProvider(inOwner, inHit, inDistance, out outReference);
    }

    public virtual bool TryGetNearestPointProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IPointProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestPointProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual bool TryGetNearestDirectionProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IDirectionProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestDirectionProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual bool TryGetNearestPlaneProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IPlaneProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestPlaneProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual bool TryGetNearestAxisProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IAxisProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestAxisProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual bool TryGetNearestFrameProvider(IWithFacesShape inOwner, Base.Geometry.Point inPoint, double inDistance, int inFaceId, out IFrameProviderReference outReference)
    {
      outReference = null;
      if (source == null)
        return false;
      return source.TryGetNearestFrameProvider(inOwner, inPoint, inDistance, inFaceId, out outReference);
    }

    public virtual Face TryGetNearestPlanarFace(Base.Geometry.Point inPoint, Vector inNormal, double inAngleMax)
    {
      if (source == null)
        return null;
      return source.TryGetNearestPlanarFace(inPoint, inNormal, inAngleMax);
    }

    public virtual IPlaneProviderReference TryGetNearestPlane(Base.Geometry.Point inPoint, Vector inNormal, double inAngleMax)
    {
      if (source == null)
        return null;
      return source.TryGetNearestPlane(inPoint, inNormal, inAngleMax);
    }


    #endregion //////////////////////////////

    #region IShape Members.....

    public override bool TryGetShapeStats(out ShapeRenderingStats outShapeRenderingStats)
    {
      // Empty has counts of -1, so a missing source is distinguishable from a source with zero
      // faces.
      outShapeRenderingStats = ShapeRenderingStats.Empty;
      if (source == null)
        return false;
      return source.TryGetShapeStats(out outShapeRenderingStats);
    }

    #endregion //////////////////////////

    #region IFacesContainer Members........

    /// <summary>
    /// Face access forwards to source without a null check, so a source must be set before these
    /// are used.
    /// </summary>
    public int FacesCount
    {
      get { return source.FacesCount; }
    }

    public IFace GetFace(int inIndex)
    {
      return source.GetFace(inIndex);
    }

    public int IndexOfFace(IFace inFace)
    {
      return source.IndexOfFace(inFace);
    }

    public bool TryGetFaceStats(IFace inFace, out FaceRenderingStats outFaceRenderingStats)
    {
      return source.TryGetFaceStats(inFace, out outFaceRenderingStats);
    }

    #endregion ///////////////////////

    #region ISceneObject Members.........

    public override IStreamableSceneObject Streamable
    {
      // Null: an occurrence offers no streamable form.
      get { return null; }
    }

    public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
    {
      if (source == null)
        return null;
      // The source builds the mesh maker, with inOwner passed on as the owner.
      return source.CreateMeshMaker(inParameters, inOwner);
    }

    #endregion ////////////////////////////

    #region IWithFacesShape Members.......

    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public List<Face> FaceList
    {
      get { return source.FaceList; }
      // Read-only view of the source's faces; assigning always throws.
      set { throw new InvalidOperationException("Can not set FaceList on ShapeOccurrence."); }
    }

    #endregion ///////////////////////////

    #region IEditable Members..........

    public override bool IsSimilar(object inOther)
    {
      var other = inOther as ShapeOccurrence;
      if (other == null)
        return false;

      // Sources are compared with Editable.AreSimilar, then the flag, then the base state.
      if (!Editable.AreSimilar(source, other.source))
        return false;
      if (sharesMaterialAndColorWithSource != other.sharesMaterialAndColorWithSource)
        return false;
      return base.IsSimilar(other);
    }

    public bool Equals(ShapeOccurrence other)
    {
      if (other == null)
        return false;

      // Sources are compared by reference, so two occurrences of equal but separate sources are
      // not equal.
      if (source != other.source)
        return false;
      if (sharesMaterialAndColorWithSource != other.sharesMaterialAndColorWithSource)
        return false;
      return base.Equals(other);
    }

    public override bool Equalise(object inOther)
    {
      var other = inOther as ShapeOccurrence;
      if (other == null)
        return false;

      // Changes go through the public setters, so they are recorded for undo; the result is true
      // if this or the base changed anything.
      bool modified = false;

      if (source != other.source)
      {
        Source = other.source;
        modified = true;
      }
      if (sharesMaterialAndColorWithSource != other.sharesMaterialAndColorWithSource)
      {
        SharesMaterialAndColorWithSource = other.sharesMaterialAndColorWithSource;
        modified = true;
      }

      modified |= base.Equalise(inOther);

      return modified;
    }
    #endregion ////////////////////////

    #region IKnownObject Members...........

    [PreserveAttribute]
    private static IEnumerable<Type> GetKnownType()
    {
      // Marked Preserve so the method stays reachable for the KnownType lookup.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // Parameterless instance with no source and sharing on.
      return delegate { return new ShapeOccurrence(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return delegate(IReader reader) { return new ShapeOccurrence(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(ShapeOccurrence) };
    }

    #endregion ////////////////////////

    #region ICloneable Members.........

    public override object Clone()
    {
      // No copy infos, so the source is cloned too.
      return new ShapeOccurrence(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
      return new ShapeOccurrence(this, inInfos);
    }

    #endregion ////////////////////////#

    #region IReplaceable Members..........

    public override bool Replace(object inOther, ReplacingInfos inInfos)
    {
      // Only checks the type; the source is not swapped here, the base does the rest.
      var other = inOther as ShapeOccurrence;
      if (other == null)
        return false;

      return base.Replace(other, inInfos);
    }

    public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
    {
      // inInfos.Replace decides whether source matches inOld and calls SetSource with the new one;
      // the non-short-circuit | makes the base run even after a replacement.
      bool modified = inInfos.Replace(this, source, inOld, inNew, (v, b) => SetSource(v, b));
      return modified | base.ReplaceReference(inOld, inNew, inInfos);
    }
    #endregion //////////////////////

    #region IWritable Members......

    protected override long WriteRaw(IWriter inWriter)
    {
      // Order is base data, Source reference, sharing flag; ReadRaw and the reader constructor
      // read in the same order.
      long size = base.WriteRaw(inWriter);
      size += inWriter.WriteByReference("Source", source);
      size += inWriter.WriteBool("SharesMaterialAndColorWithSource", sharesMaterialAndColorWithSource);
      return size;
    }

    #endregion ///////////////////

    #region IReadable Members......

    protected override void ReadRaw(IReader inReader)
    {
      // Base data first to match WriteRaw; the sharing flag is read only for files from 1.0.2 on.
      base.ReadRaw(inReader);
      inReader.ReadByReference<IWithFacesShape>("Source", this, v => source = v, SourcePM);
      if (inReader.FileVersion.IsBefore(1, 0, 2))
        sharesMaterialAndColorWithSource = true;
      else
        sharesMaterialAndColorWithSource = inReader.ReadBool("SharesMaterialAndColorWithSource");

    }

    #endregion ///////////////////
  }
}
