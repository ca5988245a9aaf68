/*
 * Stores a TextureData as a file header property so a texture can be written into a file header
 * and read back. The reader constructor and ReadRaw read the base part first and then build the
 * TextureData from the same reader. WriteRaw uses the same order: base part first, then the
 * texture. A null value counts as empty, and cloning gives the copy its own TextureData through
 * that type's copy constructor.
 */
using System;
using GalriVo.Base.Actions;
using GalriVo.Base;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Helpers;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Geometry.Materials
{
    // Actually a file header property containing a texture data
    public class TextureDataFileHeaderProperty : FileHeaderProperty<TextureData>
    {
        /// <summary>
        /// Returned by GetTypeIdentifier to identify this type among the known objects.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D724464B-EA37-4D76-B7EB-0008BD537EBC");

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureDataFileHeaderProperty"/> class.
        /// </summary>
        public TextureDataFileHeaderProperty()
        {
            // A null value marks the property as empty, as IsEmpty reports.
            this.value = null;
        }

        public TextureDataFileHeaderProperty(String inIdentifier, TextureData inValue)
            : base(inIdentifier, inValue)
        { }

        public TextureDataFileHeaderProperty(String inIdentifier, TextureData inValue, Boolean inIsHidden)
            : base(inIdentifier, inValue, inIsHidden)
        { }


        /// <summary>
        /// Initializes a new instance of the <see cref="TextureDataFileHeaderProperty"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use to serialize in.</param>
        protected TextureDataFileHeaderProperty(IReader inReader)
            : base(inReader)
        {
            // The texture fields follow the base fields in the stream, so this must run after the
            // base constructor has consumed its part.
            this.value = new TextureData(inReader);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureDataFileHeaderProperty"/> class.
        /// </summary>
        /// <param name="inTextureDataFileHeaderProperty"></param>
        public TextureDataFileHeaderProperty(TextureDataFileHeaderProperty inTextureDataFileHeaderProperty)
            : base(inTextureDataFileHeaderProperty)
        {
            // A null source stays null; otherwise TextureData's copy constructor copies the byte
            // array, so edits to the clone's pixels do not reach the source.
            this.value = inTextureDataFileHeaderProperty.value == null ? null : new TextureData(inTextureDataFileHeaderProperty.value);
        }

        public override Boolean IsEmpty
        {
            // Emptiness depends only on the reference, so a TextureData whose Data is null still
            // counts as not empty.
            get { return this.value == null; }
        }

        #region FileHeaderProperty Members

        #region Specific Members

        #region Value-related
        public override String GetValueAsString()
        {
            // A texture has no text form here, so this returns an empty string whatever the value
            // holds.
            return String.Empty;
        }
        #endregion
        #endregion

        #region General Members
        #region IDuplicable Members
        #region ICopiable Members
        #region IKnownObject Members
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return (() => { return new TextureDataFileHeaderProperty(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return ((reader) => { return new TextureDataFileHeaderProperty(reader); });
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(TextureDataFileHeaderProperty) };
        }
        #endregion
        #endregion
        #region ICloneable Members
        #region ICloneable<TextureDataFileHeaderProperty> Members
        public override Object Clone()
        {
            return new TextureDataFileHeaderProperty(this);
        }


        #endregion
        #endregion
        #endregion

        #region IWritable Members

        #region IWriter Members

        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 result = base.WriteRaw(inWriter);
            // The texture writes itself after the base part, and its returned size is added to the
            // base's total.
            result += this.value.Write(inWriter);

            return result;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // This always replaces the value with a fresh TextureData, so a property read this way
            // is never empty.
            this.value = new TextureData(inReader);
        }
        #endregion

        #endregion
        #endregion
        #endregion
    }
}
