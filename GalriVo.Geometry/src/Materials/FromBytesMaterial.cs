using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Helpers;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Class FromBytesMaterial.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class FromBytesMaterial : Material, IEquatable<FromBytesMaterial>
    {
        #region General Members
        #region IMaterial Members
        #region IMaterial<FromBytesMaterial> Members
        [EnumByteParameterType(Name = "Material_ImageType", ResourceType = typeof(Resources), EnumType = typeof(ImageBinaryType))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(ImageBinaryType.Jpeg)]
        public ImageBinaryType ImageType
        {
            // The setter goes through SetImageType with undo/redo on, so plain assignment is
            // recorded as an undoable change.
            get { return this.imageType; }
            set { this.SetImageType(value, true); }
        }
        /// <summary>
        /// Sets imageType with the specified value.
        /// </summary>
        /// <param name="inValue">The imageType to set.</param>
        /// <param name="inManageUndoRedo">
        /// Indicates whether Undo/Redo must be managed by the method.
        /// </param>
        public void SetImageType(ImageBinaryType inValue, Boolean inManageUndoRedo)
        {
            // The delegate stores the value and raises the change notification; SetValue decides
            // when it runs and whether undo/redo is recorded.
            this.SetValue(this.imageType, inValue, delegate(ImageBinaryType v)
                                                   {
                                                       this.imageType = v;
                                                       this.OnPropertyChanged("ImageType", PropertyModifications.SetValue);
                                                   }, "ImageType", inManageUndoRedo);
        }
        /// <summary>
        /// Sets imageType with the specified value.
        /// </summary>
        /// <param name="inValue">The imageType to set.</param>
        /// <remarks>This method does not handle Undo/Redo and internal framework updates.</remarks>
        public void SetImageTypeRaw(ImageBinaryType inValue)
        {
            // Direct store with no notification or undo entry, for use while loading or building.
            this.imageType = inValue;
        }

        [DataMember]
        public Byte[] Data
        {
            // The array is returned as is, not copied, so callers that change its bytes change the
            // material without any notification.
            get { return this.data; }
            set { this.SetData(value, true); }
        }
        /// <summary>
        /// Sets data with the specified value.
        /// </summary>
        /// <param name="inValue">The data to set.</param>
        /// <param name="inManageUndoRedo">
        /// Indicates whether Undo/Redo must be managed by the method.
        /// </param>
        public void SetData(Byte[] inValue, Boolean inManageUndoRedo)
        {
            this.SetValue(this.data, inValue, delegate(Byte[] v)
                {
                    this.data = v;
                    this.OnPropertyChanged("Data", PropertyModifications.SetValue);
                }, "Data", inManageUndoRedo);
        }
        /// <summary>
        /// Sets data with the specified value.
        /// </summary>
        /// <param name="inValue">The data to set.</param>
        /// <remarks>This method does not handle Undo/Redo and internal framework updates.</remarks>
        public void SetDataRaw(Byte[] inValue)
        {
            this.data = inValue;
        }

        [BooleanParameterType(Name = "Material_TransparentSticker", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public Boolean TransparentSticker
        {
            get { return this.transparentSticker; }
            set { this.SetTransparentSticker(value, true); }
        }
        /// <summary>
        /// Sets transparentSticker with the specified value.
        /// </summary>
        /// <param name="inValue">The transparentSticker to set.</param>
        /// <param name="inManageUndoRedo">
        /// Indicates whether Undo/Redo must be managed by the method.
        /// </param>
        public void SetTransparentSticker(Boolean inValue, Boolean inManageUndoRedo)
        {
            this.SetValue(this.transparentSticker, inValue, delegate(Boolean v)
            {
                this.transparentSticker = v;
                this.OnPropertyChanged("TransparentSticker", PropertyModifications.SetValue);
            }, "TransparentSticker", inManageUndoRedo);
        }
        /// <summary>
        /// Sets transparentSticker with the specified value.
        /// </summary>
        /// <param name="inValue">The transparentSticker to set.</param>
        /// <remarks>This method does not handle Undo/Redo and internal framework updates.</remarks>
        public void SetTransparentStickerRaw(Boolean inValue)
        {
            this.transparentSticker = inValue;
        }
        #endregion
        #endregion

        #region IKnownObject Members
        /// <summary>
        /// Initializes a new instance of the <see cref="FromBytesMaterial"/> class.
        /// </summary>
        public FromBytesMaterial()
        {
            // A new material starts with an empty array rather than null, so readers of Data need
            // no null check for fresh instances.
            this.imageType = ImageBinaryType.Jpeg;
            this.data = new Byte[0];
            this.transparentSticker = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FromBytesMaterial"/> class.
        /// </summary>
        /// <param name="inColor">The color to use to colorize the material.</param>
        public FromBytesMaterial(Color inColor)
            : base(inColor)
        {
            this.imageType = ImageBinaryType.Jpeg;
            this.data = new Byte[0];
            this.transparentSticker = false;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="FromBytesMaterial"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use to serialize in.</param>
        protected FromBytesMaterial(IReader inReader)
            : base(inReader)
        {
            // The base material is read first, then the fields in WriteRaw order; the image type
            // is stored as a single byte.
            this.imageType = (ImageBinaryType) inReader.ReadEnumAsByte("ImageType");
            this.data = inReader.ReadBytes("Data");
            // Files older than 1.0.45 saved metallic, smoothness and emission here as doubles and
            // a bool; they are read and moved into the base material's properties so the stream
            // stays aligned.
            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                this.SetMetallicRaw((Single) inReader.ReadDouble("Metallic"));
                this.SetSmoothnessRaw((Single) inReader.ReadDouble("Smoothness"));
                this.SetEmissionRaw(inReader.ReadBool("Emission"));
            }
            // Files older than 1.0.68 have no TransparentSticker field; such materials load as
            // transparent (true), unlike the false default for new ones.
            if (inReader.FileVersion.IsBefore(1, 0, 68))
            {
                this.transparentSticker = true;
            }
            else
            {
                this.transparentSticker = inReader.ReadBool("TransparentSticker");
            }
        }
        #endregion

        #region IDuplicable Members
        #region ICopiable<FromBytesMaterial> Members
        /// <summary>
        /// Initializes a new instance of the <see cref="FromBytesMaterial"/> class.
        /// </summary>
        /// <param name="inFromBytesMaterial"></param>
        public FromBytesMaterial(FromBytesMaterial inFromBytesMaterial) : this(inFromBytesMaterial, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="FromBytesMaterial"/> class.
        /// </summary>
        /// <param name="inFromBytesMaterial"></param>
        /// <param name="inInfos">Infos provided for copy</param>
        public FromBytesMaterial(FromBytesMaterial inFromBytesMaterial, CopyingInfos inInfos)
            : base(inFromBytesMaterial, inInfos)
        {
            this.imageType = inFromBytesMaterial.imageType;
            // The bytes are cloned so the copy owns its buffer; a null source becomes an empty
            // array.
            this.data = inFromBytesMaterial.Data != null ? (Byte[])inFromBytesMaterial.Data.Clone() : new Byte[0];
            this.transparentSticker = inFromBytesMaterial.transparentSticker;
        }
        #endregion

        #region IEquatable<FromBytesMaterial> Members
        /// <summary> Determines if both objects are recursively equal. </summary>
        /// <param name="obj"> The obj to compare with the current object. </param>
        /// <returns> True if both objects are recursively equal, otherwise False. </returns>
        public override Boolean Equals(Object obj)
        {
            return this.Equals(obj as FromBytesMaterial);
        }
        #endregion
        #endregion

        #region IMaterial Members
        #region IMaterial<FromBytesMaterial> Members
        /// <summary>
        /// Returns false with 0x0 when there are no bytes or no image helper is registered;
        /// otherwise the helper reads the size from the encoded image.
        /// </summary>
        public override Boolean TryGetTextureSize(out UInt32 outWidth, out UInt32 outHeight)
        {
            outWidth = 0;
            outHeight = 0;
            if(this.data == null || this.data.Length == 0) return false;
            var imageHelper = ApplicationContext.Current.FindHelper<IImageHelper>();
            if (imageHelper == null) return false;
            return imageHelper.TryGetTextureSize(this.data, out outWidth, out outHeight);
            
        }
        #endregion
        #endregion

        #region ISimilar Members
        public override Boolean IsSimilar(Object inOther)
        {
            var other = inOther as FromBytesMaterial;
            if (other == null) return false;

            if (this.imageType != other.imageType) return false;
            // Bytes are compared by content; null and an empty array are not equal.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data)) return false;
            if (this.transparentSticker != other.transparentSticker) return false;
            
            return base.IsSimilar(other);
        }
        #endregion

        #endregion

        #region IEqualisable Members

        public Boolean Equals(FromBytesMaterial other)
        {
            if (object.ReferenceEquals(other, null)) return false;

            if (this.imageType != other.imageType) return false;
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data)) return false;
            if (this.transparentSticker != other.transparentSticker) return false;

            return base.Equals(other);
        }
        /// <summary>
        /// Equalizes the specified object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>True if the current object has been modified.</returns>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as FromBytesMaterial;
            if (other == null) return false;

            var isModified = false;

            if (this.imageType != other.imageType)
            {
                // Uses the public setters, so each change raises notifications and records
                // undo/redo.
                this.ImageType = other.imageType;
                isModified = true;
            }
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data))
            {
                // The other material's array is assigned, not copied, so both end up sharing one
                // buffer.
                this.Data = other.data;
                isModified = true;
            }
            if (this.transparentSticker != other.transparentSticker)
            {
                this.TransparentSticker = other.transparentSticker;
                isModified = true;
            }

            // The non-short-circuit OR makes sure base.Equalise always runs.
            return isModified | base.Equalise(inOther);
        }

        #endregion

        #region IKnownObject Members
        #region General Services Members
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>The type identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Gets InstanciateKnownObjectDelegate to instanciate the object.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return (() => { return new FromBytesMaterial(); });
        }

        /// <summary>
        /// Gets InstanciateWithReaderKnownObjectDelegate to instanciate the object with a reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return ((reader) => { return new FromBytesMaterial(reader); });
        }

        /// <summary>
        /// Gets the types contained in the object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            // ImageBinaryType is listed as well because the enum is stored as a serialized member.
            return new[] { typeof(FromBytesMaterial), typeof(ImageBinaryType) };
        }
        #endregion

        #region IDuplicable Members
        #region ICopiable Members
        #region ICloneable<FromBytesMaterial> Members
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Clone()
        {
            return new FromBytesMaterial(this);
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new FromBytesMaterial(this, inInfos);
        }
        #endregion
        #region IReplaceable Members
        /// <summary>
        /// Replaces the contents of the current object by the one of the specified object if they are similar.
        /// </summary>
        /// <param name="inOther">The specified object.</param>
        /// <param name="inInfos">The infos.</param>
        /// <returns>True if the replacement has been done.</returns>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            var other = inOther as FromBytesMaterial;
            if (other == null) return false;

            return base.Replace(other, inInfos);
        }
        #endregion
        #endregion
        #endregion

        #region IWritable Members

        #region IWriter Members

        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 result = base.WriteRaw(inWriter);
            // The field order here (image type, data, sticker flag) must match both reading paths;
            // the legacy metallic fields are never written, since newer files keep them in the
            // base material.
            result += inWriter.WriteEnumAsByte<ImageBinaryType>("ImageType", (Byte)this.imageType);
            result += inWriter.WriteBytes("Data", this.data);
            result += inWriter.WriteBool("TransparentSticker", this.transparentSticker);

            return result;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.imageType = (ImageBinaryType) inReader.ReadEnumAsByte("ImageType");
            this.data = inReader.ReadBytes("Data");
            // The same 1.0.45 and 1.0.68 version rules as the reading constructor; keep the two in
            // step.
            if (inReader.FileVersion.IsBefore(1, 0, 45))
            {
                this.SetMetallicRaw((Single)inReader.ReadDouble("Metallic"));
                this.SetSmoothnessRaw((Single)inReader.ReadDouble("Smoothness"));
                this.SetEmissionRaw(inReader.ReadBool("Emission"));
            }
            if (inReader.FileVersion.IsBefore(1, 0, 68))
            {
                this.transparentSticker = true;
            }
            else
            {
                this.transparentSticker = inReader.ReadBool("TransparentSticker");
            }

        }
        #endregion

        #endregion
        #endregion

        #region Fields & Properties
        /// <summary>
        /// Identifies this material type in saved files; it must stay stable to read existing
        /// projects.
        /// </summary>
        private static readonly Guid TypeIdentifier = Guid.Parse("A2166067-38F2-4311-8AC1-EDA9BB976AD8");

        private ImageBinaryType imageType;
        private Byte[] data;
        private Boolean transparentSticker;
        #endregion
    }
}
