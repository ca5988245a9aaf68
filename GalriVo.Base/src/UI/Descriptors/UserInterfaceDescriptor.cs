/*
 * Holds the main menu bar descriptor, the main toolbar descriptor and a Reset flag as one
 * data-contract object that can be compared, cloned and created by the known-object factory. A new
 * instance starts with an empty menu bar and an empty toolbar. IsEmpty reports whether either part
 * holds any entries. Equality treats a null part as equal only to another null part; otherwise it
 * uses the part's own Equals.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.UI.Descriptors
{
    [DataContract]
    [KnownType("GetKnownType")]
    public class UserInterfaceDescriptor : IUserInterfaceDescriptor, IKnownObject, GalriVo.Base.Types.ICloneable, IEquatable<UserInterfaceDescriptor>
    {
        [DataMember]
        public bool Reset { get; set; }

        private MenubarDescriptor mainMenubar;
        [DataMember]
        public MenubarDescriptor MainMenubar
        {
            get { return mainMenubar; }
            set
            {
                // When the new value equals the current one, the existing instance is kept and the
                // assignment is skipped; null is always stored.
                if ((value != null) && (value.Equals(mainMenubar))) return;
                mainMenubar = value;
            }
        }

        private ToolbarDescriptor mainToolbar;
        [DataMember]
        public ToolbarDescriptor MainToolbar
        {
            get { return mainToolbar; }
            set
            {
                // Same rule as MainMenubar: an equal toolbar leaves the current instance in place.
                if ((value != null) && (value.Equals(mainToolbar))) return;
                mainToolbar = value;
            }
        }

        /////////////////////////////////////////////////////////////////

        #region Constructors 

        public UserInterfaceDescriptor()
        {
            Reset = false;
            mainMenubar = new MenubarDescriptor();
            mainToolbar = new ToolbarDescriptor();
        }

        public UserInterfaceDescriptor(UserInterfaceDescriptor inUserInterfaceDescriptor)
        {
            Reset = inUserInterfaceDescriptor.Reset;
            // Deep copy through Clone; a null source menu bar or toolbar stays null in the copy.
            mainMenubar = (inUserInterfaceDescriptor.mainMenubar != null) ? (MenubarDescriptor)inUserInterfaceDescriptor.mainMenubar.Clone() : null;
            mainToolbar = (inUserInterfaceDescriptor.mainToolbar != null) ? (ToolbarDescriptor)inUserInterfaceDescriptor.mainToolbar.Clone() : null;
        }

        #endregion

        /////////////////////////////////////////////////////////////////

        #region System.Object overrides

        public override bool Equals(object obj)
        {
            var other = obj as UserInterfaceDescriptor;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region IUserInterface Etc ...

        public bool IsEmpty
        {
            get
            {
                // Any menu or toolbar item makes the descriptor non-empty. Null parts and null or
                // zero-count lists all count as empty, so a descriptor with both parts null
                // reports true.
                if ((mainMenubar != null) && (mainMenubar.Menus != null) && (mainMenubar.Menus.Count > 0)) return false;
                if ((mainToolbar != null) && (mainToolbar.Items != null) && (mainToolbar.Items.Count > 0)) return false;
                return true;
            }
        }
        #endregion

        #region Equals Etc ...

        /// <summary>
        /// Called by name from the KnownType attribute to list every type held by the current
        /// application context's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public bool Equals(UserInterfaceDescriptor other)
        {
            if (other == null) return false;
            if (Reset != other.Reset) return false;

            // Each part is checked only if at least one side has it. Both null passes, exactly one
            // null fails, and two non-null parts must be equal by their own Equals.
            if ((mainMenubar != null) || (other.mainMenubar != null))
            {
                if ((mainMenubar == null) || (other.mainMenubar == null)) return false;
                if (!mainMenubar.Equals(other.mainMenubar)) return false;
            }

            if ((mainToolbar != null) || (other.mainToolbar != null))
            {
                if ((mainToolbar == null) || (other.mainToolbar == null)) return false;
                if (!mainToolbar.Equals(other.mainToolbar)) return false;
            }
            return true;
        }

        private static readonly Guid TypeIdentifier = new Guid("E24FA977-0CA7-4FFB-B0A5-A3326F1E0962");
        public Guid GetTypeIdentifier()
        {
            return UserInterfaceDescriptor.TypeIdentifier;
        }
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory's parameterless creator, which yields a descriptor with a fresh empty
            // menu bar and toolbar.
            return () => new UserInterfaceDescriptor();
        }
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Ignores the reader and returns null.
            return reader => null;
        }
        public Type[] GetKnownTypes()
        {
            return new[] { typeof(UserInterfaceDescriptor) };
        }
        public object Clone()
        {
            return new UserInterfaceDescriptor(this);
        }

        #endregion
    }
}
