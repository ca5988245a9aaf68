/*
 * Holds the application's named presets as a list of typed Preset objects plus a Reset flag. The
 * same state can be serialized three ways: through DataContract attributes, through XmlSerializer
 * element mappings on the list, and through the program's own IReader/IWriter under the keys
 * "Reset" and "Items". Get and Get<TPreset> scan the list for an exact identifier match.
 * AddOrUpdate keeps at most one entry per identifier. The known-object members give a factory a
 * fixed type id and delegates that build an empty instance or one read back from an IReader.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Presets
{
    /// <summary>
    /// KnownType names the static GetKnownType method, so the data contract serializer accepts any
    /// type registered with the known-object factory among the Items.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class ApplicationPresets : IApplicationPresets, IEquatable<ApplicationPresets>
    {
        #region Private Members

        /// <summary>
        /// Fixed id returned by GetTypeIdentifier for the known-object factory.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D7F535FB-6B6F-416E-8B9B-5E6DF4C1B4CE");

        #endregion

        #region Public Properties

        [DataMember]
        public bool Reset { get; set; }

        /// <summary>
        /// Each XmlArrayItem maps an element name to one Preset subclass, which is how
        /// XmlSerializer writes and reads this list polymorphically.
        /// </summary>
        [DataMember]
        [XmlArrayItem("BoolPreset", typeof(BoolPreset))]
        [XmlArrayItem("BytePreset", typeof(BytePreset))]
        [XmlArrayItem("ColorPreset", typeof(ColorPreset))]
        [XmlArrayItem("DoublePreset", typeof(DoublePreset))]
        [XmlArrayItem("FloatPreset", typeof(FloatPreset))]
        [XmlArrayItem("IntPreset", typeof(IntPreset))]
        [XmlArrayItem("StringPreset", typeof(StringPreset))]
        public List<Preset> Items { get; set; }


        public bool IsEmpty
        {
            get
            {
                // Treats a null list the same as an empty one, so callers need no null check
                // before asking whether any presets exist.
                return (Items == null) || (Items.Count <= 0);
            }
        }

        #endregion

        #region Constructors

        public ApplicationPresets()
        {
            Reset = false;
            // The capacity of 20 only avoids early regrowth; the list still starts empty.
            Items = new List<Preset>(20);
        }

        protected ApplicationPresets(IReader inReader)
        {
            Reset = inReader.ReadBool("Reset");

            // The keys and their order here match Write: "Reset" first, then "Items".
            Items = inReader.ReadReadableList<Preset>("Items");
        }

        public ApplicationPresets(ApplicationPresets inApplicationPresets)
        {
            Reset = inApplicationPresets.Reset;
            // A null source list becomes a fresh empty list, so the copy always has a usable
            // Items.
            Items = (inApplicationPresets.Items != null) ?
                inApplicationPresets.Items.Clone() : new List<Preset>(20);
        }
        #endregion

        #region Overrides of Object
        public override bool Equals(object obj)
        {
           return Equals(obj as ApplicationPresets);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the first preset whose identifier matches ordinally (so case-sensitive), or null
        /// when none does; the scan is linear in the list length.
        /// </summary>
        public IPreset Get(string inIdentifier)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                IPreset preset = Items[i];
                if (String.Equals(preset.Identifier, inIdentifier, StringComparison.Ordinal))
                    return preset;
            }
            return null;
        }

        /// <summary>
        /// Same scan as Get, but the first match is cast with as. If that entry has another type
        /// the result is null, e.g. Get&lt;IntPreset&gt;("x") returns null when "x" holds a
        /// BoolPreset.
        /// </summary>
        public TPreset Get<TPreset>(string inIdentifier)
            where TPreset : class, IPreset
        {
            for (int i = 0; i < Items.Count; i++)
            {
                IPreset preset = Items[i];
                if (String.Equals(preset.Identifier, inIdentifier, StringComparison.Ordinal))
                    return preset as TPreset;
            }
            return null;
        }

        public void AddOrUpdate(IPreset inPreset)
        {
            var preset = inPreset as Preset;
            // An IPreset that is not a Preset subclass is silently ignored and never enters the
            // list.
            if (preset == null) return;

            // Walks backward so RemoveAt never shifts entries not yet visited; every entry with
            // the same identifier is removed.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                IPreset p = Items[i];
                if (String.Equals(p.Identifier, preset.Identifier, StringComparison.Ordinal))
                {
                    Items.RemoveAt(i);
                }
            }
            // The preset is appended, so updating an existing identifier moves it to the end of
            // the list.
            Items.Add(preset);
        }
        #endregion

        #region Private Methods

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of IEquatable<out ApplicationPresets>

        public bool Equals(ApplicationPresets other)
        {
            if (other == null)
            {
                return false;
            }
            if (Reset != other.Reset)
            {
                return false;
            }
            // The lists are compared through the ListEquals extension, only after the cheaper
            // Reset check passes.
            if (!Items.ListEquals(other.Items))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Implementation of IKnownObject

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ApplicationPresets();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new ApplicationPresets(reader);
            };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ApplicationPresets) };
        }
        #endregion

        #region Implementation of ICloneable
        public object Clone()
        {
            return new ApplicationPresets(this);
        }
        #endregion

        #region Implementation of IWritable
        public long Write(IWriter inWriter)
        {
            long size = inWriter.WriteBool("Reset", Reset);

            size += inWriter.WriteWritables("Items", Items);
            return size;
        }
        #endregion

        #region Implementation of IReadable
        public void Read(IReader inReader)
        {
            Reset = inReader.ReadBool("Reset");

            Items = inReader.ReadReadableList<Preset>("Items");
        }

        public virtual void AfterRead(IReader inReader)
        {

        }
        #endregion
    }
}
