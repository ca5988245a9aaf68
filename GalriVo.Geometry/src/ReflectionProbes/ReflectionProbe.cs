/*
 * ReflectionProbe is a positionable scene object that holds a box in local coordinates, a light
 * intensity and optional custom skybox texture bytes with their width and height. Each public
 * property setter calls its SetX method with undo/redo turned on. SetX passes a lambda to the
 * SetValue or SetDouble extension; that lambda assigns the field and raises OnPropertyChanged with
 * PropertyModifications.Geometry. The matching Raw setters assign the field with no notification.
 * State is stored in two ways: through DataContract members, and through WriteRaw with its
 * readers, ReadRaw and the IReader constructor. These three must keep the same keys and order.
 * Equals, IsSimilar and Equalise all walk the same six fields before deferring to the base class.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.ReflectionProbes
{
    /// <summary>
    /// A ReflectionProbe is where reflection are to be computed
    /// </summary>
    [KnownType("GetKnownType")]
    [DebuggerDisplay("ReflectionProbe Intensity={" + nameof(Intensity) + "}")]
    [DataContract]
    public class ReflectionProbe : PositionableSceneObject, IReflectionProbe,
        IViewModelProvider, IViewProvider, IEquatable<ReflectionProbe>
    {
        #region Static 
        /// <summary>
        /// Fixed identifier of this type, returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new("9B0631E9-EB65-47CE-9BF7-F62EC16F2DEF");

        /// <summary>
        /// DataContract serialization calls this static method because its name is given in the
        /// KnownType attribute on the class. It returns every type the application's known-object
        /// factory lists, so derived or nested scene objects can be deserialized.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Resolved at call time from the current application context, so the factory must
            // already be set up before serialization begins.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        
        #endregion

        #region Fields
        /// <summary>
        /// Local-coordinate box; ComputeBox returns it unchanged. Defaults to ±5 on each axis,
        /// which is a 10-unit cube centred on the local origin.
        /// </summary>
        private Range3D probeBox;
        private double intensity;
        private bool useCustomSkybox;
        private int customSkyboxTextureWidth;
        private int customSkyboxTextureHeight;
        /// <summary>
        /// Raw texture bytes. Every constructor sets this to an empty array rather than null when
        /// there is no data.
        /// </summary>
        private byte[] customSkyboxTexture;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the 3D box of the ReflectionProbe,
        /// must be expressed in local coordinates
        /// </summary>
        [DataMember]
        public Range3D ProbeBox
        {
            get => probeBox;
            set => SetProbeBox(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetProbeBox(Range3D inValue, bool inManageUndoRedo)
        {
            // The lambda is the only assignment on this path, and it raises the change
            // notification itself. inManageUndoRedo is passed on unchanged to SetValue.
            this.SetValue(probeBox, inValue, (Range3D v) => { probeBox = v; OnPropertyChanged(nameof(ProbeBox), PropertyModifications.Geometry); }, nameof(ProbeBox), inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the field directly, with no OnPropertyChanged and no undo/redo entry. Any views
        /// bound to ProbeBox are not told of the change.
        /// </summary>
        public void SetProbeBoxRaw(Range3D inValue)
        {
            probeBox = inValue;
        }

        /// <summary>
        /// Gets or sets the Intensity
        /// </summary>
        [BasicNumericParameterType(Name = "ReflectionProbe_Intensity", ResourceType = typeof(Properties.Resources), Prompt = "ReflectionProbe_Intensity_Prompt")]
        [DataMember]
        public double Intensity
        {
            get => intensity;
            set => SetIntensity(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetIntensity(double inValue, bool inManageUndoRedo)
        {
            // Uses SetDouble rather than the generic SetValue, unlike the other setters in this
            // class.
            this.SetDouble(intensity, inValue, (double v) => { intensity = v; OnPropertyChanged(nameof(Intensity), PropertyModifications.Geometry); }, nameof(Intensity), inManageUndoRedo);
        }

        public void SetIntensityRaw(double inValue)
        {
            intensity = inValue;
        }

        /// <summary>
        /// Gets or sets the UseCustomSkybox
        /// </summary>
        [BooleanParameterType(Name = "ReflectionProbe_UseCustomSkybox", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool UseCustomSkybox
        {
            get => useCustomSkybox;
            set => SetUseCustomSkybox(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetUseCustomSkybox(bool inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetProbeBox: the lambda assigns the field and raises a Geometry
            // change for UseCustomSkybox.
            this.SetValue(useCustomSkybox, inValue, (bool v) => { useCustomSkybox = v; OnPropertyChanged(nameof(UseCustomSkybox), PropertyModifications.Geometry); }, nameof(UseCustomSkybox), inManageUndoRedo);
        }

        public void SetUseCustomSkyboxRaw(bool inValue)
        {
            useCustomSkybox = inValue;
        }

        /// <summary>
        /// Gets or sets the CustomSkyboxTextureWidth
        /// </summary>
        [DataMember]
        public int CustomSkyboxTextureWidth
        {
            // Width and height are stored by both the DataContract and the WriteRaw/ReadRaw
            // paths.
            get => customSkyboxTextureWidth;
            set => SetCustomSkyboxTextureWidth(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetCustomSkyboxTextureWidth(int inValue, bool inManageUndoRedo)
        {
            // Width is stored independently of the texture bytes; nothing here checks it against
            // CustomSkyboxTexture's length.
            this.SetValue(customSkyboxTextureWidth, inValue, (int v) => { customSkyboxTextureWidth = v; OnPropertyChanged(nameof(CustomSkyboxTextureWidth), PropertyModifications.Geometry); }, nameof(CustomSkyboxTextureWidth), inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses notification and undo/redo, like the other Raw setters.
        /// </summary>
        public void SetCustomSkyboxTextureWidthRaw(int inValue)
        {
            customSkyboxTextureWidth = inValue;
        }

        /// <summary>
        /// Gets or sets the CustomSkyboxTextureHeight
        /// </summary>
        [DataMember]
        public int CustomSkyboxTextureHeight
        {
            get => customSkyboxTextureHeight;
            set => SetCustomSkyboxTextureHeight(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetCustomSkyboxTextureHeight(int inValue, bool inManageUndoRedo)
        {
            // Same pattern as the width setter, for the texture height.
            this.SetValue(customSkyboxTextureHeight, inValue, (int v) => { customSkyboxTextureHeight = v; OnPropertyChanged(nameof(CustomSkyboxTextureHeight), PropertyModifications.Geometry); }, nameof(CustomSkyboxTextureHeight), inManageUndoRedo);
        }

        public void SetCustomSkyboxTextureHeightRaw(int inValue)
        {
            customSkyboxTextureHeight = inValue;
        }

        /// <summary>
        /// Gets or sets the CustomSkyboxTexture
        /// </summary>
        [DataMember]
        public byte[] CustomSkyboxTexture
        {
            get => customSkyboxTexture;
            set => SetCustomSkyboxTexture(value, true);
        }
        /// <summary>
        /// Set value
        /// </summary> 
        public void SetCustomSkyboxTexture(byte[] inValue, bool inManageUndoRedo)
        {
            // Stores the array reference as given, with no copy. Later changes to the caller's
            // array show up in this probe.
            this.SetValue(customSkyboxTexture, inValue, (byte[] v) => { customSkyboxTexture = v; OnPropertyChanged(nameof(CustomSkyboxTexture), PropertyModifications.Geometry); }, nameof(CustomSkyboxTexture), inManageUndoRedo);
        }

        /// <summary>
        /// Assigns the reference directly, with no notification.
        /// </summary>
        public void SetCustomSkyboxTextureRaw(byte[] inValue)
        {
            customSkyboxTexture = inValue;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class.
        /// </summary>
        public ReflectionProbe()
        {
            SetIsVisibleRaw(false); // default value when constructor without parameters
            // Default placement puts the probe's frame origin at (0, 0, 1.5).
            SetFrameRaw(new BasicFrameRef(new Frame(new Point(0, 0, 1.5))));

            // Same defaults as the other constructors: box ±5 per axis, intensity 1, no custom
            // skybox, 128×128 texture size, empty bytes.
            probeBox = new Range3D(-5, 5, -5, 5, -5, 5);
            intensity = 1.0;
            useCustomSkybox = false;
            customSkyboxTextureWidth = 128;
            customSkyboxTextureHeight = 128;
            customSkyboxTexture = new byte[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class.
        /// </summary>
        /// <param name="inIdentifier"></param>
        protected internal ReflectionProbe(Guid inIdentifier) : base(inIdentifier)
        {
            // Repeats the parameterless constructor's defaults, while the identifier comes from
            // the base class.
            SetIsVisibleRaw(false);
            SetFrameRaw(new BasicFrameRef(new Frame(new Point(0, 0, 1.5))));

            probeBox = new Range3D(-5, 5, -5, 5, -5, 5);
            intensity = 1.0;
            useCustomSkybox = false;
            customSkyboxTextureWidth = 128;
            customSkyboxTextureHeight = 128;
            customSkyboxTexture = new byte[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class
        /// with first point defined from a frame
        /// </summary>
        /// <param name="inFrame"></param>
        public ReflectionProbe(FrameRef inFrame) : base(inFrame)
        {
            // The frame comes from base(inFrame), so only visibility is set here and the frame is
            // not overwritten.
            SetIsVisibleRaw(false);

            probeBox = new Range3D(-5, 5, -5, 5, -5, 5);
            intensity = 1.0;
            useCustomSkybox = false;
            customSkyboxTextureWidth = 128;
            customSkyboxTextureHeight = 128;
            customSkyboxTexture = new byte[0];
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class.
        /// </summary>
        /// <param name="inReader"></param>
        protected ReflectionProbe(IReader inReader) : base(inReader)
        {
            // Fields are read with the same keys and in the same order that WriteRaw writes them.
            probeBox = inReader.ReadReadableStruct<Range3D>("ProbeBox");
            intensity = inReader.ReadDouble("Intensity");
            // Files whose version is before 1.0.54 hold no skybox fields. Those fields get the
            // constructor defaults instead of being read.
            if (inReader.FileVersion.IsBefore(1, 0, 54))
            {
                useCustomSkybox = false;
                customSkyboxTextureWidth = 128;
                customSkyboxTextureHeight = 128;
                customSkyboxTexture = new byte[0];
            }
            else
            {
                useCustomSkybox = inReader.ReadBool("UseCustomSkybox");
                customSkyboxTextureWidth = inReader.ReadInt("CustomSkyboxTextureWidth");
                customSkyboxTextureHeight = inReader.ReadInt("CustomSkyboxTextureHeight");
                customSkyboxTexture = inReader.ReadBytes("CustomSkyboxTexture");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class by copying another one (copy constructor).
        /// </summary>
        /// <param name="inReflectionProbe"></param>
        public ReflectionProbe(ReflectionProbe inReflectionProbe) : this(inReflectionProbe, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReflectionProbe" /> class by copying another one (copy constructor).
        /// </summary>
        /// <param name="inReflectionProbe"></param>
        /// <param name="inInfos"></param>
        public ReflectionProbe(ReflectionProbe inReflectionProbe, CopyingInfos? inInfos) : base(inReflectionProbe, inInfos)
        {
            // Value-type fields are copied directly; Range3D is assigned as a whole.
            probeBox = inReflectionProbe.probeBox;
            intensity = inReflectionProbe.intensity;
            useCustomSkybox = inReflectionProbe.useCustomSkybox;
            customSkyboxTextureWidth = inReflectionProbe.customSkyboxTextureWidth;
            customSkyboxTextureHeight = inReflectionProbe.customSkyboxTextureHeight;
            // Clone gives the copy its own array, so editing one probe's texture bytes does not
            // change the other's. A null source texture becomes an empty array.
            customSkyboxTexture = inReflectionProbe.CustomSkyboxTexture != null ? (byte[])inReflectionProbe.CustomSkyboxTexture.Clone() : new byte[0];
        }
        #endregion

        #region Methods
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // A non-ReflectionProbe argument becomes null through the as cast, and the typed
            // Equals then returns false.
            return Equals(obj as ReflectionProbe);
        }

        /// <inheritdoc />
        public override Range3D ComputeBox()
        {
            // Returns the box in local coordinates with no frame transform applied.
            return probeBox;
        }

        /// <inheritdoc />
        public override Range3D ComputeOrientedBox(Frame inFrame)
        {
            // Returns Range3D.Empty whatever frame is passed.
            return Range3D.Empty;
        }

        /// <inheritdoc />
        public override bool IsSimilar(object inOther)
        {
            // Intensity is compared with a tolerance, while the other fields are compared exactly.
            // The texture is compared byte by byte through StructuralEqualityComparer, so two
            // separate arrays with equal contents match.
            if (!(inOther is ReflectionProbe other)) return false;
            if (!intensity.EqualsWithTol(other.intensity)) return false;
            if (!probeBox.Equals(other.probeBox)) return false;
            if (useCustomSkybox != other.useCustomSkybox) return false;
            if (customSkyboxTextureWidth != other.customSkyboxTextureWidth) return false;
            if (customSkyboxTextureHeight != other.customSkyboxTextureHeight) return false;
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(customSkyboxTexture, other.customSkyboxTexture)) return false;
            // After the fields here match, the base class decides similarity for the inherited
            // state.
            return base.IsSimilar(other);
        }

        /// <inheritdoc />
        public bool Equals(ReflectionProbe? other)
        {
            // Uses the same field checks as IsSimilar; the only difference is the final call,
            // which goes to base.Equals instead of base.IsSimilar.
            if (other == null) return false;
            if (!intensity.EqualsWithTol(other.intensity)) return false;
            if (!probeBox.Equals(other.probeBox)) return false;
            if (useCustomSkybox != other.useCustomSkybox) return false;
            if (customSkyboxTextureWidth != other.customSkyboxTextureWidth) return false;
            if (customSkyboxTextureHeight != other.customSkyboxTextureHeight) return false;
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(customSkyboxTexture, other.customSkyboxTexture)) return false;
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override bool Equalise(object inOther)
        {
            // Copies each differing field from the other probe through its public property. Each
            // change is therefore recorded for undo/redo and raises a change notification.
            if (!(inOther is ReflectionProbe other)) return false;

            bool modified = false;
            // With a tolerance check, intensities that differ by less than the tolerance are left
            // alone and do not count as a modification.
            if (!intensity.EqualsWithTol(other.intensity)) { Intensity = other.intensity; modified = true; }
            if (!probeBox.Equals(other.probeBox)) { ProbeBox = other.probeBox; modified = true; }
            if (useCustomSkybox != other.useCustomSkybox) { UseCustomSkybox = other.useCustomSkybox; modified = true; }
            if (customSkyboxTextureWidth != other.customSkyboxTextureWidth) { CustomSkyboxTextureWidth = other.customSkyboxTextureWidth; modified = true; }
            if (customSkyboxTextureHeight != other.customSkyboxTextureHeight) { CustomSkyboxTextureHeight = other.customSkyboxTextureHeight; modified = true; }
            // Assigns the other probe's array reference, so after this call both probes share one
            // texture array.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(customSkyboxTexture, other.customSkyboxTexture)) { CustomSkyboxTexture = other.customSkyboxTexture; modified = true; }
            // The non-short-circuit | makes base.Equalise run even when a field here was already
            // changed.
            return modified | base.Equalise(inOther);
        }

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory delegate builds a probe with the parameterless constructor's defaults.
            return () => new ReflectionProbe();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Deserialization path through the IReader constructor, which handles the file version
            // check.
            return (IReader reader) => new ReflectionProbe(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            // Lists only this class; the static GetKnownType is what covers the other types.
            return new Type[] { typeof(ReflectionProbe) };
        }

        /// <inheritdoc />
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Checks only the type; no field of this class is replaced here before deferring to
            // the base class.
            if (!(inOther is ReflectionProbe other)) return false;
            return base.Replace(other, inInfos);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Goes through the copy constructor with null copying infos, so the texture array is
            // cloned.
            return new ReflectionProbe(this);
        }

        /// <inheritdoc />
        public override object Copy(CopyingInfos inInfos)
        {
            // Same as Clone, except the copying infos are passed to the base copy constructor.
            return new ReflectionProbe(this, inInfos);
        }

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base state is written first, and each write's returned count is added to the total.
            // The order and keys below must match ReadRaw and the IReader constructor.
            long result = base.WriteRaw(inWriter);
            result += inWriter.WriteWritableStruct("ProbeBox", ref probeBox);
            result += inWriter.WriteDouble("Intensity", intensity);
            result += inWriter.WriteBool("UseCustomSkybox", useCustomSkybox);
            result += inWriter.WriteInt("CustomSkyboxTextureWidth", customSkyboxTextureWidth);
            result += inWriter.WriteInt("CustomSkyboxTextureHeight", customSkyboxTextureHeight);
            // Always written, including when the array is empty, so readers on version 1.0.54 or
            // later always find all four skybox entries.
            result += inWriter.WriteBytes("CustomSkyboxTexture", customSkyboxTexture);
            return result;
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            // Reads the base state first, mirroring the order used in WriteRaw.
            base.ReadRaw(inReader);
            probeBox = inReader.ReadReadableStruct<Range3D>("ProbeBox");
            intensity = inReader.ReadDouble("Intensity");
            // Applies the same version gate as the IReader constructor: for older files the skybox
            // fields are reset to defaults instead of read.
            if (inReader.FileVersion.IsBefore(1, 0, 54))
            {
                useCustomSkybox = false;
                customSkyboxTextureWidth = 128;
                customSkyboxTextureHeight = 128;
                customSkyboxTexture = new byte[0];
            }
            else
            {
                // Reads back in the order WriteRaw used: flag, width, height, then bytes.
                useCustomSkybox = inReader.ReadBool("UseCustomSkybox");
                customSkyboxTextureWidth = inReader.ReadInt("CustomSkyboxTextureWidth");
                customSkyboxTextureHeight = inReader.ReadInt("CustomSkyboxTextureHeight");
                customSkyboxTexture = inReader.ReadBytes("CustomSkyboxTexture");
            }
        }
        #endregion

        #region IUserDataProvider Members
        /// <summary>
        /// Gets the localized name of the class
        /// </summary>
        public static string LocalizedClassName => Properties.Resources.ReflectionProbe_ReflectionProbe;
        
        /// <inheritdoc />
        protected override string GetLocalizedName() => LocalizedClassName;
        
        /// <inheritdoc />
        protected override string GetImageResourceName() => "GalriVo.Geometry.Images.reflectionprobe";
        
        /// <inheritdoc />
        protected override Assembly GetResourceAssembly() => GetType().GetTypeInfo().Assembly;
        #endregion
    }
}
