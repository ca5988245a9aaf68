/*
 * Keeps the application's appearance settings in one ApplicationAppearance object. That object is
 * read lazily from an XML file in the settings directory the first time the ApplicationAppearance
 * or Reset property is read. Load replaces a missing, unreadable, empty or reset-flagged file with
 * a fresh default object and writes it back at once, so a stored Reset flag takes effect on the
 * next load. For serializer and known-object registration the class returns a fixed type
 * identifier, a parameterless factory delegate and its own type. Clone and Copy build copies
 * through the copy constructors.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Properties;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.Appearances;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

#endregion

namespace GalriVo.Base.UI
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ApplicationAppearanceManager :
        Editable,
        IApplicationAppearanceManager,
        ISerializableToFile<ApplicationAppearance>
    {
        /// <summary>
        /// Document name returned by Filename, used when the settings are loaded and saved.
        /// </summary>
        private const string ApplicationAppearanceDoc = "ApplicationAppearance";
        /// <summary>
        /// False until Load has run; the getters check it so the file is read on first access
        /// rather than in the constructor.
        /// </summary>
        private bool applicationAppearanceLoaded;
        private ApplicationAppearance applicationAppearance;
 
        /// <summary>
        /// Constant returned by GetTypeIdentifier for every instance of this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("6C39A7EB-5215-4A7A-8B50-E6BE1BF87081");

        [SuppressMessage("ReSharper", "ConvertToAutoPropertyWithPrivateSetter")]
        public IApplicationAppearance ApplicationAppearance
        {
            // The first read runs Load, which touches the file system and may rewrite the file
            // with defaults.
            get {
                if (!applicationAppearanceLoaded)
                    Load();
                
                return applicationAppearance;
            }
            set {
                // Only the concrete ApplicationAppearance type is kept; any other
                // IApplicationAppearance is stored as null. Setting a value does not mark the
                // manager as loaded.
                applicationAppearance = value as ApplicationAppearance;
            }
        }
        
        public bool Reset {
            get {
                // Loading first makes the flag come from the file rather than from the placeholder
                // the constructor creates.
                if (!applicationAppearanceLoaded)
                    Load();

                return applicationAppearance.Reset;
            }
            set {
                // SetValue receives the old and new value plus a delegate that applies the change
                // and raises PropertyChanged for "Reset" as a data modification, which
                // ResetUserInterfaceCommand listens for.
                SetValue(applicationAppearance.Reset, value, delegate(bool b){
                    applicationAppearance.Reset = b;
                    OnPropertyChanged("Reset", PropertyModifications.Data);
                }, "Reset", true);
            }
        }

        public ApplicationAppearanceManager()
        {
            // The placeholder keeps the field non-null before any load, while the cleared flag
            // still forces Load on the first property read.
            applicationAppearanceLoaded = false;
            ApplicationAppearance = new ApplicationAppearance();
        }
        public ApplicationAppearanceManager(ApplicationAppearanceManager inApplicationAppearanceManager)
            : this(inApplicationAppearanceManager, null)
        {
        }
        public ApplicationAppearanceManager(ApplicationAppearanceManager inApplicationAppearanceManager, CopyingInfos inInfos)
            : base(inApplicationAppearanceManager, inInfos)
        {
            // The flag is captured before the source's ApplicationAppearance property is read
            // below; that read loads the source from file if it has not been loaded yet. A null
            // source appearance gives the copy a fresh default.
            applicationAppearanceLoaded = inApplicationAppearanceManager.applicationAppearanceLoaded;
            
            ApplicationAppearance = inApplicationAppearanceManager.ApplicationAppearance != null ?
                (ApplicationAppearance) inApplicationAppearanceManager.ApplicationAppearance.Clone() : 
                new ApplicationAppearance();
        }


        public override string ToString()
        {
            return Resources.ApplicationAppearance_Title;
        }
        
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.options";
        }
        private void Initialize()
        {
            applicationAppearance = new ApplicationAppearance();
        }
        
        
        /// <summary>
        /// Always returns true, and read errors are logged and treated like a missing file.
        /// Example: a file whose Reset flag was set fails the last test, so a default object
        /// replaces it and is saved over the old file.
        /// </summary>
        public bool Load()
        {
            try {
                applicationAppearance = this.LoadFromFile<ApplicationAppearance>();
            }
            catch (Exception ex) {
                applicationAppearance = null;
                LogHelper.Exception("ApplicationAppearanceManager.Load", ex);
            }

            // Marked loaded even after a failed read so the getters do not call Load again on
            // every access.
            applicationAppearanceLoaded = true;
            if (applicationAppearance != null && !applicationAppearance.IsEmpty && !applicationAppearance.Reset)
                return true;
            
            Initialize();
            this.SaveToFile();
            
            return true;
        }
        /// <summary>
        /// Writes the current appearance with the same file name, directory and format that Load
        /// reads.
        /// </summary>
        public bool Save()
        {
            return this.SaveToFile();
        }
        /// <summary>
        /// Filename, Directory and Format tell the file extension methods where and how to read and
        /// write; Format selects XML serialization.
        /// </summary>
        public string Filename { get { return ApplicationAppearanceDoc; } }
        public string Directory { get { return ApplicationContext.Current.SettingsDirectory; } }
        public SerializerType Format { get { return SerializerType.XmlSerializer; } }
        /// <summary>
        /// Returns the live field, so Save writes whatever has been changed on it in place.
        /// </summary>
        public ApplicationAppearance GetObjectToSerialize()
        {
            return applicationAppearance;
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
            return delegate{ return new ApplicationAppearanceManager(); };
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() 
        {
            return delegate(IReader reader) { return null; };
        }

        public override Type[] GetKnownTypes()
        {
            return new[]{
                typeof(ApplicationAppearanceManager)
            };
        }


        #region public methods

        /// <summary>
        /// Clone and Copy go through the copy constructors, which clone the appearance object
        /// instead of sharing it.
        /// </summary>
        public override object Clone()
        {
            return new ApplicationAppearanceManager(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new ApplicationAppearanceManager(this, inInfos);
        }

        #endregion
    }
}
