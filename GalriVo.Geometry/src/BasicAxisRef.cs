using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry;
using GalriVo.Geometry.Attributes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Represents an axis ref 
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class BasicAxisRef : AxisRef, IEquatable<BasicAxisRef>
    {
        #region Fields

        /// <summary>
        /// Saved in files to identify this type; changing it breaks loading of existing data.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("43BA0F27-58FC-4B90-A678-178CB29A916F");

        private Axis axis;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Axis.
        /// </summary>
        /// <value>The Axis.</value>
        [AxisParameterType(ResourceType = typeof(Resources), Name = "BasicAxisRef_Axis"), DataMember]
        public Axis Axis
        {
            get { return axis; }
            set { SetAxis(value, true); }
        }

        /// <summary>
        /// Sets the Axis.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        /// <param name="inManageUndoRedo">Manage undo redo.</param>
        public void SetAxis(Axis inValue, bool inManageUndoRedo)
        {
            // SetValue records undo and can skip the callback when the new axis equals the old
            // one.
            SetValue(axis, inValue, v =>
            {
                axis = v;
                // Notified as a Value modification, so listeners treat it as a geometry change.
                OnPropertyChanged(nameof(Axis), PropertyModifications.Value);
            }, nameof(Axis), inManageUndoRedo);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicAxisRef"/> class.
        /// </summary>
        public BasicAxisRef()
        {
            // Defaults to OX, while the associative axis defaults to OZ.
            axis = Axis.OX;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicAxisRef"/> class.
        /// </summary>
        /// <param name="inAxis">The axis.</param>
        public BasicAxisRef(Axis inAxis)
        {
            axis = inAxis;
        }

        /// <summary>
        /// Serialize constructor
        /// </summary>
        /// <param name="inReader">Data reader</param>
        BasicAxisRef(IReader inReader)
            : base(inReader)
        {
            // The field is read after the base constructor, matching WriteRaw, which writes base
            // data before Axis.
            axis = inReader.ReadReadableStruct<Axis>(nameof(Axis));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicAxisRef"/> class.
        /// </summary>
        /// <param name="inBasicAxisRef">BasicAxisRef to copy</param>
        public BasicAxisRef(BasicAxisRef inBasicAxisRef)
            : this(inBasicAxisRef, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicAxisRef"/> class.
        /// </summary>
        /// <param name="inBasicAxisRef">BasicAxisRef to copy</param>
        /// <param name="inInfos"></param>
        public BasicAxisRef(BasicAxisRef inBasicAxisRef, CopyingInfos inInfos)
            : base(inBasicAxisRef, inInfos)
        {
            // Axis is a struct, so the copy has its own value whatever inInfos holds.
            axis = inBasicAxisRef.axis;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as BasicAxisRef);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Applies units to this object encapsulated double.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Axis is a struct field, so ApplyUnits changes it in place here instead of changing a
            // copy.
            bool result = axis.ApplyUnits(inConfiguration);
            // Notifies even when nothing was converted, so listeners may get a notification with
            // no change.
            OnPropertyChanged(nameof(Axis), PropertyModifications.Value);
            // &= makes the result true only when both this axis and the base conversion report
            // success.
            result &= base.ApplyUnits(inConfiguration);
            return result;
        }

        /// <summary>
        /// Applies units to this object encapsulated double without undo/redo, notifying or anything ...
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        /// <returns></returns>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Calls the raw struct conversion and sends no notification, unlike ApplyUnits.
            bool result = axis.ApplyUnitsRaw(inConfiguration);
            result &= base.ApplyUnitsRaw(inConfiguration);
            return result;
        }

        /// <summary>
        /// Gets the geometry.
        /// </summary>
        /// <returns></returns>
        protected override Axis GetGeometry()
        {
            return axis;
        }

        /// <summary>
        /// Determines whether instance is similar to other instance without equal to.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///     Return true if instance is similar to other instance; otherwise, false.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            BasicAxisRef other = inOther as BasicAxisRef;
            if (other == null) return false;
            // For a fixed-value ref, similarity and equality test the same condition: the axis
            // values match.
            if (!axis.Equals(other.axis)) return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified other is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(BasicAxisRef other)
        {
            if (other == null) return false;
            if (!axis.Equals(other.axis)) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Make this equal to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>Return true if something has changed; otherwise, false.</returns>
        public override bool Equalise(object inOther)
        {
            BasicAxisRef other = inOther as BasicAxisRef;
            if (other == null) return false;
            bool result = false;
            if (!axis.Equals(other.axis))
            {
                // Through the property, so the change can be undone.
                Axis = other.axis;
                result = true;
            }
            return result | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known type of this item.
        /// </summary>
        /// <returns>All known object types.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets a unique identifier for the type of this class.
        /// </summary>
        /// <returns>A unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the instantiate known object delegate.
        /// </summary>
        /// <returns>The instantiate known object delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new BasicAxisRef();
        }

        /// <summary>
        /// Gets the instantiate with reader known object delegate.
        /// </summary>
        /// <returns>The instantiate with reader known object delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new BasicAxisRef(reader);
        }

        /// <summary>
        /// Gets the known object types this object contains.
        /// This method is used to register all know object types.
        /// </summary>
        /// <returns>all types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[]
                {
                    typeof (BasicAxisRef)
                };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new BasicAxisRef(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicAxisRef(this, inInfos);
        }

        #endregion

        #region Read/Write method

        /// <summary>
        /// Write instance to inWriter.
        /// </summary>
        /// <param name="inWriter">The in writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long nb = base.WriteRaw(inWriter);
            // Passed by ref because the writer takes the struct by reference.
            nb += inWriter.WriteWritableStruct(nameof(Axis), ref axis);
            return nb;
        }

        /// <summary>
        /// Read instance to inReader.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // Read in the same order it was written: base first, then Axis.
            axis = inReader.ReadReadableStruct<Axis>(nameof(Axis));
        }
        #endregion
    }
}
