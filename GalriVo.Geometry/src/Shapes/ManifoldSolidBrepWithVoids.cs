using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
namespace GalriVo.Geometry.Shapes
{
  /// <summary>
  /// A manifold solid boundary representation with voids.
  /// </summary>
  [KnownType("GetKnownType")]
  [DataContract]
  public sealed class ManifoldSolidBrepWithVoids : ManifoldSolidBrep, IEquatable<ManifoldSolidBrepWithVoids>
  {
    #region Fields

    /// <summary>
    /// Every void-list change is reported with this one modification kind, both through the
    /// undo/redo setter and through the property-changed event.
    /// </summary>
    private const PropertyModifications VoidListPM = PropertyModifications.TopologyVertex;
    private List<OrientedClosedShape> voidList;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the list of voids.
    /// </summary>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public List<OrientedClosedShape> VoidList
    {
      get { return voidList; }
      set { SetVoidList(value, true); }
    }

    /// <summary>
    /// All voids are replaced at once and the change goes through the by-reference mechanism, so
    /// back-references are moved from the old list to the new one. When inManageUndoRedo is true
    /// the swap can be undone.
    /// </summary>
    public void SetVoidList(List<OrientedClosedShape> inValue, bool inManageUndoRedo)
    {
      SetByReferences(voidList, inValue, value => { voidList = value; OnPropertyChanged("VoidList", VoidListPM); }, "VoidList", VoidListPM, inManageUndoRedo);
    }
    /// <summary>
    /// Back-references are moved from the old list to the new one, but no change is raised and no
    /// undo step is recorded. It suits loading and internal rebuilding.
    /// </summary>
    public void SetVoidListRaw(List<OrientedClosedShape> inValue)
    {
      this.ModifyBackReferencesRaw(voidList, inValue, "VoidList", VoidListPM);
      voidList = inValue;
    }
    /// <summary>
    /// The references of the voids.
    /// </summary>
    [DataMember(Name = "VoidIds")]
    public int[] VoidListIds
    {
      // The voids are saved as reference ids and the shapes themselves are not embedded. With no
      // void list the result is null rather than an empty array.
      get => voidList?.ToRefIds();
      set
      {
        // A null id array leaves the current list as it is, so a missing entry on load cannot wipe
        // out existing voids.
        if (value == null) return;
        // The list is pre-sized to value.Length, so the resolver callback can assign by index. It
        // may run later, once each referenced shape has been loaded.
        voidList = ListExtensions.NewList<OrientedClosedShape>(value.Length);
        ResolveReferences(value, voidList, (i, r) => voidList[i] = (OrientedClosedShape)r, "VoidList", VoidListPM);
      }
    }

    /// <summary>
    /// The index must already exist in voidList. A null list or an index out of range throws,
    /// because this never adds an entry.
    /// </summary>
    public void SetVoid(int inIndix, OrientedClosedShape inVoid, bool inManageUndoRedo)
    {
      SetByReference(voidList[inIndix], inVoid, value => { voidList[inIndix] = value; OnPropertyChanged("VoidList", VoidListPM); }, "VoidList", VoidListPM, inManageUndoRedo);
    }

    /// <summary>
    /// Only the back-reference of this one slot is moved, and nothing is notified or recorded for
    /// undo.
    /// </summary>
    public void SetVoidRaw(int inIndix, OrientedClosedShape inVoid)
    {
      this.ModifyBackReferencesRaw(voidList[inIndix], inVoid, "VoidList", VoidListPM);
      voidList[inIndix] = inVoid;
    }

    #endregion

    #region Constructors
    public ManifoldSolidBrepWithVoids()
    {
      this.voidList = null;
    }
    /// <summary>
    /// Read only constructor. Do not use!
    /// </summary>
    /// <param name="inReader"></param>
    private ManifoldSolidBrepWithVoids(IReader inReader)
      : base(inReader)
    {
      // The list is first created through the first callback, and the second callback fills its
      // slots by index as references resolve. They must stay in this order, because the index
      // setter needs the list to exist.
      inReader.ReadByReferences<OrientedClosedShape>("VoidList", this, l => this.voidList = l, (i, r) => this.voidList[i] = r, VoidListPM);
    }

    public ManifoldSolidBrepWithVoids(ManifoldSolidBrepWithVoids inManifoldSolidBrepWithVoids)
      : this(inManifoldSolidBrepWithVoids, null)
    {
    }
    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inManifoldSolidBrepWithVoids"></param>
    public ManifoldSolidBrepWithVoids(ManifoldSolidBrepWithVoids inManifoldSolidBrepWithVoids, CopyingInfos? inInfos)
      : base(inManifoldSolidBrepWithVoids, inInfos)
    {
      // Copy the void list. It is a deep copy if infos is specifed
      if (inInfos != null)
      {
        // When copying infos are given, the void shapes are copied through them, so shared shapes
        // can be mapped to the same copy.
        this.voidList = inManifoldSolidBrepWithVoids.voidList != null ? inInfos.Copy(inManifoldSolidBrepWithVoids.voidList) : null;
      }
      else
      {
        // Without infos only the list container is new and it holds the same shape instances.
        // Changing the copy's list does not touch the source, but both still share the voids.
        this.voidList = inManifoldSolidBrepWithVoids.voidList != null ? new List<OrientedClosedShape>(inManifoldSolidBrepWithVoids.voidList) : null;
      }
    }
    #endregion

    #region Methods

    public override bool Equals(object? obj)
    {
      return Equals(obj as ManifoldSolidBrepWithVoids);
    }
    /// <summary>
    /// The voids are released before the base class unreferences, so the back-references of this
    /// level are cleared while the base state is still intact.
    /// </summary>
    public override void Unreference(bool inManageUndoRedo)
    {
      SetVoidList(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      // The base references come first and the voids follow in list order. Null slots are still
      // yielded, because there is no per-item null check.
      foreach (IEditable e in base.GetReferencedItems()) yield return e;
      if (voidList != null)
      {
        for (int i = 0; i < voidList.Count; i++) yield return voidList[i];
      }
    }
    protected override IEnumerable<ByReference> GetByReferenceItems()
    {
      foreach (ByReference e in base.GetByReferenceItems()) yield return e;
      if (voidList != null)
      {
        // Each void is tagged with the VoidList name and modification kind, so reference
        // maintenance can trace it back to this property.
        for (int i = 0; i < voidList.Count; i++) yield return new ByReference(voidList[i], "VoidList", VoidListPM);
      }
    }
    //===========================================================================
    //  IsSimilar
    //===========================================================================
    /// <summary>
    /// Tells if this and the given object have similar values.  
    /// </summary>
    /// <param name="inOther">Other object to compare with.</param>
    /// <returns>bool : Similar or not.</returns>
    //---------------------------------------------------------------------------
    public override bool IsSimilar(object inOther)
    {
      ManifoldSolidBrepWithVoids? otherManifoldSolidBrepWithVoids = inOther as ManifoldSolidBrepWithVoids;
      if (otherManifoldSolidBrepWithVoids == null) return false;
      // The voids are compared by similarity and not by identity, unlike Equals. The base class is
      // checked only when the voids match.
      if (AreSimilar(this.voidList, otherManifoldSolidBrepWithVoids.voidList) == false) return false;

      return base.IsSimilar(otherManifoldSolidBrepWithVoids);
    }
    //===========================================================================
    //  Equals
    //===========================================================================
    /// <summary>
    /// Indicates whether the values of this instance are equal to the values of the specified ManifoldSolidBrepWithVoids 
    /// object.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>true, if the value parameter equals the value of this instance; otherwise , false.</returns>
    //---------------------------------------------------------------------------
    public bool Equals(ManifoldSolidBrepWithVoids? other)
    {
      if (other == null) return false;

      // Equality needs the very same void instances in the same order. Two lists with similar but
      // distinct shapes are not equal.
      if (EqualsExtension.ListReferenceEquals(this.voidList, other.voidList) == false) return false;

      return base.Equals(other);
    }
    /// <summary>
    /// Makes this like the other one. Returns true on changes, else false.
    /// </summary>
    public override bool Equalise(object inOther)
    {
      ManifoldSolidBrepWithVoids? otherManifoldSolidBrepWithVoids = inOther as ManifoldSolidBrepWithVoids;
      if (otherManifoldSolidBrepWithVoids == null) return false;

      bool changes = false;

      // A copy of the other object's list is assigned, so each object keeps its own list. The
      // public setter records undo by default.
      if (EqualsExtension.ListReferenceEquals(this.voidList, otherManifoldSolidBrepWithVoids.voidList) == false)
      {
        this.VoidList = otherManifoldSolidBrepWithVoids.voidList != null ? new List<OrientedClosedShape>(otherManifoldSolidBrepWithVoids.voidList) : null;
        changes = true;
      }

      // A non-short-circuit | is used, so the base class always equalises even after the voids
      // changed here.
      return changes | base.Equalise(inOther);
    }
    #endregion

    #region IPersistable Members
    /// <summary>
    /// Gives back all know types for serialization.
    /// </summary>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    #endregion

    #region IKnowTypeIdentifier Members
    /// <summary>
    /// Defines the unique type ID of the ManifoldSolidBrepWithVoids class.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("9AA7AE89-5104-405D-8199-8D4546375D72");
    /// <summary>
    /// Retrieves the type identifier of this class.
    /// </summary>
    /// <example>
    /// It is used in the serialization process to identify the value type. Read more at <see cref="KnownObjectFactory"/>.
    /// </example>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }
    /// <summary>
    /// Retrieves a delegate, that is capable of instanciating a object of this class.
    /// </summary>
    /// <example>
    /// It is used in the serialization process for instanciating a object of a odd type.
    /// </example>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => new ManifoldSolidBrepWithVoids();
    }
    /// <summary>
    /// Retrieves a delegate, that is capable of instanciating a object of this class from a input reader.
    /// </summary>
    /// <example>
    /// It is used in the serialization process for instanciating a object of a odd type.
    /// </example>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return (reader) => new ManifoldSolidBrepWithVoids(reader);
    }
    /// <summary>
    /// Retrieves a type declaration of the required instances.
    /// </summary>
    /// <example>
    /// This is useful for translators and coder, to get a bidirectional lookup between type and uuid identifier.
    /// </example>
    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(ManifoldSolidBrepWithVoids) };
    }
    #endregion

    #region IClonable Members
    public override object? Clone()
    {
      return new ManifoldSolidBrepWithVoids(this);
    }
    #endregion

    #region ICopyable Members
    public override object? Copy(CopyingInfos inInfos)
    {
      return new ManifoldSolidBrepWithVoids(this, inInfos);
    }
    #endregion

    #region IReplaceable Members

    /// <summary>
    /// Makes this like the other one. Returns true on changes, else false.
    /// </summary>
    public override bool Replace(object inOther, ReplacingInfos inInfos)
    {
      if (!(inOther is ManifoldSolidBrepWithVoids otherManifoldSolidBrepWithVoids)) return false;

      // No void-specific replacement happens at this level, so the voids are left to
      // ReplaceReference.
      return base.Replace(otherManifoldSolidBrepWithVoids, inInfos);
    }
    /// <summary>
    /// Replaces references in the heart of the instance.
    /// </summary>
    /// <param name="inOld">Old referenceable.</param>
    /// <param name="inNew">New referenceable.</param>
    /// <param name="inInfos">Replacing infos.</param>
    /// <returns>bool : Changes made or not.</returns>
    //---------------------------------------------------------------------------
    public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
    {
      bool changes = false;

      // If the old reference is in the void list, the whole list is set again through SetVoidList.
      // Undo and back-references are then handled as with any other list change.
      changes |= inInfos.Replace(this, voidList, inOld, inNew, (v, b) => this.SetVoidList(v, b));

      changes |= base.ReplaceReference(inOld, inNew, inInfos);
      return changes;
    }
    #endregion

    #region IReadableWritable Members
    /// <summary>
    /// Writes this object into a WriteBlock.
    /// </summary>
    /// <returns>Bytes wrote to the driver.</returns>
    protected override long WriteRaw(IWriter inWriter)
    {
      long result = base.WriteRaw(inWriter);

      // The voids are written after the base data, and ReadRaw and the reader constructor must
      // read them in the same order.
      result += inWriter.WriteByReferences("VoidList", voidList);

      return result;
    }
    /// <summary>
    /// Reads data of this object.
    /// </summary>
    /// <param name="inReader">Reader to get the information from.</param>
    //---------------------------------------------------------------------------
    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);

      inReader.ReadByReferences<OrientedClosedShape>("VoidList", this, l => this.voidList = l, (i, r) => this.voidList[i] = r, VoidListPM);
    }
    #endregion
  }
}
