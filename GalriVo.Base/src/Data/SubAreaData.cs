using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data
{
    /// <summary>
    ///     Describe a sub area.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SubAreaData : ObjectInEditable, IEquatable<SubAreaData>
    {
        #region Fields

        /// <summary>
        /// Backing field for Name. Constructors and the copy constructor may write it directly, but
        /// edits should go through the Name setter so they stay undoable.
        /// </summary>
        private string name;

        #endregion

        #region ITitleProvider Members

        /// <summary>
        ///     Gets the name of the sub area.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Name
        {
            get { return name; }
            // SetValue receives the old value, the new value, an apply delegate and the property
            // name. The delegate is the only code that writes the field and raises
            // PropertyChanged, so undo and redo can replay the change.
            set { SetValue(name, value, v => { name = v; OnPropertyChanged("Name"); }, "Name"); }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SubAreaData" /> class.
        /// </summary>
        public SubAreaData()
        {
            // The parameterless constructor is used by the known-object factory delegate and by
            // deserialization. It writes the field directly, so no undo step or change
            // notification is produced.
            name = null;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SubAreaData" /> class.
        /// </summary>
        public SubAreaData(IEditable inEditable) : base(inEditable)
        {
            // This goes through the Name setter rather than the field, so it passes through
            // SetValue after the base constructor has bound the editable.
            Name = null;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SubAreaData" /> class.
        /// </summary>
        public SubAreaData(SubAreaData inSubAreaData) : base(inSubAreaData)
        {
            // The name is copied through the setter after the base copy constructor runs, so any
            // base state the setter relies on is already in place.
            Name = inSubAreaData.Name;
        }

        #endregion
        #region IEquatable<SubAreaData> Members

        /// <summary>
        /// Returns the raw name, which may be null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a SubAreaData becomes null here, and the typed Equals returns
            // false for null.
            return Equals(obj as SubAreaData);
        }

        public override int GetHashCode()
        {
            // The hash is based on Name, compared ordinally as in Equals, so equal sub areas share
            // a hash code.
            return name == null ? 0 : StringComparer.Ordinal.GetHashCode(name);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps the method from being stripped, because it is reached only by name through the
        /// KnownType attribute on the class.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Resolved when the serializer needs the type list, so every type registered with the
            // current application context can appear in serialized data.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier. Changing it would stop existing data
        /// from matching this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("99C5FA21-A1E5-4BE6-BC78-C037776788AD");

        public bool Equals(SubAreaData other)
        {
            if (other == null)
            {
                return false;
            }
            // Names are compared ordinally, so "a" and "A" are different names. Equalise compares
            // with CurrentCulture instead.
            if (string.Equals(name, other.name, StringComparison.Ordinal) == false)
            {
                return false;
            }
            // Base-class state must also match for two sub areas to be equal.
            return base.Equals(other);
        }

        #region IEqualisable Members
        public override bool Equalise(object inOther)
        {
            //	We need to have the isEqualised tag as, even if we have got a success when an element
            //	is set, another failure might happens over the whole equalisation.
            //	However, we need to avoid trigger the equalised event when there is no change.
            //	That's why, when we set an element, we set the isEqualised to true but we don't trigger
            //	the event.
            //	Note that we might also simply trigger the event in the setting methods, but this might
            //	lead to many events instead of one.
            SubAreaData subAreaData = inOther as SubAreaData;
            // Anything that is not a SubAreaData is left untouched and reported as "no change".
            if (subAreaData == null)
            {
                return false;
            }
            bool isEqualised = false;

            // The setter runs only when the names differ, so an equal name produces no undo step
            // and no notification.
            if (string.Equals(name, subAreaData.name, StringComparison.CurrentCulture) == false)
            {
                Name = subAreaData.name;
                isEqualised = true;
            }

            // True only when the name was actually assigned.
            return isEqualised;
        }
        #endregion

        #region IIdentifiable Members
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region IKnownObject Members

        /// <summary>
        ///     Gets the instanciate delegate for the object.
        /// </summary>
        /// <returns>The instanciate delegate for the object.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Creates a blank instance, with a null name and no editable, for the known-object
            // factory.
            return () => new SubAreaData();
        }

        /// <summary>
        ///     Gets the types that can be serialized by a serializer.
        /// </summary>
        /// <returns>The types that can be serialized.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This method build a array containing all the know types. It is then safe.")]
        public override Type[] GetKnownTypes()
        {
            // Only this class is listed here. Known types in general come from GetKnownType.
            return new[]
                       {
                           typeof (SubAreaData)
                       };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // The copy constructor carries over both the base state and the name.
            return new SubAreaData(this);
        }

        #endregion
    }
}
