#region using
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
#endregion

namespace GalriVo.Geometry.Constraints
{
   /// <summary>
   /// AxisOnPointConstraint is a constraint between a source axis and a destination point.
   /// Axis is on the point, and has a direction distance from the point.
   /// AxisOnPointConstraint derives from DistanceConstraint class.
   /// ISourceConstraint infos comes from implemented IAxisProviderReference, and IDestinationConstraint infos comes from implemented IPointProviderReference.
   /// </summary>
   [KnownType("GetKnownType")]
   [DebuggerDisplay("AxisOnPointConstraint {ToString()}")]
   [DataContract]
   public class AxisOnPointConstraint : DistanceConstraint<IAxisProviderReference, IPointProviderReference>, IEquatable<AxisOnPointConstraint>
   {
      #region Fields declaration

      /// <summary>
      /// Trace axis type used for source.
      /// </summary>
      private ProvidedAxisType sourceAxisType;

      /// <summary>
      /// Trace point type used for destination.
      /// </summary>
      private ProvidedPointType destinationPointType;

      #endregion

      #region Properties management

      /// <summary>
      /// Gets or sets source trace axis type.
      /// </summary>
      [EnumByteParameterType(Name = "AxisOnPointConstraint_SourceAxisType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedAxisType))]
      public ProvidedAxisType SourceAxisType
      {
         get { return this.sourceAxisType; }
         set { this.SetSourceAxisType(value, true); }
      }

      /// <summary>
      /// Sets the value of the <see cref="AxisOnPointConstraint.SourceAxisType"/> property.
      /// </summary>
      public void SetSourceAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
      {
         // SetValue receives the old value, the new value and the apply action. inManageUndoRedo
         // decides whether the change is recorded for undo/redo.
         this.SetValue(this.sourceAxisType, inValue, v =>
         {
            this.sourceAxisType = v;
            this.OnPropertyChanged("SourceAxisType", PropertyModifications.Standard);
         }, "SourceAxisType", inManageUndoRedo);
      }

      /// <summary>
      /// Gets or sets destination trace point type.
      /// </summary>
      [EnumByteParameterType(Name = "AxisOnPointConstraint_DestinationPointType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPointType))]
      public ProvidedPointType DestinationPointType
      {
         get { return this.destinationPointType; }
         set { this.SetDestinationPointType(value, true); }
      }

      /// <summary>
      /// Sets the value of the <see cref="AxisOnPointConstraint.DestinationPointType"/> property.
      /// </summary>
      public void SetDestinationPointType(ProvidedPointType inValue, bool inManageUndoRedo)
      {
         this.SetValue(this.destinationPointType, inValue, v =>
         {
            this.destinationPointType = v;
            this.OnPropertyChanged("DestinationPointType", PropertyModifications.Standard);
         }, "DestinationPointType", inManageUndoRedo);
      }

      #endregion

      #region Initialization

      /// <summary>
      /// AxisOnPointConstraint constructor.
      /// </summary>
      public AxisOnPointConstraint()
      {
         // New constraints start with Unknown types. They stay invalid until both types name a
         // feature the references provide.
         this.sourceAxisType = ProvidedAxisType.Unknown;
         this.destinationPointType = ProvidedPointType.Unknown;
      }

      /// <summary>
      /// AxisOnPointConstraint constructor by setting the destinationOwner.
      /// </summary>
      public AxisOnPointConstraint(Mechanisms.IConstrainable inDestinationOwner)
         : base(inDestinationOwner)
      {
         this.sourceAxisType = ProvidedAxisType.Unknown;
         this.destinationPointType = ProvidedPointType.Unknown;
      }

      /// <summary>
      /// AxisOnPointConstraint constructor by reading.
      /// </summary>
      protected AxisOnPointConstraint(IReader inReader)
         : base(inReader)
      {
         // Files before 1.0.1 hold no SourceAxisType byte. Reading one there would consume the
         // DestinationPointType byte and shift every read that follows.
         if (inReader.FileVersion.IsBefore(1, 0, 1))
         {
            this.sourceAxisType = ProvidedAxisType.Unknown;
         }
         else
         {
            this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
         }

         this.destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
      }

      /// <summary>
      /// AxisOnPointConstraint copy constructor.
      /// </summary>
      public AxisOnPointConstraint(AxisOnPointConstraint inAxisOnPointConstraint)
        : this(inAxisOnPointConstraint, null)
      {
         // nothing to do
      }

      /// <summary>
      /// AxisOnPointConstraint copy constructor.
      /// </summary>
      public AxisOnPointConstraint(AxisOnPointConstraint inAxisOnPointConstraint, CopyingInfos inInfos)
         : base(inAxisOnPointConstraint, inInfos)
      {
         // The enum fields are copied by value, and the base copy handles the references and the
         // distance.
         this.sourceAxisType = inAxisOnPointConstraint.sourceAxisType;
         this.destinationPointType = inAxisOnPointConstraint.destinationPointType;
      }

      /// <summary>
      /// AxisOnPointConstraint constructor by doing/undoing.
      /// </summary>
      public AxisOnPointConstraint(IDocument inDocument, IAxisOnPointConstraintMacroAction inMacroAction)
         : base(inDocument, inMacroAction)
      {
         // The type values come from the macro action, so redo rebuilds the constraint as it was
         // recorded.
         this.sourceAxisType = inMacroAction.SourceAxisType;
         this.destinationPointType = inMacroAction.DestinationPointType;
      }

      #endregion

      #region ITitleProvider Members

      /// <summary>
      /// Gets the title.
      /// </summary>
      /// <returns>Title.</returns>
      public override string Title
      {
         get { return Resources.Constraint_AxisOnPoint; }
      }

      #endregion

      #region IDescriptionProvider Members

      /// <summary>
      /// Gets the description.
      /// </summary>
      /// <returns>Description.</returns>
      public override string Descr
      {
         get { return Resources.Constraint_AxisOnPoint; }
      }

      #endregion

      #region ISourceConstraint Members

      /// <summary>
      /// Tells if has source valid.
      /// </summary>
      public override bool HasSourceValid
      {
         get { return ((this.Source != null) && this.Source.HasAxis(this.sourceAxisType)); }
      }

      #endregion

      #region IDestinationConstraint Members

      /// <summary>
      /// Tells if has destination valid.
      /// </summary>
      public override bool HasDestinationValid
      {
         get { return ((this.Destination != null) && this.Destination.HasPoint(this.destinationPointType)); }
      }

      #endregion

      #region IConstraint interface

      /// <summary>
      /// Adds the constraint to the mechanism.
      /// SourceAxisType is from the floating body whereas DestinationPointType is from the grounded body.
      /// </summary>
      public override bool AddToMechanism(Mechanisms.Body inFirstBody, Mechanisms.Body inSecondBody, Mechanisms.Mechanism ioMechanism)
      {
         #region Verification

         // Returning false adds no joint to the mechanism, so a constraint with a missing
         // reference has no effect on it.
         if ((this.Source == null) || (this.Destination == null))
         {
            return false;
         }

         // This is the same check as HasSourceValid and HasDestinationValid. A type the provider
         // lacks, including Unknown if unsupported, also adds nothing.
         if (!this.Source.HasAxis(this.sourceAxisType) || !this.Destination.HasPoint(this.destinationPointType))
         {
            return false;
         }

         #endregion

         #region Transformation

         // source axis
         Axis sourceAbsoluteAxis = this.Source.GetAbsoluteAxis(this.sourceAxisType);
         // The axis is expressed relative to the first body's frame.
         sourceAbsoluteAxis = inFirstBody.Frame.ToRelative(sourceAbsoluteAxis);

         // destination point
         Point destinationAbsolutePoint = this.Destination.GetAbsolutePoint(this.destinationPointType);
         // The point is always moved into the second body's frame, whether or not the first body
         // has a positioning frame.
         destinationAbsolutePoint = inSecondBody.Frame.ToRelative(destinationAbsolutePoint);

         #endregion

         #region Joint creation

         Mechanisms.Joints.Joint joint;
         // A distance that is zero within tolerance means the point must lie on the axis itself,
         // so a point-on-axis joint is used. Any other distance becomes a point-on-cylinder joint
         // whose radius is Distance, for example 5.0 keeps the point 5.0 away from the axis line.
         if (this.Distance.EqualsWithTol(0.0))
         {
            // The second body, holding the point, is passed first and the first body, holding the
            // axis, second. This is the reverse of the order used by the axis-on-plane joint.
            joint = new Mechanisms.Joints.PointOnAxisJoint(inSecondBody, inFirstBody,
                                                                   destinationAbsolutePoint, sourceAbsoluteAxis);
         }
         else
         {
            // Distance is passed as given, so its sign and size reach the joint unchanged.
            joint = new Mechanisms.Joints.PointOnCylinderJoint(inSecondBody, inFirstBody,
                                                                       destinationAbsolutePoint, sourceAbsoluteAxis, this.Distance);
         }
         // The joint keeps a reference back to this constraint.
         joint.Tag = this;
         ioMechanism.AddJoint(joint);
         #endregion

         return true;
      }

      #endregion

      #region IIdentifiable Members

      /// <summary>
      /// Type identifier that should be equal to the guid.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("B216CE45-D9BB-4682-8FE7-203C8F0C2B69");

      /// <summary>
      /// Gets the type identifier.
      /// </summary>
      /// <returns>Type identifier.</returns>
      public override Guid GetTypeIdentifier()
      {
         // The same Guid is returned for every instance of this class.
         return TypeIdentifier;
      }

      #endregion

      #region IConstraint Members

      /// <summary>
      /// Creates the associated macro action.
      /// </summary>
      /// <returns>IConstraintMacroAction.</returns>
      public override IConstraintMacroAction CreateMacroAction(Scenes.IPositionableSceneObject inPositionableSceneObject)
      {
         return new AxisOnPointConstraintMacroAction(this, inPositionableSceneObject);
      }

      #endregion

      #region ISimilar Members

      /// <summary>
      /// Tells if the object is similar to the current one.
      /// </summary>
      public override bool IsSimilar(Object inOther)
      {
         AxisOnPointConstraint other = inOther as AxisOnPointConstraint;
         if (other == null)
         {
            return false;
         }

         // The type fields are compared first, so the base comparison only runs when both match.
         if (this.sourceAxisType != other.sourceAxisType)
         {
            return false;
         }

         if (this.destinationPointType != other.destinationPointType)
         {
            return false;
         }

         return base.IsSimilar(other);
      }

      #endregion

      #region IEquatable<AxisOnPointConstraint> Members

      /// <summary>
      /// Tells if the object is equal to the current one.
      /// </summary>
      public bool Equals(AxisOnPointConstraint other)
      {
         if (other == null)
         {
            return false;
         }

         // Equality requires both type fields and the base state to match.
         if (this.sourceAxisType != other.sourceAxisType)
         {
            return false;
         }

         if (this.destinationPointType != other.destinationPointType)
         {
            return false;
         }

         return base.Equals(other);
      }

      #endregion

      #region Object's method

      /// <summary>
      /// Tells if an object is equal to the current one.
      /// </summary>
      public override Boolean Equals(Object obj)
      {
         return this.Equals(obj as AxisOnPointConstraint);
      }

      /// <summary>
      /// Gets the hashcode associated to the current object.
      /// </summary>
      public override Int32 GetHashCode()
      {
         // The hash comes from object identity, not from the fields Equals compares.
         return RuntimeHelpers.GetHashCode(this);
      }

      #endregion

      #region IEqualisable Members

      /// <summary>
      /// Equalises the inOther value to the current object.
      /// </summary>
      public override Boolean Equalise(Object inOther)
      {
         AxisOnPointConstraint other = inOther as AxisOnPointConstraint;
         if (other == null)
         {
            return false;
         }

         Boolean modified = false;

         if (this.sourceAxisType != other.sourceAxisType)
         {
            // This goes through the property setter, so the change is recorded for undo/redo and
            // raises PropertyChanged.
            this.SourceAxisType = other.sourceAxisType;
            modified = true;
         }

         if (this.destinationPointType != other.destinationPointType)
         {
            this.DestinationPointType = other.destinationPointType;
            modified = true;
         }

         // The non-short-circuit | makes base.Equalise run even when a field here already changed.
         // With || the base fields would be skipped.
         return modified | base.Equalise(inOther);
      }

      #endregion

      #region ICloneable Members

      /// <summary>
      /// Clones the current object.
      /// </summary>
      public override Object Clone()
      {
         return new AxisOnPointConstraint(this);
      }

      #endregion

      #region ICopyable Members

      /// <summary>
      /// Copies the current object according to the infos.
      /// </summary>
      public override Object Copy(CopyingInfos inInfos)
      {
         return new AxisOnPointConstraint(this, inInfos);
      }

      #endregion

      #region IKnownObject Members

      /// <summary>
      /// Reflection is used to get the delegate for the creation of the object.
      /// </summary>
      public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      {
         // This is used to create an empty instance, with Unknown types, that is then filled by
         // ReadRaw.
         return () => new AxisOnPointConstraint();
      }

      /// <summary>
      /// Reflection is used to get the delegate for the creation of the object.
      /// </summary>
      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
         // This creates the instance through the reading constructor, which reads the fields
         // straight from the reader.
         return reader => new AxisOnPointConstraint(reader);
      }

      /// <summary>
      /// Gets the known types.
      /// </summary>
      public override Type[] GetKnownTypes()
      {
         return new[] { typeof(AxisOnPointConstraint) };
      }

      /// <summary>
      /// This is referenced only by name from the KnownType attribute on the class, never by a
      /// direct call.
      /// </summary>
      [PreserveAttribute]
      private static IEnumerable<Type> GetKnownType()
      {
         return ApplicationContext.Current.KnownObjectFactory.GetAll();
      }

      #endregion

      #region IWritable Members

      /// <summary>
      /// Writes to the writer.
      /// </summary>
      protected override Int64 WriteRaw(IWriter inWriter)
      {
         Int64 written = base.WriteRaw(inWriter);

         // The base data is written first and these two bytes after it. Both reading paths depend
         // on this order.
         written += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (Byte)this.sourceAxisType);
         written += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (Byte)this.destinationPointType);

         return written;
      }

      #endregion

      #region IReadable Members

      /// <summary>
      /// Reads from the reader.
      /// </summary>
      protected override void ReadRaw(IReader inReader)
      {

         base.ReadRaw(inReader);

         // Keep this in step with the reading constructor. Both must read the bytes in the order
         // WriteRaw writes them: the source type first, then the destination type.
         if (inReader.FileVersion.IsBefore(1, 0, 1))
         {
            this.sourceAxisType = ProvidedAxisType.Unknown;
         }
         else
         {
            this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
         }

         this.destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
      }

      #endregion

      #region IDisplayable Members

      /// <summary>
      /// Gets the image associated to this constraint.
      /// </summary>
      protected override String GetImageResourceName()
      {
         return "GalriVo.Geometry.Images.constraint.axisonpoint";
      }

      /// <summary>
      /// Gets the resource assembly.
      /// </summary>
      /// <returns>Resource assembly.</returns>
      protected override Assembly GetResourceAssembly()
      {
         return typeof(Stores).GetTypeInfo().Assembly;
      }

      #endregion
   }

   /// <summary>
   /// AxisOnPlaneConstraint is a constraint between a source axis and a destination plane.
   /// Axis is on the plane, and has a normal distance from the plane.
   /// AxisOnPlaneConstraint derives from DistanceConstraint class.
   /// ISourceConstraint infos comes from implemented IAxisProviderReference, and IDestinationConstraint infos comes from implemented IPlaneProviderReference.
   /// </summary>
   [KnownType("GetKnownType")]
   [DebuggerDisplay("AxisOnPlaneConstraint {ToString()}")]
   [DataContract]
   public class AxisOnPlaneConstraint : DistanceConstraint<IAxisProviderReference, IPlaneProviderReference>, IAxisOnPlaneConstraint, IEquatable<AxisOnPlaneConstraint>
   {
      #region Fields declaration

      /// <summary>
      /// Trace axis type used for source.
      /// </summary>
      private ProvidedAxisType sourceAxisType;

      /// <summary>
      /// Trace plane type used for destination.
      /// </summary>
      private ProvidedPlaneType destinationPlaneType;

      #endregion

      #region Properties management

      /// <summary>
      /// Gets or sets source trace axis type.
      /// </summary>
      [EnumByteParameterType(Name = "AxisOnPlaneConstraint_SourceAxisType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedAxisType))]
      public ProvidedAxisType SourceAxisType
      {
         get { return this.sourceAxisType; }
         set { this.SetSourceAxisType(value, true); }
      }

      /// <summary>
      /// Sets the value of the <see cref="AxisOnPlaneConstraint.SourceAxisType"/> property.
      /// </summary>
      public void SetSourceAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
      {
         // SetValue receives the old value, the new value and the apply action. inManageUndoRedo
         // decides whether the change is recorded for undo/redo.
         this.SetValue(this.sourceAxisType, inValue, v =>
         {
            this.sourceAxisType = v;
            this.OnPropertyChanged("SourceAxisType", PropertyModifications.Standard);
         }, "SourceAxisType", inManageUndoRedo);
      }

      /// <summary>
      /// Sets the raw value of the <see cref="AxisOnPlaneConstraint.SourceAxisType"/> property.
      /// </summary>
      public void SetSourceAxisTypeRaw(ProvidedAxisType inValue)
      {
         // This writes the field directly, with no undo/redo entry and no PropertyChanged
         // notification.
         this.sourceAxisType = inValue;
      }

      /// <summary>
      /// Gets or sets destination trace plane type.
      /// </summary>
      [EnumByteParameterType(Name = "AxisOnPlaneConstraint_DestinationPlaneType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPlaneType))]
      public ProvidedPlaneType DestinationPlaneType
      {
         get { return this.destinationPlaneType; }
         set { this.SetDestinationPlaneType(value, true); }
      }

      /// <summary>
      /// Sets the value of the <see cref="AxisOnPlaneConstraint.DestinationPlaneType"/> property.
      /// </summary>
      public void SetDestinationPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
      {
         this.SetValue(this.destinationPlaneType, inValue, v =>
         {
            this.destinationPlaneType = v;
            this.OnPropertyChanged("DestinationPlaneType", PropertyModifications.Standard);
         }, "DestinationPlaneType", inManageUndoRedo);
      }

      #endregion

      #region Initialization

      /// <summary>
      /// AxisOnPlaneConstraint constructor.
      /// </summary>
      public AxisOnPlaneConstraint()
      {
         // New constraints start with Unknown types. They stay invalid until both types name a
         // feature the references provide.
         this.sourceAxisType = ProvidedAxisType.Unknown;
         this.destinationPlaneType = ProvidedPlaneType.Unknown;
      }

      /// <summary>
      /// AxisOnPlaneConstraint constructor by setting the destinationOwner.
      /// </summary>
      public AxisOnPlaneConstraint(Mechanisms.IConstrainable inDestinationOwner)
         : base(inDestinationOwner)
      {
         this.sourceAxisType = ProvidedAxisType.Unknown;
         this.destinationPlaneType = ProvidedPlaneType.Unknown;
      }

      /// <summary>
      /// AxisOnPlaneConstraint constructor by reading.
      /// </summary>
      protected AxisOnPlaneConstraint(IReader inReader)
         : base(inReader)
      {
         // Files before 1.0.1 hold no SourceAxisType byte. Reading one there would consume the
         // DestinationPlaneType byte and shift every read that follows.
         if (inReader.FileVersion.IsBefore(1, 0, 1))
         {
            this.sourceAxisType = ProvidedAxisType.Unknown;
         }
         else
         {
            this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
         }

         this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
      }

      /// <summary>
      /// AxisOnPlaneConstraint copy constructor.
      /// </summary>
      public AxisOnPlaneConstraint(AxisOnPlaneConstraint inAxisOnPlaneConstraint)
         : this(inAxisOnPlaneConstraint, null)
      {
         // nothing to do
      }

      /// <summary>
      /// AxisOnPlaneConstraint copy constructor.
      /// </summary>
      public AxisOnPlaneConstraint(AxisOnPlaneConstraint inAxisOnPlaneConstraint, CopyingInfos inInfos)
         : base(inAxisOnPlaneConstraint, inInfos)
      {
         this.sourceAxisType = inAxisOnPlaneConstraint.sourceAxisType;
         this.destinationPlaneType = inAxisOnPlaneConstraint.destinationPlaneType;
      }

      /// <summary>
      /// AxisOnPlaneConstraint constructor by doing/undoing.
      /// </summary>
      public AxisOnPlaneConstraint(IDocument inDocument, IAxisOnPlaneConstraintMacroAction inMacroAction)
         : base(inDocument, inMacroAction)
      {
         // The type values come from the macro action, so redo rebuilds the constraint as it was
         // recorded.
         this.sourceAxisType = inMacroAction.SourceAxisType;
         this.destinationPlaneType = inMacroAction.DestinationPlaneType;
      }

      #endregion

      #region ITitleProvider Members

      /// <summary>
      /// Gets the title.
      /// </summary>
      /// <returns>Title.</returns>
      public override string Title
      {
         get { return Resources.Constraint_AxisOnPlane; }
      }

      #endregion

      #region IDescriptionProvider Members

      /// <summary>
      /// Gets the description.
      /// </summary>
      /// <returns>Description.</returns>
      public override string Descr
      {
         get { return Resources.Constraint_AxisOnPlane; }
      }

      #endregion

      #region ISourceConstraint Members

      /// <summary>
      /// Tells if has source valid.
      /// </summary>
      public override bool HasSourceValid
      {
         get { return ((this.Source != null) && this.Source.HasAxis(this.sourceAxisType)); }
      }

      #endregion

      #region IDestinationConstraint Members

      /// <summary>
      /// Tells if has destination valid.
      /// </summary>
      public override bool HasDestinationValid
      {
         get { return ((this.Destination != null) && this.Destination.HasPlane(this.destinationPlaneType)); }
      }

      #endregion

      #region IConstraint interface

      /// <summary>
      /// Adds the constraint to the mechanism.
      /// SourceAxisType is from the floating body whereas DestinationPlaneType is from the grounded body.
      /// </summary>
      public override bool AddToMechanism(Mechanisms.Body inFirstBody, Mechanisms.Body inSecondBody, Mechanisms.Mechanism ioMechanism)
      {
         #region Verification

         if ((this.Source == null) || (this.Destination == null))
         {
            return false;
         }

         // This is the same check as HasSourceValid and HasDestinationValid. A type the provider
         // lacks, including Unknown if unsupported, also adds nothing.
         if (!this.Source.HasAxis(this.sourceAxisType) || !this.Destination.HasPlane(this.destinationPlaneType))
         {
            return false;
         }

         #endregion

         #region Transformation

         // source axis
         Axis sourceAbsoluteAxis = this.Source.GetAbsoluteAxis(this.sourceAxisType);
         // The axis is expressed relative to the first body's frame.
         sourceAbsoluteAxis = inFirstBody.Frame.ToRelative(sourceAbsoluteAxis);

         // destination plane
         Plane destinationAbsolutePlane = this.Destination.GetAbsolutePlane(this.destinationPlaneType);
         // The plane is always moved into the second body's frame before the offset is applied.
         destinationAbsolutePlane = inSecondBody.Frame.ToRelative(destinationAbsolutePlane);
         // The offset is applied after the plane is moved into the second body's frame, so it
         // shifts the plane along its normal in that frame. A Distance of 2.0 moves the plane 2.0
         // along its normal before the axis is held on it.
         destinationAbsolutePlane.Offset(this.Distance);

         #endregion

         #region Joint creation

         // Unlike the point joints, the first body, holding the axis, is passed first and the
         // second body, holding the plane, second.
         Mechanisms.Joints.AxisOnPlaneJoint joint = new Mechanisms.Joints.AxisOnPlaneJoint(inFirstBody, inSecondBody, sourceAbsoluteAxis, destinationAbsolutePlane);
         // The joint keeps a reference back to this constraint.
         joint.Tag = this;
         ioMechanism.AddJoint(joint);
         #endregion

         return true;
      }

      #endregion

      #region IIdentifiable Members

      /// <summary>
      /// Type identifier that should be equal to the guid.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("868E8B31-2FB0-4FDF-9799-55899F02744C");

      /// <summary>
      /// Gets the type identifier.
      /// </summary>
      /// <returns>Type identifier.</returns>
      public override Guid GetTypeIdentifier()
      {
         // The same Guid is returned for every instance of this class.
         return TypeIdentifier;
      }

      #endregion

      #region IConstraint Members

      /// <summary>
      /// Creates the associated macro action.
      /// </summary>
      /// <returns>IConstraintMacroAction.</returns>
      public override IConstraintMacroAction CreateMacroAction(Scenes.IPositionableSceneObject inPositionableSceneObject)
      {
         return new AxisOnPlaneConstraintMacroAction(this, inPositionableSceneObject);
      }

      #endregion

      #region ISimilar Members

      /// <summary>
      /// Tells if the object is similar to the current one.
      /// </summary>
      public override bool IsSimilar(Object inOther)
      {
         AxisOnPlaneConstraint other = inOther as AxisOnPlaneConstraint;
         if (other == null)
         {
            return false;
         }

         if (this.sourceAxisType != other.sourceAxisType)
         {
            return false;
         }

         if (this.destinationPlaneType != other.destinationPlaneType)
         {
            return false;
         }

         return base.IsSimilar(other);
      }

      #endregion

      #region IEquatable<AxisOnPlaneConstraint> Members

      /// <summary>
      /// Tells if the object is equal to the current one.
      /// </summary>
      public bool Equals(AxisOnPlaneConstraint other)
      {
         if (other == null)
         {
            return false;
         }

         if (this.sourceAxisType != other.sourceAxisType)
         {
            return false;
         }

         if (this.destinationPlaneType != other.destinationPlaneType)
         {
            return false;
         }

         return base.Equals(other);
      }

      #endregion

      #region Object's method

      /// <summary>
      /// Tells if an object is equal to the current one.
      /// </summary>
      public override Boolean Equals(Object obj)
      {
         return this.Equals(obj as AxisOnPlaneConstraint);
      }

      /// <summary>
      /// Gets the hashcode associated to the current object.
      /// </summary>
      public override Int32 GetHashCode()
      {
         // The hash comes from object identity, not from the fields Equals compares.
         return RuntimeHelpers.GetHashCode(this);
      }

      #endregion

      #region IEqualisable Members

      /// <summary>
      /// Equalises the inOther value to the current object.
      /// </summary>
      public override Boolean Equalise(Object inOther)
      {
         AxisOnPlaneConstraint other = inOther as AxisOnPlaneConstraint;
         if (other == null)
         {
            return false;
         }

         Boolean modified = false;

         if (this.sourceAxisType != other.sourceAxisType)
         {
            // This goes through the property setter, so the change is recorded for undo/redo and
            // raises PropertyChanged.
            this.SourceAxisType = other.sourceAxisType;
            modified = true;
         }

         if (this.destinationPlaneType != other.destinationPlaneType)
         {
            this.DestinationPlaneType = other.destinationPlaneType;
            modified = true;
         }

         // The non-short-circuit | makes base.Equalise run even when a field here already changed.
         // With || the base fields would be skipped.
         return modified | base.Equalise(inOther);
      }

      #endregion

      #region ICloneable Members

      /// <summary>
      /// Clones the current object.
      /// </summary>
      public override Object Clone()
      {
         return new AxisOnPlaneConstraint(this);
      }

      #endregion

      #region ICopyable Members

      /// <summary>
      /// Copies the current object according to the infos.
      /// </summary>
      public override Object Copy(CopyingInfos inInfos)
      {
         return new AxisOnPlaneConstraint(this, inInfos);
      }

      #endregion

      #region IKnownObject Members

      /// <summary>
      /// Reflection is used to get the delegate for the creation of the object.
      /// </summary>
      public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      {
         return () => new AxisOnPlaneConstraint();
      }

      /// <summary>
      /// Reflection is used to get the delegate for the creation of the object.
      /// </summary>
      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
         return reader => new AxisOnPlaneConstraint(reader);
      }

      /// <summary>
      /// Gets all the known types.
      /// </summary>
      public override Type[] GetKnownTypes()
      {
         return new[] { typeof(AxisOnPlaneConstraint) };
      }

      /// <summary>
      /// This is referenced only by name from the KnownType attribute on the class, never by a
      /// direct call.
      /// </summary>
      [PreserveAttribute]
      private static IEnumerable<Type> GetKnownType()
      {
         return ApplicationContext.Current.KnownObjectFactory.GetAll();
      }

      #endregion

      #region IWritable Members

      /// <summary>
      /// Writes to the writer.
      /// </summary>
      protected override Int64 WriteRaw(IWriter inWriter)
      {
         Int64 written = base.WriteRaw(inWriter);

         // The base data is written first and these two bytes after it. Both reading paths depend
         // on this order.
         written += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (Byte)this.sourceAxisType);
         written += inWriter.WriteEnumAsByte<ProvidedPlaneType>("DestinationPlaneType", (Byte)this.destinationPlaneType);

         return written;
      }

      #endregion

      #region IReadable Members

      /// <summary>
      /// Reads from the reader.
      /// </summary>
      protected override void ReadRaw(IReader inReader)
      {

         base.ReadRaw(inReader);

         // Keep this in step with the reading constructor. Both must read the bytes in the order
         // WriteRaw writes them: the source type first, then the destination type.
         if (inReader.FileVersion.IsBefore(1, 0, 1))
         {
            this.sourceAxisType = ProvidedAxisType.Unknown;
         }
         else
         {
            this.sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
         }

         this.destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
      }

      #endregion

      #region IDisplayable Members

      /// <summary>
      /// Gets the image associated to this constraint.
      /// </summary>
      protected override String GetImageResourceName()
      {
         return "GalriVo.Geometry.Images.constraint.axisonplane";
      }

      /// <summary>
      /// Gets the resource assembly.
      /// </summary>
      /// <returns>Resource assembly.</returns>
      protected override Assembly GetResourceAssembly()
      {
         return typeof(Stores).GetTypeInfo().Assembly;
      }

      #endregion
   }
}
