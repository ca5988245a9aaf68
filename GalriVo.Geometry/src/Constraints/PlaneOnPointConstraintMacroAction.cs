/*
 * Carries the plane and point types of a PlaneOnPointConstraint on top of the distance data kept
 * by the base macro action. The scene-object constructor copies the two types from a constraint,
 * and CreateConstraint hands this macro action to the constraint's (document, macro action)
 * constructor, which reads them back. Unlike the constraint's setters, these properties assign
 * their fields directly, with no undo handling or notification. Serialization writes the base data
 * and then the two types as bytes, and ReadRaw and the reader constructor must read them back in
 * that order. Equality and hashing use the two types, and a fixed GUID with factory delegates
 * registers the type as a known object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Extensions;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
  /// <summary>
  /// PlaneOnPointConstraint macro action
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class PlaneOnPointConstraintMacroAction: DistanceConstraintMacroAction<PlaneOnPointConstraint>, IPlaneOnPointConstraintMacroAction,
  IEquatable<PlaneOnPointConstraintMacroAction>
  {
    /// <summary>
    /// Copied from the constraint's SourcePlaneType and passed back to a new constraint by
    /// CreateConstraint.
    /// </summary>
    private ProvidedPlaneType sourcePlaneType;
    /// <summary>
    /// Gets and sets the source plane type
    /// </summary>
    [DataMember]
    public ProvidedPlaneType SourcePlaneType { get { return this.sourcePlaneType; } set { this.sourcePlaneType = value; } }

    /// <summary>
    /// Copied from the constraint's DestinationPointType and passed back to a new constraint in the
    /// same way.
    /// </summary>
    private ProvidedPointType destinationPointType;
    /// <summary>
    /// Gets and sets the destination point type
    /// </summary>
    [DataMember]
    public ProvidedPointType DestinationPointType { get { return this.destinationPointType; } set { this.destinationPointType = value; } }

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public PlaneOnPointConstraintMacroAction()
    {
      // Both types start as Unknown until a setter, a copy or a reader fills them.
      this.sourcePlaneType = ProvidedPlaneType.Unknown;
      this.destinationPointType = ProvidedPointType.Unknown;
    }

    /// <summary>
    /// Constructor from a scene object
    /// </summary>
    public PlaneOnPointConstraintMacroAction(PlaneOnPointConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
     : base(inSceneObject, inPositionableSceneObject)
    {
      // inSceneObject is dereferenced here, so a null constraint cannot get through this
      // constructor.
      this.sourcePlaneType = inSceneObject.SourcePlaneType;
      this.destinationPointType = inSceneObject.DestinationPointType;
    }

    /// <summary>
    /// Constructor from Reader. Used for deserialization.
    /// </summary>
    /// <param name="inReader"></param>
    protected PlaneOnPointConstraintMacroAction(IReader inReader)
     : base(inReader)
    {
      // Reads the two bytes after the base reader constructor has consumed its data, using the
      // same names and order as WriteRaw.
      this.sourcePlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte("SourcePlaneType");
      this.destinationPointType = (ProvidedPointType) inReader.ReadEnumAsByte("DestinationPointType");
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="inPlaneOnPointConstraintMacroAction"></param>
    public PlaneOnPointConstraintMacroAction(PlaneOnPointConstraintMacroAction inPlaneOnPointConstraintMacroAction)
      : this(inPlaneOnPointConstraintMacroAction, null)
    {
    }

    /// <summary>
    /// Copy constructor with copying informations
    /// </summary>
    /// <param name="inPlaneOnPointConstraintMacroAction"></param>
    /// <param name="inInfos"></param>
    public PlaneOnPointConstraintMacroAction(PlaneOnPointConstraintMacroAction inPlaneOnPointConstraintMacroAction, CopyingInfos inInfos)
      : base(inPlaneOnPointConstraintMacroAction, inInfos)
    {
      // Only the two type fields are copied here; inInfos is used by the base constructor alone.
      this.sourcePlaneType = inPlaneOnPointConstraintMacroAction.sourcePlaneType;
      this.destinationPointType = inPlaneOnPointConstraintMacroAction.destinationPointType;
    }

    #endregion
    #region Object overrides

    public override bool Equals(object obj)
    {
      // A null or an object of another type becomes null through the as cast, and the typed Equals
      // then returns false.
      return this.Equals(obj as PlaneOnPointConstraintMacroAction);
    }

    public override int GetHashCode()
    {
      // Hash is built from fields that Equals compares.
      return (this.sourcePlaneType.GetHashCode() * 397) ^ this.destinationPointType.GetHashCode();
    }
    #endregion

    #region ISceneObjectMacroAction Members

    /// <summary>
    /// Creates the corresponding constraint.
    /// </summary>
    /// <param name="inDocument"></param>
    public override IConstraint CreateConstraint(IDocument inDocument)
    {
      // The new constraint takes its plane and point types from this macro action's properties.
      return new PlaneOnPointConstraint(inDocument, this);
    }

    #endregion

    #region IEquatable<PlaneOnPointConstraintMacroAction> Members

    /// <summary>
    /// The plane and point types are compared here, then the distance and other base fields
    /// through the base classes.
    /// </summary>
    public bool Equals(PlaneOnPointConstraintMacroAction other)
    {
      // A null other returns false before any field is read.
      if (other == null) return false;
      if (this.sourcePlaneType != other.sourcePlaneType) return false;
      if (this.destinationPointType != other.destinationPointType) return false;
      return base.Equals(other);
    }

    #endregion

    # region IKnownObject Members
    /// <summary>
    /// Serializator known types method
    /// </summary>
    /// <returns></returns>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Named by the KnownType attribute, so the data-contract serializer gets every type
      // registered in the known-object factory.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// The fixed GUID that GetTypeIdentifier reports for this macro action type.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("B9BE4944-D607-4FFD-A028-FB4C1582D931");
    /// <summary>
    /// Gets the known object type identifier
    /// </summary>
    /// <returns></returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // Factory for an empty macro action whose two types start as Unknown.
      return delegate() { return new PlaneOnPointConstraintMacroAction(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // Factory that gives the known-object machinery access to the protected reader constructor.
      return delegate(IReader reader) { return new PlaneOnPointConstraintMacroAction(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      // Only this exact type is listed; the full registry comes from GetKnownType.
      return new Type[] { typeof(PlaneOnPointConstraintMacroAction) };
    }
    #endregion

    #region ICloneable Members

    public override Object Clone()
    {
      // Clone goes through the one-argument copy constructor, which passes null copying
      // information.
      return new PlaneOnPointConstraintMacroAction(this);
    }

    #endregion
    #region ICopyable Members

    public override Object Copy(CopyingInfos inInfos)
    {
      // Copy forwards inInfos to the base through the two-argument copy constructor.
      return new PlaneOnPointConstraintMacroAction(this, inInfos);
    }
    #endregion

    #region Writing & Reading

    protected override long WriteRaw(IWriter inWriter)
    {
      // The base data is written first, and size adds the value returned by each write.
      long size = base.WriteRaw(inWriter);
      // The enum is narrowed to a byte, matching the ReadEnumAsByte cast on reading.
      size += inWriter.WriteEnumAsByte<ProvidedPlaneType>("SourcePlaneType", (byte) this.sourcePlaneType);
      size += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (byte) this.destinationPointType);
      return size;
    }

    protected override void ReadRaw(IReader inReader)
    {
      // The base is read first so the stream position matches the order used in WriteRaw.
      base.ReadRaw(inReader);
      this.sourcePlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte("SourcePlaneType");
      this.destinationPointType = (ProvidedPointType) inReader.ReadEnumAsByte("DestinationPointType");
    }
    #endregion
  }
}
