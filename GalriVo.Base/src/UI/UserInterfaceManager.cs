/*
 * Keeps the main window's menus, toolbar and Reset flag in one UserInterfaceDescriptor. The
 * descriptor is read lazily from an XML file in the settings directory the first time
 * UserInterfaceDescriptor or Reset is read. Load falls back to Initialize when the file is
 * missing, unreadable, empty or flagged for reset, and saves the result straight away. Initialize
 * prefers a descriptor from ApplicationContext.GetUserInterfaceDescriptor and otherwise builds a
 * default File, Edit and Help menubar and an undo, redo and quit toolbar. The class also supports
 * known-object registration, cloning, copying and equality by descriptor.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Licenses;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters;
using GalriVo.Base.Properties;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Services;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Descriptors;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

#endregion


namespace GalriVo.Base.UI
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class UserInterfaceManager :
        Editable,
        IUserInterfaceManager, 
        ISerializableToFile<UserInterfaceDescriptor>,
        IEquatable<UserInterfaceManager>
    {
        #region private member

        /// <summary>
        /// Document name returned by Filename.
        /// </summary>
        private const string UserInterfaceDoc = "UserInterface";
        
        /// <summary>
        /// Set by Load, including after a failed read, so the getters trigger at most one load.
        /// </summary>
        private bool userInterfaceLoaded;
        private UserInterfaceDescriptor userInterfaceDescriptor;

        #endregion


        #region public properties

        private static readonly Guid TypeIdentifier = new Guid("44CBFC05-BBEA-4039-B35D-59D5FB5E6F09");

        [SuppressMessage("ReSharper", "ConvertToAutoPropertyWithPrivateSetter")]
        public IUserInterfaceDescriptor UserInterfaceDescriptor
        {
            get {
                // The first read runs Load, which may rewrite the file with defaults.
                if (!userInterfaceLoaded)
                    Load();
                
                return userInterfaceDescriptor;
            }
            set {
                // A value that is not a UserInterfaceDescriptor is stored as null; the loaded flag
                // is not changed.
                userInterfaceDescriptor = value as UserInterfaceDescriptor;
            }
        }
        

        /// <summary>
        /// Exposes the flag as a boolean parameter labelled by the Command_ResetUserInterface
        /// resource.
        /// </summary>
        [BooleanParameterType(Name = "Command_ResetUserInterface", ResourceType = typeof(Resources))]
        public bool Reset {
            get {
                if (!userInterfaceLoaded)
                    Load();

                return userInterfaceDescriptor.Reset;
            }
            set {
                // The change goes through SetValue and raises PropertyChanged for "Reset", which
                // ResetUserInterfaceCommand uses to refresh its state.
                SetValue(userInterfaceDescriptor.Reset, value, delegate(bool b){
                    userInterfaceDescriptor.Reset = b;
                    OnPropertyChanged("Reset", PropertyModifications.Data);
                }, "Reset", true);
            }
        }
        
        #endregion


        #region constructors

        public UserInterfaceManager()
        {
            // Starts unloaded with an empty placeholder descriptor, so the first property read
            // triggers Load.
            userInterfaceLoaded = false;
            userInterfaceDescriptor = new UserInterfaceDescriptor();
        }
        public UserInterfaceManager(UserInterfaceManager inUserInterfaceManager)
            : this(inUserInterfaceManager, null)
        {
        }
        public UserInterfaceManager(UserInterfaceManager inUserInterfaceManager, CopyingInfos inInfos)
            : base(inUserInterfaceManager, inInfos)
        {
            // Reads the source's field directly, so copying never loads the source. The descriptor
            // is cloned rather than shared, and a null one becomes a fresh descriptor.
            userInterfaceDescriptor = inUserInterfaceManager.userInterfaceDescriptor != null ?
                (UserInterfaceDescriptor) inUserInterfaceManager.userInterfaceDescriptor.Clone() :
                new UserInterfaceDescriptor();
            userInterfaceLoaded = inUserInterfaceManager.userInterfaceLoaded;
        }
        
        #endregion


        #region public methods

        public override string ToString()
        {
            return Resources.UserInterfaceDescriptor_Title;
        }
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.options";
        }
        
        [SuppressMessage("ReSharper", "StringLiteralTypo")]
        private void Initialize()
        {
            // The null-conditional call yields null when no provider delegate is set. A provider
            // result of another type also becomes null through as, and either case leads to the
            // built-in layout.
            var userInterfaceDescriptor = ApplicationContext.GetUserInterfaceDescriptor?.Invoke() as UserInterfaceDescriptor;
            if (userInterfaceDescriptor == null) {
                userInterfaceDescriptor = new UserInterfaceDescriptor();
                
                #region menu
                
                // Each menu takes a resource-style name, and each item refers to a command by its
                // type.
                var fileMenu = new MenuDescriptor { Name = "Menu_File" };
                fileMenu.Items.Add(new MenuItemDescriptor(typeof(QuitCommand)));

                var editMenu = new MenuDescriptor { Name = "Menu_Edit" };
                editMenu.Items.Add(new MenuItemDescriptor(typeof(UndoCommand)));
                editMenu.Items.Add(new MenuItemDescriptor(typeof(RedoCommand)));

                // Help groups the options commands, both reset commands, the two submit commands,
                // license import and About, split by separators.
                var helpMenu = new MenuDescriptor { Name = "Menu_Help" };
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(EditOptionsCommand)));
                helpMenu.Items.Add(new SeparatorDescriptor());
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(ImportOptionsCommand)));
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(ExportOptionsCommand)));
                helpMenu.Items.Add(new SeparatorDescriptor());
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(ResetOptionsCommand)));
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(ResetUserInterfaceCommand)));
                helpMenu.Items.Add(new SeparatorDescriptor());

                helpMenu.Items.Add(new MenuItemDescriptor(typeof(SubmitProblemCommand)));
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(SubmitRequestCommand)));
                helpMenu.Items.Add(new SeparatorDescriptor());
                
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(ImportLicenseCommand)));
                helpMenu.Items.Add(new SeparatorDescriptor());
                helpMenu.Items.Add(new MenuItemDescriptor(typeof(AboutCommand)));

                // Cleared before adding, so these three menus are the only ones whatever the new
                // descriptor starts with.
                userInterfaceDescriptor.MainMenubar.Menus.Clear();
                userInterfaceDescriptor.MainMenubar.Menus.Add(fileMenu);
                userInterfaceDescriptor.MainMenubar.Menus.Add(editMenu);
                userInterfaceDescriptor.MainMenubar.Menus.Add(helpMenu);
                
                #endregion

                #region toolbar

                // Cleared the same way, leaving exactly undo, redo, a separator and quit.
                userInterfaceDescriptor.MainToolbar.Items.Clear();
                
                // undo/redo
                userInterfaceDescriptor.MainToolbar.Items.Add(new ButtonDescriptor(typeof(UndoCommand)));
                userInterfaceDescriptor.MainToolbar.Items.Add(new ButtonDescriptor(typeof(RedoCommand)));
                userInterfaceDescriptor.MainToolbar.Items.Add(new SeparatorDescriptor());
                
                // quit
                userInterfaceDescriptor.MainToolbar.Items.Add(new ButtonDescriptor(typeof(QuitCommand)));

                #endregion
            }

            // The local variable shadows the field; this assignment is where the result, provided
            // or built, reaches the field.
            this.userInterfaceDescriptor = userInterfaceDescriptor;
        }
        
        /// <summary>
        /// Always returns true, and read errors are logged and handled like a missing file. A
        /// descriptor that is present, non-empty and not flagged for reset is kept. Example: once
        /// Reset true has been saved, the next Load fails the last test, so Initialize replaces the
        /// layout and SaveToFile writes it over the old file.
        /// </summary>
        public bool Load()
        {
            try {
                userInterfaceDescriptor = this.LoadFromFile<UserInterfaceDescriptor>();
            }
            catch (Exception ex) {
                userInterfaceDescriptor = null;
                LogHelper.Exception("UserInterfaceManager.Load", ex);
            }

            // Marked loaded before the fallback so that later getter reads do not call Load again.
            userInterfaceLoaded = true;
            if (userInterfaceDescriptor != null && !userInterfaceDescriptor.IsEmpty && !userInterfaceDescriptor.Reset)
                return true;
            
            Initialize();
            this.SaveToFile();
            
            return true;
        }
        public bool Save()
        {
            return this.SaveToFile();
        }
        /// <summary>
        /// Filename, Directory and Format tell the file extension methods to use an XML document
        /// with this name in the settings directory.
        /// </summary>
        public string Filename { get { return UserInterfaceDoc; } }
        public string Directory { get { return ApplicationContext.Current.SettingsDirectory; } }
        public SerializerType Format { get { return SerializerType.XmlSerializer; } }
        /// <summary>
        /// Returns the live descriptor, so Save writes in-place edits.
        /// </summary>
        public UserInterfaceDescriptor GetObjectToSerialize()
        {
            return userInterfaceDescriptor;
        }


        public override bool Equals(object obj)
        {
            // Any argument that is not a UserInterfaceManager becomes null and compares unequal.
            return Equals(obj as UserInterfaceManager);
        }
        public bool Equals(UserInterfaceManager other)
        {
            if (other == null) return false;
            // object.Equals treats two nulls as equal and otherwise lets the descriptor's own
            // Equals decide; then the base class compares its state.
            if (!Equals(userInterfaceDescriptor, other.userInterfaceDescriptor)) return false;

            return base.Equals(other);
        }
        public override int GetHashCode()
        {
            // The hash depends only on the instance identity, not on the descriptor, so it stays
            // stable while the descriptor changes.
            return RuntimeHelpers.GetHashCode(this);
        }


        /// <summary>
        /// Named by the KnownType attribute; the data contract serializer calls it to get every
        /// type in the application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The new instance starts unloaded, like any manager built with the default
            // constructor.
            return delegate{ return new UserInterfaceManager(); };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() 
        {
            return delegate(IReader reader) { return null; };
        }

        public override Type[] GetKnownTypes()
        {
            return new[]{
                typeof(UserInterfaceManager)
            };
        }


        #region public methods

        /// <summary>
        /// Clone and Copy go through the copy constructors, which clone the descriptor instead of
        /// sharing it.
        /// </summary>
        public override object Clone()
        {
            return new UserInterfaceManager(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new UserInterfaceManager(this, inInfos);
        }

        #endregion

        #endregion
    }
}
