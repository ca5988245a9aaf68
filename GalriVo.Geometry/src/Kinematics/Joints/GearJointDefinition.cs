using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A gear definition.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class GearJointDefinition
        : LinkJointDefinition,
          IEquatable<GearJointDefinition>
    {
        #region Fields

        /// <summary>
        /// Returned by GetTypeIdentifier for the gear joint. It must stay constant and distinct
        /// from other known type identifiers.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("10FE5A56-C2A6-4A2D-936C-58B7B6257AFB");

        /// <summary>
        /// Modification raised by a change of one of the two angle / linear factors.
        /// </summary>
        private const PropertyModifications LengthPM = PropertyModifications.Value;

        /// <summary>
        /// These are the angle/linear factors of the two linked joints. Both default to 2π, about
        /// 6.2832.
        /// </summary>
        private Double firstAngle;
        private Double secondAngle;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the 1st angle / linear factors.
        /// </summary>
        [LengthParameterType(Name = "GearJointDefinition_FirstAngle", ResourceType = typeof(Resources))]
        [DataMember]
        public Double FirstAngle
        {
            get { return this.firstAngle; }
            // The public setter always records undo/redo.
            set { this.SetFirstAngle(value, true); }
        }

        /// <summary>
        /// Sets the 1st angle / linear factors.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> the undo redo management is applied.</param>
        public void SetFirstAngle(Double inValue, Boolean inManageUndoRedo)
        {
            // Goes through SetLength and notifies with LengthPM, so NotifyReferenceableChanged and
            // listeners treat an angle change as a length modification.
            this.SetLength(this.firstAngle, inValue, v =>
            {
                this.firstAngle = v;
                OnPropertyChanged("FirstAngle", LengthPM);
            }, "FirstAngle", inManageUndoRedo);
        }

        /// <summary>
        /// Assigns directly, with no notification and no undo entry. ApplyUnitsRaw relies on this.
        /// </summary>
        public void SetFirstAngleRaw(Double inValue)
        {
            this.firstAngle = inValue;
        }

        /// <summary>
        /// Gets the 2nd angle / linear factors.
        /// </summary>
        [LengthParameterType(Name = "GearJointDefinition_SecondAngle", ResourceType = typeof(Resources))]
        [DataMember]
        public Double SecondAngle
        {
            get { return this.secondAngle; }
            set { this.SetSecondAngle(value, true); }
        }

        /// <summary>
        /// Sets the 2nd angle / linear factors.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> the undo redo management is applied.</param>
        public void SetSecondAngle(Double inValue, Boolean inManageUndoRedo)
        {
            this.SetLength(this.secondAngle, inValue, v =>
            {
                this.secondAngle = v;
                OnPropertyChanged("SecondAngle", LengthPM);
            }, "SecondAngle", inManageUndoRedo);
        }

        public void SetSecondAngleRaw(Double inValue)
        {
            this.secondAngle = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public GearJointDefinition()
        {
            // Equal defaults for both factors. Each is one full turn in radians, 2π.
            this.firstAngle = 2 * Math.PI;
            this.secondAngle = 2 * Math.PI;
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected GearJointDefinition(IReader inReader)
            : base(inReader)
        {
            this.firstAngle = inReader.ReadDouble("FirstAngle");
            this.secondAngle = inReader.ReadDouble("SecondAngle");
        }
        
        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inGearJointDefinition">The source.</param>
        protected GearJointDefinition(GearJointDefinition inGearJointDefinition)
            : this(inGearJointDefinition, null)
        {

        }

        /// <summary>
        /// Protected copy-constructor.
        /// </summary>
        /// <param name="inGearJointDefinition">The source.</param>
        /// <param name="inInfos">The copying informations.</param>
        protected GearJointDefinition(GearJointDefinition inGearJointDefinition, CopyingInfos inInfos)
            : base(inGearJointDefinition, inInfos)
        {
            this.firstAngle = inGearJointDefinition.firstAngle;
            this.secondAngle = inGearJointDefinition.secondAngle;
        }

        /// <summary>
        /// Constructor from a macro-action.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro-action.</param>
        protected GearJointDefinition(IDocument inDocument, IGearJointDefinitionMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The macro-action values are taken as they are, with no unit conversion and no undo.
            this.firstAngle = inMacroAction.FirstAngle;
            this.secondAngle = inMacroAction.SecondAngle;
        }

        /// <summary>
        /// Applies units to the item.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        public override Boolean ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Both factors are scaled by the same conversion factor. For example, with factor k
            // the default 2π becomes 2πk. Undo is off, but change notifications still fire.
            var factor = inConfiguration.AngleFactorFromUnit();

            this.SetFirstAngle(this.firstAngle * factor, false);
            this.SetSecondAngle(this.secondAngle * factor, false);

            return base.ApplyUnits(inConfiguration);
        }

        /// <summary>
        /// Applies units to the item.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        public override Boolean ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same scaling as ApplyUnits, but raw: no notifications and no undo entries.
            var factor = inConfiguration.AngleFactorFromUnit();

            this.SetFirstAngleRaw(this.firstAngle * factor);
            this.SetSecondAngleRaw(this.secondAngle * factor);

            return base.ApplyUnitsRaw(inConfiguration);
        }

        #endregion
        
        #region Object methods

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as GearJointDefinition);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash is the identity hash of this instance and does not depend on the angles.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Referenced/Referencing methods

        /// <summary>
        /// Unreferences this instance.
        /// This instance will not listen to changes in the former referenced entities,
        /// and will not notify any change anymore.
        /// </summary>
        /// <param name="inManageUndoRedo">if set to <c>true</c> manage the undo redo.</param>
        public override void Unreference(Boolean inManageUndoRedo)
        {
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Notify that a referenceable property was changed.
        /// </summary>
        /// <param name="inDeepPropertyChange">The property change.</param>
        /// <param name="inModifications">The modifications made.</param>
        /// <param name="inBackReference">The indirection access through properties to this object.</param>
        /// <returns>The really applied modifications.</returns>
        public override PropertyModifications NotifyReferenceableChanged(
            DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // Any change that carries LengthPM is answered with LengthPM alone, and the base is
            // not consulted for it.
            if (inModifications.Contains(LengthPM))
            {
                return LengthPM;
            }

            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        #endregion

        #region ISimilar Members

        /// <summary>
        /// Determines whether this instance and another specified System.Object have identical values.
        /// </summary>
        /// <param name="inOther">The other object to compare.</param>
        /// <returns>A value indicating whether this instance and another specified System.Object are similar.</returns>
        public override Boolean IsSimilar(Object inOther)
        {
            GearJointDefinition other = inOther as GearJointDefinition;

            if (other == null) return false;

            // Both factors are compared within tolerance, so values that differ only by rounding
            // still count as similar.
            if (!this.firstAngle.EqualsWithTol(other.firstAngle)) return false;
            if (!this.secondAngle.EqualsWithTol(other.secondAngle)) return false;

            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable Members

        /// <summary>
        /// Determines if this instance is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The other object.</param>
        /// <returns>A value indicating whether this instance is equal to another object of the same type.</returns>
        public Boolean Equals(GearJointDefinition other)
        {
            if (other == null) return false;

            // The same tolerance comparison as IsSimilar, so tiny floating differences do not
            // break equality.
            if (!this.firstAngle.EqualsWithTol(other.firstAngle)) return false;
            if (!this.secondAngle.EqualsWithTol(other.secondAngle)) return false;

            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        /// <summary>
        /// Equalise this instance to another object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>A value indicating whether this instance had to be modified for the equalisation.</returns>
        public override Boolean Equalise(Object inOther)
        {
            GearJointDefinition other = inOther as GearJointDefinition;

            if (other == null) return false;

            Boolean modified = false;

            if (!this.firstAngle.EqualsWithTol(other.firstAngle))
            {
                // Assigns through the property, which records undo and raises FirstAngle with
                // LengthPM.
                this.FirstAngle = other.firstAngle;
                modified = true;
            }

            if (!this.secondAngle.EqualsWithTol(other.secondAngle))
            {
                this.SecondAngle = other.secondAngle;
                modified = true;
            }

            // The non-short-circuit | makes base Equalise always run.
            return modified | base.Equalise(inOther);
        }

        #endregion

        #region [static] method KnownType

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        #endregion

        #region IKnownObject Members

        /// <summary>
        /// Gets the identifier of the instance type.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new GearJointDefinition();
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new GearJointDefinition(reader);
        }

        /// <summary>
        /// Gets known types.
        /// </summary>
        /// <returns>
        /// All known types.
        /// </returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(GearJointDefinition) };
        }

        #endregion

        #region IReplaceable Members

        /// <summary>
        /// Replaces current instance by another object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <param name="inInfos">The replacing informations.</param>
        /// <returns>
        /// A value indicating whether the replacement is done.
        /// </returns>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            GearJointDefinition otherAsBase = inOther as GearJointDefinition;

            if (otherAsBase == null) return false;

            // The gear has no references of its own to replace. Only the base decides the result.
            Boolean modified = false;

            return modified | base.Replace(otherAsBase, inInfos);
        }

        #endregion

        #region ILocalizable Members

        /// <summary>
        /// Gets the localized class name.
        /// </summary>
        public static String LocalizedClassName
        {
            get
            {
                return Properties.Resources.GearJointDefinition_GearJointDefinition;
            }
        }

        /// <summary>
        /// Gets the name of the localized.
        /// </summary>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns a cloned instance of the same type and same value.
        /// </summary>
        /// <returns>
        /// The clone instance.
        /// </returns>
        public override Object Clone()
        {
            return new GearJointDefinition(this);
        }

        #endregion

        #region ICopyable Members

        /// <summary>
        /// Returns a copy of the instance.
        /// </summary>
        /// <param name="inInfos">The copying informations.</param>
        /// <returns>
        /// The copy instance.
        /// </returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new GearJointDefinition(this, inInfos);
        }

        #endregion

        #region Writable methods

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nb = base.WriteRaw(inWriter);

            // Written after the base fields. The reader constructor and ReadRaw read FirstAngle
            // then SecondAngle in the same order.
            nb += inWriter.WriteDouble("FirstAngle", this.firstAngle);
            nb += inWriter.WriteDouble("SecondAngle", this.secondAngle);

            return nb;
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.firstAngle = inReader.ReadDouble("FirstAngle");
            this.secondAngle = inReader.ReadDouble("SecondAngle");
        }

        #endregion
    }
}
