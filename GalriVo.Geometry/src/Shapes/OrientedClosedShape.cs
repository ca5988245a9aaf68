using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
namespace GalriVo.Geometry.Shapes
{
  /// <summary>
  /// OrientedClosedShape.
  /// </summary>
  [KnownType("GetKnownType")]
  [DebuggerDisplay("OrientedClosedShape '{" + nameof(UserName) + "}'")]
  [DataContract]
  public sealed class OrientedClosedShape : ClosedShape, IEquatable<OrientedClosedShape>
  {
    #region Fields

    /// <summary>
    /// The target shape and the reversal flag both report the same topology-level modification, so
    /// either change triggers the same downstream rebuild.
    /// </summary>
    private const PropertyModifications ShapePM = PropertyModifications.TopologyVertex;
    private ClosedShape shape;

    private const PropertyModifications IsReversedPM = PropertyModifications.TopologyVertex;
    private bool isReversed;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the Shape.
    /// </summary>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public ClosedShape Shape
    {
      get { return this.shape; }
      set { SetShape(value, true); }
    }
    /// <summary>
    /// Sets the Shape.
    /// </summary>
    /// <param name="inValue">The Shape to set.</param>
    /// <param name="inManageUndoRedo">Performs undo/redo operations if true.</param>
    public void SetShape(ClosedShape inValue, bool inManageUndoRedo)
    {
      // Shape is held by address, a single reference and not a list. The setter routes through
      // SetAddress, so undo and reference tracking apply to the swap.
      SetAddress(shape, inValue, value => { this.shape = value; OnPropertyChanged("Shape", ShapePM); }, "Shape", inManageUndoRedo);
    }

    /// <summary>
    /// Only set the privat variable and nothing else.
    /// </summary>
    public void SetShapeRaw(ClosedShape inValue)
    {
      // Only the field changes here. There is no notification, no undo step and no back-reference
      // update, so this is meant for loading or building before the object is in use.
      this.shape = inValue;
    }
    /// <summary>
    /// The references of <see cref="Shape"/>.
    /// </summary>
    [DataMember]
    public int ShapeId
    {
      // A missing shape is saved as -1, so -1 means no shape on load.
      get => this.shape?.RefId ?? -1;
      // This resolves the id into the referenced shape, possibly later once the target has been
      // loaded.
      set => ResolveAddress(value, shape, r => shape = (ClosedShape)r, "Shape");
    }

    /// <summary>
    /// Gets or sets the IsReversed.
    /// </summary>
    [BooleanParameterType(Name = "OrientedClosedShape_IsReversed", ResourceType = typeof(Resources))]
    [DataMember(EmitDefaultValue = false)]
    public bool IsReversed
    {
      get { return this.isReversed; }
      set { SetIsReversed(value, true); }
    }
    /// <summary>
    /// Sets the IsReversed.
    /// </summary>
    /// <param name="inValue">The IsReversed to set.</param>
    /// <param name="inManageUndoRedo">Performs undo/redo operations if true.</param>
    public void SetIsReversed(bool inValue, bool inManageUndoRedo)
    {
      // The reversal is a plain value and not a reference, so it is set through SetValue with undo
      // support and no back-reference work.
      SetValue(isReversed, inValue, value => { this.isReversed = value; OnPropertyChanged("IsReversed", IsReversedPM); }, "IsReversed", inManageUndoRedo);
    }

    /// <summary>
    /// Only set the privat variable and nothing else.
    /// </summary>
    public void SetIsReversedRaw(bool inValue)
    {
      // Only the field changes here, with no notification and no undo step.
      this.isReversed = inValue;
    }

    #endregion

    #region Constructors
    /// <summary>
    /// Dummy constructor.
    /// </summary>
    public OrientedClosedShape()
    {
      this.shape = null;
      this.isReversed = false;
    }
    /// <summary>
    /// Simple constructor.
    /// </summary>
    public OrientedClosedShape(Color inColor, List<Face> inFaceList, ClosedShape inShape, bool inIsReversed)
      :
      base(inColor, inFaceList)
    {
      // The simple constructor assigns the fields directly, so no undo entries or change events
      // are produced during construction.
      this.shape = inShape;
      this.isReversed = inIsReversed;
    }
    /// <summary>
    /// Read only constructor. Do not use!
    /// </summary>
    /// <param name="inReader"></param>
    private OrientedClosedShape(IReader inReader)
      : base(inReader)
    {
      // The address is read before the flag, matching the order WriteRaw uses.
      inReader.ReadAddress<ClosedShape>("Shape", this, r => this.shape = r);
      this.isReversed = inReader.ReadBool("IsReversed");
    }

    public OrientedClosedShape(OrientedClosedShape inOrientedClosedShape)
      : this(inOrientedClosedShape, null)
    {
    }
    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inOrientedClosedShape"></param>
    public OrientedClosedShape(OrientedClosedShape inOrientedClosedShape, CopyingInfos? inInfos)
      : base(inOrientedClosedShape, inInfos)
    {
      // The referenced shape is deep-copied only when infos are given and a shape exists.
      // Otherwise the copy shares the same shape instance, and a null shape stays null.
      this.shape = (inInfos != null && inOrientedClosedShape.shape != null) ? inInfos.Copy(inOrientedClosedShape.shape) : inOrientedClosedShape.shape;
      this.isReversed = inOrientedClosedShape.isReversed;
    }
    #endregion

    #region Methods

    public override bool Equals(object? obj)
    {
      return Equals(obj as OrientedClosedShape);
    }

    public override void Unreference(bool inManageUndoRedo)
    {
      SetShape(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }

    /// <summary>
    /// This reports the stored flag and nothing else. It does not combine it with any reversal of
    /// the referenced shape.
    /// </summary>
    public override bool IsShellReversed()
    {
      return this.isReversed;
    }

    public override IMeshMaker CreateMeshMaker(MeshMakerParameter inParameters, ISceneObject inOwner)
    {
      // The mesh is built from this object's own faces, which come from the base constructor. The
      // referenced shape is not used here.
      return new WithFacesShapeBrepMeshMaker(inParameters, inOwner, this);
    }
    protected override IEnumerable<IEditable> GetReferencedItems()
    {
      foreach (IEditable e in base.GetReferencedItems()) yield return e;
      // The referenced shape follows the base items and is skipped when null.
      if (this.shape != null) yield return this.shape;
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
      OrientedClosedShape? otherOrientedClosedShape = inOther as OrientedClosedShape;
      if (otherOrientedClosedShape == null) return false;
      // The referenced shape is compared by similarity, whereas Equals needs the identical
      // instance.
      if (AreSimilar(this.shape, otherOrientedClosedShape.shape) == false) return false;
      if (this.isReversed != otherOrientedClosedShape.isReversed) return false;
      return base.IsSimilar(otherOrientedClosedShape);
    }
    //===========================================================================
    //  Equals
    //===========================================================================
    /// <summary>
    /// Indicates whether the values of this instance are equal to the values of the specified OrientedClosedShape 
    /// object.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>true, if the value parameter equals the value of this instance; otherwise , false.</returns>
    //---------------------------------------------------------------------------
    public bool Equals(OrientedClosedShape? other)
    {
      if (other == null) return false;
      // This is an identity comparison, so two distinct but identical shapes make the objects
      // unequal.
      if (this.shape != other.shape) return false;
      if (this.isReversed != other.isReversed) return false;
      return base.Equals(other);
    }

    public override bool Equalise(object inOther)
    {
      OrientedClosedShape? otherOrientedClosedShape = inOther as OrientedClosedShape;
      if (otherOrientedClosedShape == null) return false;

      bool changes = false;

      if (this.shape != otherOrientedClosedShape.shape)
      {
        // The public setters are used here, so each property that differs records its own undo
        // step.
        this.Shape = otherOrientedClosedShape.shape;
        changes = true;
      }
      if (this.isReversed != otherOrientedClosedShape.isReversed)
      {
        this.IsReversed = otherOrientedClosedShape.isReversed;
        changes = true;
      }

      // A non-short-circuit | is used, so the base class always equalises as well.
      return changes | base.Equalise(otherOrientedClosedShape);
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
    /// Defines the unique type ID of the OrientedClosedShape class.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("9DF39CE0-D7DF-408E-AB52-E247855D6A3E");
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
      return () => new OrientedClosedShape();
    }
    /// <summary>
    /// Retrieves a delegate, that is capable of instanciating a object of this class from a input reader.
    /// </summary>
    /// <example>
    /// It is used in the serialization process for instanciating a object of a odd type.
    /// </example>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      return (reader) => new OrientedClosedShape(reader);
    }
    /// <summary>
    /// Retrieves a type declaration of the required instances.
    /// </summary>
    /// <example>
    /// This is useful for translators and coder, to get a bidirectional lookup between type and uuid identifier.
    /// </example>
    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(OrientedClosedShape) };
    }
    #endregion

    #region IClonable Members
    public override object? Clone()
    {
      return new OrientedClosedShape(this);
    }
    #endregion

    #region ICopyable Members
    public override object? Copy(CopyingInfos inInfos)
    {
      return new OrientedClosedShape(this, inInfos);
    }
    #endregion

    #region IReplaceable Members
    /// <summary>
    /// Makes this like the other one. Returns true on changes, else false.
    /// </summary>
    public override bool Replace(object inOther, ReplacingInfos inInfos)
    {
      if (!(inOther is OrientedClosedShape otherOrientedClosedShape)) return false;

      return base.Replace(otherOrientedClosedShape, inInfos);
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

      // Only the Shape reference is replaced at this level, through SetShape, so undo and address
      // tracking stay consistent.
      changes |= inInfos.Replace(this, shape, inOld, inNew, (v, b) => this.SetShape(v, b));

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

      // The shape is written as an address before the flag, and both readers expect exactly this
      // order after the base data.
      result += inWriter.WriteAddress("Shape", this.shape);
      result += inWriter.WriteBool("IsReversed", this.isReversed);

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

      inReader.ReadAddress<ClosedShape>("Shape", this, r => this.shape = r);
      this.isReversed = inReader.ReadBool("IsReversed");
    }
    #endregion
  }
}
