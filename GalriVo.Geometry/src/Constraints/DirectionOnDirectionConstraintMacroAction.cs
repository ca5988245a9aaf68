/*
 * Records the settings of a DirectionOnDirectionConstraint (source and destination direction types
 * and an angle) on top of the pair data kept by the base macro action, and turns them back into a
 * constraint through CreateConstraint. Values arrive through the scene-object constructor, the
 * copy constructors, the reader constructor or ReadRaw. WriteRaw, ReadRaw and the reader
 * constructor must all handle the base data first and then the same three named fields in the same
 * order. Equality compares the three fields, with the angle taken within a tolerance, before
 * deferring to the base. A fixed type GUID and two factory delegates let the known-object
 * machinery recreate instances, either empty or from a reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
  /// <summary>
  /// DirectionOnDirectionConstraint macro action
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class DirectionOnDirectionConstraintMacroAction: PairConstraintMacroAction<DirectionOnDirectionConstraint>, IDirectionOnDirectionConstraintMacroAction,
  IEquatable<DirectionOnDirectionConstraintMacroAction>
  {
    /// <summary>
    /// Which direction of the source provider is used; copied from the constraint and stored as a
    /// single byte when written.
    /// </summary>
    private ProvidedDirectionType sourceDirectionType;
    /// <summary>
    /// Gets and sets the source direction type
    /// </summary>
    [DataMember]
    public ProvidedDirectionType SourceDirectionType { get { return this.sourceDirectionType; } set { this.sourceDirectionType = value; } }

    /// <summary>
    /// Which direction of the destination provider is used; handled like the source direction type,
    /// including single-byte storage.
    /// </summary>
    private ProvidedDirectionType destinationDirectionType;
    /// <summary>
    /// Gets and sets the destination direction type
    /// </summary>
    [DataMember]
    public ProvidedDirectionType DestinationDirectionType { get { return this.destinationDirectionType; } set { this.destinationDirectionType = value; } }

    /// <summary>
    /// Copied from the constraint's Angle and compared within a tolerance in Equals rather than
    /// exactly.
    /// </summary>
    private double angle;
    /// <summary>
    /// Gets and sets the angle
    /// </summary>
    [DataMember]
    public double Angle { get { return this.angle; } set { this.angle = value; } }

    #region Constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public DirectionOnDirectionConstraintMacroAction()
    {
      // Unknown and 0.0 are the starting values until a setter, ReadRaw or a copy fills them in.
      this.sourceDirectionType = ProvidedDirectionType.Unknown;
      this.destinationDirectionType = ProvidedDirectionType.Unknown;
      this.angle = 0.0;
    }

    /// <summary>
    /// Constructor from a scene object
    /// </summary>
    public DirectionOnDirectionConstraintMacroAction(DirectionOnDirectionConstraint inSceneObject, IPositionableSceneObject inPositionableSceneObject)
     : base(inSceneObject, inPositionableSceneObject)
    {
      // inSceneObject is dereferenced here, so a null constraint cannot get through this
      // constructor.
      this.sourceDirectionType = inSceneObject.SourceDirectionType;
      this.destinationDirectionType = inSceneObject.DestinationDirectionType;
      this.angle = inSceneObject.Angle;
    }

    /// <summary>
    /// Constructor from Reader. Used for deserialization.
    /// </summary>
    /// <param name="inReader"></param>
    protected DirectionOnDirectionConstraintMacroAction(IReader inReader)
     : base(inReader)
    {
      // The base reader constructor has already consumed the base data, so these reads start right
      // after it; the names and order mirror WriteRaw, and each byte is cast back to the enum.
      this.sourceDirectionType = (ProvidedDirectionType) inReader.ReadEnumAsByte("SourceDirectionType");
      this.destinationDirectionType = (ProvidedDirectionType) inReader.ReadEnumAsByte("DestinationDirectionType");
      this.angle = inReader.ReadDouble("Angle");
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="inDirectionOnDirectionConstraintMacroAction"></param>
    public DirectionOnDirectionConstraintMacroAction(DirectionOnDirectionConstraintMacroAction inDirectionOnDirectionConstraintMacroAction)
      : this(inDirectionOnDirectionConstraintMacroAction, null)
    {
    }

    /// <summary>
    /// Copy constructor with copying informations
    /// </summary>
    /// <param name="inDirectionOnDirectionConstraintMacroAction"></param>
    /// <param name="inInfos"></param>
    public DirectionOnDirectionConstraintMacroAction(DirectionOnDirectionConstraintMacroAction inDirectionOnDirectionConstraintMacroAction, CopyingInfos inInfos)
      : base(inDirectionOnDirectionConstraintMacroAction, inInfos)
    {
      // Only the three local fields are copied here; inInfos is used by the base constructor
      // alone.
      this.sourceDirectionType = inDirectionOnDirectionConstraintMacroAction.sourceDirectionType;
      this.destinationDirectionType = inDirectionOnDirectionConstraintMacroAction.destinationDirectionType;
      this.angle = inDirectionOnDirectionConstraintMacroAction.angle;
    }

    #endregion
    #region Object overrides

    /// <summary>
    /// A null or an object of another type becomes null through the as cast, and the typed Equals
    /// then returns false.
    /// </summary>
    public override bool Equals(object obj)
    {
      return this.Equals(obj as DirectionOnDirectionConstraintMacroAction);
    }

    public override int GetHashCode()
    {
      // The hash is the runtime identity hash of this instance, so it does not change when any
      // field changes.
      return RuntimeHelpers.GetHashCode(this);
    }
    #endregion

    #region ISceneObjectMacroAction Members

    /// <summary>
    /// Creates the corresponding constraint.
    /// </summary>
    /// <param name="inDocument"></param>
    public override IConstraint CreateConstraint(IDocument inDocument)
    {
      // This macro action and the document go to the constraint's (document, macro action)
      // constructor, which builds the new constraint from them.
      return new DirectionOnDirectionConstraint(inDocument, this);
    }

    #endregion

    #region IEquatable<DirectionOnDirectionConstraintMacroAction> Members

    /// <summary>
    /// The two direction types and the angle are compared here, then the base fields through the
    /// base classes.
    /// </summary>
    public bool Equals(DirectionOnDirectionConstraintMacroAction other)
    {
      // A null other returns false before any field is read.
      if (other == null) return false;
      if (this.sourceDirectionType != other.sourceDirectionType) return false;
      if (this.destinationDirectionType != other.destinationDirectionType) return false;
      // For a 90.0 angle against 90.0 plus a tiny rounding error, EqualsWithTol is consulted
      // instead of ==, so the local checks do not fail on exact bit equality alone.
      if (!this.angle.EqualsWithTol(other.angle)) return false;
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
      // Named by the KnownType attribute on the class, so the data-contract serializer asks this
      // method for every type registered in the known-object factory.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    /// <summary>
    /// The fixed GUID that GetTypeIdentifier reports for this type to the known-object machinery.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("A85F7655-6EDC-4B2B-B2C6-F2F83C8E037A");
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
      // Factory for an empty instance, starting from the default constructor's Unknown and 0.0
      // values.
      return delegate() { return new DirectionOnDirectionConstraintMacroAction(); };
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // Factory that gives the known-object machinery access to the protected reader constructor.
      return delegate(IReader reader) { return new DirectionOnDirectionConstraintMacroAction(reader); };
    }

    public override Type[] GetKnownTypes()
    {
      // Only this exact type is listed; the full registry comes from GetKnownType.
      return new Type[] { typeof(DirectionOnDirectionConstraintMacroAction) };
    }
    #endregion

    #region ICloneable Members

    public override Object Clone()
    {
      // Clone is Copy with null copying information, through the one-argument copy constructor.
      return new DirectionOnDirectionConstraintMacroAction(this);
    }

    #endregion
    #region ICopyable Members

    public override Object Copy(CopyingInfos inInfos)
    {
      return new DirectionOnDirectionConstraintMacroAction(this, inInfos);
    }
    #endregion

    #region Writing & Reading

    protected override long WriteRaw(IWriter inWriter)
    {
      // The base data is written first, and size accumulates the value returned by each write
      // call.
      long size = base.WriteRaw(inWriter);
      // The enum is narrowed to a byte, matching the ReadEnumAsByte cast when it is read back.
      size += inWriter.WriteEnumAsByte<ProvidedDirectionType>("SourceDirectionType", (byte) this.sourceDirectionType);
      size += inWriter.WriteEnumAsByte<ProvidedDirectionType>("DestinationDirectionType", (byte) this.destinationDirectionType);
      // The angle goes last, so the read side must also read it after the two direction types.
      size += inWriter.WriteDouble("Angle", this.angle);
      return size;
    }

    protected override void ReadRaw(IReader inReader)
    {
      // The base is read first so the stream position matches the order used in WriteRaw.
      base.ReadRaw(inReader);
      this.sourceDirectionType = (ProvidedDirectionType) inReader.ReadEnumAsByte("SourceDirectionType");
      this.destinationDirectionType = (ProvidedDirectionType) inReader.ReadEnumAsByte("DestinationDirectionType");
      this.angle = inReader.ReadDouble("Angle");
    }
    #endregion
  }
}
