/*
 * Describes a toolbar as a name plus an ordered list of item descriptors (buttons, menu items,
 * separators, submenus) that can be serialized through data contracts and XML. Clone calls the
 * copy constructor. Equality compares the name, then the items, then the base descriptor state.
 * The known-object members give the factory a fixed type identifier and a parameterless creator.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Context;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Descriptors
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class ToolbarDescriptor : ItemDescriptor, IEquatable<ToolbarDescriptor>
    {
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Each XmlArrayItem entry tells XmlSerializer which element name to write and read for a
        /// listed subtype; for example, a ButtonDescriptor entry becomes a Button element.
        /// </summary>
        [DataMember]
        [XmlArrayItem("Button", typeof(ButtonDescriptor))]
        [XmlArrayItem("MenuItem", typeof(MenuItemDescriptor))]
        [XmlArrayItem("Separator", typeof(SeparatorDescriptor))]
        [XmlArrayItem("SubMenu", typeof(SubMenuDescriptor))]
        public List<ItemDescriptor> Items { get; set; }

        /////////////////////////////////////////////////////////////////

        #region Constructors 

        public ToolbarDescriptor()
            : base()
        {
            Name = "toolbar";
            // Starts empty, with room for 20 entries before the list has to grow.
            Items = new List<ItemDescriptor>(20);
        }

        public ToolbarDescriptor(ToolbarDescriptor inToolbarDescriptor)
            : base(inToolbarDescriptor)
        {
            this.Name = inToolbarDescriptor.Name;
            // The list is new, so adding or removing items on the copy leaves the source list
            // alone, but the item descriptors themselves are shared with the source. A null source
            // list yields an empty one, so a freshly copied toolbar never has null Items.
            this.Items = inToolbarDescriptor.Items != null ? new List<ItemDescriptor>(inToolbarDescriptor.Items) : new List<ItemDescriptor>(20);
        }

        #endregion
        
        /////////////////////////////////////////////////////////////////

        #region System.Object overrides

        public override bool Equals(object obj)
        {
            var other = obj as ToolbarDescriptor;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Equals Etc ...

        /// <summary>
        /// Reached by name through the KnownType attribute. It hands the serializer every type
        /// registered with the current application context's known-object factory, so that context
        /// must exist before serializing.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(ToolbarDescriptor other)
        {
            if (other == null) return false;
            // Names compare ordinally, so "Toolbar" and "toolbar" count as different.
            if (!string.Equals(this.Name, other.Name, StringComparison.Ordinal)) return false;
            if (!EqualsExtension.ListEquals(this.Items, other.Items)) return false;
            return base.Equals(other);
        }

        private static readonly Guid TypeIdentifier = new Guid("1E9A1F09-9B3E-4FAB-96D0-2DA80CB120B9");
        public override Guid GetTypeIdentifier()
        {
            return ToolbarDescriptor.TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ToolbarDescriptor();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => null;
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(ToolbarDescriptor) };
        }
        public override object Clone()
        {
            return new ToolbarDescriptor(this);
        }

        #endregion
    }
}
