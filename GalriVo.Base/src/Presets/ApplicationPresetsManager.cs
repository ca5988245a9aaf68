/*
 * Owns one ApplicationPresets and persists it as a file in the settings directory, using
 * XmlSerializer format. The presets are loaded lazily, the first time ApplicationPresets or Reset
 * is read. Load replaces what it finds with fresh empty presets, and saves those, when the file
 * fails to load, holds no items, or has its Reset flag set. As an Editable the manager also
 * copies, clones and writes itself through IReader/IWriter. Both the presets and the loaded flag
 * are carried along, so a rebuilt manager that was already loaded does not read the file again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Presets
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class ApplicationPresetsManager : Editable, IApplicationPresetsManager, ISerializableToFile<ApplicationPresets>
    {
        #region Private Members

        /// <summary>
        /// Serves both as the file name and as the key under which WriteRaw stores the presets.
        /// </summary>
        private const string ApplicationPresetsDoc = "ApplicationPresets";

        private static readonly Guid TypeIdentifier = new Guid("75D60709-A531-4B83-8767-9AEA63661CD3");

        /// <summary>
        /// False until Load runs; both property getters check it and load on first access.
        /// </summary>
        private bool applicationPresetsLoaded;
        private ApplicationPresets applicationPresets;
        #endregion

        #region Public Properties

        public IApplicationPresets ApplicationPresets
        {
            get
            {
                if (!applicationPresetsLoaded)
                {
                    // The first read triggers Load, which leaves a non-null presets object whether
                    // or not the file could be read.
                    Load();
                }
                return applicationPresets;
            }
            // Setting neither loads nor marks the presets as loaded. A value that is not an
            // ApplicationPresets becomes null through the as cast.
            set { applicationPresets = value as ApplicationPresets; }
        }

        public bool Reset
        {
            get
            {
                if (!applicationPresetsLoaded)
                {
                    Load();
                }
                return applicationPresets.Reset;
            }
            set
            {
                // The callback stores the flag in the held presets and raises a Data
                // property-change notification.
                this.SetValue(applicationPresets.Reset, value, b =>
                    {
                        applicationPresets.Reset = b;
                        OnPropertyChanged("Reset", PropertyModifications.Data);
                    }, "Reset", true);
            }
        }
        #endregion

        #region Constructors

        public ApplicationPresetsManager()
            : base()
        {
            applicationPresetsLoaded = false;
            // Goes through the property setter, which does not trigger Load, so the file is read
            // only on the first get.
            ApplicationPresets = new ApplicationPresets();
        }

        private ApplicationPresetsManager(IReader inReader)
            : base(inReader)
        {
            // Reads the keys WriteRaw writes. A restored true flag means later reads skip the
            // file.
            applicationPresetsLoaded = inReader.ReadBool("applicationPresetsLoaded");
            applicationPresets = inReader.ReadReadable<ApplicationPresets>(ApplicationPresetsDoc);
        }

        public ApplicationPresetsManager(ApplicationPresetsManager inApplicationPresetsManager)
            : this(inApplicationPresetsManager, null)
        {
        }

        public ApplicationPresetsManager(ApplicationPresetsManager inApplicationPresetsManager, CopyingInfos inInfos)
            : base(inApplicationPresetsManager, inInfos)
        {
            applicationPresetsLoaded = inApplicationPresetsManager.applicationPresetsLoaded;
            // Reading the source's ApplicationPresets property loads the source from its file
            // first, if the source had not been loaded yet.
            ApplicationPresets = (inApplicationPresetsManager.ApplicationPresets != null) ?
                (ApplicationPresets)inApplicationPresetsManager.ApplicationPresets.Clone() : new ApplicationPresets();
        }
        #endregion

        #region Overrides from Editable

        public override string ToString()
        {
            return Resources.ApplicationPresets_Title;
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.options";
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            applicationPresets = new ApplicationPresets();
        }


        #endregion
        #region Implementation of ISerializableToFile
        /// <summary>
        /// Always returns true. Example: a file holding three presets with Reset set is discarded,
        /// and an empty ApplicationPresets with Reset false is written in its place. A file with no
        /// items is likewise replaced on every load.
        /// </summary>
        public bool Load()
        {
            try
            {
                applicationPresets = this.LoadFromFile();
            }
            catch (Exception ex)
            {
                // A read failure is logged and then handled like a missing file, falling through
                // to reinitialization.
                applicationPresets = null;
                LogHelper.Exception("ApplicationPresetsManager.Load", ex);
            }
            // Marked loaded before the checks, so the getters never call Load again, even after a
            // failure.
            applicationPresetsLoaded = true;
            if (applicationPresets != null && !applicationPresets.IsEmpty && !applicationPresets.Reset)
            {
                return true;
            }

            Initialize();
            this.SaveToFile();

            return true;
        }

        public bool Save()
        {
            return this.SaveToFile();
        }

        public string Filename
        {
            get { return ApplicationPresetsDoc; }
        }

        public string Directory
        {
            get { return ApplicationContext.Current.SettingsDirectory; }
        }

        public SerializerType Format
        {
            get { return SerializerType.XmlSerializer; }
        }

        /// <summary>
        /// Returns the held presets as they are, without triggering Load.
        /// </summary>
        public ApplicationPresets GetObjectToSerialize()
        {
            return applicationPresets;
        }
        #endregion

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Overrides of Editable

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new ApplicationPresetsManager();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) =>
            {
                return new ApplicationPresetsManager(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ApplicationPresetsManager) };
        }
        #endregion

        #region Implementation of ICloneable

        public override object Clone()
        {
            return new ApplicationPresetsManager(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new ApplicationPresetsManager(this, inInfos);
        }
        #endregion

        #region Implementation of IWritable

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteBool("applicationPresetsLoaded", applicationPresetsLoaded);
            // Written after the base fields and the loaded flag; ReadRaw and the reader
            // constructor read them back in this order under the same keys.
            size += inWriter.WriteWritable(ApplicationPresetsDoc, applicationPresets);
            return size;
        }
        #endregion

        #region Implementation of IReadable

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            applicationPresetsLoaded = inReader.ReadBool("applicationPresetsLoaded");
            applicationPresets = inReader.ReadReadable<ApplicationPresets>(ApplicationPresetsDoc);
        }

        #endregion
    }
}
