/*
 * Extends the panel record with a window state and a list of child appearances. Children can
 * themselves be panels or windows, so one window can hold a nested tree. Writing, reading,
 * equality and cloning all run the panel step first through the base, then handle State and
 * SubItems. Each child writes and reads itself through the writer's and reader's list calls.
 * Equality walks down the children through ListEquals, while cloning copies only the top-level
 * list.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Visuals;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.UI.Appearances
{
    /// <summary>
    /// A panel with a window state and nested child items.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class WindowAppearance :
        PanelAppearance,
        IEquatable<WindowAppearance>
    {
        #region Accessors && Properties

        #region State

        /// <summary>
        /// Defaults to Normal; written, read and compared as a single enum value.
        /// </summary>
        [DataMember]
        public WindowState State { get; set; }

        #endregion

        #region SubItems

        /// <summary>
        /// Nested items map only these three XML names; other types in SubItems have no XML element
        /// name here.
        /// </summary>
        [DataMember]
        [XmlArrayItem("Item", typeof(ItemAppearance))]
        [XmlArrayItem("Panel", typeof(PanelAppearance))]
        [XmlArrayItem("Window", typeof(WindowAppearance))]
        public List<ItemAppearance> SubItems { get; set; }

        #endregion

        #endregion        

        #region Methods

        #region Ctors

        public WindowAppearance() : base()
        {
            State = WindowState.Normal;
            // Starts with an empty child list, so SubItems is never null after this constructor.
            SubItems = new List<ItemAppearance>(20);
        }

        #endregion

        #region Readable Ctors

        /// <summary>
        /// The base constructors read identifier, width and height, then State and SubItems follow,
        /// the same order WriteRaw uses.
        /// </summary>
        protected WindowAppearance(IReader inReader) : base(inReader)
        {
            State = (WindowState)inReader.ReadEnumAsByte("State");
            SubItems = inReader.ReadReadableList<ItemAppearance>("SubItems");
        }

        #endregion

        #region Copy Ctors

        /// <summary>
        /// Shallow copy: new list, same child instances.
        /// </summary>
        public WindowAppearance(WindowAppearance inWindowAppearance) : base(inWindowAppearance)
        {
            State = inWindowAppearance.State;
            // A null source list gives an empty list rather than null.
            SubItems = inWindowAppearance.SubItems != null ? new List<ItemAppearance>(inWindowAppearance.SubItems) : new List<ItemAppearance>(20);
        }

        #endregion
        
        #region Equals

        public override bool Equals(object obj)
        {
            var other = obj as WindowAppearance;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Equal windows always have the same State, so this hash agrees with Equals; all
            // windows in the same state share one hash value.
            return State.GetHashCode();
        }

        #endregion

        #region KnownObject

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region IEquatable

        public bool Equals(WindowAppearance other)
        {
            if (other == null)
            {
                return false;
            }

            // Cheapest check first; the child list compare that follows can recurse through nested
            // windows.
            if (State != other.State)
            {
                return false;
            }

            if (!SubItems.ListEquals(other.SubItems))
            {
                return false;
            }

            // Resolves to the PanelAppearance overload, which checks both sizes and then the
            // identifier.
            return base.Equals(other);
        }

        #endregion

        #region IKnownObject

        private static readonly Guid TypeIdentifier = new Guid(0xE21FBD49, 0x85F2, 0x47DD, 0x97, 0x67, 0xB2,
                                                               0x12, 0xD7, 0x7D, 0x35, 0x60);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new WindowAppearance();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Uses the protected reader constructor, which reads the whole base chain in one pass.
            return reader => new WindowAppearance(reader);
        }

        public override Type[] GetKnownTypes()
        {
            // WindowState is listed so that its values serialize along with this type.
            return new Type[] {typeof (WindowAppearance), typeof (WindowState)};
        }

        #endregion

        #region ICloneable

        public override object Clone()
        {
            return new WindowAppearance(this);
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Order: panel fields, State as byte, SubItems; ReadRaw and the reader constructor must
        /// match it.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var sum = base.WriteRaw(inWriter);
            sum += inWriter.WriteEnumAsByte<WindowState>("State", (byte) State);
            // The writer's list call writes each child, and nested windows add their own State and
            // SubItems in turn.
            sum += inWriter.WriteWritables("SubItems", SubItems);
            return sum;
        }

        #endregion

        #region IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            State = (WindowState) inReader.ReadEnumAsByte("State");
            // Replaces the current child list with whatever the reader returns.
            SubItems = inReader.ReadReadableList<ItemAppearance>("SubItems");
        }

        #endregion

        #endregion
    }
}
