using System;
using System.Collections.Generic;
using System.Diagnostics;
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
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry
{
    /// <summary>
    /// Represents a base point ref 
    /// </summary>
    [DebuggerDisplay("BasicPointRef ({point.X}, {point.Y}, {point.Z})")]
    [DataContract, KnownType("GetKnownType")]
    public sealed class BasicPointRef : PointRef, IEquatable<BasicPointRef>
    {
        #region Fields

        /// <summary>
        /// Saved in files to identify this type; must stay stable so existing data still loads.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B34F3F10-9871-40EE-B822-B9340433E334");

        /// <summary>
        /// Mutable struct field; ApplyUnits and ShiftRaw change it in place.
        /// </summary>
        private Point point;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Point.
        /// </summary>
        /// <value>The Point.</value>
        [PointParameterType(ResourceType = typeof(Resources), Name = "BasicPointRef_Point"), DataMember]
        public Point Point
        {
            get { return point; }
            set { SetPoint(value, true); }
        }

        /// <summary>
        /// Sets the Point.
        /// </summary>
        /// <param name="inValue">The in value.</param>
        /// <param name="inManageUndoRedo">Manage undo redo.</param>
        public void SetPoint(Point inValue, bool inManageUndoRedo)
        {
            // SetValue handles undo/redo and notifies only through the callback.
            SetValue(point, inValue, v =>
            {
                point = v;
                OnPropertyChanged(nameof(Point), PropertyModifications.Value);
            }, nameof(Point), inManageUndoRedo);
        }

        /// <summary>
        /// Sets raw Point
        /// </summary>
        /// <param name="inValue">The in value.</param>
        public void SetPointRaw(Point inValue)
        {
            // No undo entry and no notification.
            point = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPointRef"/> class.
        /// </summary>
        public BasicPointRef()
        {
            // Defaults to the origin P0.
            point = Point.P0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPointRef"/> class.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        public BasicPointRef(Point inPoint)
        {
            point = inPoint;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPointRef"/> class.
        /// </summary>
        /// <param name="inX">The X position.</param>
        /// <param name="inY">The Y position.</param>
        /// <param name="inZ">The Z position.</param>
        public BasicPointRef(double inX, double inY, double inZ)
        {
            point = new Point(inX, inY, inZ);
        }

        /// <summary>
        /// Serialize constructor
        /// </summary>
        /// <param name="inReader">Data reader</param>
        BasicPointRef(IReader inReader)
            : base(inReader)
        {
            // The base state is read first, then Point, matching WriteRaw.
            point = inReader.ReadReadableStruct<Point>(nameof(Point));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPointRef"/> class.
        /// </summary>
        /// <param name="inBasicPointRef">BasicPointRef to copy</param>
        public BasicPointRef(BasicPointRef inBasicPointRef)
            : this(inBasicPointRef, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BasicPointRef"/> class.
        /// </summary>
        /// <param name="inBasicPointRef">BasicPointRef to copy</param>
        /// <param name="inInfos"></param>
        public BasicPointRef(BasicPointRef inBasicPointRef, CopyingInfos inInfos)
            : base(inBasicPointRef, inInfos)
        {
            // Point is a value type, so the copy never shares state with the source.
            point = inBasicPointRef.point;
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
            return Equals(obj as BasicPointRef);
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
            // Changes the struct field in place, then notifies whatever the result.
            bool result = point.ApplyUnits(inConfiguration);
            OnPropertyChanged(nameof(Point), PropertyModifications.Value);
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
            // Uses the same ApplyUnits as the non-raw version; only the notification is left out
            // here.
            bool result = point.ApplyUnits(inConfiguration);
            result &= base.ApplyUnitsRaw(inConfiguration);
            return result;
        }

        /// <summary>
        /// Shifts the specified in translation.
        /// </summary>
        /// <param name="inTranslation">The in translation.</param>
        public override void ShiftRaw(Vector inTranslation)
        {
            // Moves the stored point in place with no undo and no notification, as the Raw suffix
            // says.
            point.Shift(inTranslation);
        }

        /// <summary>
        /// Determines whether this PointRef has a provided point of the specified type.
        /// </summary>
        /// <param name="inPointType">Type of the in point.</param>
        /// <returns>true if inPointType is handle by this object; false otherwise.</returns>
        public override bool HasPoint(ProvidedPointType inPointType)
        {
            // A fixed point only answers for the Unknown type.
            return inPointType == ProvidedPointType.Unknown;
        }

        /// <summary>
        /// Gets the absolute point.
        /// </summary>
        /// <returns></returns>
        public override Point GetPoint()
        {
            return point;
        }

        /// <summary>
        /// Gets the relative point.
        /// </summary>
        /// <param name="inPointType">Type of the in point.</param>
        /// <returns></returns>
        public override Point GetRelativePoint(ProvidedPointType inPointType)
        {
            // A fixed point has nothing to be relative to, so every point type returns the same
            // absolute point.
            return point;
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
            BasicPointRef other = inOther as BasicPointRef;
            if (other == null) return false;
            // Similarity and equality both compare the point value.
            if (!point.Equals(other.point)) return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified other is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(BasicPointRef other)
        {
            if (other == null) return false;
            if (!point.Equals(other.point)) return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Make this equal to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>Return true if something has changed; otherwise, false.</returns>
        public override bool Equalise(object inOther)
        {
            BasicPointRef other = inOther as BasicPointRef;
            if (other == null) return false;
            bool result = false;
            if (!point.Equals(other.point))
            {
                // Through the property, so the change is recorded for undo.
                Point = other.point;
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
            return () => new BasicPointRef();
        }

        /// <summary>
        /// Gets the instantiate with reader known object delegate.
        /// </summary>
        /// <returns>The instantiate with reader known object delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new BasicPointRef(reader);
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
                    typeof (BasicPointRef)
                };
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new BasicPointRef(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        /// <param name="inInfos">The in infos.</param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new BasicPointRef(this, inInfos);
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
            // Passed by ref, matching the writer's signature for structs.
            nb += inWriter.WriteWritableStruct(nameof(Point), ref point);
            return nb;
        }

        /// <summary>
        /// Read instance to inReader.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            point = inReader.ReadReadableStruct<Point>(nameof(Point));
        }
        #endregion
    }
}
