/*
 * Holds a named path together with a Guid identifier, as an editable object that can be compared,
 * copied, merged and serialized. Edits to Path and Name go through SetValue with a delegate that
 * stores the value and raises a Data property change. Equality, hashing, similarity and merging
 * look only at path and name, compared ordinally, so two configurations with different identifiers
 * can be equal, while every copy receives a fresh identifier. Persistence uses both DataContract
 * members and a WriteRaw/ReadRaw pair that handles identifier, path and name in that order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class StorageConfiguration : Editable, IStorageConfiguration
    {
        #region Private Members

        private Guid identifier;
        private String path;
        private String name;

        #endregion

        #region Public Properties

        [DataMember]
        public Guid Identifier
        {
            get { return identifier; }
            // The identifier can be assigned only while it is Guid.Empty; after that, any set
            // throws. The default and two-string constructors assign a new Guid, so the one-time
            // set is open only after the Guid-taking constructor received Guid.Empty, or for
            // objects the DataContract serializer creates without running a constructor.
            set
            {
                if (identifier != Guid.Empty)
                    throw new InvalidOperationException("StorageConfiguration.Identifier value can not be changed");
                identifier = value;
            }
        }

        [StringParameterType(Name = "StorageConfiguration_Path", ResourceType = typeof(Resources), Prompt = "StorageConfiguration_Path_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        public String Path
        {
            get { return path; }
            set
            {
                // SetValue receives the current value, the new one, a delegate that stores it and
                // raises the change notification, and the property name; the field itself changes
                // only inside that delegate.
                this.SetValue(this.path, value, delegate (string b)
                {
                    this.path = b;
                    base.OnPropertyChanged("Path", PropertyModifications.Data);
                    return;
                }, "Path", true);
            }
        }

        [StringParameterType(Name = "StorageConfiguration_Name", ResourceType = typeof(Resources), Prompt = "StorageConfiguration_Name_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        public String Name
        {
            get { return name; }
            set
            {
                this.SetValue(this.name, value, delegate (string b)
                {
                    this.name = b;
                    base.OnPropertyChanged("Name", PropertyModifications.Data);
                    return;
                }, "Name", true);
            }
        }

        #endregion
        #region Constructors

        public StorageConfiguration()
        {

            this.identifier = Guid.NewGuid();

            this.path = null;
            this.name = null;
        }
        public StorageConfiguration(String inPath, String inName)
        {

            this.identifier = Guid.NewGuid();

            this.path = inPath;
            this.name = inName;
        }
        /// <summary>
        /// Only this constructor keeps a caller-given identifier, which may be Guid.Empty and so
        /// leaves the Identifier setter open for one assignment.
        /// </summary>
        public StorageConfiguration(Guid inIdentifier, String inPath, String inName)
        {
            this.identifier = inIdentifier;

            this.path = inPath;
            this.name = inName;

        }

        #endregion
        #region IO Constructors

        /// <summary>
        /// Reader-based creation reads the base first, then identifier, path and name under the
        /// same keys and in the same order WriteRaw uses.
        /// </summary>
        protected StorageConfiguration(IReader inReader)
            : base(inReader)
        {
            this.identifier = inReader.ReadGuid("Identifier");

            this.path = inReader.ReadString("Path");
            this.name = inReader.ReadString("Name");
        }

        #endregion
        #region Copy Constructors

        public StorageConfiguration(StorageConfiguration inStorageConfiguration)
            : this(inStorageConfiguration, null)
        {
            
        }
        public StorageConfiguration(StorageConfiguration inStorageConfiguration, CopyingInfos inInfos)
            : base(inStorageConfiguration, inInfos)
        {
            // A copy gets a new identifier rather than the source's; since Equals ignores the
            // identifier, a copy still compares equal to its source.
            this.identifier = Guid.NewGuid();

            this.path = inStorageConfiguration.path;
            this.name = inStorageConfiguration.name;
        }

        #endregion
        #region Overrides of Object

        public override string ToString()
        {
            return "StorageConfiguration";
        }

        public override bool Equals(Object obj)
        {
            var other = obj as StorageConfiguration;
            if (other == null)
                return false;
            return Equals(other);
        }

        /// <summary>
        /// Hash follows Equals: it is built from path and name only, compared ordinally.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = this.path == null ? 0 : StringComparer.Ordinal.GetHashCode(this.path);
                // unchecked lets the multiply by 397 wrap instead of throwing even in a checked
                // build. With both fields null the hash is 0; with only path null it is just the
                // name's ordinal hash, since 0 * 397 is 0.
                return hash * 397 ^ (this.name == null ? 0 : StringComparer.Ordinal.GetHashCode(this.name));
            }
        }

        #endregion
        #region Implementation of ISimilarity

        /// <summary>
        /// Applies the same path and name test as Equals, but then defers to the base similarity
        /// check, which Equals does not consult.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            var other = inOther as StorageConfiguration;
            if (other == null)
                return false;

            if (!string.Equals(this.path, other.path, StringComparison.Ordinal))
                return false;
            if (!string.Equals(this.name, other.name, StringComparison.Ordinal))
                return false;

            return base.IsSimilar(other);
        }

        #endregion
        #region Implementation of IEquatable<StorageConfiguration>

        /// <summary>
        /// Compares only path and name, ordinally, so "Models" and "models" differ; the identifier
        /// and base state play no part.
        /// </summary>
        public bool Equals(StorageConfiguration other)
        {
            if (other == null)
                return false;

            if (!string.Equals(this.path, other.path, StringComparison.Ordinal))
                return false;
            if (!string.Equals(this.name, other.name, StringComparison.Ordinal))
                return false;

            return true;
        }
        #endregion
        #region IEqualisable. Overrides of Editable

        /// <summary>
        /// Copies path and name from inOther through the public setters, so each changed field
        /// raises its change notification; the identifier is never copied. Returns true if either
        /// field changed, and false when both already match or inOther is not a
        /// StorageConfiguration.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            var other = inOther as StorageConfiguration;
            if (other == null)
                return false;

            var hasChanged = false;

            if (!string.Equals(this.path, other.path, StringComparison.Ordinal))
            {
                this.Path = other.path;
                hasChanged = true;
            }
            if (!string.Equals(this.name, other.name, StringComparison.Ordinal))
            {
                this.Name = other.name;
                hasChanged = true;
            }

            return hasChanged;
        }

        #endregion
        #region Implementation of IKnownObject

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Supplies the DataContract serializer with all types registered in the application's
            // known-object factory.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IBaseObject.

        private static readonly Guid TypeIdentifier = new Guid("AD010104-728E-4D4B-91B8-C55A66D6CD48");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier; 
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The parameterless factory yields a configuration with a new identifier and null path
            // and name.
            return () => new StorageConfiguration();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new StorageConfiguration(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(StorageConfiguration) };
        }

        #endregion
        #region Implementation of ICopyable.

        public override object Clone()
        {
            return new StorageConfiguration(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new StorageConfiguration(this, inInfos);
        }

        #endregion

        #region IO Methodes

        /// <summary>
        /// Order is identifier, path, name after the base fields; ReadRaw and the reader
        /// constructor must read in exactly this order.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 bytesWritten = base.WriteRaw(inWriter);

            bytesWritten += inWriter.WriteGuid("Identifier", ref this.identifier);
            bytesWritten += inWriter.WriteString("Path", ref this.path);
            bytesWritten += inWriter.WriteString("Name", ref this.name);

            return bytesWritten;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.identifier = inReader.ReadGuid("Identifier");
            this.path = inReader.ReadString("Path");
            this.name = inReader.ReadString("Name");
        }

        #endregion
    }
}
