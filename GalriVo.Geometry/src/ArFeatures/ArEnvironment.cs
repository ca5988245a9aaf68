/*
 * Models an AR environment scene object that owns an optional ArMeshes child, an optional ArPlanes
 * child and a creation timestamp. Each child can be set in three ways: through its property, which
 * uses the undo/redo-aware setter; through a Raw setter, which only updates back references; or
 * through an integer id that is resolved when data is read. Registration, unregistration, bounding
 * boxes, sub-item enumeration, similarity, equality, replacement and serialization all handle the
 * two children the same way and skip whichever one is null. The known-object members bind the type
 * to a fixed Guid and to factory delegates used when instances are created empty or from a reader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.ArFeatures
{
  [DataContract]
  [KnownType("GetKnownType")]
  public class ArEnvironment : PositionableSceneObject, IArEnvironment
  {
    /// <summary>
    /// Returned by GetTypeIdentifier so that stored data can name this type; changing it would stop
    /// existing data from matching this class.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("3F45813B-67BA-4CA4-A29F-EF4A11365424");

    #region Data

    /// <summary>
    /// Flag sent with every Meshes change notification, by-reference write and reference
    /// resolution.
    /// </summary>
    private const PropertyModifications ArMeshesPM = PropertyModifications.Meshes;
    /// <summary>
    /// Holds PropertyModifications.Meshes, so a Planes change is reported with the same flag as a
    /// Meshes change.
    /// </summary>
    private const PropertyModifications ArPlanesPM = PropertyModifications.Meshes;

    /// <summary>
    /// The parameterless constructor stamps this with UtcNow; it is copied, read, written and
    /// compared with a tolerance like the other state.
    /// </summary>
    private DateTime creationDate;
    private ArMeshes meshes;
    private ArPlanes planes;

    #endregion

    #region IArEnvironment

    /// <summary>
    /// Gets the date and time of creation of this ArEnvironment.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public DateTime CreationDate
    {
      get => creationDate;
      set => SetCreationDate(value, true);
    }
    /// <summary>
    /// Sets the date and time of creation of this ArEnvironment.
    /// </summary>
    public void SetCreationDate(DateTime inValue, bool inManageUndoRedo)
    {
      // SetDateTime receives the old and new values and a callback; the callback stores the value
      // and raises the CreationDate notification, while inManageUndoRedo decides whether an undo
      // step is recorded.
      this.SetDateTime(creationDate, inValue,
        v =>
        {
          creationDate = v;
          OnPropertyChanged(nameof(CreationDate), PropertyModifications.CreationDate);
        }, nameof(CreationDate), inManageUndoRedo);
    }
    /// <summary>
    /// Skips the notification and undo path of SetCreationDate entirely.
    /// </summary>
    public void SetCreationDateRaw(DateTime inValue)
    {
      creationDate = inValue;
    }

    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public ArMeshes Meshes
    {
      get => meshes;
      set => SetMeshes(value, true);
    }
    public void SetMeshes(ArMeshes inValue, bool inManageUndoRedo)
    {
      // SetByReference gets both the previous and the new reference along with the property name
      // and flag, so it can maintain back references and undo as well as run the callback that
      // stores and notifies.
      this.SetByReference(meshes, inValue,
        v =>
        {
          meshes = v;
          OnPropertyChanged(nameof(Meshes), ArMeshesPM);
        }, nameof(Meshes), ArMeshesPM, inManageUndoRedo);
    }
    public void SetMeshesRaw(ArMeshes inValue)
    {
      // Back references are updated before the field is overwritten because the call needs the
      // previous value.
      this.ModifyBackReferencesRaw(meshes, inValue, nameof(Meshes), ArMeshesPM);
      meshes = inValue;
    }

    /// <summary>
    /// Gets or sets the id of the referenced ArMeshes.
    /// </summary>
    [DataMember(Name = "Meshes")]
    public int MeshesId
    {
      // -1 means no meshes; this id is what gets serialized under the name "Meshes", because the
      // object property is excluded by IgnoreDataMember.
      get => meshes == null ? -1 : meshes.RefId;
      // ResolveReference is given the id, the current value and a callback that casts the resolved
      // referenceable to ArMeshes and stores it.
      set => ResolveReference(value, meshes, r => meshes = (ArMeshes)r,
        nameof(Meshes), ArMeshesPM);
    }


    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public ArPlanes Planes
    {
      get => planes;
      set => SetPlanes(value, true);
    }
    public void SetPlanes(ArPlanes inValue, bool inManageUndoRedo)
    {
      this.SetByReference(planes, inValue,
        v =>
        {
          planes = v;
          OnPropertyChanged(nameof(Planes), ArPlanesPM);
        }, nameof(Planes), ArPlanesPM, inManageUndoRedo);
    }
    public void SetPlanesRaw(ArPlanes inValue)
    {
      this.ModifyBackReferencesRaw(planes, inValue, nameof(Planes), ArPlanesPM);
      planes = inValue;
    }

    /// <summary>
    /// Gets or sets the id of the referenced ArPlanes.
    /// </summary>
    [DataMember(Name = "Planes")]
    public int PlanesId
    {
      // Same scheme as MeshesId: -1 when there are no planes, serialized under the name "Planes".
      get => planes == null ? -1 : planes.RefId;
      set => ResolveReference(value, planes, r => planes = (ArPlanes)r,
        nameof(Planes), ArPlanesPM);
    }
    #endregion

    #region Constructors

    public ArEnvironment()
    {
      // A new environment starts at the current UTC time with no children.
      creationDate = DateTime.UtcNow;
      meshes = null;
      planes = null;
    }

    /// <summary>
    /// Clone path: passing null infos makes the next constructor deep-copy the children through
    /// their own copy constructors.
    /// </summary>
    protected ArEnvironment(ArEnvironment inArEnvironment)
      : this(inArEnvironment, null)
    { }

    /// <summary>
    /// Reads in the same order that WriteRaw writes: date, then meshes, then planes; each reference
    /// is stored through its callback once it is resolved.
    /// </summary>
    protected ArEnvironment(IReader inReader)
      : base(inReader)
    {
      creationDate = inReader.ReadDateTime(nameof(CreationDate));
      inReader.ReadByReference<ArMeshes>(nameof(Meshes), this,
        r => meshes = r, ArMeshesPM);
      inReader.ReadByReference<ArPlanes>(nameof(Planes), this,
        r => planes = r, ArPlanesPM);
    }

    protected ArEnvironment(ArEnvironment inArEnvironment, CopyingInfos inInfos)
      : base(inArEnvironment, inInfos)
    {
      creationDate = inArEnvironment.creationDate;
      // With no infos, each child is copied by its copy constructor; with infos, the copy is
      // delegated to inInfos.Copy, so the copy context decides how each child is duplicated.
      if (inInfos == null)
      {
        meshes = inArEnvironment.meshes == null ? null : new ArMeshes(inArEnvironment.meshes);
        planes = inArEnvironment.planes == null ? null : new ArPlanes(inArEnvironment.planes);
      }
      else
      {
        meshes = inArEnvironment.meshes == null ? null : inInfos.Copy(inArEnvironment.meshes);
        planes = inArEnvironment.planes == null ? null : inInfos.Copy(inArEnvironment.planes);
      }
    }
    #endregion
    #region Methods

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal
    /// to the current <see cref="T:GalriVo.Geometry.ArFeatures.IArEnvironment"/>.
    /// </summary>
    public override bool Equals(object obj)
    {
      // A non-ArEnvironment becomes null here, so the typed Equals returns false.
      return Equals(obj as ArEnvironment);
    }

    /// <summary>
    /// Serves as a hash function for a <see cref="T:GalriVo.Geometry.ArFeatures.IArEnvironment"/> object.
    /// </summary>
    public override int GetHashCode()
    {
      // The hash comes from object identity, not from the fields compared in Equals.
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>
    /// Registers this instance to the specified scene.
    /// </summary>
    public override bool Register(IScene inScene, HandleContext inContext)
    {
      // The base registers first; children are registered only if they have no handle yet.
      // Combining with &= still attempts every registration but returns false if any one fails.
      var result = base.Register(inScene, inContext);
      if (meshes != null && meshes.Handle == null)
      {
        result &= meshes.Register(inScene, inContext);
      }
      if (planes != null && planes.Handle == null)
      {
        result &= planes.Register(inScene, inContext);
      }
      return result;
    }

    /// <summary>
    /// Unregister this instance from the specified scene.
    /// </summary>
    public override bool Unregister(IScene inScene)
    {
      // Reverse of Register: children with a handle are unregistered before the base.
      var result = true;
      if (meshes != null && meshes.Handle != null)
      {
        result &= meshes.Unregister(inScene);
      }
      if (planes != null && planes.Handle != null)
      {
        result &= planes.Unregister(inScene);
      }
      result &= base.Unregister(inScene);
      return result;
    }

    /// <summary>
    /// Unreferences from its items referencing the given item.
    /// </summary>
    public override void Unreference(bool inManageUndoRedo)
    {
      // Both children are cleared with the same undo setting before the base unreferences its own
      // items.
      SetMeshes(null, inManageUndoRedo);
      SetPlanes(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    public void GetRecursively(HashSet<IAssembly> inAssemblies, HashSet<IShape> inShapes)
    {
      // Only children that are present are added and walked.
      if (meshes != null)
      {
        inAssemblies.Add(meshes);
        meshes.GetShapes(inShapes);
      }
      if (planes != null)
      {
        inAssemblies.Add(planes);
        planes.GetShapes(inShapes);
      }
    }

    /// <summary>
    /// Computes the 3d range of this scene object.
    /// </summary>
    public override Range3D ComputeBox()
    {
      // Starts from an empty range and unites in the box of each present child, so an environment
      // without children yields Range3D.Empty.
      var result = Range3D.Empty;
      if (meshes != null)
      {
        result.Unite(meshes.ComputeBox());
      }
      if (planes != null)
      {
        result.Unite(planes.ComputeBox());
      }
      return result;
    }

    /// <summary>
    /// Computes the 3d range of this scene object in the specified frame : the result is the bounding box of the item oriented on the specified <paramref name="inFrame"/>.
    /// </summary>
    /// <param name="inFrame">Determines the orientation of the box to compute.</param>
    public override Range3D ComputeOrientedBox(Frame inFrame)
    {
      // Same union as ComputeBox, but each child's box is computed in inFrame's orientation.
      var result = Range3D.Empty;
      if (meshes != null)
      {
        result.Unite(meshes.ComputeOrientedBox(inFrame));
      }
      if (planes != null)
      {
        result.Unite(planes.ComputeOrientedBox(inFrame));
      }
      return result;
    }

    /// <summary>
    /// Yields the base items first, then meshes, then planes, each only when present.
    /// </summary>
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach (var item in base.GetReferencedItems())
      {
        yield return item;
      }
      if (meshes != null)
      {
        yield return meshes;
      }
      if (planes != null)
      {
        yield return planes;
      }
    }

    /// <summary>
    /// Pairs each present child with its property name and flag so generic reference handling can
    /// reach it.
    /// </summary>
    protected override IEnumerable<ByReference> GetByReferenceItems()
    {
      foreach (var item in base.GetByReferenceItems())
      {
        yield return item;
      }
      if (meshes != null)
      {
        yield return new ByReference(meshes, nameof(Meshes), ArMeshesPM);
      }
      if (planes != null)
      {
        yield return new ByReference(planes, nameof(Planes), ArPlanesPM);
      }
    }

    protected override IEnumerable<IEditable> GetSubItems()
    {
      // A reference-equality comparer keeps an object reached twice from being stored twice; the
      // set holds both children and all their descendants.
      var items = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
      GetChildren(items);
      return items;
    }

    private void GetChildren(HashSet<ISceneObject> inSet)
    {
      if (meshes != null)
      {
        GetChildrenRecursively(meshes, inSet);
      }
      if (planes != null)
      {
        GetChildrenRecursively(planes, inSet);
      }
    }

    /// <summary>
    /// Depth-first pre-order walk using ChildrenCount and GetChild; null children are skipped at
    /// entry.
    /// </summary>
    private static void GetChildrenRecursively(ISceneObject inSceneObject, HashSet<ISceneObject> inSet)
    {
      if (inSceneObject == null)
      {
        return;
      }
      inSet.Add(inSceneObject);
      for (var i = 0; i < inSceneObject.ChildrenCount; i++)
      {
        GetChildrenRecursively(inSceneObject.GetChild(i), inSet);
      }
    }

    /// <summary>
    /// Compares content: creation dates within tolerance, children through Editable.AreSimilar,
    /// then the base state.
    /// </summary>
    public override bool IsSimilar(object inOther)
    {
      var other = inOther as ArEnvironment;
      if (other == null)
      {
        return false;
      }
      if (!creationDate.EqualsWithTol(other.creationDate))
      {
        return false;
      }
      if (!Editable.AreSimilar(meshes, other.meshes))
      {
        return false;
      }
      if (!Editable.AreSimilar(planes, other.planes))
      {
        return false;
      }
      return base.IsSimilar(other);
    }

    /// <summary>
    /// Unlike IsSimilar, this compares children by reference, so two environments holding distinct
    /// but similar meshes are not equal.
    /// </summary>
    public bool Equals(ArEnvironment other)
    {
      if (other == null)
      {
        return false;
      }
      if (!creationDate.EqualsWithTol(other.creationDate))
      {
        return false;
      }
      if (meshes != other.meshes)
      {
        return false;
      }
      if (planes != other.planes)
      {
        return false;
      }
      return base.Equals(other);
    }

    /// <summary>
    /// Copies every differing field from other through the public setters, so each change records
    /// undo and notifies. The non-short-circuit | makes base.Equalise run even when a field here
    /// already changed.
    /// </summary>
    public override bool Equalise(object inOther)
    {
      var other = inOther as ArEnvironment;
      if (other == null)
      {
        return false;
      }
      var result = false;
      if (!creationDate.EqualsWithTol(other.creationDate))
      {
        CreationDate = other.creationDate;
        result = true;
      }
      if (meshes != other.meshes)
      {
        Meshes = other.meshes;
        result = true;
      }
      if (planes != other.planes)
      {
        Planes = other.planes;
        result = true;
      }
      return result | base.Equalise(inOther);
    }
    #endregion

    #region IKnowObject

    /// <summary>
    /// Gets the ordered types which are transitively known by this object.
    /// </summary>
    [Preserve]
    static IEnumerable<Type> GetKnownType()
    {
      // Supplies every type known to the application's object factory to DataContract
      // serialization through the KnownType attribute.
      return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// Gets the <see cref="T:System.Guid"/> which represents the type of this object.
    /// </summary>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }
    /// <summary>
    /// Gets the instanciation function of this known object.
    /// </summary>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      return () => new ArEnvironment();
    }
    /// <summary>
    /// Gets the instanciation with reader function of this known object.
    /// </summary>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return reader => new ArEnvironment(reader);
    }

    /// <summary>
    /// Only this type is listed; the child types are not included here.
    /// </summary>
    public override Type[] GetKnownTypes()
    {
      return new[]
      {
        typeof(ArEnvironment),
      };
    }
    #endregion

    #region Replace

    /// <summary>
    /// Accepts only another ArEnvironment; the replacement itself is left to the base.
    /// </summary>
    public override bool Replace(object inOther, ReplacingInfos inInfos)
    {
      var other = inOther as ArEnvironment;
      if (other == null)
      {
        return false;
      }
      return base.Replace(other, inInfos);
    }

    public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew,
      ReplacingInfos inInfos)
    {
      // Each child field is offered to inInfos.Replace with a setter that receives the undo flag.
      // The | operators ensure the planes check and the base call always run.
      var result = inInfos.Replace<ArMeshes>(this, meshes, inOld, inNew, (v, b) => SetMeshes(v, b));
      result |= inInfos.Replace<ArPlanes>(this, planes, inOld, inNew, (v, b) => SetPlanes(v, b));
      return result | base.ReplaceReference(inOld, inNew, inInfos);
    }
    #endregion

    #region ICloneable

    /// <summary>
    /// Deep copy through the constructor that passes null infos.
    /// </summary>
    public override object Clone()
    {
      return new ArEnvironment(this);
    }
    #endregion

    #region ICopyable

    public override object Copy(CopyingInfos inInfos)
    {
      return new ArEnvironment(this, inInfos);
    }
    #endregion

    #region IWritable

    /// <summary>
    /// The order here must match ReadRaw and the reader constructor; the result sums the values
    /// returned by each write.
    /// </summary>
    protected override long WriteRaw(IWriter inWriter)
    {
      long result = base.WriteRaw(inWriter);
      result += inWriter.WriteDateTime(nameof(CreationDate), ref creationDate);
      result += inWriter.WriteByReference(nameof(Meshes), meshes);
      result += inWriter.WriteByReference(nameof(Planes), planes);
      return result;
    }
    protected override void ReadRaw(IReader inReader)
    {
      // The base state is read first, mirroring WriteRaw, before the date and the two references.
      base.ReadRaw(inReader);
      creationDate = inReader.ReadDateTime(nameof(CreationDate));
      inReader.ReadByReference<ArMeshes>(nameof(Meshes), this,
        r => meshes = r, ArMeshesPM);
      inReader.ReadByReference<ArPlanes>(nameof(Planes), this,
        r => planes = r, ArPlanesPM);
    }
    #endregion

    #region IDisplayable

    /// <summary>
    /// The display name comes from localized resources.
    /// </summary>
    public static string LocalizedClassName => Geometry.Properties.Resources.ArEnvironment_ArEnvironment;
    protected override string GetLocalizedName()
    {
      return LocalizedClassName;
    }
    protected override string GetImageResourceName()
    {
      return "GalriVo.Geometry.Images.arenvironment";
    }
    /// <summary>
    /// Gets the executing assembly for use.
    /// </summary>
    protected override Assembly GetResourceAssembly()
    {
      // Uses the assembly of the runtime type, so a subclass defined in another assembly looks up
      // resources in its own assembly.
      return GetType().GetTypeInfo().Assembly;
    }
    #endregion
  }
}
