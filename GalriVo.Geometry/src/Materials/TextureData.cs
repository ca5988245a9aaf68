using System;
using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System.Collections;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// Class TextureData.
    /// </summary>
    // Note: This class inherits from Editable. Ensure that any changes here are also reflected
    // in Editable. e.g. The 'Clone', 'Write', 'Read' methods must call the base implementation.
    public class TextureData : Editable, IEquatable<TextureData>
    {
        /// <summary>
        /// Written as this type's identifier so saved objects can be matched back to TextureData;
        /// changing it would stop existing files from resolving to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7C0BA5FA-6F5C-4D79-BEAC-F3D005EC7A91");

        /// <summary>
        /// Gets or sets the data field.
        /// </summary>
        /// <value>The data.</value>
        public Byte[] Data
        {
            // The array is returned as is, not copied, so callers that change its bytes change
            // this texture.
            get { return this.data; }
            set { this.data = value; }
        }

        /// <summary>
        /// Gets or sets the width field.
        /// </summary>
        /// <value>The width.</value>
        public Int32 Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        /// <summary>
        /// Gets or sets the height field.
        /// </summary>
        /// <value>The height.</value>
        public Int32 Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// Gets or sets the format field.
        /// </summary>
        /// <value>The format.</value>
        public Int32 Format
        {
            get { return this.format; }
            set { this.format = value; }
        }

        /// <summary>
        /// Gets or sets the description identifier field.
        /// </summary>
        /// <value>The description identifier.</value>
        public String DescriptionIdentifier
        {
            get { return this.descriptionIdentifier; }
            set { this.descriptionIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets the description label field.
        /// </summary>
        /// <value>The description label.</value>
        public String DescriptionLabel
        {
            get { return this.descriptionLabel; }
            set { this.descriptionLabel = value; }
        }

        /// <summary>
        /// Gets or sets the description index field.
        /// </summary>
        /// <value>The description index.</value>
        public Int32 DescriptionIndex
        {
            get { return this.descriptionIndex; }
            set { this.descriptionIndex = value; }
        }

        /// <summary>
        /// Gets or sets the description channel field.
        /// </summary>
        /// <value>The description channel.</value>
        public String DescriptionChannel
        {
            get { return this.descriptionChannel; }
            set { this.descriptionChannel = value; }
        }

        /// <summary>
        /// Gets or sets the alpha channel field.
        /// </summary>
        /// <value>The alpha channel.</value>
        public String AlphaChannel
        {
            get { return this.alphaChannel; }
            set { this.alphaChannel = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureData"/> class.
        /// </summary>
        public TextureData()
        {
            // Defaults mean "no texture": no bytes, zero size, and -1 as the unset marker for
            // format and description index.
            data = null;
            width = 0;
            height = 0;
            format = -1;
            descriptionIdentifier = null;
            descriptionLabel = null;
            descriptionIndex = -1;
            descriptionChannel = null; 
            alphaChannel = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureData"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use to serialize in.</param>
        public TextureData(IReader inReader) : base(inReader)
        {
            // Fields are read in the same order WriteRaw writes them, after the base part read by
            // the base constructor; the order must stay matched to WriteRaw.
            data = inReader.ReadBytes("Data");
            width = inReader.ReadInt("Width");
            height = inReader.ReadInt("Height");
            format = inReader.ReadInt("Format");
            // Files older than 1.0.50 hold no description or channel fields, so reading them would
            // consume bytes meant for whatever follows; they get the same unset values as the
            // default constructor.
            if (inReader.FileVersion.IsBefore(1, 0, 50))
            {
                descriptionIdentifier = null;
                descriptionLabel = null;
                descriptionIndex = -1;
                descriptionChannel = null;
                alphaChannel = null;
            }
            else
            {
                descriptionIdentifier = inReader.ReadString("DescriptionIdentifier");
                descriptionLabel = inReader.ReadString("DescriptionLabel");
                descriptionIndex = inReader.ReadInt("DescriptionIndex");
                descriptionChannel = inReader.ReadString("DescriptionChannel");
                alphaChannel = inReader.ReadString("AlphaChannel");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureData"/> class.
        /// </summary>
        /// <param name="inTextureData"></param>
        public TextureData(TextureData inTextureData) : this(inTextureData, null)
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="TextureData"/> class.
        /// </summary>
        /// <param name="inTextureData"></param>
        /// <param name="inInfos">Infos provided for copy</param>
        public TextureData(TextureData inTextureData, CopyingInfos inInfos) : base(inTextureData, inInfos)
        {
            // The image bytes are copied into a new array so the copy and the source never share a
            // buffer; a null source stays null rather than becoming an empty array.
            if (inTextureData.data == null)
            {
                data = null;
            }
            else
            {
                data = new Byte[inTextureData.data.Length];
                Array.Copy(inTextureData.data, data, inTextureData.data.Length);
            }
            width = inTextureData.width;
            height = inTextureData.height;
            format = inTextureData.format;
            // Strings are immutable, so sharing the references here is enough for an independent
            // copy.
            descriptionIdentifier = inTextureData.descriptionIdentifier;
            descriptionLabel = inTextureData.descriptionLabel;
            descriptionIndex = inTextureData.descriptionIndex;
            descriptionChannel = inTextureData.descriptionChannel;
            alphaChannel = inTextureData.alphaChannel;
        }


        /// <summary> Determines if both objects are recursively equal. </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>
        ///   <c>true</c> if equals; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            // Anything that is not a TextureData, including null, is never equal.
            var other = obj as TextureData;
            if (other == null) return false;
            return Equals(other);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override Int32 GetHashCode()
        {
            // The hash is built from the same fields Equals compares, so equal instances give
            // equal hashes.
            var comparer = StructuralComparisons.StructuralEqualityComparer;
            unchecked
            {
                var hash = comparer.GetHashCode(this.data);
                hash = hash * 31 + this.width;
                hash = hash * 31 + this.height;
                hash = hash * 31 + this.format;
                hash = hash * 31 + comparer.GetHashCode(this.descriptionIdentifier);
                hash = hash * 31 + comparer.GetHashCode(this.descriptionLabel);
                hash = hash * 31 + this.descriptionIndex;
                hash = hash * 31 + comparer.GetHashCode(this.descriptionChannel);
                hash = hash * 31 + comparer.GetHashCode(this.alphaChannel);
                return hash;
            }
        }

        /// <summary>
        /// Cheks if the texture is Diffuse
        /// </summary>
        /// <returns></returns>
        public Boolean IsDiffuse()
        {
            // Channel tests compare DescriptionChannel to a fixed name ignoring case, so "Diffuse"
            // and "DIFFUSE" both match; a null channel matches none of them.
            return CheckChannelName(this, "diffuse");
        }

        /// <summary>
        /// Cheks if the texture is normal map
        /// </summary>
        /// <returns></returns>
        public Boolean IsNormalMap()
        {
            return CheckChannelName(this, "normal");
        }

        /// <summary>
        /// Cheks if the texture is base color texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsBaseColor()
        {
            return CheckChannelName(this, "basecolor");
        }

        /// <summary>
        /// Cheks if the texture is roughness texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsRoughness()
        {
            return CheckChannelName(this, "roughness");
        }

        /// <summary>
        /// Cheks if the texture is opacity texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsOpacity()
        {
            return CheckChannelName(this, "opacity");
        }

        /// <summary>
        /// Cheks if the texture is heightmap
        /// </summary>
        /// <returns></returns>
        public Boolean IsHightMap()
        {
            return CheckChannelName(this, "height");
        }

        /// <summary>
        /// Cheks if the texture is metalix texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsMetallicness()
        {
            return CheckChannelName(this, "metallic");
        }

        /// <summary>
        /// Cheks if the texture is specular texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsSpecular()
        {
            return CheckChannelName(this, "specular");
        }

        /// <summary>
        /// Cheks if the texture is ao texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsOcclusion()
        {
            return CheckChannelName(this, "ambientocclusion");
        }

        /// <summary>
        /// Cheks if the texture is emissive texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsEmissive()
        {
            return CheckChannelName(this, "emissive");
        }

        /// <summary>
        /// Cheks if the texture is detail mask texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsDetail()
        {
            return CheckChannelName(this, "detailmask");
        }

        /// <summary>
        /// Cheks if the texture is mask texture
        /// </summary>
        /// <returns></returns>
        public Boolean IsHDRPMask()
        {
            // Only an exact match counts, so "detailmask" is not reported as "mask".
            return CheckChannelName(this, "mask");
        }

        private static Boolean CheckChannelName(TextureData output, String channelName)
        {
            var channel = output.DescriptionChannel;
            // Ordinal comparison ignoring case; no culture rules apply.
            return String.Equals(channel, channelName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary> Determines if both objects are recursively equal. </summary>
        /// <param name="other"> The obj to compare with the current object. </param>
        /// <returns> True if both objects are recursively equal, otherwise False. </returns>
        public bool Equals(TextureData other)
        {
            if (object.ReferenceEquals(other, null)) return false;
            // Byte arrays are compared element by element, and two null arrays count as equal.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data)) return false;
            if (this.width != other.width) return false;
            if (this.height != other.height) return false;
            if (this.format != other.format) return false;
            // String comparisons here are ordinal and case-sensitive, unlike the channel checks
            // above.
            if(!String.Equals(this.descriptionIdentifier, other.descriptionIdentifier)) return false;
            if (!String.Equals(this.descriptionLabel, other.descriptionLabel)) return false;
            if (this.descriptionIndex != other.descriptionIndex) return false;
            if (!String.Equals(this.descriptionChannel, other.descriptionChannel)) return false;
            if (!String.Equals(this.alphaChannel, other.alphaChannel)) return false;
            // The base part is compared last, so the cheaper field checks decide first.
            return base.Equals(other);
        }
        /// <summary>
        /// Equalizes the specified object.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>True if the current object has been modified.</returns>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as TextureData;
            if (other == null) return false;
            var isModified = false;
            // The other instance's array is assigned, not copied, so after this both objects share
            // the same buffer.
            if (!StructuralComparisons.StructuralEqualityComparer.Equals(this.data, other.data))
            {
                this.data = other.data;
                isModified = true;
            }
            if (this.width != other.width)
            {
                this.width = other.width;
                isModified = true;
            }
            if (this.height != other.height)
            {
                this.height = other.height;
                isModified = true;
            }
            if (this.format != other.format)
            {
                this.format = other.format;
                isModified = true;
            }
            if (!String.Equals(this.descriptionIdentifier, other.descriptionIdentifier))
            {
                this.DescriptionIdentifier = other.descriptionIdentifier;
                isModified = true;
            }

            if (!String.Equals(this.descriptionLabel, other.descriptionLabel))
            {
                this.DescriptionLabel = other.descriptionLabel;
                isModified = true;
            }

            if (this.descriptionIndex != other.descriptionIndex)
            {
                this.DescriptionIndex = other.descriptionIndex;
                isModified = true;
            }

            if (!String.Equals(this.descriptionChannel, other.descriptionChannel))
            {
                this.DescriptionChannel = other.descriptionChannel;
                isModified = true;
            }

            if (!String.Equals(this.alphaChannel, other.alphaChannel))
            {
                this.AlphaChannel = other.alphaChannel;
                isModified = true;
            }

            // A non-short-circuit OR is used so base.Equalise always runs even when a field here
            // already changed.
            return isModified | base.Equalise(inOther);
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
            // Used by the known-object factory to create an empty instance before reading.
            return (() => { return new TextureData(); });
        }

        /// <summary>
        /// Gets InstanciateWithReaderKnownObjectDelegate to instanciate the object with a reader.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return ((reader) => { return new TextureData(reader); });
        }

        /// <summary>
        /// Gets the types contained in the object.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(TextureData) };
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Clone()
        {
            return new TextureData(this);
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override Object Copy(CopyingInfos inInfos)
        {
            return new TextureData(this, inInfos);
        }

        #region IWritable Members
        /// <summary>
        /// Writes the base part first, then each field in the order the reader expects; the
        /// returned total is the sum of all writes.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            var result = base.WriteRaw(inWriter);
            result += inWriter.WriteBytes("Data", data);
            result += inWriter.WriteInt("Width", width);
            result += inWriter.WriteInt("Height", height);
            result += inWriter.WriteInt("Format", format);
            // These fields are always written, so every new file carries them and is read through
            // the newer branch of ReadRaw.
            result += inWriter.WriteString("DescriptionIdentifier", ref descriptionIdentifier);
            result += inWriter.WriteString("DescriptionLabel", ref descriptionLabel);
            result += inWriter.WriteInt("DescriptionIndex", descriptionIndex);
            result += inWriter.WriteString("DescriptionChannel", ref descriptionChannel);
            result += inWriter.WriteString("AlphaChannel", ref alphaChannel);
            return result;
        }

        /// <summary>
        /// Mirrors the reading constructor; both must stay in step with WriteRaw and with each
        /// other.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            data = inReader.ReadBytes("Data");
            width = inReader.ReadInt("Width");
            height = inReader.ReadInt("Height");
            format = inReader.ReadInt("Format");
            // The same 1.0.50 cut-off as the reading constructor; older files hold no description
            // fields.
            if (inReader.FileVersion.IsBefore(1, 0, 50))
            {
                descriptionIdentifier = null;
                descriptionLabel = null;
                descriptionIndex = -1;
                descriptionChannel = null;
                alphaChannel = null;
            }
            else
            {
                descriptionIdentifier = inReader.ReadString("DescriptionIdentifier");
                descriptionLabel = inReader.ReadString("DescriptionLabel");
                descriptionIndex = inReader.ReadInt("DescriptionIndex");
                descriptionChannel = inReader.ReadString("DescriptionChannel");
                alphaChannel = inReader.ReadString("AlphaChannel");
            }
        }
        #endregion

        private byte[] data;
        private int width;
        private int height;
        private int format;
        private string descriptionIdentifier;
        private string descriptionLabel;
        private int descriptionIndex;
        private string descriptionChannel;
        private string alphaChannel;
    }
}
