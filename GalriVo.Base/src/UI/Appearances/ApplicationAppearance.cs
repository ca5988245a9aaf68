/*
 * Holds an application's UI appearance: a Reset flag plus a list of per-item appearances, where
 * each entry may be any of the listed ItemAppearance subtypes. The same data travels three ways.
 * DataContract and XML serialization work on the public properties. The IWriter/IReader path has
 * WriteRaw and ReadRaw extend the base identifier with Reset and Items. The known-object delegates
 * create instances for a factory. Lookups and AddOrUpdate hand the work to list extension methods
 * on Items.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ICloneable = GalriVo.Base.Types.ICloneable;

namespace GalriVo.Base.UI.Appearances
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ApplicationAppearance :
        ItemAppearance,
        IApplicationAppearance, 
        IKnownObject, 
        ICloneable, 
        IEquatable<ApplicationAppearance>
    {
        #region Accessors && Properties

        #region Reset

        [DataMember]
        public bool Reset { get; set; }

        #endregion

        #region Items

        /// <summary>
        /// XmlSerializer needs one element name for each concrete subtype to round-trip this
        /// polymorphic list, so a new appearance subtype stored here needs its own attribute.
        /// </summary>
        [DataMember]
        [XmlArrayItem("Item", typeof(ItemAppearance))]
        [XmlArrayItem("Panel", typeof(PanelAppearance))]
        [XmlArrayItem("Window", typeof(WindowAppearance))]
        [XmlArrayItem("RecentDocs", typeof(RecentDocuments))] //recentdocuments
        [XmlArrayItem("Dashboard", typeof(DashboardAppearance))] //dashboard
        [XmlArrayItem("DashboardPanel", typeof(DashboardPanelAppearance))]
        [XmlArrayItem("ScenePanel", typeof(ScenePanelAppearance))]
        public List<ItemAppearance> Items { get; set; }

        #endregion

        #region IsEmpty

        /// <summary>
        /// True when Items is null or has no entries; Reset and the identifier are not considered.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (Items != null && Items.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Ctors

        public ApplicationAppearance() : base()
        {
            Reset = false;
            Items = new List<ItemAppearance>(20);
        }

        #endregion

        #region Readable Ctors

        /// <summary>
        /// Reads the base identifier first, then Reset and Items, under the same names WriteRaw
        /// writes; keep both in step when adding fields.
        /// </summary>
        protected ApplicationAppearance(IReader inReader) : base(inReader)
        {
            Reset = inReader.ReadBool("Reset");
            Items = inReader.ReadReadableList<ItemAppearance>("Items");
        }

        #endregion

        #region Copy Ctors

        public ApplicationAppearance(ApplicationAppearance inApplicationAppearance)
            : base(inApplicationAppearance)
        {
            Reset = inApplicationAppearance.Reset;
            // Copies the list but not its entries, so a clone shares each ItemAppearance object
            // with the source, and editing an entry affects both.
            Items = inApplicationAppearance.Items != null
                        ? new List<ItemAppearance>(inApplicationAppearance.Items)
                        : new List<ItemAppearance>(20);
        }

        #endregion

        #region Equals

        /// <summary>
        /// The "as" test also accepts subclasses; any other type, or null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ApplicationAppearance;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        /// <summary>
        /// Uses the reference-identity hash, which does not depend on Reset, Items or the
        /// identifier.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region IApplicationAppearance

        public ItemAppearance Get(string inUiItemIdentifier)
        {
            return Items.Get(inUiItemIdentifier);
        }

        public TItemAppearance Get<TItemAppearance>(string inUiItemIdentifier) 
            where TItemAppearance : ItemAppearance
        {
            return Items.Get<TItemAppearance>(inUiItemIdentifier);
        }

        #endregion

        #region AddOrUpdate

        public void AddOrUpdate(ItemAppearance inItemAppearance)
        {
            Items.AddOrUpdate(inItemAppearance);
        }

        #endregion

        #region KnownObject

        /// <summary>
        /// Reached only by name through the KnownType attribute, so renaming it breaks that
        /// attribute; it hands DataContractSerializer every type registered with the current
        /// context's known-object factory.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Compares Reset, then the item lists through ListEquals, then the base identifier; the
        /// first difference ends the check.
        /// </summary>
        public bool Equals(ApplicationAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            if (Reset != other.Reset)
            {
                return false;
            }

            if (!Items.ListEquals(other.Items))
            {
                return false;
            }

            return base.Equals(other);
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Constant identifier this type reports through GetTypeIdentifier; it differs from the one
        /// ItemAppearance reports.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x520CBABF, 0x6DFE, 0x4D92, 0x98, 0xCB, 0xA8,
                                                               0x8F, 0xA3, 0xAF, 0x80, 0x6E);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Supplies a factory for a blank instance; the next override supplies one that builds an
        /// instance straight from a reader.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ApplicationAppearance();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new ApplicationAppearance(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ApplicationAppearance) };
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new ApplicationAppearance(this);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Base fields are written first; the returned total is the sum of the values each writer
        /// call reports.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var sum = base.WriteRaw(inWriter);
            sum += inWriter.WriteBool("Reset", Reset);
            sum += inWriter.WriteWritables("Items", Items);
            return sum;
        }

        #endregion

        #region IReadable

        /// <summary>
        /// Mirrors WriteRaw: the base fields, then Reset, then Items, which replaces the current
        /// list with the one just read.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            Reset = inReader.ReadBool("Reset");
            Items = inReader.ReadReadableList<ItemAppearance>("Items");
        }

        #endregion

        #endregion
    }
}
