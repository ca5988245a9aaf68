/*
 * Models a distance constraint between a plane offered by the Source provider and a point offered
 * by the Destination provider, where the two type fields choose which plane and which point.
 * AddToMechanism turns it into a PointOnPlaneJoint: the plane is moved into the first body's
 * frame, reversed when IsReversed is set and shifted by Distance, and the point is moved into the
 * second body's frame. The public setters go through SetValue with undo/redo requested, while the
 * Raw setters only assign the field. PlaneOnPointConstraintMacroAction carries the same two types;
 * CreateMacroAction builds one from this constraint, and the (document, macro action) constructor
 * rebuilds the constraint from one. Serialization writes the two types as bytes after the base
 * data, in the same order that ReadRaw and the reader constructor read them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
  /// <summary>
  /// A PlaneOnPointConstraint constraint.
  /// </summary>
  [DebuggerDisplay("PlaneOnPointConstraint {ToString()}")]
	[DataContract]
	[KnownType("GetKnownType")]
  public class PlaneOnPointConstraint: DistanceConstraint<IPlaneProviderReference, IPointProviderReference>, IEquatable<PlaneOnPointConstraint>
  {
    #region Fields

    /// <summary>
    /// Selects the plane taken from Source; HasSourceValid and AddToMechanism both look it up by
    /// this value.
    /// </summary>
    private ProvidedPlaneType sourcePlaneType;
    /// <summary>
    /// Gets and sets the source plane type.
    /// </summary>
    [EnumByteParameterType(Name = "PlaneOnPointConstraint_SourcePlaneType", ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedPlaneType))]
    public ProvidedPlaneType SourcePlaneType
    {
      get { return this.sourcePlaneType; }
      // The property setter always asks for undo/redo handling by passing true.
      set { this.SetSourcePlaneType(value, true); }
    }
    public void SetSourcePlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
    {
      // SetValue receives the old value, the new one, a delegate that stores it and raises the
      // change with RemovesSimilarity (the plane type takes part in IsSimilar), the property name
      // and the undo flag.
      this.SetValue(this.sourcePlaneType, inValue, delegate(ProvidedPlaneType v) { this.sourcePlaneType = v; OnPropertyChanged("SourcePlaneType", PropertyModifications.RemovesSimilarity); }, "SourcePlaneType", inManageUndoRedo);
    }
    public void SetSourcePlaneTypeRaw(ProvidedPlaneType inValue)
    {
      // Assigns the field directly, with no change notification and no SetValue call.
      this.sourcePlaneType = inValue;
    }


    /// <summary>
    /// Selects the point taken from Destination; HasDestinationValid and AddToMechanism both look
    /// it up by this value.
    /// </summary>
    private ProvidedPointType destinationPointType;
    /// <summary>
    /// Gets and sets the destination point type.
    /// </summary>
    [EnumByteParameterType(Name = "PlaneOnPointConstraint_DestinationPointType", ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedPointType))]
    public ProvidedPointType DestinationPointType
    {
      get { return this.destinationPointType; }
      // As with the plane type, the property setter passes true for undo/redo handling.
      set { this.SetDestinationPointType(value, true); }
    }
    public void SetDestinationPointType(ProvidedPointType inValue, bool inManageUndoRedo)
    {
      // Same pattern as SetSourcePlaneType: the delegate stores the point type and raises the
      // change with RemovesSimilarity.
      this.SetValue(this.destinationPointType, inValue, delegate(ProvidedPointType v) { this.destinationPointType = v; OnPropertyChanged("DestinationPointType", PropertyModifications.RemovesSimilarity); }, "DestinationPointType", inManageUndoRedo);
    }
    public void SetDestinationPointTypeRaw(ProvidedPointType inValue)
    {
      // Direct assignment that bypasses SetValue and raises no notification.
      this.destinationPointType = inValue;
    }

    #endregion

    public override bool IsReversible
    {
      get
      {
        // Reversal is supported; AddToMechanism reverses the source plane when IsReversed is set.
        return true;
      }
    }

    #region Constructors

    public PlaneOnPointConstraint()
    {
      // Both types start as Unknown until a setter, a copy, a macro action or a reader supplies
      // them.
      this.sourcePlaneType = ProvidedPlaneType.Unknown;
      this.destinationPointType = ProvidedPointType.Unknown;
    }

    public PlaneOnPointConstraint(IConstrainable inDestinationOwner)
      : base(inDestinationOwner)
    {
      // Same Unknown defaults as the parameterless constructor; the destination owner goes to the
      // base.
      this.sourcePlaneType = ProvidedPlaneType.Unknown;
      this.destinationPointType = ProvidedPointType.Unknown;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
		/// <param name="inReader">Reader</param>
    protected PlaneOnPointConstraint(IReader inReader)
      :base(inReader)
		{
			// Reads the two bytes after the base reader constructor has consumed its data, using
			// the same names and order as WriteRaw.
			this.sourcePlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte("SourcePlaneType");
      this.destinationPointType = (ProvidedPointType) inReader.ReadEnumAsByte("DestinationPointType");
		}

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="inPlaneOnPointConstraint"></param>
    public PlaneOnPointConstraint(PlaneOnPointConstraint inPlaneOnPointConstraint)
      : this(inPlaneOnPointConstraint, null)
    {
    }

    /// <summary>
    /// Copy constructor with copying informations
    /// </summary>
    /// <param name="inPlaneOnPointConstraint"></param>
    /// <param name="inInfos"></param>
    public PlaneOnPointConstraint(PlaneOnPointConstraint inPlaneOnPointConstraint, CopyingInfos inInfos)
      : base(inPlaneOnPointConstraint, inInfos)
    {
      // Only the two type fields are copied here; inInfos is used by the base constructor alone.
      this.sourcePlaneType = inPlaneOnPointConstraint.sourcePlaneType;
      this.destinationPointType = inPlaneOnPointConstraint.destinationPointType;
    }

    /// <summary>
    /// Constructor from document and macro
    /// </summary>
    /// <param name="inDocument"></param>
    /// <param name="inMacroAction"></param>
    public PlaneOnPointConstraint(IDocument inDocument, IPlaneOnPointConstraintMacroAction inMacroAction)
      : base(inDocument, inMacroAction)
    {
      // The two types come from the macro action's properties; the base constructor receives the
      // same document and macro action.
      this.sourcePlaneType = inMacroAction.SourcePlaneType;
      this.destinationPointType = inMacroAction.DestinationPointType;
    }

    #endregion
    #region Object overrides

    public override bool Equals(object obj)
    {
      // A null or an object of another type becomes null through the as cast, so the typed Equals
      // returns false.
      return this.Equals(obj as PlaneOnPointConstraint);
    }

    public override int GetHashCode()
    {
      // Hash is built from fields that Equals compares, so value-equal constraints hash alike.
      return (this.sourcePlaneType.GetHashCode() * 397) ^ this.destinationPointType.GetHashCode();
    }
    #endregion
    #region IResourcesOwner Members

    protected override string GetImageResourceName()
    {
      // Name of the embedded image used for this constraint, looked up in the assembly returned
      // below.
      return "GalriVo.Geometry.Images.constraint.planeonpoint";
    }

    protected override Assembly GetResourceAssembly()
    {
      // The resources come from the assembly that defines the Stores type.
      return typeof(Stores).GetTypeInfo().Assembly;
    }

    #endregion
    #region ITitleProvider Members

    public override String Title
    {
      get
      {
        // Title and Descr both return the same resource string.
        return Properties.Resources.Constraint_PlaneOnPoint;
      }
    }

    #endregion

    #region IDescriptionProvider Members

    public override string Descr
    {
      get
      {
        return Properties.Resources.Constraint_PlaneOnPoint;
      }
    }

    #endregion

    #region DistanceConstraint Members

    /// <summary>
    /// False when Source is null; otherwise whether Source offers a plane of the selected type.
    /// </summary>
    public override Boolean HasSourceValid { get { return this.Source != null ? this.Source.HasPlane(this.sourcePlaneType) : false; } }

    /// <summary>
    /// False when Destination is null; otherwise whether Destination offers a point of the selected
    /// type.
    /// </summary>
    public override Boolean HasDestinationValid { get { return this.Destination != null ? this.Destination.HasPoint(this.destinationPointType) : false; } }

    public override Boolean AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
    {
      // Returns false without adding a joint when either end is missing, and again below when the
      // selected plane or point is not offered.
      if (this.Source == null || this.Destination == null) return false;
      if (!this.Source.HasPlane(this.sourcePlaneType) || !this.Destination.HasPoint(this.destinationPointType)) return false;

      // The plane is first fetched in absolute coordinates and then taken into the first body's
      // frame.
      Plane sourcePlane = this.Source.GetAbsolutePlane(this.sourcePlaneType);
      // The plane is expressed relative to the first body's frame.
      sourcePlane = inFirstBody.Frame.ToRelative(sourcePlane);
      // Reversal comes before the offset, so Offset acts on the already reversed plane.
      if (this.IsReversed) sourcePlane.Reverse();
      Point destinationPoint = this.Destination.GetAbsolutePoint(this.destinationPointType);
      // The point is expressed in the second body's frame, while the plane uses the first body's
      // frame.
      destinationPoint =  inSecondBody.Frame.ToRelative(destinationPoint);

      // The plane is shifted by Distance, so for a Distance of 0 the point is joined to the plane
      // itself.
      sourcePlane.Offset(this.Distance);

      // The joint takes the second body first, then the first body, the point and the plane; Tag
      // links the joint back to this constraint.
      PointOnPlaneJoint pointOnPlaneJoint = new PointOnPlaneJoint(inSecondBody, inFirstBody, destinationPoint, sourcePlane) { Tag = this };
      ioMechanism.AddJoint(pointOnPlaneJoint);
      // True is returned only after the joint has been added to ioMechanism.
      return true;
    }

    #endregion

    #region IConstraint Members

    public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
    {
      // Builds the matching macro action, which copies both types from this constraint.
      return new PlaneOnPointConstraintMacroAction(this, inPositionableSceneObject);
    }

    #endregion

    #region ISimilar Members

    public override Boolean IsSimilar(Object inOther)
    {
      PlaneOnPointConstraint other = inOther as PlaneOnPointConstraint;
      if (other == null) return false;
      // Similarity checks the two types locally and leaves the rest to the base IsSimilar.
      if (this.sourcePlaneType != other.sourcePlaneType) return false;
      if (this.destinationPointType != other.destinationPointType) return false;
      return base.IsSimilar(other);
    }
    #endregion

    #region IEquatable<PlaneOnPointConstraint> Members

    public Boolean Equals(PlaneOnPointConstraint other)
    {
      // A null other returns false before any field is read.
      if (other == null) return false;
      if (this.sourcePlaneType != other.sourcePlaneType) return false;
      if (this.destinationPointType != other.destinationPointType) return false;
      return base.Equals(other);
    }

    #endregion

    #region IEqualisable Members

    public override Boolean Equalise(Object inOther)
    {
      // Despite its name, the variable holds the other PlaneOnPointConstraint; any other type
      // returns false.
      PlaneOnPointConstraint PlaneOnPointMacroAction = inOther as PlaneOnPointConstraint;
      if (PlaneOnPointMacroAction == null) return false;

      Boolean hasChanged = false;
      if (this.sourcePlaneType != PlaneOnPointMacroAction.sourcePlaneType)
      {
        // Assigning through the property routes the change through SetSourcePlaneType with
        // undo/redo requested.
        this.SourcePlaneType = PlaneOnPointMacroAction.sourcePlaneType;
        hasChanged = true;
      }

      if (this.destinationPointType != PlaneOnPointMacroAction.destinationPointType)
      {
        // Also routed through the property, so the change raises its notification and asks for
        // undo/redo.
        this.DestinationPointType = PlaneOnPointMacroAction.destinationPointType;
        hasChanged = true;
      }
      // The non-short-circuit | makes base.Equalise run even when a local field has already
      // changed.
      return (hasChanged | base.Equalise(inOther));
    }
    
    #endregion

    # region IKnownObject Members
    /// <summary>
    /// Serializator known types method.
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
    /// The fixed GUID that GetTypeIdentifier reports for this type.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("A1C54222-0647-46C7-9D0A-69BAFA25B55F");
    /// <summary>
    /// Gets the known object type identifier.
    /// </summary>
    /// <returns></returns>
    public override Guid GetTypeIdentifier()
    {
      return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // Factory for an empty constraint whose two types start as Unknown.
      return delegate() { return new PlaneOnPointConstraint(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // Factory that gives the known-object machinery access to the protected reader constructor.
      return delegate(IReader reader) { return new PlaneOnPointConstraint(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      // Only this exact type is listed; the full registry comes from GetKnownType.
      return new Type[] { typeof(PlaneOnPointConstraint) };
    }

    #endregion

    #region ICloneable Members
    /// <summary>
    /// Cloneable implementation.
    /// </summary>
    /// <returns></returns>
    public override Object Clone()
    {
      // Clone goes through the one-argument copy constructor, which passes null copying
      // information.
      return new PlaneOnPointConstraint(this);
    }
    #endregion
    #region ICopyable Members
    /// <summary>
    /// Creates a copy of this <see cref="PlaneOnPointConstraint"/>.
    /// </summary>
    /// <param name="inInfos"></param>
    /// <returns>A copy of this <see cref="PlaneOnPointConstraint"/>.</returns>
    public override Object Copy(CopyingInfos inInfos)
    {
      // Copy forwards inInfos to the base through the two-argument copy constructor.
      return new PlaneOnPointConstraint(this, inInfos);
    }
    #endregion

    #region Writing & Reading
    /// <summary>
    /// Writes Raw Data
    /// </summary>
    /// <param name="inWriter"></param>
    protected override Int64 WriteRaw(IWriter inWriter)
    {
      // The base data is written first, and size adds the value returned by each write.
      Int64 size = base.WriteRaw(inWriter);
			// Each enum is narrowed to a byte, matching the ReadEnumAsByte cast when it is read
			// back.
			size += inWriter.WriteEnumAsByte<ProvidedPlaneType>("SourcePlaneType", (Byte) this.sourcePlaneType);
      size += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (Byte) this.destinationPointType);
      return size;
    }

    /// <summary>
    /// Reads the raw data.
    /// </summary>
    /// <param name="inReader"></param>
    protected override void ReadRaw(IReader inReader)
    {
      // The base is read first so the two bytes are read at the position where WriteRaw wrote
      // them.
      base.ReadRaw(inReader);
			this.sourcePlaneType = (ProvidedPlaneType) inReader.ReadEnumAsByte("SourcePlaneType");
      this.destinationPointType = (ProvidedPointType) inReader.ReadEnumAsByte("DestinationPointType");
    }
    #endregion
  }
}
