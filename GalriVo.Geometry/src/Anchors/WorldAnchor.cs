using System;
using System.Collections.Generic;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Reflection;
using System.Runtime.Serialization;
using System.Diagnostics;
using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Properties;
using GalriVo.Base.Actions;

namespace GalriVo.Geometry.Anchors
{
    /// <summary>
    ///     <para>
    ///         Represents a 'WorldAnchor' in the scene.
    ///     </para>
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    [DebuggerDisplay("WorldAnchor {Name}")]
    public class WorldAnchor : SceneObject, IEquatable<WorldAnchor>
    {
        #region Members

        /// <summary>
        /// Stable type identifier for the known object factory. Saved documents depend on it not
        /// changing.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("0BF5BB8D-03AB-4E23-8D71-F21B57E9D7F1");
        /// <summary>
        /// Starts as an empty array. Setters and the reader can still leave it null, so readers of
        /// Data should check.
        /// </summary>
        private byte[] data;
        private bool showLabel;

        #endregion

        #region Properties

        /// <summary>
        ///     <para>
        ///         Gets or sets the 'WorldAnchor' data.
        ///     </para>
        /// </summary>
        [DataMember]
        public byte[] Data
        {
            get
            {
                // Returns the stored array itself, not a copy.
                return data;
            }
            set
            {
                // Always records an undo/redo step; use SetData(value, false) to skip it.
                SetData(value, true);
            }
        }
        /// <summary>
        ///     <para>
        ///         Sets the value of the <see cref="Data"/> with an undo/redo triggering.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        /// <param name="inManageUndoRedo">A value indicating wether or not to trigger an undo/redo.</param>
        public void SetData(byte[] inValue, bool inManageUndoRedo)
        {
            // Raises the change notification with the Other0 flag, distinct from ShowLabel's
            // Other2.
            this.SetValue(data, inValue, v => { data = v; OnPropertyChanged(nameof(Data), PropertyModifications.Other0); }, nameof(Data), inManageUndoRedo);
        }

        /// <summary>
        ///     <para>
        ///         Sets a value for the <see cref="Data" /> property in an unsafe way.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        public void SetDataRaw(byte[] inValue)
        {
            // Bypasses both the change notification and undo/redo.
            data = inValue;
        }

        /// <summary>
        ///     <para>
        ///         Gets or sets a value indicating whether or not to show a label of the 'WorldAnchor'.
        ///     </para>
        /// </summary>
        [BooleanParameterType(Name = "WorldAnchor_ShowLabel", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool ShowLabel
        {
            get
            {
                return showLabel;
            }
            set
            {
                // Same path as SetShowLabel(value, true).
                this.SetValue(showLabel, value, v => { this.showLabel = v; OnPropertyChanged(nameof(ShowLabel), PropertyModifications.Other2); }, nameof(ShowLabel), true);
            }
        }
        /// <summary>
        ///     <para>
        ///         Sets a values for the <see cref="ShowLabel"/> property.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        /// <param name="inManageUndoRedo">A value indicating wether or not to trigger an undo/redo.</param>
        public void SetShowLabel(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(showLabel, inValue, v => { showLabel = v; OnPropertyChanged(nameof(ShowLabel), PropertyModifications.Other2); }, nameof(ShowLabel), inManageUndoRedo);
        }
        /// <summary>
        ///     <para>
        ///         Sets a values for the <see cref="ShowLabel" /> property in an unsafe way.
        ///     </para>
        /// </summary>
        /// <param name="inValue">The value to set.</param>
        public void SetShowLabelRaw(bool inValue)
        {
            // No notification and no undo/redo step.
            showLabel = inValue;
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchor"/> class.
        ///     </para>
        /// </summary>
        public WorldAnchor()
            : base()
        {
            // An empty array, so a new anchor's Data is never null.
            this.data = new byte[0];
            this.showLabel = false;
        }
        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchor"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        protected WorldAnchor(IReader inReader)
            : base(inReader)
        {
            this.data = inReader.ReadBytes(nameof(Data));
            // Files older than 1.0.52 have no ShowLabel field; reading one there would misalign
            // the stream. For those files the label stays hidden.
            if (inReader.FileVersion.IsBefore(1, 0, 52))
                this.showLabel = false;
            else
                this.showLabel = inReader.ReadBool(nameof(ShowLabel));
        }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchor"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inWorldAnchor">The <see cref="WorldAnchor"/> to copy.</param>
        public WorldAnchor(WorldAnchor inWorldAnchor)
            : this(inWorldAnchor, null)
        { }

        /// <summary>
        ///     <para>
        ///         Initializes a new instance of the <see cref="WorldAnchor"/> class.
        ///     </para>
        /// </summary>
        /// <param name="inWorldAnchor">The <see cref="WorldAnchor"/> to copy.</param>
        /// <param name="inInfos">The <see cref="CopyingInfos"/> to use.</param>
        protected WorldAnchor(WorldAnchor inWorldAnchor, CopyingInfos inInfos)
            : base(inWorldAnchor, inInfos)
        {
            // The array is cloned so the copy and the source never share bytes. A null source
            // becomes an empty array.
            this.data = inWorldAnchor.Data != null ? (byte[])inWorldAnchor.Data.Clone() : new byte[0];
            this.showLabel = inWorldAnchor.showLabel;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     <para>
        ///         Indicates whether this instance and a specified object are equal.
        ///     </para>
        /// </summary>
        /// <param name="obj">The object to compare with the current instance.</param>
        /// <returns><c>true</c> if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as WorldAnchor);
        }

        /// <summary>
        ///     <para>
        ///         Determines whether this instance and another specified <see cref="ISimilar"/> object have a similar value.
        ///     </para>
        /// </summary>
        /// <param name="inOther">The <see cref="ISimilar"/> to compare to this instance.</param>
        /// <returns><c>true</c> if the other object's value is similar to this instance; otherwise, <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            var worldAnchor = inOther as WorldAnchor;
            if (worldAnchor == null)
                return false;
            // Element-wise comparison of the byte arrays, not a reference comparison.
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(data, worldAnchor.data))
                return false;
            if (showLabel != worldAnchor.showLabel)
                return false;
            return base.IsSimilar(worldAnchor);
        }
        /// <summary>
        ///     <para>
        ///         Determines whether this instance equals another specified <see cref="WorldAnchor" />.
        ///     </para>
        /// </summary>
        /// <param name="other">The <see cref="WorldAnchor" /> to compare to this instance.</param>
        /// <returns><c>true</c> if the other object equals this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(WorldAnchor other)
        {
            if (other == null)
                return false;
            // Same content check as IsSimilar, plus the label flag; the base class then compares
            // the inherited state.
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(data, other.data))
                return false;
            if (showLabel != other.showLabel)
                return false;
            return base.Equals(other);
        }
        /// <summary>
        ///     <para>
        ///         Equalises the current instance with the specified <see cref="IEditable" /> instance.
        ///     </para>
        /// </summary>
        /// <param name="inOther">The <see cref="IEditable" /> instance to equalise with.</param>
        /// <returns><c>true</c> if the current instance was modified; otherwise, <c>false</c>.</returns>
        public override bool Equalise(object inOther)
        {
            var worldAnchor = inOther as WorldAnchor;
            if (worldAnchor == null)
                return false;
            bool modified = false;
            if (!System.Collections.StructuralComparisons.StructuralEqualityComparer.Equals(data, worldAnchor.data))
            {
                // The public setter records undo/redo. It assigns the other anchor's array
                // reference, so afterwards both anchors share the array.
                Data = worldAnchor.data;
                modified = true;
            }
            if (showLabel != worldAnchor.showLabel)
            {
                ShowLabel = worldAnchor.showLabel;
                modified = true;
            }
            // '|' keeps base Equalise running whatever happened here.
            return modified | base.Equalise(inOther);
        }

        /// <summary>
        ///     <para>
        ///         Gets the knowns types of this object.
        ///     </para>
        /// </summary>
        /// <returns>The know types of this object.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Called by the DataContract serializer through the KnownType attribute.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        ///     <para>
        ///         Gets the type's unique identifier.
        ///     </para>
        /// </summary>
        /// <returns>The type's unique identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        ///     <para>
        ///         Gets the delegate to use to instanciate a known type.
        ///     </para>
        /// </summary>
        /// <returns>A <see cref="InstanciateKnownObjectDelegate"/> to use to instanciate the known type.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty anchor; its data is an empty array.
            return () => { return new WorldAnchor(); };
        }
        /// <summary>
        ///     <para>
        ///         Gets the delegate to use to instanciate a known type with an <see cref="IReader"/>.
        ///     </para>
        /// </summary>
        /// <returns>A <see cref="InstanciateWithReaderKnownObjectDelegate"/> to use to instanciate the known type.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Goes through the protected reader constructor, which applies the file-version check.
            return (reader) => new WorldAnchor(reader);
        }

        /// <summary>
        ///     <para>
        ///         Gets the known types of this object.
        ///     </para>
        /// </summary>
        /// <returns>The know types of this object.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(WorldAnchor) };
        }

        /// <summary>
        ///     <para>
        ///         Makes a clone of this instance.
        ///     </para>
        /// </summary>
        /// <returns>A clone of this instance.</returns>
        public override object Clone()
        {
            // A copy without infos, with its own cloned data array.
            return new WorldAnchor(this);
        }
        /// <summary>
        ///     <para>
        ///         Makes a copy of this instance.
        ///     </para>
        /// </summary>
        /// <param name="inInfos">The <see cref="CopyingInfos"/> to use.</param>
        /// <returns>A copy of this instance.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new WorldAnchor(this, inInfos);
        }

        /// <summary>
        ///     <para>
        ///         Writes all custom primitives (and parent's ones if needed) values with the specified <see cref="IWriter"/>.
        ///     </para>
        /// </summary>
        /// <param name="inWriter">The <see cref="IWriter"/> to use.</param>
        /// <returns>The amount of writtent bytes.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);
            // The write order is base, Data, then ShowLabel. The reading code relies on this exact
            // order.
            size += inWriter.WriteBytes(nameof(Data), data);
            size += inWriter.WriteBool(nameof(ShowLabel), showLabel);
            return size;
        }

        /// <summary>
        ///     <para>
        ///         Reads all primitives (and parent's ones if needed) values with the specified <see cref="IReader"/>.
        ///     </para>
        /// </summary>
        /// <param name="inReader">The <see cref="IReader"/> to use.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.data = inReader.ReadBytes(nameof(Data));
            // Same version gate as the reader constructor; both must change together.
            if (inReader.FileVersion.IsBefore(1, 0, 52))
                this.showLabel = false;
            else
                this.showLabel = inReader.ReadBool(nameof(ShowLabel));
        }

        #endregion

        #region Static Methods
        /// <summary>
        ///     <para>
        ///         Gets the localized class name.
        ///     </para>
        /// </summary>
        public static string LocalizedClassName
        {
            get
            {
                return Resources.WorldAnchor_WorldAnchor;
            }
        }

        #endregion

        #region Editable Overrides

        /// <summary>
        ///     <para>
        ///         Gets the UI text (name) to display.
        ///     </para>
        /// </summary>
        /// <returns>A <see cref="String"/> containing the UI text (name) to display.</returns>
        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }
        /// <summary>
        ///     <para>
        ///         Gets the embedded image resource name.
        ///     </para>
        /// </summary>
        /// <returns>The embedded image resource name.</returns>
        protected override string GetImageResourceName()
        {
            // Image name from this assembly, which GetResourceAssembly returns.
            return "GalriVo.Geometry.Images.mesh";
        }
        /// <summary>
        ///     <para>
        ///         Gets the resource assembly.
        ///     </para>
        /// </summary>
        /// <returns>The assembly containing the referenced embedded resources</returns>
        protected override Assembly GetResourceAssembly()
        {
            // Uses the runtime type's assembly, so a derived class in another assembly resolves
            // images from its own assembly.
            return this.GetType().GetTypeInfo().Assembly;
        }

        #endregion
    }
}
