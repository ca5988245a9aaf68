using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Curves
{
    [DebuggerDisplay(@"TrimmedCurve")]
    [DataContract, KnownType("GetKnownType")]
    public class TrimmedCurve : Curve, IEquatable<TrimmedCurve>
    {
        /// <summary>
        /// This identifier is returned by GetTypeIdentifier for this type; saved data depends on it
        /// staying the same.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("814FFBA6-3FE4-4959-AAFE-0BF9DE090028");

        #region Fields
        private const PropertyModifications CurvePM = PropertyModifications.Geometry;
        private Curve curve;

        #region Trim1
        private const PropertyModifications Trim1PM = PropertyModifications.Geometry;
        private List<ITrimmingPoint> trim1;
        #endregion

        #region Trim2
        private const PropertyModifications Trim2PM = PropertyModifications.Geometry;
        private List<ITrimmingPoint> trim2;
        #endregion

        #region SenseAgreement
        private const PropertyModifications SenseAgreementPM = PropertyModifications.Geometry;
        private bool senseAgreement;
        #endregion

        /// <summary>
        /// Holds the result of GetCurve so that trimming and reversal are done only once.
        /// </summary>
        protected Curve cachedTrimmedCurve;
        #endregion

        #region Properties
        #region Curve
        /// <summary>
        /// Gets or sets the trimmed curve.
        /// </summary>
        /// <value>The trimmedCurve.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Curve Curve
        {
            get => curve;
            set => SetCurve(value, true);
        }

        /// <summary>
        /// Setters the Curve.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetCurve(Curve inValue, bool inManageUndoRedo)
        {
            // Goes through SetAddress so the change of reference can be recorded for undo and the
            // Geometry modification is reported.
            SetAddress(curve, inValue, v =>
            {
                cachedTrimmedCurve = null;
                curve = v;
                OnPropertyChanged(nameof(Curve), CurvePM);
            }, nameof(Curve), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetCurveRaw(Curve inValue)
        {
            // Assigns the field with no notification and no undo step.
            cachedTrimmedCurve = null;
            curve = inValue;
        }

        /// <summary>
        /// Gets or sets a identifier of <see cref="Curve"/> in the global application context of this.
        /// </summary>
        /// <value>The CurveId.</value>
        [DataMember]
        public int CurveId
        {
            // Minus one stands for no base curve when saving.
            get => curve?.RefId ?? -1;
            // Resolving the address assigns the field directly, so loading raises no change and
            // records no undo step.
            set => ResolveAddress(value, curve, r => curve = (Curve) r, nameof(Curve));
        }
        #endregion

        #region Trim1

        /// <summary>
        /// The first trimming point of the trim curve.
        /// </summary>
        /// <value>The Trim1.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<ITrimmingPoint> Trim1
        {
            get => trim1;
            set => SetTrim1(value, true);
        }

        /// <summary>
        /// Setters the Trim1.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetTrim1(List<ITrimmingPoint> inValue, bool inManageUndoRedo)
        {
            SetAddresses(trim1, inValue, v =>
            {
                cachedTrimmedCurve = null;
                trim1 = v;
                OnPropertyChanged(nameof(Trim1), Trim1PM);
            }, nameof(Trim1), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetTrim1Raw(List<ITrimmingPoint> inValue)
        {
            cachedTrimmedCurve = null;
            trim1 = inValue;
        }

        /// <summary>
        /// Gets or sets identifiers of <see cref="Trim1"/> in the global application context of this.
        /// </summary>
        /// <value>The Trim1Ids.</value>
        [DataMember]
        public int[] Trim1Ids
        {
            get => trim1?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                // The list is created with one slot for each identifier and filled by index as
                // each address resolves; a null array leaves the current list as it is.
                trim1 = ListExtensions.NewList<ITrimmingPoint>(value.Length);
                ResolveAddresses(value, trim1, (i, r) => 
                    trim1[i] = (ITrimmingPoint) r, nameof(Trim1));
            }
        }

        /// <summary>
        /// Setters the specified index.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        /// <param name="inTrimmingPoint">The in value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetTrim1(int inIndix, ITrimmingPoint inTrimmingPoint, bool inManageUndoRedo)
        {
            // The index must already exist in the list; replacing one point raises the change for
            // the whole Trim1 list.
            SetAddress(trim1[inIndix], inTrimmingPoint, v =>
            {
                cachedTrimmedCurve = null;
                trim1[inIndix] = v;
                OnPropertyChanged(nameof(Trim1), Trim1PM);
            }, nameof(Trim1), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the specified index.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        /// <param name="inTrimmingPoint">The in value.</param>
        public void SetTrim1Raw(int inIndix, ITrimmingPoint inTrimmingPoint)
        {
            // No bounds check and no notification are made here; the index must already exist.
            cachedTrimmedCurve = null;
            trim1[inIndix] = inTrimmingPoint;
        }

        #endregion
        #region Trim2
        /// <summary>
        /// The second trimming point of the trim curve.
        /// </summary>
        /// <value>The Trim2.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<ITrimmingPoint> Trim2
        {
            get => trim2;
            set => SetTrim2(value, true);
        }

        /// <summary>
        /// Setters the Trim2.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetTrim2(List<ITrimmingPoint> inValue, bool inManageUndoRedo)
        {
            SetAddresses(trim2, inValue, v =>
            {
                cachedTrimmedCurve = null;
                trim2 = v;
                OnPropertyChanged(nameof(Trim2), Trim2PM);
            }, nameof(Trim2), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetTrim2Raw(List<ITrimmingPoint> inValue)
        {
            cachedTrimmedCurve = null;
            trim2 = inValue;
        }

        /// <summary>
        /// Gets or sets identifiers of <see cref="Trim2"/> in the global application context of this.
        /// </summary>
        /// <value>The Trim2Ids.</value>
        [DataMember]
        public int[] Trim2Ids
        {
            get => trim2?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                trim2 = ListExtensions.NewList<ITrimmingPoint>(value.Length);
                ResolveAddresses(value, trim2, (i, r) =>
                    trim2[i] = (ITrimmingPoint) r, nameof(Trim2));
            }
        }

        /// <summary>
        /// Setters the specified index.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        /// <param name="inTrimmingPoint">The in value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetTrim2(int inIndix, ITrimmingPoint inTrimmingPoint, bool inManageUndoRedo)
        {
            SetAddress(trim2[inIndix], inTrimmingPoint, v =>
            {
                cachedTrimmedCurve = null;
                trim2[inIndix] = v;
                OnPropertyChanged(nameof(Trim2), Trim2PM);
            }, nameof(Trim2), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the specified index.
        /// </summary>
        /// <param name="inIndix">The in indix.</param>
        /// <param name="inTrimmingPoint">The in value.</param>
        public void SetTrim2Raw(int inIndix, ITrimmingPoint inTrimmingPoint)
        {
            cachedTrimmedCurve = null;
            trim2[inIndix] = inTrimmingPoint;
        }
        #endregion

        #region SenseAgreement
        /// <summary>
        /// If false, the <see cref="Curve"/> is reversed before <see cref="Trim1"/> and <see cref="Trim2"/>
        /// are applied for computing of current curve.
        /// If sense agreement is true, the parameter of <see cref="Trim1"/> must be less than the parameter
        /// of <see cref="Trim2"/>.
        /// </summary>
        /// <value>The SenseAgreement.</value>
        [BooleanParameterType(Name = @"TrimmedCurve_SenseAgreement", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool SenseAgreement
        {
            get => senseAgreement;
            // Goes through the undo-aware setter; EmitDefaultValue false means the value false is
            // left out when saved and is read back as false.
            set => SetSenseAgreement(value, true);
        }

        /// <summary>
        /// Setters the SenseAgreement.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetSenseAgreement(bool inValue, bool inManageUndoRedo)
        {
            SetValue(senseAgreement, inValue, v =>
            {
                cachedTrimmedCurve = null;
                senseAgreement = v;
                OnPropertyChanged(nameof(SenseAgreement), SenseAgreementPM);
            }, nameof(SenseAgreement), inManageUndoRedo);
        }

        /// <summary>
        /// Setters the raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSenseAgreementRaw(bool inValue)
        {
            cachedTrimmedCurve = null;
            senseAgreement = inValue;
        }
        #endregion
        #endregion

        #region Constructors/Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TrimmedCurve"/> class.
        /// </summary>
        public TrimmedCurve() : base(Range1D.Unit)
        {
            curve = null;
            trim1 = null;
            trim2 = null;
            senseAgreement = false;
            cachedTrimmedCurve = null;
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="TrimmedCurve"/> class from a reader.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected TrimmedCurve(IReader inReader) : base(inReader)
        {
            // Fields are read in the same order WriteRaw writes them: Curve, Trim1, Trim2,
            // SenseAgreement.
            inReader.ReadAddress<Curve>(nameof(Curve), this, r=> curve = r);
            // The first callback receives the newly created list and the second fills it by index,
            // so the list is in place before any element is set.
            inReader.ReadAddresses<ITrimmingPoint>(nameof(Trim1), this, l=> trim1 = l,
                (i, r) => trim1[i] = r);
            inReader.ReadAddresses<ITrimmingPoint>(nameof(Trim2), this, l=> trim2 = l,
                (i, r) => trim2[i] = r);
            senseAgreement = inReader.ReadBool(nameof(SenseAgreement));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrimmedCurve"/> class from another.
        /// </summary>
        /// <param name="inTrimmedCurve">The trimmedCurve.</param>
        public TrimmedCurve(TrimmedCurve inTrimmedCurve) : this(inTrimmedCurve, null)
        {
        }

        /// <summary>
        /// Copy constructor with specific copying information.
        /// </summary>
        /// <param name="inTrimmedCurve">The in trimmedCurve.</param>
        /// <param name="inInfos">The in infos.</param>
        public TrimmedCurve(TrimmedCurve inTrimmedCurve, CopyingInfos inInfos) : base(inTrimmedCurve, inInfos)
        {
            // Without copying information the copy shares the base curve and the same trimming
            // point objects; only the lists are new, so adding to one copy's list does not affect
            // the other.
            curve = inInfos != null && inTrimmedCurve.curve != null ? inInfos.Copy(inTrimmedCurve.curve) : inTrimmedCurve.curve;
            // With copying information the copy of the curve and of each trim list is left to
            // CopyingInfos.
            if (inInfos != null)
                trim1 = inTrimmedCurve.trim1 != null ? inInfos.Copy(inTrimmedCurve.trim1) : null;
            else
                trim1 = inTrimmedCurve.trim1 != null ? new List<ITrimmingPoint>(inTrimmedCurve.trim1) : null;
            if (inInfos != null)
                trim2 = inTrimmedCurve.trim2 != null ? inInfos.Copy(inTrimmedCurve.trim2) : null;
            else
                trim2 = inTrimmedCurve.trim2 != null ? new List<ITrimmingPoint>(inTrimmedCurve.trim2) : null;
            senseAgreement = inTrimmedCurve.senseAgreement;
            // The cache is not carried over, so the copy computes its own trimmed curve on first
            // use.
            cachedTrimmedCurve = null;
        }

        /// <summary>
        /// Copy constructor with specific frame.
        /// </summary>
        /// <param name="inTrimmedCurve">The in trimmedCurve.</param>
        /// <param name="inFrame">The in frame.</param>
        private TrimmedCurve(TrimmedCurve inTrimmedCurve, Frame inFrame) : base(inTrimmedCurve, null)
        {
            // This copy requires Curve, Trim1 and Trim2 all to be set; a null one throws.
            curve = inTrimmedCurve.curve.CopyAbsolute(inFrame);
            trim1 = new List<ITrimmingPoint>(inTrimmedCurve.trim1.Count);
            // Each trimming point is copied into the frame separately, so the copy shares no
            // geometry with the source.
            for (int i = 0; i < inTrimmedCurve.trim1.Count; i++)
                trim1.Add(inTrimmedCurve.trim1[i].CopyAbsolute(inFrame));
            trim2 = new List<ITrimmingPoint>(inTrimmedCurve.trim2.Count);
            for (int i = 0; i < inTrimmedCurve.trim2.Count; i++)
                trim2.Add(inTrimmedCurve.trim2[i].CopyAbsolute(inFrame));
            senseAgreement = inTrimmedCurve.senseAgreement;
            cachedTrimmedCurve = null;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the
        /// current instance.
        /// </summary>
        /// <param name="obj">Obj.</param>
        /// <returns>true if the specified <see cref="T:System.Object"/> is equal to the
        /// current instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a TrimmedCurve, null included, compares as not equal.
            return Equals(obj as TrimmedCurve);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
        public override int GetHashCode()
        {
            // The hash uses object identity even though Equals compares contents, so two equal
            // instances can have different hash codes.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Removes the referands of this object.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Each reference is cleared through its setter so that, when requested, every cleared
            // reference can be undone separately.
            SetCurve(null, inManageUndoRedo);
            SetTrim1(null, inManageUndoRedo);
            SetTrim2(null, inManageUndoRedo);
            // The base class is cleared last, after this class has dropped its own references.
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Set this object to proper unit system.
        /// </summary>
        /// <param name="inConfiguration">The unit configuration describe how to convert the unity of current value to the unity of current configuration.</param>
        /// <returns>True if this object is successfully updated to proper unit system.</returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            bool value = true;
            // Without a base curve the topology is Undefined and no trim value is converted,
            // though the base class still applies its units.
            Curve.Topology topology = curve?.GetTopology() ?? Curve.Topology.Undefined;
            if (topology != Curve.Topology.Undefined)
            {
                if (trim1 != null)
                {
                    bool radiusPM = false;
                    for (int i = 0; i < trim1.Count; i++)
                    {
                        if (trim1[i] is CurveParameterValue parameterValue)
                        {
                            switch (topology)
                            {
                                case Curve.Topology.Arc:
                                case Curve.Topology.Circle:
                                    // Only plain parameter values on arcs and circles are scaled,
                                    // because there the parameter is an angle; points and
                                    // parameters on other topologies keep their values. For
                                    // example, a trim at 90 with a factor of about 0.01745 becomes
                                    // about 1.571.
                                    double unity = inConfiguration.AngleFactorFromUnit();
                                    // A factor equal to 1 within tolerance means the angle unit is
                                    // unchanged, so no value is touched and no change is
                                    // signalled.
                                    if (!unity.EqualsWithTol(1))
                                    {
                                        parameterValue.Value *= unity;
                                        // The flag only records that a value changed so that a
                                        // single notification is sent for the whole list after the
                                        // loop.
                                        radiusPM = true;
                                    }
                                    break;
                            }
                        }
                    }
                    if (radiusPM)
                        OnPropertyChanged(nameof(Trim1), Trim1PM);
                }
                if (trim2 != null)
                {
                    bool radiusPM = false;
                    for (int i = 0; i < trim2.Count; i++)
                    {
                        if (trim2[i] is CurveParameterValue parameterValue)
                        {
                            switch (topology)
                            {
                                case Curve.Topology.Arc:
                                case Curve.Topology.Circle:
                                    double unity = inConfiguration.AngleFactorFromUnit();
                                    if (!unity.EqualsWithTol(1))
                                    {
                                        parameterValue.Value *= unity;
                                        radiusPM = true;
                                    }
                                    break;
                            }
                        }
                    }
                    if (radiusPM)
                        OnPropertyChanged(nameof(Trim2), Trim2PM);
                }
            }
            // The base class is called even when no trim was converted, and its result decides
            // what is returned, since value starts out true.
            value &= base.ApplyUnits(inConfiguration);
            return value;
        }

        /// <summary>
        /// Set this object to proper unit system without raising events.
        /// </summary>
        /// <param name="inConfiguration">The unit configuration describe how to convert the unity of current value to the unity of current configuration.</param>
        /// <returns>True if this object is successfully updated to proper unit system.</returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            bool value = true;
            Curve.Topology topology = curve?.GetTopology() ?? Curve.Topology.Undefined;
            if (topology != Curve.Topology.Undefined)
            {
                if (trim1 != null)
                {
                    for (int i = 0; i < trim1.Count; i++)
                    {
                        if (trim1[i] is CurveParameterValue parameterValue)
                        {
                            switch (topology)
                            {
                                case Curve.Topology.Arc:
                                case Curve.Topology.Circle:
                                    double unity = inConfiguration.AngleFactorFromUnit();
                                    if (!unity.EqualsWithTol(1))
                                        parameterValue.SetValueRaw(parameterValue.Value * unity);
                                    break;
                            }
                        }
                    }
                }
                if (trim2 != null)
                {
                    for (int i = 0; i < trim2.Count; i++)
                    {
                        if (trim2[i] is CurveParameterValue parameterValue)
                        {
                            switch (topology)
                            {
                                case Curve.Topology.Arc:
                                case Curve.Topology.Circle:
                                    double unity = inConfiguration.AngleFactorFromUnit();
                                    if (!unity.EqualsWithTol(1))
                                        parameterValue.SetValueRaw(parameterValue.Value * unity);
                                    break;
                            }
                        }
                    }
                }
            }
            value &= base.ApplyUnitsRaw(inConfiguration);
            return value;
        }
        #endregion

        /// <summary> Gets know types. </summary>
        /// <returns> The known type. </returns>
        [Preserve]
        //ReSharper disable once UnusedMember.Local
        private static IEnumerable<Type> GetKnownType()
        {
            // The known types for data contract serialization come from the factory of the current
            // application context, so one has to be set up before this type is serialized.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Return the associated identifier with this type.
        /// </summary>
        /// <returns>The associated identifier with this type.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Return the delegate for instantiate this type of object.
        /// </summary>
        /// <returns>The delegate for instantiate this type of object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new TrimmedCurve();
        }

        /// <summary>
        /// Return the delegate for instantiate with reader this type of object.
        /// </summary>
        /// <returns>The delegate for instantiate with reader this type of object.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new TrimmedCurve(reader);
        }

        /// <summary>
        /// Return the know types from this class and the base class.
        /// </summary>
        /// <returns>the know type.</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(TrimmedCurve) };
        }

        /* Clone */
        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Cloned instance of this.</returns>
        public override object Clone()
        {
            return new TrimmedCurve(this);
        }

        /// <summary>
        /// Copy this instance with specific copying information.
        /// </summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns>Copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new TrimmedCurve(this, inInfos);
        }

        /// <summary>
        /// Replace the specified referenced object with the other one.
        /// </summary>
        /// <param name="inOther">In other.</param>
        /// <param name="inInfos">In infos.</param>
        /// <returns>True if this object has been changed.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Only another TrimmedCurve is accepted; this class adds nothing of its own to the
            // base replacement.
            if (!(inOther is TrimmedCurve other))
                return false;
            return base.Replace(other, inInfos);
        }


        /// <summary>
        /// Replace the specified referenced object with the other one within this one.
        /// </summary>
        /// <param name="inOld">The old editable.</param>
        /// <param name="inNew">The new editable.</param>
        /// <param name="inInfos">Contextual information for replacing.</param>
        /// <returns>True if this object has been changed.</returns>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            bool value = inInfos.Replace<Curve>(this, curve, inOld, inNew, (v, b) => SetCurve(v, b));
            // Each trim list is passed whole, so replacing a referenced trimming point goes
            // through SetTrim1 or SetTrim2 and can be undone.
            value |= inInfos.Replace<ITrimmingPoint>(this, trim1, inOld, inNew, (v, b) => SetTrim1(v, b));
            value |= inInfos.Replace<ITrimmingPoint>(this, trim2, inOld, inNew, (v, b) => SetTrim2(v, b));
            // A non-short-circuit or is used so the base class still replaces its references even
            // when this class has already changed something.
            return value | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Writes current object to the writer.
        /// Don't write the version.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        /// <returns>The number of bytes writes.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long value = base.WriteRaw(inWriter);
            // This order must match ReadRaw and the reading constructor, since fields are read
            // back in the order written.
            value += inWriter.WriteAddress(nameof(Curve), curve);
            value += inWriter.WriteAddresses(nameof(Trim1), trim1);
            value += inWriter.WriteAddresses(nameof(Trim2), trim2);
            value += inWriter.WriteBool(nameof(SenseAgreement), senseAgreement);
            return value;
        }

        /// <summary>
        /// Reads the object from the specific reader without check the context identifier.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Must stay in the same order as WriteRaw.
            inReader.ReadAddress<Curve>(nameof(Curve), this, r => curve = r);
            inReader.ReadAddresses<ITrimmingPoint>(nameof(Trim1), this, l => trim1 = l,(i, r) => trim1[i] = r);
            inReader.ReadAddresses<ITrimmingPoint>(nameof(Trim2), this, l => trim2 = l,(i, r) => trim2[i] = r);
            senseAgreement = inReader.ReadBool(nameof(SenseAgreement));
        }

        /// <summary>
        /// Gets the original curve used by this one.
        /// </summary>
        /// <returns>The original curve.</returns>
        public override Curve GetOriginalCurve()
        {
            return curve.GetOriginalCurve();
        }

        #region Curve Methods
        //GetTopology
        /// <summary>Gets the topology of this <see cref="T:GalriVo.Geometry.Curves.Curve"/>.</summary>
        /// <returns>The topology of this instance.</returns>
        public override Curve.Topology GetTopology()
        {
            // These members call the base curve directly and throw if Curve is null, unlike
            // GetDerivative and the others below, which go through GetCurve and handle a missing
            // curve.
            return curve.GetTopology();
        }

        //GetPoint
        /// <returns>The point at the parameter.</returns>
        public override Point GetPoint(double inParameter)
        {
            // The parameter is evaluated on the untrimmed, unreversed base curve, not on the curve
            // returned by GetCurve.
            return curve.GetPoint(inParameter);
        }

        //GetFullRange
        /// <returns>The parameter range associated to this instance.</returns>
        public override bool GetFullRange(out Range1D outRange)
        {
            return curve.GetFullRange(out outRange);
        }

        //IsFullRangePeriodic
        /// <returns>True if the curve is periodic.</returns>
        public override bool IsFullRangePeriodic()
        {
            return curve.IsFullRangePeriodic();
        }

        //GetDerivative
        /// <returns>The derivative at the abscissa.</returns>
        public override Vector GetDerivative(Curve.Degree inDegree, double inParameter)
        {
            Curve basicCurve = GetCurve();
            // A missing curve yields the zero vector rather than an exception.
            return basicCurve?.GetDerivative(inDegree, inParameter) ?? Vector.V0;
        }

        //GetPolyline
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance,
            Func<Curve, Point, Point, bool> inEval)
        {
            Curve basicCurve = GetCurve();
            return basicCurve?.GetPolyline(inLinearTolerance, inAngularTolerance, inEval);
        }

        //ComputeBox
        /// <summary>
        /// Compute the box.
        /// </summary>
        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance,
            ref Range3D inBox)
        {
            Curve basicCurve = GetCurve();
            basicCurve?.ComputeBox(inFrame, inLinearTolerance, inAngularTolerance, ref inBox);
        }

        /// <summary>
        /// Find the parameter of a point (projection).
        /// </summary>
        /// <param name="inPoint">The querying point.</param>
        /// <returns>A parameter value.</returns>
        public override double FindParameterOfProjection(Point inPoint)
        {
            Curve basicCurve = GetCurve();
            if (basicCurve == null)
                return 0;
            return basicCurve.FindParameterOfProjection(inPoint);
        }

        /// <summary>
        /// The base curve is used the other way: SenseAgreement is flipped. The computed curve is
        /// rebuilt on next use.
        /// </summary>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
            SetSenseAgreement(!senseAgreement, inManageUndoRedo);
            cachedTrimmedCurve = null;
        }

        /// <summary>
        /// The same span is run the other way: the trims are swapped and SenseAgreement is
        /// flipped. The computed curve is rebuilt on next use.
        /// </summary>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            List<ITrimmingPoint> oldTrim1 = trim1;
            SetTrim1(trim2, inManageUndoRedo);
            SetTrim2(oldTrim1, inManageUndoRedo);
            ReverseOrientation(inManageUndoRedo);
        }

        /// <summary>
        /// Make a copy.
        /// </summary>
        /// <returns>The copy.</returns>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            TrimmedCurve value = new TrimmedCurve(this);
            // The copy gets its own copy of the base curve over that curve's full Range, while the
            // requested range is set on the new TrimmedCurve itself.
            value.SetCurveRaw(curve.MakeBasicCopy(curve.Range));
            value.SetRangeRaw(inRange);
            return value;
        }
        #endregion

        /// <summary>
        /// Gets the list of referenced objects.
        /// </summary>
        /// <returns>The enumeration of object referenced inside this.</returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
                yield return item;
            if (curve != null)
                yield return curve;
            if (trim1 != null)
                for (int i = 0; i < trim1.Count; i++)
                    yield return trim1[i];
            if (trim2 != null)
                for (int i = 0; i < trim2.Count; i++)
                    yield return trim2[i];
        }

        #region Methods

        /// <summary>
        /// Gets the basic curve.
        /// </summary>
        /// <returns>The basic curve.</returns>
        public virtual Curve GetCurve()
        {
            // Without a base curve there is nothing to trim, so callers such as GetDerivative,
            // GetPolyline and ComputeBox fall back to their null results.
            if (curve == null)
                return null;
            // A cached result is returned as is, without checking whether the base curve or the
            // trims have changed since it was built.
            Curve value = cachedTrimmedCurve;
            if (value != null)
                return value;
            // Only the first element of each trim list is used to trim; any further trimming
            // points are kept, saved and referenced but never reach the computed curve.
            ITrimmingPoint trim1 = this.trim1 != null && this.trim1.Count > 0 ? this.trim1[0] : null;
            ITrimmingPoint trim2 = this.trim2 != null && this.trim2.Count > 0 ? this.trim2[0] : null;
            // With no trimming point at either end the base curve is copied over this instance's
            // Range instead of being trimmed.
            if (trim1 != null || trim2 != null)
                value = curve.GetTrimCurve(trim1, trim2, senseAgreement);
            else
                value = curve.MakeBasicCopy(Range);
            // Reversal happens after trimming, so the trim points are always resolved on the base
            // curve in its own direction; with SenseAgreement false the result is the trimmed span
            // run backwards.
            if (!senseAgreement)
                value.ReverseOrientationRaw();
            // The cache is cleared whenever Curve, Trim1, Trim2 or SenseAgreement is set, so the
            // next call computes the curve again.
            cachedTrimmedCurve = value;
            return value;
        }

        /// <summary>
        /// Copy the instance using a specific frame.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <returns>The copy.</returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            return new TrimmedCurve(this, inFrame);
        }

        /// <summary>
        /// Return true if this is similar enough to the other.
        /// </summary>
        /// <param name="inOther">Other object.</param>
        /// <returns>True if this is similar enough to the other.</returns>
        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is TrimmedCurve other))
                return false;
            // Geometry is compared with AreSimilar, so separate but matching curves and trimming
            // points count as similar.
            if (!AreSimilar(curve, other.curve))
                return false;
            if (!AreSimilar(trim1, other.trim1))
                return false;
            if (!AreSimilar(trim2, other.trim2))
                return false;
            if (senseAgreement != other.senseAgreement)
                return false;
            return base.IsSimilar(other);
        }
        #endregion
        #region IEquatable
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>True if the current object is equal to the other parameter; otherwise, false.</returns>
        public bool Equals(TrimmedCurve other)
        {
            if (other == null)
                return false;
            // The base curve and the trimming points are compared by reference; IsSimilar is the
            // comparison that looks at geometry.
            if (curve != other.curve)
                return false;
            if (!trim1.ListReferenceEquals(other.trim1))
                return false;
            if (!trim2.ListReferenceEquals(other.trim2))
                return false;
            if (senseAgreement != other.senseAgreement)
                return false;
            return base.Equals(other);
        }
        #endregion
        #region IEqualizable
        /// <summary> Equalizes this to the <see cref="IEquatable{T}"/> other. </summary>
        /// <param name="inOther"> The other to extract attributes from. </param>
        /// <returns> True if any attribute has been changed. </returns>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is TrimmedCurve other))
                return false;
            bool value = false;
            if (curve != other.curve)
            {
                // The public setters are used so that every change made to match the other curve
                // is recorded for undo and raises a change.
                Curve = other.curve;
                value = true;
            }

            if (!trim1.ListReferenceEquals(other.trim1))
            {
                // The other curve's list instance itself is assigned, so after this both curves
                // share one Trim1 list.
                Trim1 = other.trim1;
                value = true;
            }

            if (!trim2.ListReferenceEquals(other.trim2))
            {
                Trim2 = other.trim2;
                value = true;
            }

            if (senseAgreement != other.senseAgreement)
            {
                SenseAgreement = other.senseAgreement;
                value = true;
            }

            // Non-short-circuit, so the base attributes are matched even when this class has
            // already changed.
            return value | base.Equalise(inOther);
        }
        #endregion
    }
}
