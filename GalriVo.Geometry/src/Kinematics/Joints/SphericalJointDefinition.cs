using System;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;

using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;

using GalriVo.Base.Parameters.Units;

using GalriVo.Base.Attributes;

using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

using GalriVo.Geometry.Providers;


namespace GalriVo.Geometry.Kinematics.Joints
{
  #region Class

  /// <summary>
  /// This class defines a SphericalJointDefinition.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class SphericalJointDefinition : PairJointDefinition, IEquatable<SphericalJointDefinition>
  {
    #region Private properties

    private IPointProviderReference centerRef;
    private bool hasLimits;
    private IDirectionProviderReference directionZRef;
    private double minimumAngleX;
    private double maximumAngleX;
    private double minimumAngleY;
    private double maximumAngleY;
    private double minimumAngleZ;
    private double maximumAngleZ;

    #endregion Private properties

    #region Properties

    /// <summary>
    /// Gets the center of the SphericalJointDefinition.
    /// </summary>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public IPointProviderReference Center
    {
      get { return this.centerRef; }
      // The public setter always records an undo step. Use SetCenterRaw or SetCenterRef(value,
      // false) where undo must not be recorded.
      set { this.SetCenterRef(value, true); }
    }
    /// <summary>
    /// Sets the reference to the Center.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetCenterRaw(IPointProviderReference inValue)
    {
      // This only assigns the field: no undo step and no PropertyChanged event.
      this.centerRef = inValue;
    }
    /// <summary>
    /// Sets the reference to the Center.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetCenterRef(IPointProviderReference inValue, bool inManageUndoRedo)
    {
      // The old value, the property name and the modification kind are handed over, so the
      // assignment below can be recorded for undo when requested.
      this.SetReference<IPointProviderReference>
      (
        this.centerRef,
        inValue,
        v =>
        {
          this.centerRef = v;
          this.OnPropertyChanged("Center", PropertyModifications.Value);
        },
        "Center",
        PropertyModifications.Value,
        inManageUndoRedo
      );
    }

    /// <summary>
    /// Gets the flag indicating that the joint has limits.
    /// </summary>
    [BooleanParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_HasLimits")]
    [DataMember]
    public bool HasLimits
    {
      get { return this.hasLimits; }
      // The public setter always goes through undo management.
      set { this.SetHasLimits(value, true); }
    }
    /// <summary>
    /// Sets HasLimits.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetHasLimits(bool inValue, bool inManageUndoRedo)
    {
      // The lambda both assigns the field and raises HasLimits, so any replay of the change also
      // notifies listeners.
      this.SetValue<bool>
      (
        this.hasLimits,
        inValue,
        v =>
        {
          this.hasLimits = v;
          this.OnPropertyChanged("HasLimits", PropertyModifications.Value);
        },
        "HasLimits",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets HasLimits without undo/redo management.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetHasLimitsRaw(bool inValue)
    {
      // This only assigns the field: no undo step and no PropertyChanged event.
      this.hasLimits = inValue;
    }

    /// <summary>
    /// Gets the reference to the Direction Z of the SphericalJointDefinition.
    /// </summary>
    [IgnoreEntityFramework]
    [IgnoreDataMember]
    public IDirectionProviderReference DirectionZ
    {
      get { return this.directionZRef; }
      set { this.SetDirectionZRef(value, true); }
    }
    /// <summary>
    /// Sets the reference to the DirectionZ.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetDirectionZRaw(IDirectionProviderReference inValue)
    {
      this.directionZRef = inValue;
    }
    /// <summary>
    /// Sets the reference to the DirectionZ.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetDirectionZRef(IDirectionProviderReference inValue, bool inManageUndoRedo)
    {
      // This follows the same pattern as the center reference, recorded under the name DirectionZ.
      this.SetReference<IDirectionProviderReference>
      (
        this.directionZRef,
        inValue,
        v =>
        {
          this.directionZRef = v;
          this.OnPropertyChanged("DirectionZ", PropertyModifications.Value);
        },
        "DirectionZ",
        PropertyModifications.Value,
        inManageUndoRedo
      );
    }

    /// <summary>
    /// Gets the MinimumAngleX of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MinimumAngleX")]
    [DataMember]
    public double MinimumAngleX
    {
      get { return this.minimumAngleX; }
      set { this.SetMinimumAngleX(value, true); }
    }
    /// <summary>
    /// Sets MinimumAngleX.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMinimumAngleX(double inValue, bool inManageUndoRedo)
    {
      // The old value, the new value and the name are handed over together with the lambda that
      // applies the change, so the change can be undone when requested.
      this.SetLength
      (
        this.minimumAngleX,
        inValue,
        v =>
        {
          this.minimumAngleX = v;
          this.OnPropertyChanged("MinimumAngleX", PropertyModifications.Value);
        },
        "MinimumAngleX",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MinimumAngleX.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMinimumAngleXRaw(double inValue)
    {
      // This only assigns the field: no undo step and no event.
      this.minimumAngleX = inValue;
    }

    /// <summary>
    /// Gets the maximumAngleX of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MaximumAngleX")]
    [DataMember]
    public double MaximumAngleX
    {
      get { return this.maximumAngleX; }
      set { this.SetMaximumAngleX(value, true); }
    }
    /// <summary>
    /// Sets MaximumAngleX.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMaximumAngleX(double inValue, bool inManageUndoRedo)
    {
      this.SetLength
      (
        this.maximumAngleX,
        inValue,
        v =>
        {
          this.maximumAngleX = v;
          this.OnPropertyChanged("MaximumAngleX", PropertyModifications.Value);
        },
        "MaximumAngleX",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MaximumAngleX.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMaximumAngleXRaw(double inValue)
    {
      this.maximumAngleX = inValue;
    }

    /// <summary>
    /// Gets the MinimumAngleY of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MinimumAngleY")]
    [DataMember]
    public double MinimumAngleY
    {
      get { return this.minimumAngleY; }
      set { this.SetMinimumAngleY(value, true); }
    }
    /// <summary>
    /// Sets MinimumAngleY.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMinimumAngleY(double inValue, bool inManageUndoRedo)
    {
      this.SetLength
      (
        this.minimumAngleY,
        inValue,
        v =>
        {
          this.minimumAngleY = v;
          this.OnPropertyChanged("MinimumAngleY", PropertyModifications.Value);
        },
        "MinimumAngleY",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MinimumAngleY.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMinimumAngleYRaw(double inValue)
    {
      this.minimumAngleY = inValue;
    }

    /// <summary>
    /// Gets the MaximumAngleY of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MaximumAngleY")]
    [DataMember]
    public double MaximumAngleY
    {
      get { return this.maximumAngleY; }
      set { this.SetMaximumAngleY(value, true); }
    }
    /// <summary>
    /// Sets MaximumAngleY.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMaximumAngleY(double inValue, bool inManageUndoRedo)
    {
      this.SetLength
      (
        this.maximumAngleY,
        inValue,
        v =>
        {
          this.maximumAngleY = v;
          this.OnPropertyChanged("MaximumAngleY", PropertyModifications.Value);
        },
        "MaximumAngleY",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MaximumAngleY.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMaximumAngleYRaw(double inValue)
    {
      this.maximumAngleY = inValue;
    }

    /// <summary>
    /// Gets the MinimumAngleZ of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MinimumAngleZ")]
    [DataMember]
    public double MinimumAngleZ
    {
      get { return this.minimumAngleZ; }
      set { this.SetMinimumAngleZ(value, true); }
    }
    /// <summary>
    /// Sets MinimumAngleZ.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMinimumAngleZ(double inValue, bool inManageUndoRedo)
    {
      this.SetLength
      (
        this.minimumAngleZ,
        inValue,
        v =>
        {
          this.minimumAngleZ = v;
          this.OnPropertyChanged("MinimumAngleZ", PropertyModifications.Value);
        },
        "MinimumAngleZ",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MinimumAngleZ.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMinimumAngleZRaw(double inValue)
    {
      this.minimumAngleZ = inValue;
    }

    /// <summary>
    /// Gets the MaximumAngleZ of the SphericalJointDefinition.
    /// </summary>
    [AngleParameterType(ResourceType = typeof(Properties.Resources), Name = "SphericalJointDefinition_MaximumAngleZ")]
    [DataMember]
    public double MaximumAngleZ
    {
      get { return this.maximumAngleZ; }
      set { this.SetMaximumAngleZ(value, true); }
    }
    /// <summary>
    /// Sets MaximumAngleZ.
    /// </summary>
    /// <param name="inValue"></param>
    /// <param name="inManageUndoRedo"></param>
    public void SetMaximumAngleZ(double inValue, bool inManageUndoRedo)
    {
      this.SetLength
      (
        this.maximumAngleZ,
        inValue,
        v =>
        {
          this.maximumAngleZ = v;
          this.OnPropertyChanged("MaximumAngleZ", PropertyModifications.Value);
        },
        "MaximumAngleZ",
        inManageUndoRedo
      );
    }
    /// <summary>
    /// Sets MaximumAngleZ.
    /// This method should only be used by actions.
    /// </summary>
    /// <param name="inValue"></param>
    public void SetMaximumAngleZRaw(double inValue)
    {
      this.maximumAngleZ = inValue;
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Creates a new instance of SphericalJointDefinition.
    /// </summary>
    public SphericalJointDefinition() : base()
    {
      // A new joint starts with no limits, every angle bound at 0 and no center or axis.
      this.centerRef = null;
      this.hasLimits = false;
      this.directionZRef = null;
      this.minimumAngleX = 0.0;
      this.maximumAngleX = 0.0;
      this.minimumAngleY = 0.0;
      this.maximumAngleY = 0.0;
      this.minimumAngleZ = 0.0;
      this.maximumAngleZ = 0.0;
    }
    /// <summary>
    /// Creates a new instance of SphericalJointDefinition.
    /// </summary>
    /// <param name="inReader"></param>
    protected SphericalJointDefinition(IReader inReader) : base(inReader)
    {
      // This reads the same names in the same order that WriteRaw writes them. References are
      // registered with this instance as their owner under the Value modification.
      this.centerRef = inReader.ReadReference<IPointProviderReference>("Center", this, PropertyModifications.Value);
      this.hasLimits = inReader.ReadBool("HasLimits");
      this.directionZRef = inReader.ReadReference<IDirectionProviderReference>("DirectionZ", this, PropertyModifications.Value);
      this.minimumAngleX = inReader.ReadDouble("MinimumAngleX");
      this.maximumAngleX = inReader.ReadDouble("MaximumAngleX");
      this.minimumAngleY = inReader.ReadDouble("MinimumAngleY");
      this.maximumAngleY = inReader.ReadDouble("MaximumAngleY");
      this.minimumAngleZ = inReader.ReadDouble("MinimumAngleZ");
      this.maximumAngleZ = inReader.ReadDouble("MaximumAngleZ");
    }
    /// <summary>
    /// Creates a new instance of SphericalJointDefinition.
    /// </summary>
    /// <param name="inSphericalJointDefinition"></param>
    protected SphericalJointDefinition(SphericalJointDefinition inSphericalJointDefinition)
        : this(inSphericalJointDefinition, null)
    { }
    /// <summary>
    /// Creates a new instance of SphericalJointDefinition.
    /// </summary>
    /// <param name="inSphericalJointDefinition"></param>
    /// <param name="inInfos"></param>
    protected SphericalJointDefinition(SphericalJointDefinition inSphericalJointDefinition, CopyingInfos inInfos) : base(inSphericalJointDefinition, inInfos)
    {
      if (inInfos == null)
      {
        // With no copying infos this is a plain clone: each reference is cloned with this new
        // instance as its owner, so the two joints never share a reference object.
        this.centerRef = inSphericalJointDefinition.centerRef != null ? (IPointProviderReference)inSphericalJointDefinition.centerRef.Clone(this) : null;
        this.directionZRef = inSphericalJointDefinition.directionZRef != null ? (IDirectionProviderReference)inSphericalJointDefinition.directionZRef.Clone(this) : null;
      }
      else
      {
        // With copying infos the references are copied through those infos, so the copying context
        // decides what each copied reference points to.
        this.centerRef = inSphericalJointDefinition.centerRef != null ? (IPointProviderReference)inSphericalJointDefinition.centerRef.Copy(inInfos) : null;
        this.directionZRef = inSphericalJointDefinition.directionZRef != null ? (IDirectionProviderReference)inSphericalJointDefinition.directionZRef.Copy(inInfos) : null;
      }
      // The flag and the six angle values are copied the same way in both branches, since they are
      // plain values with no owner.
      this.hasLimits = inSphericalJointDefinition.hasLimits;
      this.minimumAngleX = inSphericalJointDefinition.minimumAngleX;
      this.maximumAngleX = inSphericalJointDefinition.maximumAngleX;
      this.minimumAngleY = inSphericalJointDefinition.minimumAngleY;
      this.maximumAngleY = inSphericalJointDefinition.maximumAngleY;
      this.minimumAngleZ = inSphericalJointDefinition.minimumAngleZ;
      this.maximumAngleZ = inSphericalJointDefinition.maximumAngleZ;
    }
    /// <summary>
    /// This method instanciate a new SphericalJointDefinition.
    /// </summary>
    /// <param name="inDocument"></param>
    /// <param name="inMacroAction"></param>
    protected SphericalJointDefinition(IDocument inDocument, ISphericalJointDefinitionMacroAction inMacroAction)
      : base(inDocument, inMacroAction)
    {
      IPointProviderReference center;
      // The center stays null when the macro action has no identifier or when the reference cannot
      // be created in this document. Undo is off because the instance is still being built and
      // there is nothing to undo yet.
      if (inMacroAction.CenterIdentifier != null && inMacroAction.CenterIdentifier.TryCreateReference(inDocument, out center))
        this.SetCenterRef(center, false);
      else this.centerRef = null;

      // This follows the same rule as the center: a missing identifier or a failed lookup leaves
      // DirectionZ null instead of throwing.
      IDirectionProviderReference directionZ;
      if (inMacroAction.DirectionZIdentifier != null && inMacroAction.DirectionZIdentifier.TryCreateReference(inDocument, out directionZ))
        this.SetDirectionZRef(directionZ, false);
      else this.directionZRef = null;

      // The flag and the angles are assigned straight to the fields, so no change notification is
      // raised for them during construction.
      this.hasLimits = inMacroAction.HasLimits;
      this.minimumAngleX = inMacroAction.MinimumAngleX;
      this.maximumAngleX = inMacroAction.MaximumAngleX;
      this.minimumAngleY = inMacroAction.MinimumAngleY;
      this.maximumAngleY = inMacroAction.MaximumAngleY;
      this.minimumAngleZ = inMacroAction.MinimumAngleZ;
      this.maximumAngleZ = inMacroAction.MaximumAngleZ;
    }

    #endregion Constructors

    #region Override methods
    /// <summary>
    /// Gets the items referenced by this instance.
    /// </summary>
    /// <returns>All items referenced.</returns>
    protected override System.Collections.Generic.IEnumerable<IEditable> GetReferencedItems()
    {
      // Base items come first, then the items behind the center, then those behind DirectionZ. A
      // null reference adds nothing.
      foreach (IEditable i in base.GetReferencedItems()) yield return i;
      if (this.centerRef != null) foreach (IEditable i in this.centerRef.ReferencedItems) yield return i;
      if (this.directionZRef != null) foreach (IEditable i in this.directionZRef.ReferencedItems) yield return i;
    }
    /// <summary>
    /// Gets the items referencing this editable by reference.
    /// </summary>
    /// <returns>Referencing items.</returns>
    protected override System.Collections.Generic.IEnumerable<ByReference> GetByReferenceItems()
    {
      foreach (ByReference br in base.GetByReferenceItems()) yield return br;
      // Each item is tagged with the property name that holds it, so a later change to that item
      // can be traced back to Center or DirectionZ.
      if (this.centerRef != null)
        foreach (IEditable i in this.centerRef.ReferencedItems) yield return new ByReference(i, "Center", PropertyModifications.Value);
      if (this.directionZRef != null)
        foreach (IEditable i in this.directionZRef.ReferencedItems) yield return new ByReference(i, "DirectionZ", PropertyModifications.Value);
    }
    /// <summary>
    /// Applies units, and manages undo/redo.
    /// </summary>
    /// <param name="inConfiguration"></param>
    /// <returns>True if something changed.</returns>
    public override bool ApplyUnits(UnitsConfiguration inConfiguration)
    {
      // Every angle is multiplied by the angle factor before the base class applies its own units.
      // Undo is off for each step, so only the caller decides how the conversion is recorded.
      double lF = inConfiguration.AngleFactorFromUnit();
      this.SetMinimumAngleX(this.minimumAngleX * lF, false);
      this.SetMaximumAngleX(this.maximumAngleX * lF, false);
      this.SetMinimumAngleY(this.minimumAngleY * lF, false);
      this.SetMaximumAngleY(this.maximumAngleY * lF, false);
      this.SetMinimumAngleZ(this.minimumAngleZ * lF, false);
      this.SetMaximumAngleZ(this.maximumAngleZ * lF, false);
      return base.ApplyUnits(inConfiguration);
    }
    /// <summary>
    /// Applies units.
    /// </summary>
    /// <param name="inConfiguration"></param>
    /// <returns>True if something changed.</returns>
    public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
    {
      // This is the raw form of ApplyUnits. The Raw setters only assign fields, so this raises no
      // change events and records no undo steps.
      double lF = inConfiguration.AngleFactorFromUnit();
      this.SetMinimumAngleXRaw(this.minimumAngleX * lF);
      this.SetMaximumAngleXRaw(this.maximumAngleX * lF);
      this.SetMinimumAngleYRaw(this.minimumAngleY * lF);
      this.SetMaximumAngleYRaw(this.maximumAngleY * lF);
      this.SetMinimumAngleZRaw(this.minimumAngleZ * lF);
      this.SetMaximumAngleZRaw(this.maximumAngleZ * lF);
      return base.ApplyUnitsRaw(inConfiguration);
    }
    /// <summary>
    /// Determines if the other is a SphericalJointDefinition.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public override bool Equals(Object other) { return this.Equals(other as SphericalJointDefinition); }
    /// <summary>
    /// Gets the hashcode of this instance.
    /// </summary>
    /// <returns></returns>
    public override int GetHashCode()
    {
      // The hash is based on object identity, not on property values. It therefore stays the same
      // when the joint is edited while it sits in a hashed collection.
      return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }
    /// <summary>
    /// Unreferences this instance.
    /// It is called before deletion.
    /// </summary>
    /// <param name="inManageUndoRedo"></param>
    public override void Unreference(bool inManageUndoRedo)
    {
      // Both references are cleared before the base class unreferences. The undo flag is passed
      // through, so one undo can restore all of them.
      this.SetCenterRef(null, inManageUndoRedo);
      this.SetDirectionZRef(null, inManageUndoRedo);
      base.Unreference(inManageUndoRedo);
    }
    /// <summary>
    /// This method is executed when a referenceable has changed its state regarding its usage state.
    /// </summary>
    /// <param name="inDeepPropertyChange"></param>
    /// <param name="inModifications"></param>
    /// <param name="inBackReference"></param>
    /// <returns></returns>
    public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
    {
      // Nothing is handled here. The base class decides how a change in a referenced item affects
      // this joint.
      return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
    }
    /// <summary>
    /// Determines if the other is similar to this instance.
    /// </summary>
    /// <param name="inOther"></param>
    /// <returns></returns>
    public override bool IsSimilar(Object inOther)
    {
      // Anything that is not a SphericalJointDefinition, including null, is never similar.
      // References are compared with Editable.AreSimilar. Angles match within 1e-09, so 0.1 and
      // 0.1 + 5e-10 count as equal.
      SphericalJointDefinition other = inOther as SphericalJointDefinition;
      if (other == null) return false;
      if (!Editable.AreSimilar(this.centerRef, other.centerRef)) return false;
      if (this.hasLimits != other.hasLimits) return false;
      if (!Editable.AreSimilar(this.directionZRef, other.directionZRef)) return false;
      if (!this.minimumAngleX.EqualsWithTol(other.minimumAngleX, 1e-09)) return false;
      if (!this.maximumAngleX.EqualsWithTol(other.maximumAngleX, 1e-09)) return false;
      if (!this.minimumAngleY.EqualsWithTol(other.minimumAngleY, 1e-09)) return false;
      if (!this.maximumAngleY.EqualsWithTol(other.maximumAngleY, 1e-09)) return false;
      if (!this.minimumAngleZ.EqualsWithTol(other.minimumAngleZ, 1e-09)) return false;
      if (!this.maximumAngleZ.EqualsWithTol(other.maximumAngleZ, 1e-09)) return false;
      return base.IsSimilar(other);
    }

    #endregion Override methods

    #region IEquatable<SphericalJointDefinition> Members

    /// <summary>
    /// Determines if other has the same properties.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(SphericalJointDefinition other)
    {
      // Unlike IsSimilar, references here must be equal under Object.Equals. Angles still use the
      // 1e-09 tolerance.
      if (other == null) return false;
      if (!Object.Equals(this.centerRef, other.centerRef)) return false;
      if (this.hasLimits != other.hasLimits) return false;
      if (!Object.Equals(this.directionZRef, other.directionZRef)) return false;
      if (!this.minimumAngleX.EqualsWithTol(other.minimumAngleX, 1e-09)) return false;
      if (!this.maximumAngleX.EqualsWithTol(other.maximumAngleX, 1e-09)) return false;
      if (!this.minimumAngleY.EqualsWithTol(other.minimumAngleY, 1e-09)) return false;
      if (!this.maximumAngleY.EqualsWithTol(other.maximumAngleY, 1e-09)) return false;
      if (!this.minimumAngleZ.EqualsWithTol(other.minimumAngleZ, 1e-09)) return false;
      if (!this.maximumAngleZ.EqualsWithTol(other.maximumAngleZ, 1e-09)) return false;
      // The cast picks the base class's typed Equals, so the base properties are compared too.
      return base.Equals(other);
    }

    #endregion IEquatable<SphericalJointDefinition> Members

    #region IEqualisable Members

    /// <summary>
    /// Equalise this instance to other. Other properties are copied to this instance.
    /// </summary>
    /// <param name="inOther"></param>
    /// <returns>True if this instance has changed.</returns>
    public override Boolean Equalise(Object inOther)
    {
      // A non-matching type changes nothing and returns false.
      SphericalJointDefinition other = inOther as SphericalJointDefinition;
      if (other == null) return false;
      Boolean modified = false;
      // References and angles are assigned through their public properties, so each change goes
      // through undo management and raises a change notification.
      if (!Object.Equals(this.centerRef, other.centerRef)) { this.Center = other.centerRef; modified = true; }
      if (this.hasLimits != other.hasLimits) { this.HasLimits = other.hasLimits; modified = true; }
      if (!Object.Equals(this.directionZRef, other.directionZRef)) { this.DirectionZ = other.directionZRef; modified = true; }
      if (!this.minimumAngleX.EqualsWithTol(other.minimumAngleX, 1e-09)) { this.MinimumAngleX = other.minimumAngleX; modified = true; }
      if (!this.maximumAngleX.EqualsWithTol(other.maximumAngleX, 1e-09)) { this.MaximumAngleX = other.maximumAngleX; modified = true; }
      if (!this.minimumAngleY.EqualsWithTol(other.minimumAngleY, 1e-09)) { this.MinimumAngleY = other.minimumAngleY; modified = true; }
      if (!this.maximumAngleY.EqualsWithTol(other.maximumAngleY, 1e-09)) { this.MaximumAngleY = other.maximumAngleY; modified = true; }
      if (!this.minimumAngleZ.EqualsWithTol(other.minimumAngleZ, 1e-09)) { this.MinimumAngleZ = other.minimumAngleZ; modified = true; }
      if (!this.maximumAngleZ.EqualsWithTol(other.maximumAngleZ, 1e-09)) { this.MaximumAngleZ = other.maximumAngleZ; modified = true; }

      // The single | makes sure base.Equalise always runs, even when this level already changed
      // something. The result is true if either level changed.
      return modified | base.Equalise(inOther);
    }

    #endregion IEqualisable Members

    #region IEntity Members
    //The identifier of the type.
    private static readonly Guid TypeIdentifier = new Guid("29541B0C-9B24-42E7-AFF5-77223DAB4056");
    /// <summary>
    /// Gets the known types of this object.
    /// This method should only be used internally for serialization process.
    /// </summary>
    /// <returns>Known types.</returns>
    [Preserve]
    private static System.Collections.Generic.IEnumerable<Type> GetKnownType()
    {
      // The known types come from the current application context's factory at serialization time,
      // so types registered there become readable without being listed here.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    /// <returns></returns>
    public override Guid GetTypeIdentifier()
    {
      return SphericalJointDefinition.TypeIdentifier;
    }
    /// <summary>
    /// Gets the delegate allowing to instanciate known objects.
    /// </summary>
    /// <returns>Instanciation delegate.</returns>
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // This gives the factory a parameterless constructor: no limits, all angles 0 and both
      // references null.
      return () => { return new SphericalJointDefinition(); };
    }
    /// <summary>
    /// Gets the delegate allowing to instanciate known objects.
    /// </summary>
    /// <returns>Instanciation delegate.</returns>
    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
      // The factory uses this delegate to build an instance directly from a reader.
      return (reader) => { return new SphericalJointDefinition(reader); };
    }
    /// <summary>
    /// Gets the known types of this object.
    /// </summary>
    /// <returns>Known types.</returns>
    public override Type[] GetKnownTypes()
    {
      return new Type[] { typeof(SphericalJointDefinition) };
    }
    /// <summary>
    /// Replaces instances with others by looking recursively for replaceables in subobjects.
    /// </summary>
    /// <param name="inOther"></param>
    /// <param name="inInfos"></param>
    /// <returns>True if an item changed.</returns>
    public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
    {
      SphericalJointDefinition other = inOther as SphericalJointDefinition;
      if (other == null) return false;
      Boolean replaced = false;
      // A null reference on this side is skipped. The other side's reference is passed even when
      // it is null.
      if (this.centerRef != null) replaced |= this.centerRef.Replace(other.centerRef, inInfos);
      if (this.directionZRef != null) replaced |= this.directionZRef.Replace(other.directionZRef, inInfos);
      // The single | makes sure the base replacement always runs as well.
      return replaced | base.Replace(other, inInfos);
    }

    #endregion IEntity Members

    #region IEditable Members
    /// <summary>
    /// Gets a localized name of the type.
    /// </summary>
    public static string LocalizedClassName { get { return Properties.Resources.SphericalJointDefinition_SphericalJointDefinition; } }
    /// <summary>
    /// Gets the localized name of the type.
    /// </summary>
    /// <returns></returns>
    protected override string GetLocalizedName()
    {
      return SphericalJointDefinition.LocalizedClassName;
    }
    /// <summary>
    /// Clone this instance to a new instance.
    /// </summary>
    /// <returns></returns>
    public override Object Clone()
    {
      return new SphericalJointDefinition(this);
    }
    /// <summary>
    /// Copy this instance to the copy but with filled datas.
    /// No matter of undo/redo, this method should only be called on action process or inside an action.
    /// </summary>
    /// <param name="inInfos"></param>
    /// <returns></returns>
    public override Object Copy(CopyingInfos inInfos)
    {
      return new SphericalJointDefinition(this, inInfos);
    }

    #endregion IEditable Members

    #region ISerializable Members

    /// <summary>
    /// Writes this isntance with a writer.
    /// </summary>
    /// <param name="inWriter">Writer.</param>
    protected override Int64 WriteRaw(IWriter inWriter)
    {
      // The write order and the field names must stay in step with ReadRaw and the reader
      // constructor, which read the same names in the same order. The returned value adds up the
      // length reported by the base class and by each write.
      Int64 len = base.WriteRaw(inWriter);
      len += inWriter.WriteReference<IPointProviderReference>("Center", this.centerRef);
      len += inWriter.WriteBool("HasLimits", this.hasLimits);
      len += inWriter.WriteReference<IDirectionProviderReference>("DirectionZ", this.directionZRef);
      len += inWriter.WriteDouble("MinimumAngleX", this.minimumAngleX);
      len += inWriter.WriteDouble("MaximumAngleX", this.maximumAngleX);
      len += inWriter.WriteDouble("MinimumAngleY", this.minimumAngleY);
      len += inWriter.WriteDouble("MaximumAngleY", this.maximumAngleY);
      len += inWriter.WriteDouble("MinimumAngleZ", this.minimumAngleZ);
      len += inWriter.WriteDouble("MaximumAngleZ", this.maximumAngleZ);
      return len;
    }
    /// <summary>
    /// Reads the serialized data with a reader.
    /// </summary>
    /// <param name="inReader">Reader.</param>
    protected override void ReadRaw(IReader inReader)
    {
      // The base state is read first, matching the write order in WriteRaw.
      base.ReadRaw(inReader);
      this.centerRef = inReader.ReadReference<IPointProviderReference>("Center", this, PropertyModifications.Value);
      this.hasLimits = inReader.ReadBool("HasLimits");
      this.directionZRef = inReader.ReadReference<IDirectionProviderReference>("DirectionZ", this, PropertyModifications.Value);
      this.minimumAngleX = inReader.ReadDouble("MinimumAngleX");
      this.maximumAngleX = inReader.ReadDouble("MaximumAngleX");
      this.minimumAngleY = inReader.ReadDouble("MinimumAngleY");
      this.maximumAngleY = inReader.ReadDouble("MaximumAngleY");
      this.minimumAngleZ = inReader.ReadDouble("MinimumAngleZ");
      this.maximumAngleZ = inReader.ReadDouble("MaximumAngleZ");
    }

    #endregion
  }

  #endregion Class
}
