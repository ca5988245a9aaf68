using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Surfaces
{
    /// <summary>
    /// Elementary surface, toroidal type
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class DegenerateToroidalSurface : ToroidalSurface,
                                                    IEquatable<DegenerateToroidalSurface>
    {
        #region Attributes
        /// <summary>
        /// This persisted type id selects this class when reading. Changing it would make stored
        /// files load as an unknown type.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("ABA3A2CC-83B2-43C3-B264-47AB16D10BE5");

        /// <summary>
        /// Chooses which of the two sheets of the torus this surface stands for. It defaults to
        /// true.
        /// </summary>
        private bool selectOuter;

        /// <summary>
        /// Gets or sets the selectOuter.
        /// </summary>
        /// <value>
        /// The select outer.
        /// </value>
        [BooleanParameterType(Name = nameof(Resources.DegenerateToroidalSurface_SelectOuter),
                              ResourceType = typeof(Resources))]
        [DataMember]
        public bool SelectOuter
        {
            get { return selectOuter; }
            set { SetSelectOuter(value, true); }
        }

        /// <summary>
        /// Sets the select outer.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">if set to <c>true</c> [in manage undo redo].</param>
        public void SetSelectOuter(bool inValue, bool inManageUndoRedo)
        {
            // The value is applied through the undo system when inManageUndoRedo is true. The
            // lambda serves both apply and undo.
            this.SetValue(selectOuter, inValue,
                                     v =>
                                     {
                                         selectOuter = v;
                                         OnPropertyChanged(nameof(SelectOuter), PropertyModifications.Value);
                                     },
                                     nameof(SelectOuter),
                                     inManageUndoRedo);
        }

        /// <summary>
        /// Sets the select outer raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSelectOuterRaw(bool inValue)
        {
            // Writes the field only, with no undo entry and no notification.
            selectOuter = inValue;
        }
        #endregion Attributes

        #region Methods
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DegenerateToroidalSurface"/> class.
        /// </summary>
        public DegenerateToroidalSurface()
        {
            // A new instance defaults to the outer sheet. The base torus values come from the base
            // default constructor.
            selectOuter = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DegenerateToroidalSurface"/> class.
        /// </summary>
        /// <param name="inIsReversed">if set to <c>true</c> [in is reversed].</param>
        /// <param name="inFrame">The _frame.</param>
        /// <param name="inMajorRadius">The in major radius.</param>
        /// <param name="inMinorRadius">The in minor radius.</param>
        /// <param name="inSelectOuter">The in select outer.</param>
        public DegenerateToroidalSurface(bool inIsReversed, FrameRef inFrame, double inMajorRadius, double inMinorRadius,
                                         bool inSelectOuter)
            : base(inIsReversed, inFrame,
              inMajorRadius, inMinorRadius)
        {
            selectOuter = inSelectOuter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DegenerateToroidalSurface"/> class.
        /// </summary>
        /// <param name="inReader">The in reader.</param>
        private DegenerateToroidalSurface(IReader inReader)
            : base(inReader)
        {
            // The reader constructor reads the flag right after the base data, matching the order
            // used by WriteRaw.
            selectOuter = inReader.ReadBool(nameof(SelectOuter));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DegenerateToroidalSurface"/> class.
        /// </summary>
        /// <param name="inDegenerateToroidalSurface">The in degenerate toroidal surface.</param>
        public DegenerateToroidalSurface(DegenerateToroidalSurface inDegenerateToroidalSurface)
            : this(inDegenerateToroidalSurface, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DegenerateToroidalSurface"/> class.
        /// </summary>
        /// <param name="inDegenerateToroidalSurface">The in degenerate toroidal surface.</param>
        /// <param name="inInfos">The in infos.</param>
        public DegenerateToroidalSurface(DegenerateToroidalSurface inDegenerateToroidalSurface, CopyingInfos inInfos)
            : base(inDegenerateToroidalSurface, inInfos)
        {
            // Radii and frame are copied by the base constructor with the same infos, so only the
            // flag is copied here.
            selectOuter = inDegenerateToroidalSurface.selectOuter;
        }
        #endregion Constructors

        #region Object Overrides
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as DegenerateToroidalSurface);
        }

        /// <summary>
        /// Hash function.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is identity-based, so it stays stable while properties change.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion Object Overrides

        #region KnownType Methods
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Known types come from the application's factory so the data contract serializer can
            // resolve any registered type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion KnownType Methods

        #region ISimilar Members
        /// <summary>
        /// Determines whether the specified <see cref="object" /> is similar.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns>True if similar, false otherwise</returns>
        public override bool IsSimilar(object inOther)
        {
            DegenerateToroidalSurface other = inOther as DegenerateToroidalSurface;
            if (null == other)
            {
                return false;
            }
            // The sheet flag is compared before the base torus values. Surfaces on different
            // sheets are never similar.
            if (selectOuter != other.selectOuter)
            {
                return false;
            }
            return base.IsSimilar(other);
        }
        #endregion ISimilar Members

        #region IEquatable<ToroidalSurface> Members
        /// <summary>
        /// Determines whether the specified <see cref="ToroidalSurface" />, is equal to this instance.
        /// </summary>
        /// <param name="inOther">The in other surface.</param>
        /// <returns></returns>
        public bool Equals(DegenerateToroidalSurface inOther)
        {
            if (null == inOther)
            {
                return false;
            }

            // Exact comparison on the flag. The radii and frame are compared by the base class.
            if (selectOuter != inOther.selectOuter)
            {
                return false;
            }

            return base.Equals(inOther);
        }
        #endregion IEquatable<ToroidalSurface> Members

        #region IEqualisable Members
        /// <summary>
        /// Equalises this instance to another one and returns wether or not this instance was modified by its equalisation to <see cref="other" />.
        /// </summary>
        /// <param name="inOther">The in other.</param>
        /// <returns><c>true</c> if the instance was modified by its equalisation to <see cref="other" />, <c>false</c> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            DegenerateToroidalSurface other = inOther as DegenerateToroidalSurface;
            if (null == other)
            {
                return false;
            }
            bool isDirty = false;

            if (selectOuter != other.selectOuter)
            {
                // The property setter is used so that the change is undoable.
                SelectOuter = other.selectOuter;
                isDirty = true;
            }

            // The non-short-circuit | ensures the base torus values are equalised as well.
            return isDirty | base.Equalise(inOther);
        }
        #endregion IEqualisable Members

        #region ITypeIdentifiable Members
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets the delegate used to instanciate a new object.
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory uses this to create an empty instance, which then gets ReadRaw or data
            // contract members applied.
            return () => new DegenerateToroidalSurface();
        }

        /// <summary>
        /// Gets the delegate used to instanciate a new object with a reader as argument.
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reading goes through the private reader constructor, which the factory reaches via
            // this delegate.
            return (reader) => new DegenerateToroidalSurface(reader);
        }
        #endregion ITypeIdentifier Members

        #region IKnownObject Members
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof(DegenerateToroidalSurface)};
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // Clone is the copy without infos, so any referenced items are shared rather than
            // copied.
            return new DegenerateToroidalSurface(this);
        }

        /// <summary>
        /// Copy this instance
        /// </summary>
        /// <param name="inInfos"></param>
        /// <returns></returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new DegenerateToroidalSurface(this, inInfos);
        }
        #endregion IKnownObject Members

        #region IBinarySerializable Members
        /// <summary>
        /// Write raw data to stream.
        /// </summary>
        /// <param name="inWriter">A Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long totalSize = base.WriteRaw(inWriter);

            // The flag is written after all base data. Its position in the stream must match
            // ReadRaw and the reader constructor.
            totalSize += inWriter.WriteBool(nameof(SelectOuter), selectOuter);
            return totalSize;
        }

        /// <summary>
        /// Read raw data from stream.
        /// </summary>
        /// <param name="inReader">A Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The base data must be read first to keep the stream position aligned with WriteRaw.
            selectOuter = inReader.ReadBool(nameof(SelectOuter));
        }

        #endregion IBinarySerializable Members
        #endregion Methods
    }
}
