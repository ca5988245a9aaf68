/*
 * Keeps the application's options objects and persists them as a header list in a DataContractJson
 * settings file. Instances come from the InstancesFactory base, and CreateInstances matches each
 * one by runtime type against headers already loaded, so loaded objects replace freshly built
 * ones. Reading OptionsHeaderList or Reset runs Load the first time. Import and Export point
 * Filename and Directory at another path by setting importexportFile around a Load or Save call.
 * Synchronize merges the list with a foreign serialization, keeping the later copy of each type.
 * Edits on any options object are re-raised as OptionsModified, while the document, naming, copy
 * and stream members throw InvalidOperationException.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.Properties;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Types;
using ICloneable = GalriVo.Base.Types.ICloneable;

namespace GalriVo.Base.Options
{
    public sealed class OptionsManager : InstancesFactory<IOptions>, IOptionsManager, ISerializableToFile<OptionsHeaderList>
    {
        #region Private Fields
        /// <summary>
        /// File name that Filename returns when no import or export path is set.
        /// </summary>
        private const string UserOptionsDoc = "Options";

        /// <summary>
        /// Static, so one lock is shared by every OptionsManager; it guards only adding and
        /// removing handlers on the back-reference collection's CollectionChanged event.
        /// </summary>
        private static readonly object ThreadLock = new object();
        /// <summary>
        /// Parameter cache that stays null until GetParameters first fills it; nothing here clears
        /// it afterwards.
        /// </summary>
        private List<IParameter> parameters;
        private readonly ObservableCollection<BackReference> referencedByList;
        /// <summary>
        /// Load sets this whether the file read succeeds or fails, and nothing here resets it, so
        /// the lazy getters start at most one load.
        /// </summary>
        private bool optionsLoaded;
        private OptionsHeaderList optionsHeaderList;
        /// <summary>
        /// Import or export path; while it is empty, Filename and Directory return the default
        /// settings file location.
        /// </summary>
        private string importexportFile;
        private bool isSelected;
        private bool isExpanded;
        private bool isEditable;
        private bool isEdited;
        private bool isValid;
        private bool isReadOnly;
        private IEditableDecorator decorator;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The getter loads on first access, but the setter only swaps the list: it does not mark
        /// options as loaded and does not save.
        /// </summary>
        public OptionsHeaderList OptionsHeaderList
        {
            get
            {
                if (!optionsLoaded) { Load(); }
                return optionsHeaderList;
            }
            set
            {
                this.optionsHeaderList = value;
            }
        }

        [BooleanParameterType(Name = nameof(Resources.Command_ResetOptions), ResourceType = typeof(Resources))]
        public bool Reset
        {
            get
            {
                if (!optionsLoaded) { Load(); }
                return this.optionsHeaderList.Reset;
            }
            set
            {
                // The setter does not load first, so before any load it writes Reset on the list
                // built in the constructor, and a later Load that adopts a non-reset file replaces
                // that list.
                this.SetValue(this.optionsHeaderList.Reset, value, (b) => this.optionsHeaderList.Reset = b, nameof(this.Reset));
            }
        }

        #endregion Public Properties

        #region Constructors
        public OptionsManager()
        {
            this.parameters = null;
            this.optionsLoaded = false;
            this.importexportFile = string.Empty;
            this.optionsHeaderList = new OptionsHeaderList();
            this.referencedByList = new ObservableCollection<BackReference>();
        }
        #endregion

        #region InstancesFactory
        public override string ToString()
        {
            return Resources.OptionsManager_Title;
        }

        public override void Clear()
        {
            // Dropping all headers means any later CreateInstances finds no match and registers
            // every instance afresh, passing it through InitializeOptions.
            this.optionsHeaderList = new OptionsHeaderList();
            base.Clear();
        }

        /// <summary>
        /// For each instance the base factory builds, a header holding the same runtime type wins:
        /// its loaded object replaces the fresh one in the returned list. With no such header, the
        /// fresh object goes through ApplicationContext.InitializeOptions when that is set and is
        /// recorded in a new header. This reads the field, not the property, so it never triggers
        /// Load, and Load can safely use it through ItemList.
        /// </summary>
        protected override List<IOptions> CreateInstances()
        {
            var list = base.CreateInstances();
            for (int i = 0; i < list.Count; i++)
            {
                var options = list[i];
                var optionsHeader = optionsHeaderList.FindByType(options.GetType());
                if (optionsHeader != null)
                {
                    options = optionsHeader.Item;
                    list[i] = options;
                }
                else
                {
                    if (ApplicationContext.InitializeOptions != null)
                        options = ApplicationContext.InitializeOptions(options);
                    optionsHeaderList.Add(new OptionsHeader(options));
                }
                // The handler is attached on every CreateInstances call, for reused and new
                // objects alike, so their edits reach OptionsOnEditableModified.
                options.EditableModified += OptionsOnEditableModified;
            }
            return list;
        }

        /// <summary>
        /// Title, description and tree text are all the localized manager title.
        /// </summary>
        public string GetTitle() => this.ToString();
        public string GetDescription() => this.ToString();
        public string GetTreeText() => this.ToString();

        public IOptions GetOptions(System.Type inType)
        {
            return Get(inType);
        }

        public TOptions GetOptions<TOptions>() where TOptions : IOptions
        {
            return this.Get<TOptions>();
        }

        public string Title => this.ToString();
        public string ToolTip => this.ToString();
        public string Descr => this.ToString();

        /// <summary>
        /// Icon names depend on the current theme color; a color string "C" gives
        /// "GalriVo.Base.Images.options.C.ico" and ".png".
        /// </summary>
        public string IconsColor => ApplicationContext.Current.GetApplicationThemeIconColorString();

        public string ImageResourceName => "GalriVo.Base.Images.options";

        public string IcoResourceName => this.ImageResourceName + "." + this.IconsColor + ".ico";

        public string PngResourceName => this.ImageResourceName + "." + this.IconsColor + ".png";

        public System.Reflection.Assembly ResourceAssembly => typeof(OptionsManager).GetTypeInfo().Assembly;

        #endregion InstancesFactory

        #region IDocumented
        /// <summary>
        /// The manager belongs to no document: the getter gives null and each setter below throws
        /// InvalidOperationException.
        /// </summary>
        public IDocument Document
        {
            get => null;
            set => throw new System.InvalidOperationException();
        }

        public void SetDocument(IDocument inValue, bool inManageUndoRedo = true)
        {
            throw new System.InvalidOperationException();
        }

        public void SetDocumentRaw(IDocument inValue)
        {
            throw new System.InvalidOperationException();
        }

        public void SetDocumentRecursively(IDocument inValue, bool inManageUndoRedo = true)
        {
            throw new System.InvalidOperationException();
        }

        public void SetDocumentRecursivelyRaw(IDocument inValue)
        {
            throw new System.InvalidOperationException();
        }

        #endregion

        #region INameable

        /// <summary>
        /// Name and description read as the manager title and cannot be changed; every setter
        /// throws.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string UserName
        {
            get => this.ToString();
            set => throw new System.InvalidOperationException();
        }

        public void SetUserName(string inValue, bool inManageUndoRedo = true)
        {
            throw new System.InvalidOperationException();
        }

        public void SetUserNameRaw(string inValue)
        {
            throw new System.InvalidOperationException();
        }
        #endregion

        #region IDescribable
        [XmlIgnore]
        [IgnoreDataMember]
        public string UserDescr
        {
            get => this.ToString();
            set => throw new System.InvalidOperationException();
        }

        public void SetUserDescr(string inValue, bool inManageUndoRedo = true)
        {
            throw new System.InvalidOperationException();
        }

        public void SetUserDescrRaw(string inValue)
        {
            throw new System.InvalidOperationException();
        }
        #endregion IDescribable

        #region IReferenceable
        public object InstanceReference => this;
        #endregion IReferenceable

        #region ITreeItem

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                this.SetValue(this.isSelected, value, (b) => this.isSelected = value, nameof(this.IsSelected));
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                this.SetValue(this.isExpanded, value, (b) => this.isExpanded = value, nameof(this.IsExpanded));
            }
        }

        #endregion

        #region IEditable

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsEditable
        {
            get => isEditable;
            set
            {
                this.SetValue(this.isEditable, value, (b) => this.isEditable = b, nameof(this.IsEditable));
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsEdited
        {
            get => isEdited;
            set
            {
                // Unlike the setters that go through SetValue, this one skips SetValueExt and
                // raises PropertyChanged only when the value actually changes.
                if (this.isEdited == value) return;
                this.isEdited = value;
                this.OnPropertyChanged(nameof(this.IsEdited), PropertyModifications.Attribute);
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsValid
        {
            get => isValid;
            set
            {
                this.SetValue(this.isValid, value, (b) => this.isValid = b, nameof(this.IsValid));
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public bool IsReadOnly
        {
            get => isReadOnly;
            set
            {
                this.SetValue(this.isReadOnly, value, (b) => this.isReadOnly = b, nameof(this.IsReadOnly));
            }
        }

        public IEnumerable<IEditable> SubItems => Enumerable.Empty<IEditable>();

        public IEnumerable<IEditable> ReferencedItems => Enumerable.Empty<IEditable>();

        /// <summary>
        /// Returns null, not an empty set, so callers must check for null; the parameterless
        /// GetDependantObjects below does the same.
        /// </summary>
        public HashSet<IEditable> GetReferencedItemsRecursively()
        {
            return null;
        }

        public IEnumerable<ByReference> ByReferenceItems => Enumerable.Empty<ByReference>();
        public void GetDependantObjects(HashSet<IEditable> inSet)
        {
        }

        public HashSet<IEditable> GetDependantObjects()
        {
            return null;
        }
        
        /// <summary>
        /// Edit and delete are allowed only while not read-only, yet Delete and Add do nothing and
        /// return None.
        /// </summary>
        public bool CanEdit() => !IsReadOnly;
        public CommandReturns Edit(ICommandContext inContext) => this.Edit(inContext, ViewCreationOptions.None);
        public bool CanDelete() => !IsReadOnly;
        public CommandReturns Delete(ICommandContext inContext) => CommandReturns.None;
        
        public CommandReturns Add(ICommandContext inContext) => CommandReturns.None;
        
        /// <summary>
        /// Running or undoing a sequence both raise EditableModified with that sequence.
        /// </summary>
        public void SequenceExecuted(ISequence inSequence) => this.OnEditableModified(inSequence);
        public void SequenceUnexecuted(ISequence inSequence) => this.OnEditableModified(inSequence);
        public event EditableModifiedEventHandler EditableModified;
        private void OnEditableModified(ISequence inSequence)
            => EditableModified?.Invoke(this, new EditableModifiedEventArgs(inSequence));
        
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public IEditableDecorator Decorator
        {
            get => this.decorator;
            set
            {
                this.decorator = value;
                // Raises PropertyChanged on every assignment, even when the decorator is
                // unchanged.
                this.OnPropertyChanged(nameof(this.Decorator), PropertyModifications.Data);
            }
        }
        #endregion IEditable

        #region IOptions
        public event OptionsModifiedEventHandler OptionsModified;

        /// <summary>
        /// The event arguments carry the options object that changed, while the sender is the
        /// manager.
        /// </summary>
        private void OnOptionsModified(IOptions inOptions)
            => OptionsModified?.Invoke(this, new OptionsModifiedEventArgs(inOptions));
        #endregion

        #region IViewProvider
        public IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new OptionsManagerViewModel(this);
        }

        public IView CreateView(ViewCreationOptions inOptions)
        {
            return ApplicationContext.Current.ViewFactory.CreateViewInstance(this.GetType(), inOptions);
        }
        #endregion IViewProvider

        #region IValidatable

        public IEnumerable<ValidationResult> Validate()
        {
            return this.ValidateExt();
        }

        #endregion IValidatable

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The modification kind is not forwarded; subscribers get only the property name.
        /// </summary>
        private void OnPropertyChanged(string inPropertyName, PropertyModifications inModifications)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(inPropertyName));
        }
        #endregion

        #region ICloneable
        public object Clone()
        {
            throw new System.InvalidOperationException();
        }
        #endregion ICloneable

        #region ICopyable
        public object Copy(CopyingInfos inInfos)
        {
            throw new System.InvalidOperationException();
        }
        #endregion ICopyable

        #region IReplaceable
        public bool Replace(object inOther, ReplacingInfos inInfos)
        {
            throw new System.InvalidOperationException();
        }

        public bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            throw new System.InvalidOperationException();
        }
        #endregion IReplaceable

        #region IKnownObject
        /// <summary>
        /// Reports an empty type identifier, and the instantiation delegates below always produce
        /// null.
        /// </summary>
        public System.Guid GetTypeIdentifier()
        {
            return System.Guid.Empty;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => null;
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => null;
        }

        public System.Type[] GetKnownTypes()
        {
            return new System.Type[0];
        }
        #endregion

        #region IReadable && IWritable
        /// <summary>
        /// The manager cannot be written or read through IWriter or IReader; it persists only
        /// through the file methods.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            throw new System.InvalidOperationException("OptionsManager can not be writen");
        }

        public void Read(IReader inReader)
        {
            throw new System.InvalidOperationException("OptionsManager can not be readen");
        }

        public void AfterRead(IReader inReader)
        {
            throw new System.InvalidOperationException("OptionsManager can not be readen");
        }
        #endregion IReadable && IWritable

        #region ISerializableToFile
        /// <summary>
        /// Any read exception is logged and treated as no file. A non-empty file without the Reset
        /// flag is adopted as the header list, and Load returns whether ItemList has items, without
        /// saving. A missing, empty or Reset-flagged file leads instead to saving the current state
        /// and clearing Reset. For example, on first run with no file, loaded is null, so
        /// ItemList's instances are written out and the result is true when the save succeeds and
        /// the list is non-empty.
        /// </summary>
        public bool Load()
        {
            OptionsHeaderList loaded;
            try { loaded = this.LoadFromFile(); }
            catch (System.Exception e) { loaded = null; LogHelper.Exception(nameof(OptionsManager) + "." + nameof(this.Load), e); }
            this.optionsLoaded = true;
            // abort means the file supplies the options and no save follows.
            bool abort = loaded != null && loaded.Count > 0 && !loaded.Reset;
            if (abort) { optionsHeaderList = loaded; }
            // A Reset flag in the file discards every header, so defaults get rebuilt.
            if (loaded != null && loaded.Reset) { Clear(); }
            // ItemList is read before SaveToFile so that instances CreateInstances registers are
            // already in optionsHeaderList, the object GetObjectToSerialize hands to the save.
            var list = this.ItemList;
            if (abort) { return list != null && list.Count > 0; }
            bool ok;
            try { ok = this.SaveToFile(); }
            catch (System.Exception) { ok = false;}
            // Reset is cleared only after the save and is not persisted again until the next save.
            optionsHeaderList.Reset = false;
            return ok && list != null && list.Count > 0;
        }

        /// <summary>
        /// Exceptions become false and are not logged, unlike read failures in Load.
        /// </summary>
        public bool Save()
        {
            try { return this.SaveToFile(); }
            catch (System.Exception) { return false; }
        }

        public async Task<bool> SaveAsync()
        {
            // ConfigureAwait(false) lets the continuation run without the caller's synchronization
            // context.
            try { return await this.SaveToFileAsync().ConfigureAwait(false); }
            catch (System.Exception) { return false; }
        }
        #endregion ISerializableToFile

        #region IImportExportable
        /// <summary>
        /// Returns FileDoesNotExist before touching state. Load runs with the path redirected to
        /// inFile, then Save runs after the path is cleared, so imported options are written to the
        /// default settings file. If the imported file is empty or flagged Reset, Load's own save
        /// runs while the path still points at inFile.
        /// </summary>
        public ImportReturn Import(string inFile)
        {
            if (!ApplicationContext.Current.FileHelper.FileExists(inFile)) return ImportReturn.FileDoesNotExist;
            this.importexportFile = inFile;
            var ok = Load();
            this.importexportFile = string.Empty;
            if (!ok) { return ImportReturn.Error; }
            if (!Save()) { return ImportReturn.Error; }
            return ImportReturn.Ok;
        }

        /// <summary>
        /// The target directory must already exist; a bare name such as "opts.json" yields an empty
        /// directory and returns false.
        /// </summary>
        public bool Export(string inFile)
        {
            var dir = System.IO.Path.GetDirectoryName(inFile);
            if (string.IsNullOrEmpty(dir) ||
                !ApplicationContext.Current.DirectoryHelper.DirectoryExists(dir)) { return false; }
            this.importexportFile = inFile;
            bool ok = Save();
            this.importexportFile = string.Empty;
            return ok;
        }
        #endregion IImportExportable

        #region ISynchronizable
        /// <summary>
        /// Matches options by runtime type, and only items marked IsSynchronizable on the foreign
        /// side or, for unmatched local items, on the local side enter the merged list. When both
        /// sides have a type and their dates differ beyond tolerance, the later copy is kept.
        /// Unmatched items from either side are added. Any of these differences gives Ok together
        /// with outSettingsData holding the merged serialization, and the merged list then replaces
        /// the local one. With no difference, the result is UpToDate, outSettingsData is null and
        /// nothing local changes.
        /// </summary>
        public OptionsSynchronization Synchronize(ISettingsData inSettingsData, out ISettingsData outSettingsData)
        {
            outSettingsData = null;
            OptionsHeaderList foreignOptionsHeaderList = null;
            if (inSettingsData != null && !string.IsNullOrEmpty(inSettingsData.Serialization))
            {
                // Deserialization uses the same Format as the settings file.
                foreignOptionsHeaderList = inSettingsData.Serialization.Deserialize<OptionsHeaderList>(this.Format);
            }

            if (foreignOptionsHeaderList == null) { foreignOptionsHeaderList = new OptionsHeaderList(); }

            bool foreignHasNewer = false;
            var synchronizedOptionsHeaderList = new OptionsHeaderList();
            // Reading the property here loads the options first if they were not loaded yet.
            var existingIndex = new List<int>(this.OptionsHeaderList.Count);
            // The list collects local indices matched by type, so the later passes handle only
            // unmatched local items.
            for (int foreignIndex = 0; foreignIndex < foreignOptionsHeaderList.Count; foreignIndex++)
            {
                var foreignOptions = foreignOptionsHeaderList[foreignIndex].Item;
                if (foreignOptions == null || !foreignOptions.IsSynchronizable) { continue; }
                bool existed = false;
                for (int index = 0; index < this.OptionsHeaderList.Count; index++)
                {
                    var thisOptions = this.OptionsHeaderList[index].Item;
                    if (thisOptions == null || foreignOptions.GetType() != thisOptions.GetType()) { continue; }
                    existingIndex.Add(index);
                    existed = true;
                    // Types whose dates match within tolerance keep the local copy and do not
                    // count as a difference.
                    if (!foreignOptions.LastModificationDate.EqualsWithTol(thisOptions.LastModificationDate))
                    {
                        foreignHasNewer = true;
                        // A difference counts as newer even when the local copy wins, so
                        // outSettingsData is still produced and the other side receives the later
                        // local version.
                        synchronizedOptionsHeaderList.Add(new OptionsHeader(foreignOptions.LastModificationDate > thisOptions.LastModificationDate ? foreignOptions : thisOptions));
                    }
                    else
                    {
                        synchronizedOptionsHeaderList.Add(new OptionsHeader(thisOptions));
                    }
                    break;
                }
                if (!existed)
                {
                    foreignHasNewer = true;
                    synchronizedOptionsHeaderList.Add(new OptionsHeader(foreignOptions));
                }
            }
            for (int index = 0; index < this.OptionsHeaderList.Count; index++)
            {
                if (existingIndex.Contains(index)) { continue; }
                IOptions thisOptions = this.OptionsHeaderList[index].Item;
                if (thisOptions == null || !thisOptions.IsSynchronizable) { continue; }
                foreignHasNewer = true; //we add an options that was not present in the other OptionsManager
                synchronizedOptionsHeaderList.Add(new OptionsHeader(thisOptions));
            }
            if (!foreignHasNewer) { return OptionsSynchronization.UpToDate; }

            // Without input settings the output is named "MySettings".
            outSettingsData = new SettingsData()
            {
                Name = inSettingsData != null ? inSettingsData.Name : "MySettings",
                Serialization = synchronizedOptionsHeaderList.Serialize(this.Format)
            };

            // Unmatched local items that are not synchronizable are appended after serialization,
            // so they stay local and are kept out of the output; headers with a null Item are
            // dropped.
            for (int index = 0; index < this.OptionsHeaderList.Count; index++)
            {
                if (existingIndex.Contains(index)) { continue; }
                IOptions thisOptions = this.OptionsHeaderList[index].Item;
                if (thisOptions == null || thisOptions.IsSynchronizable) { continue; }
                synchronizedOptionsHeaderList.Add(new OptionsHeader(thisOptions));
            }
            this.OptionsHeaderList = synchronizedOptionsHeaderList;

            return OptionsSynchronization.Ok;
        }
        #endregion ISynchronizable

        #region ISerializableToFile
        [XmlIgnore]
        [IgnoreDataMember]
        public string Filename
        {
            // With importexportFile "D:\x\opts.json", Filename is "opts.json" and Directory is
            // "D:\x"; with it empty, they are "Options" and
            // ApplicationContext.Current.SettingsDirectory.
            get
            {
                if (string.IsNullOrEmpty(importexportFile)) return UserOptionsDoc;
                return System.IO.Path.GetFileName(importexportFile);
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public string Directory
        {
            get
            {
                if (string.IsNullOrEmpty(importexportFile)) return ApplicationContext.Current.SettingsDirectory;
                return System.IO.Path.GetDirectoryName(importexportFile);
            }
        }

        /// <summary>
        /// Fixed format, used both for the settings file and in Synchronize.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public SerializerType Format => SerializerType.DataContractJson;

        /// <summary>
        /// Returns the field, so serialization never triggers a load.
        /// </summary>
        public OptionsHeaderList GetObjectToSerialize() => optionsHeaderList;
        #endregion ISerializableToFile

        #region ISimilar

        public bool IsSimilar(object inOther)
        {
            return Equals(inOther);
        }

        public bool Equalise(object inOther)
        {
            throw new System.InvalidOperationException("Can not call Equalise on two OptionsManager.");
        }
        #endregion ISimilar

        #region Event Methods

        /// <summary>
        /// Only senders that are IOptions are forwarded; any other sender is ignored.
        /// </summary>
        private void OptionsOnEditableModified(IEditable inSender, EditableModifiedEventArgs inE)
        {
            if (!(inSender is IOptions options)) { return; }
            OnOptionsModified(options);
        }
        #endregion Event Methods

        #region IUnitDependent
        /// <summary>
        /// The manager holds no unit-dependent values, so both calls do nothing and report success.
        /// </summary>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            return true;
        }

        public bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            return true;
        }
        #endregion IUnitDependent

        #region IParametersContainer
        public IParameterTypeTree GetParameterTypeTree()
        {
            return this.GetType().GetParameterTypeTree();
        }

        public IList<IParameter> GetParameters()
        {
            // Generated once with no filter, then cached for every later call and for
            // RegisterParametersEvent and UnregisterParametersEvent.
            return this.parameters ?? (this.parameters = this.GenerateParameters(ParameterTypeFilters.None));
        }
        #endregion IParametersContainer

        #region ReferenceSet

        /// <summary>
        /// Handlers are attached to and detached from the inner collection under the shared static
        /// lock.
        /// </summary>
        public event NotifyCollectionChangedEventHandler BackReferenceCollectionChanged
        {
            add
            {
                lock (ThreadLock)
                {
                    this.referencedByList.CollectionChanged += value;
                }
            }
            remove
            {
                lock (ThreadLock)
                {
                    this.referencedByList.CollectionChanged -= value;
                }
            }
        }

        public int BackReferencesCount => this.referencedByList.Count;

        /// <summary>
        /// Index by position; an index outside zero to BackReferencesCount minus one throws from
        /// the collection indexer.
        /// </summary>
        public BackReference GetBackReference(int inId) => this.referencedByList[inId];

        /// <summary>
        /// Appends at the end through InsertExt, which records undo when inManageUndoRedo is set;
        /// the callback announces the new BackReferencesCount. Always returns true.
        /// </summary>
        public bool SetBackReference(BackReference inBackReference, bool inManageUndoRedo = true)
        {
            this.InsertExt(this.referencedByList, this.referencedByList.Count, inBackReference, (l, m) =>
            {
                this.OnPropertyChanged(nameof(this.BackReferencesCount), PropertyModifications.BackReference);
            }, nameof(this.referencedByList), inManageUndoRedo);
            return true;
        }

        /// <summary>
        /// Adds directly, with no undo record and no BackReferencesCount notification.
        /// </summary>
        public bool SetBackReferenceRaw(BackReference inBackReference)
        {
            this.referencedByList.Add(inBackReference);
            return true;
        }

        /// <summary>
        /// Searches from the end, so when equal entries repeat, the last one is removed; returns
        /// false if none match.
        /// </summary>
        public bool UnsetBackReference(BackReference inBackReference, bool inManageUndoRedo = true)
        {
            int index = -1;
            for (int i = this.referencedByList.Count - 1; i >= 0; i--)
            {
                if (this.referencedByList[i].Equals(inBackReference))
                {
                    index = i;
                    break;
                }
            }
            if (index == -1) { return false; }
            this.RemoveAtExt(this.referencedByList, index, (l, m) =>
            {
                this.OnPropertyChanged(nameof(this.BackReferencesCount), PropertyModifications.BackReference);
            }, nameof(this.referencedByList), inManageUndoRedo);
            return true;
        }

        /// <summary>
        /// Same search as UnsetBackReference, but removes directly, with no undo record or
        /// notification.
        /// </summary>
        public bool UnsetBackReferenceRaw(BackReference inBackReference)
        {
            int index = -1;
            for (int i = this.referencedByList.Count - 1; i >= 0; i--)
            {
                if (this.referencedByList[i].Equals(inBackReference))
                {
                    index = i;
                    break;
                }
            }
            if (index == -1) { return false; }
            this.referencedByList.RemoveAt(index);
            return true;
        }

        public void Unreference(bool inManageUndoRedo)
        {

        }
        #endregion ReferenceSet

        #region Save
        /// <summary>
        /// Stream saving is not supported in any overload; each throws InvalidOperationException.
        /// </summary>
        public bool Save(System.IO.Stream inStream, SerializerType inSerializerType)
        {
            throw new System.InvalidOperationException();
        }
        public bool Save(System.IO.Stream inStream, SerializerType inSerializerType, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            throw new System.InvalidOperationException();
        }
        public bool Save(System.IO.Stream inStream, SerializerType inSerializerType, WriterOptions inOptions, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            throw new System.InvalidOperationException();
        }
        public bool Save(System.IO.Stream inStream, IBinaryWriterSocket inSocket, WriterOptions inOptions, CancellationToken inCancellationToken, System.IProgress<ProgressValue> inProgress)
        {
            throw new System.InvalidOperationException();
        }
        #endregion Save


        #region OnPropertyChanged
        public void OnReferenceChanged(IReference inReference, string inPropertyName, PropertyModifications inModifications)
        {

        }

        public void OnReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications)
        {

        }

        public PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            return PropertyModifications.None;
        }

        public bool IsPropertyChanged(DeepPropertyChange inDeepPropertyChange, string inPropertyName)
        {
            return inDeepPropertyChange.IsPropertyChanged(this, inPropertyName);
        }
        #endregion OnPropertyChanged

        #region Parameters

        /// <summary>
        /// Registering twice attaches the handler twice, because the cached parameter list is the
        /// same each time.
        /// </summary>
        public void RegisterParametersEvent()
        {
            foreach (var parameter in this.GetParameters())
            {
                parameter.ParameterValueChanged += this.ParameterValueChangedMethod;
            }
        }

        public void UnregisterParametersEvent()
        {
            foreach (var parameter in this.GetParameters())
            {
                parameter.ParameterValueChanged -= this.ParameterValueChangedMethod;
            }
        }

        public event ParameterValueChangedEventHandler ParameterValueChanged;

        /// <summary>
        /// Forwards the parameter event first. Then PropertyChanged is raised under the generated
        /// property name, but only when that name differs from the name of the path's property; an
        /// equal name adds no notification.
        /// </summary>
        private void ParameterValueChangedMethod(IParameter inSender, ParameterValueChangedEventArgs inE)
        {
            this.ParameterValueChanged?.Invoke(inSender, inE);

            var path = inE.Parameter.Path;
            var propertyName = path.GeneratedPropertyName;
            if (string.Equals(propertyName, path.Property.Name)) { return; }
            OnPropertyChanged(propertyName, PropertyModifications.Unknown);
        }

        #endregion Parameters

        #region UndoRedoManager
        [XmlIgnore]
        [IgnoreDataMember]
        public bool UndoRedoRecording => true;
        public IUndoRedoManager UndoRedoManager => ApplicationContext.Current.UndoRedoManager;
        public CommandReturns BeforeInvoke(ICommandContext inContext) => CommandReturns.Ok;
        public CommandReturns BeforeCloseSequence(ICommandContext inContext) => CommandReturns.Ok;
        public CommandReturns AfterCloseSequence(ICommandContext inContext, CommandReturns inCurrentCommandReturn, ISequence inSequence) => CommandReturns.Ok;
        public void AfterExecute(ICommandContext inContext)
        {

        }
        #endregion UndoRedoManager

        #region Utilities
        /// <summary>
        /// Delegates to SetValueExt with the default equality comparer, then raises PropertyChanged
        /// unconditionally, even when the value did not change.
        /// </summary>
        void SetValue<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName)
        {
            this.SetValueExt(inValueBefore, inValueAfter, inDelegate, EqualityComparer<TValue>.Default, inPropertyName, true);
            this.OnPropertyChanged(inPropertyName, PropertyModifications.Unknown);
        }

        public void BeforeValueChanged(string inPropertyName)
        {

        }

        public void AfterValueChanged(string inPropertyName)
        {

        }
        #endregion Utilities
    }
}
