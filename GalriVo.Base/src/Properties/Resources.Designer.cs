namespace GalriVo.Base.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    string spn = "fr";
                    
                    if (resourceCulture!=null) {
                        switch (resourceCulture.TwoLetterISOLanguageName) {
                         	case "de":
                         	case "en":
                         	case "fr":
                         		spn = resourceCulture.TwoLetterISOLanguageName;
                         		break;
                         	default:
                         		spn = "fr";
                         		break;
                        }
                    }
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalriVo.Base.Properties.Resources_" + spn, typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                if (object.ReferenceEquals(resourceCulture, value)) {
                    return;
                }
                resourceCulture = value;
                resourceMan = null;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adds an object to the end of the collection..
        /// </summary>
        public static string Action_AddAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_AddAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inserts an object into the collection at the specified index..
        /// </summary>
        public static string Action_InsertAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_InsertAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes the first reference to a specified object from the collection..
        /// </summary>
        public static string Action_RemoveAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_RemoveAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes an object from the collection at the specified index..
        /// </summary>
        public static string Action_RemoveAtAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_RemoveAtAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Removes the specified range of objects from the view collection..
        /// </summary>
        public static string Action_RemoveRangeAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_RemoveRangeAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverses the order of the elements in the collection..
        /// </summary>
        public static string Action_ReverseAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_ReverseAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sets the value of a property of an object..
        /// </summary>
        public static string Action_SetPropertyValueAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_SetPropertyValueAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shift the currrent object and all related object..
        /// </summary>
        public static string Action_ShiftAction_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_ShiftAction_Descr_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string AddressData_City {
            get {
                return ResourceManager.GetString("AddressData_City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Street.
        /// </summary>
        public static string AddressData_Street {
            get {
                return ResourceManager.GetString("AddressData_Street", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip cod.
        /// </summary>
        public static string AddressData_ZipCode {
            get {
                return ResourceManager.GetString("AddressData_ZipCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string AlbumData_Name {
            get {
                return ResourceManager.GetString("AlbumData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        public static string AlbumData_Year {
            get {
                return ResourceManager.GetString("AlbumData_Year", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analytics.
        /// </summary>
        public static string AnalyticsService_Title {
            get {
                return ResourceManager.GetString("AnalyticsService_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version {0}.
        /// </summary>
        public static string Application_ProductVersion {
            get {
                return ResourceManager.GetString("Application_ProductVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appearance.
        /// </summary>
        public static string ApplicationAppearance_Title {
            get {
                return ResourceManager.GetString("ApplicationAppearance_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always visible.
        /// </summary>
        public static string ApplicationGeneralOptions_AlwaysVisible {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_AlwaysVisible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ask for confirmation when closing a model.
        /// </summary>
        public static string ApplicationGeneralOptions_ConfirmationWithClosing {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_ConfirmationWithClosing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This page manages general options of the application..
        /// </summary>
        public static string ApplicationGeneralOptions_Descr {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string ApplicationGeneralOptions_Language {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        public static string ApplicationGeneralOptions_Scale {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_Scale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starts minized.
        /// </summary>
        public static string ApplicationGeneralOptions_StartsMinimized {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_StartsMinimized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starts with Windows.
        /// </summary>
        public static string ApplicationGeneralOptions_StartsWithWindows {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_StartsWithWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string ApplicationGeneralOptions_Title {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string ApplicationGeneralOptions_User {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User of the application.
        /// </summary>
        public static string ApplicationGeneralOptions_User_Prompt {
            get {
                return ResourceManager.GetString("ApplicationGeneralOptions_User_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Presets.
        /// </summary>
        public static string ApplicationPresets_Title {
            get {
                return ResourceManager.GetString("ApplicationPresets_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle.
        /// </summary>
        public static string ApplicationUnitsOptions_Angle {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increment.
        /// </summary>
        public static string ApplicationUnitsOptions_AngleIncrement {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_AngleIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incrementattribute applied ot angles.
        /// </summary>
        public static string ApplicationUnitsOptions_AngleIncrement_Prompt {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_AngleIncrement_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precision.
        /// </summary>
        public static string ApplicationUnitsOptions_AnglePrecision {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_AnglePrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of digits displayed for angles.
        /// </summary>
        public static string ApplicationUnitsOptions_AnglePrecision_Prompt {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_AnglePrecision_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This page manages default units for the application..
        /// </summary>
        public static string ApplicationUnitsOptions_Descr {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string ApplicationUnitsOptions_Length {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increment.
        /// </summary>
        public static string ApplicationUnitsOptions_LengthIncrement {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_LengthIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Increment applied to lengths.
        /// </summary>
        public static string ApplicationUnitsOptions_LengthIncrement_Prompt {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_LengthIncrement_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Precision.
        /// </summary>
        public static string ApplicationUnitsOptions_LengthPrecision {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_LengthPrecision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of digits displayed for lengths.
        /// </summary>
        public static string ApplicationUnitsOptions_LengthPrecision_Prompt {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_LengthPrecision_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mass.
        /// </summary>
        public static string ApplicationUnitsOptions_Mass {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Mass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature.
        /// </summary>
        public static string ApplicationUnitsOptions_Temperature {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Temperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string ApplicationUnitsOptions_Time {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string ApplicationUnitsOptions_Title {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        public static string ApplicationUnitsOptions_Volume {
            get {
                return ResourceManager.GetString("ApplicationUnitsOptions_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string AreaData_Name {
            get {
                return ResourceManager.GetString("AreaData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device doesn&apos;t support scan of AR environment..
        /// </summary>
        public static string ArEnvironment_Scan_Disabled {
            get {
                return ResourceManager.GetString("ArEnvironment_Scan_Disabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device doesn&apos;t support scan of AR environment..
        /// </summary>
        public static string ArEnvironment_Scan_Enabled {
            get {
                return ResourceManager.GetString("ArEnvironment_Scan_Enabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anchors.
        /// </summary>
        public static string ArFeaturesOptions_CreateArAnchors {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_CreateArAnchors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meshes.
        /// </summary>
        public static string ArFeaturesOptions_CreateArMeshes {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_CreateArMeshes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planes.
        /// </summary>
        public static string ArFeaturesOptions_CreateArPlanes {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_CreateArPlanes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This page manages the Augmented Reality featrures..
        /// </summary>
        public static string ArFeaturesOptions_Descr {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Level of Details of generated meshes.
        /// </summary>
        public static string ArFeaturesOptions_MeshDensity {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_MeshDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Augmented Reality.
        /// </summary>
        public static string ArFeaturesOptions_Title {
            get {
                return ResourceManager.GetString("ArFeaturesOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ArtistData_Name {
            get {
                return ResourceManager.GetString("ArtistData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base.
        /// </summary>
        public static string Base_Base {
            get {
                return ResourceManager.GetString("Base_Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BinaryReader loaded {0}..
        /// </summary>
        public static string BinaryReader_Log {
            get {
                return ResourceManager.GetString("BinaryReader_Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BinaryWriter saved {0}..
        /// </summary>
        public static string BinaryWriter_Log {
            get {
                return ResourceManager.GetString("BinaryWriter_Log", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Birthdate.
        /// </summary>
        public static string BirthData_BirthDate_Name {
            get {
                return ResourceManager.GetString("BirthData_BirthDate_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string BirthData_City_Name {
            get {
                return ResourceManager.GetString("BirthData_City_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip code.
        /// </summary>
        public static string BirthData_ZipCode_Name {
            get {
                return ResourceManager.GetString("BirthData_ZipCode_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip.
        /// </summary>
        public static string BirthData_ZipCode_ShortName {
            get {
                return ResourceManager.GetString("BirthData_ZipCode_ShortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balthazar.
        /// </summary>
        public static string BottleType_Balthazar {
            get {
                return ResourceManager.GetString("BottleType_Balthazar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bouteille.
        /// </summary>
        public static string BottleType_Bouteille {
            get {
                return ResourceManager.GetString("BottleType_Bouteille", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clavelin.
        /// </summary>
        public static string BottleType_Clavelin {
            get {
                return ResourceManager.GetString("BottleType_Clavelin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dame-jeanne.
        /// </summary>
        public static string BottleType_DameJeanne {
            get {
                return ResourceManager.GetString("BottleType_DameJeanne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demi-bouteille.
        /// </summary>
        public static string BottleType_DemiBouteille {
            get {
                return ResourceManager.GetString("BottleType_DemiBouteille", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Désirée.
        /// </summary>
        public static string BottleType_Desiree {
            get {
                return ResourceManager.GetString("BottleType_Desiree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fillette.
        /// </summary>
        public static string BottleType_Fillette {
            get {
                return ResourceManager.GetString("BottleType_Fillette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grosse Panse.
        /// </summary>
        public static string BottleType_GrossePanse {
            get {
                return ResourceManager.GetString("BottleType_GrossePanse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jéroboam.
        /// </summary>
        public static string BottleType_Jeroboam {
            get {
                return ResourceManager.GetString("BottleType_Jeroboam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Magnum.
        /// </summary>
        public static string BottleType_Magnum {
            get {
                return ResourceManager.GetString("BottleType_Magnum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mathusalem.
        /// </summary>
        public static string BottleType_Mathusalem {
            get {
                return ResourceManager.GetString("BottleType_Mathusalem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Melchizedec.
        /// </summary>
        public static string BottleType_Melchizedec {
            get {
                return ResourceManager.GetString("BottleType_Melchizedec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mignonette.
        /// </summary>
        public static string BottleType_Mignonette {
            get {
                return ResourceManager.GetString("BottleType_Mignonette", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nabuchodonosor.
        /// </summary>
        public static string BottleType_Nabuchodonosor {
            get {
                return ResourceManager.GetString("BottleType_Nabuchodonosor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Namuroise.
        /// </summary>
        public static string BottleType_Namuroise {
            get {
                return ResourceManager.GetString("BottleType_Namuroise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pot.
        /// </summary>
        public static string BottleType_Pot {
            get {
                return ResourceManager.GetString("BottleType_Pot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primat.
        /// </summary>
        public static string BottleType_Primat {
            get {
                return ResourceManager.GetString("BottleType_Primat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Réhoboam.
        /// </summary>
        public static string BottleType_Rehoboam {
            get {
                return ResourceManager.GetString("BottleType_Rehoboam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salmanazar.
        /// </summary>
        public static string BottleType_Salmanazar {
            get {
                return ResourceManager.GetString("BottleType_Salmanazar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salomon.
        /// </summary>
        public static string BottleType_Salomon {
            get {
                return ResourceManager.GetString("BottleType_Salomon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Souverain.
        /// </summary>
        public static string BottleType_Souverain {
            get {
                return ResourceManager.GetString("BottleType_Souverain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attendees.
        /// </summary>
        public static string CalendarEventData_Attendees {
            get {
                return ResourceManager.GetString("CalendarEventData_Attendees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attendees.
        /// </summary>
        public static string CalendarEventData_Attendees_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_Attendees_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string CalendarEventData_Summary {
            get {
                return ResourceManager.GetString("CalendarEventData_Summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string CalendarEventData_Summary_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_Summary_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string CalendarEventData_Location {
            get {
                return ResourceManager.GetString("CalendarEventData_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string CalendarEventData_Location_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_Location_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string CalendarEventData_Description {
            get {
                return ResourceManager.GetString("CalendarEventData_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string CalendarEventData_Description_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_Description_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizer.
        /// </summary>
        public static string CalendarEventData_Organizer {
            get {
                return ResourceManager.GetString("CalendarEventData_Organizer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizer.
        /// </summary>
        public static string CalendarEventData_Organizer_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_Organizer_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizer email.
        /// </summary>
        public static string CalendarEventData_OrganizerEmail {
            get {
                return ResourceManager.GetString("CalendarEventData_OrganizerEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizer email.
        /// </summary>
        public static string CalendarEventData_OrganizerEmail_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_OrganizerEmail_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start date.
        /// </summary>
        public static string CalendarEventData_DateStart {
            get {
                return ResourceManager.GetString("CalendarEventData_DateStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start date.
        /// </summary>
        public static string CalendarEventData_DateStart_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_DateStart_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date.
        /// </summary>
        public static string CalendarEventData_DateEnd {
            get {
                return ResourceManager.GetString("CalendarEventData_DateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date.
        /// </summary>
        public static string CalendarEventData_DateEnd_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_DateEnd_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TimeZone.
        /// </summary>
        public static string CalendarEventData_TimeZone {
            get {
                return ResourceManager.GetString("CalendarEventData_TimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TimeZone.
        /// </summary>
        public static string CalendarEventData_TimeZone_Prompt {
            get {
                return ResourceManager.GetString("CalendarEventData_TimeZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string ChartData_Description {
            get {
                return ResourceManager.GetString("ChartData_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ChartData_Name {
            get {
                return ResourceManager.GetString("ChartData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string ChartData_Title {
            get {
                return ResourceManager.GetString("ChartData_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series type.
        /// </summary>
        public static string ChartSeriesData_ChartSeriesType {
            get {
                return ResourceManager.GetString("ChartSeriesData_ChartSeriesType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ChartSeriesData_Name {
            get {
                return ResourceManager.GetString("ChartSeriesData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Function.
        /// </summary>
        public static string ChartSeriesData_QueryFunction {
            get {
                return ResourceManager.GetString("ChartSeriesData_QueryFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template.
        /// </summary>
        public static string ChartSeriesData_Template {
            get {
                return ResourceManager.GetString("ChartSeriesData_Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X Field path.
        /// </summary>
        public static string ChartSeriesData_XFieldPath {
            get {
                return ResourceManager.GetString("ChartSeriesData_XFieldPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y Field path.
        /// </summary>
        public static string ChartSeriesData_YFieldPath {
            get {
                return ResourceManager.GetString("ChartSeriesData_YFieldPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area.
        /// </summary>
        public static string ChartSeriesType_Area {
            get {
                return ResourceManager.GetString("ChartSeriesType_Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar.
        /// </summary>
        public static string ChartSeriesType_Bar {
            get {
                return ResourceManager.GetString("ChartSeriesType_Bar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BoxPlot.
        /// </summary>
        public static string ChartSeriesType_BoxPlot {
            get {
                return ResourceManager.GetString("ChartSeriesType_BoxPlot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bubble.
        /// </summary>
        public static string ChartSeriesType_Bubble {
            get {
                return ResourceManager.GetString("ChartSeriesType_Bubble", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Candlestick.
        /// </summary>
        public static string ChartSeriesType_Candlestick {
            get {
                return ResourceManager.GetString("ChartSeriesType_Candlestick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column.
        /// </summary>
        public static string ChartSeriesType_Column {
            get {
                return ResourceManager.GetString("ChartSeriesType_Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Doughnut.
        /// </summary>
        public static string ChartSeriesType_Doughnut {
            get {
                return ResourceManager.GetString("ChartSeriesType_Doughnut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ErrorBar.
        /// </summary>
        public static string ChartSeriesType_ErrorBar {
            get {
                return ResourceManager.GetString("ChartSeriesType_ErrorBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FastLine.
        /// </summary>
        public static string ChartSeriesType_FastLine {
            get {
                return ResourceManager.GetString("ChartSeriesType_FastLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FastPoint.
        /// </summary>
        public static string ChartSeriesType_FastPoint {
            get {
                return ResourceManager.GetString("ChartSeriesType_FastPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Funnel.
        /// </summary>
        public static string ChartSeriesType_Funnel {
            get {
                return ResourceManager.GetString("ChartSeriesType_Funnel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kagi.
        /// </summary>
        public static string ChartSeriesType_Kagi {
            get {
                return ResourceManager.GetString("ChartSeriesType_Kagi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string ChartSeriesType_Line {
            get {
                return ResourceManager.GetString("ChartSeriesType_Line", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pie.
        /// </summary>
        public static string ChartSeriesType_Pie {
            get {
                return ResourceManager.GetString("ChartSeriesType_Pie", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string ChartSeriesType_Point {
            get {
                return ResourceManager.GetString("ChartSeriesType_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PointAndFigure.
        /// </summary>
        public static string ChartSeriesType_PointAndFigure {
            get {
                return ResourceManager.GetString("ChartSeriesType_PointAndFigure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polar.
        /// </summary>
        public static string ChartSeriesType_Polar {
            get {
                return ResourceManager.GetString("ChartSeriesType_Polar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid.
        /// </summary>
        public static string ChartSeriesType_Pyramid {
            get {
                return ResourceManager.GetString("ChartSeriesType_Pyramid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radar.
        /// </summary>
        public static string ChartSeriesType_Radar {
            get {
                return ResourceManager.GetString("ChartSeriesType_Radar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string ChartSeriesType_Range {
            get {
                return ResourceManager.GetString("ChartSeriesType_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RangeBar.
        /// </summary>
        public static string ChartSeriesType_RangeBar {
            get {
                return ResourceManager.GetString("ChartSeriesType_RangeBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RangeColumn.
        /// </summary>
        public static string ChartSeriesType_RangeColumn {
            get {
                return ResourceManager.GetString("ChartSeriesType_RangeColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Renko.
        /// </summary>
        public static string ChartSeriesType_Renko {
            get {
                return ResourceManager.GetString("ChartSeriesType_Renko", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spline.
        /// </summary>
        public static string ChartSeriesType_Spline {
            get {
                return ResourceManager.GetString("ChartSeriesType_Spline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SplineArea.
        /// </summary>
        public static string ChartSeriesType_SplineArea {
            get {
                return ResourceManager.GetString("ChartSeriesType_SplineArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SplineRange.
        /// </summary>
        public static string ChartSeriesType_SplineRange {
            get {
                return ResourceManager.GetString("ChartSeriesType_SplineRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedArea.
        /// </summary>
        public static string ChartSeriesType_StackedArea {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedArea100.
        /// </summary>
        public static string ChartSeriesType_StackedArea100 {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedArea100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedBar.
        /// </summary>
        public static string ChartSeriesType_StackedBar {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedBar100.
        /// </summary>
        public static string ChartSeriesType_StackedBar100 {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedBar100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedColumn.
        /// </summary>
        public static string ChartSeriesType_StackedColumn {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StackedColumn100.
        /// </summary>
        public static string ChartSeriesType_StackedColumn100 {
            get {
                return ResourceManager.GetString("ChartSeriesType_StackedColumn100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to StepLine.
        /// </summary>
        public static string ChartSeriesType_StepLine {
            get {
                return ResourceManager.GetString("ChartSeriesType_StepLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stock.
        /// </summary>
        public static string ChartSeriesType_Stock {
            get {
                return ResourceManager.GetString("ChartSeriesType_Stock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ThreeLineBreak.
        /// </summary>
        public static string ChartSeriesType_ThreeLineBreak {
            get {
                return ResourceManager.GetString("ChartSeriesType_ThreeLineBreak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string CityData_Name {
            get {
                return ResourceManager.GetString("CityData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip Code.
        /// </summary>
        public static string CityData_ZipCode {
            get {
                return ResourceManager.GetString("CityData_ZipCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Claim type.
        /// </summary>
        public static string ClaimData_ClaimType {
            get {
                return ResourceManager.GetString("ClaimData_ClaimType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Claim value.
        /// </summary>
        public static string ClaimData_ClaimValue {
            get {
                return ResourceManager.GetString("ClaimData_ClaimValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authenticationg....
        /// </summary>
        public static string ClientState_Authenticating {
            get {
                return ResourceManager.GetString("ClientState_Authenticating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected..
        /// </summary>
        public static string ClientState_Connected {
            get {
                return ResourceManager.GetString("ClientState_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected to server..
        /// </summary>
        public static string ClientState_ConnectedToServer {
            get {
                return ResourceManager.GetString("ClientState_ConnectedToServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting....
        /// </summary>
        public static string ClientState_Connecting {
            get {
                return ResourceManager.GetString("ClientState_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meeting created..
        /// </summary>
        public static string ClientState_CreatedMeeting {
            get {
                return ResourceManager.GetString("ClientState_CreatedMeeting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meeting creation failed..
        /// </summary>
        public static string ClientState_CreatedMeetingFailed {
            get {
                return ResourceManager.GetString("ClientState_CreatedMeetingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnected from server..
        /// </summary>
        public static string ClientState_DisconnectedToServer {
            get {
                return ResourceManager.GetString("ClientState_DisconnectedToServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disconnecting from server....
        /// </summary>
        public static string ClientState_DisconnectingToServer {
            get {
                return ResourceManager.GetString("ClientState_DisconnectingToServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meeting joined..
        /// </summary>
        public static string ClientState_JoinedMeeting {
            get {
                return ResourceManager.GetString("ClientState_JoinedMeeting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meeting join failed..
        /// </summary>
        public static string ClientState_JoinMeetingFailed {
            get {
                return ResourceManager.GetString("ClientState_JoinMeetingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaving meeting....
        /// </summary>
        public static string ClientState_LeavingMeeting {
            get {
                return ResourceManager.GetString("ClientState_LeavingMeeting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AliceBlue.
        /// </summary>
        public static string Color_AliceBlue {
            get {
                return ResourceManager.GetString("Color_AliceBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AntiqueWhite.
        /// </summary>
        public static string Color_AntiqueWhite {
            get {
                return ResourceManager.GetString("Color_AntiqueWhite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aqua.
        /// </summary>
        public static string Color_Aqua {
            get {
                return ResourceManager.GetString("Color_Aqua", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aquamarine.
        /// </summary>
        public static string Color_Aquamarine {
            get {
                return ResourceManager.GetString("Color_Aquamarine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Azure.
        /// </summary>
        public static string Color_Azure {
            get {
                return ResourceManager.GetString("Color_Azure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beige.
        /// </summary>
        public static string Color_Beige {
            get {
                return ResourceManager.GetString("Color_Beige", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bisque.
        /// </summary>
        public static string Color_Bisque {
            get {
                return ResourceManager.GetString("Color_Bisque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Black.
        /// </summary>
        public static string Color_Black {
            get {
                return ResourceManager.GetString("Color_Black", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BlanchedAlmond.
        /// </summary>
        public static string Color_BlanchedAlmond {
            get {
                return ResourceManager.GetString("Color_BlanchedAlmond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blue.
        /// </summary>
        public static string Color_Blue {
            get {
                return ResourceManager.GetString("Color_Blue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BlueViolet.
        /// </summary>
        public static string Color_BlueViolet {
            get {
                return ResourceManager.GetString("Color_BlueViolet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brown.
        /// </summary>
        public static string Color_Brown {
            get {
                return ResourceManager.GetString("Color_Brown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Burlywood.
        /// </summary>
        public static string Color_Burlywood {
            get {
                return ResourceManager.GetString("Color_Burlywood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CadetBlue.
        /// </summary>
        public static string Color_CadetBlue {
            get {
                return ResourceManager.GetString("Color_CadetBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chartreuse.
        /// </summary>
        public static string Color_Chartreuse {
            get {
                return ResourceManager.GetString("Color_Chartreuse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chocolate.
        /// </summary>
        public static string Color_Chocolate {
            get {
                return ResourceManager.GetString("Color_Chocolate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coral.
        /// </summary>
        public static string Color_Coral {
            get {
                return ResourceManager.GetString("Color_Coral", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CornflowerBlue.
        /// </summary>
        public static string Color_CornflowerBlue {
            get {
                return ResourceManager.GetString("Color_CornflowerBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cornsilk.
        /// </summary>
        public static string Color_Cornsilk {
            get {
                return ResourceManager.GetString("Color_Cornsilk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crimson.
        /// </summary>
        public static string Color_Crimson {
            get {
                return ResourceManager.GetString("Color_Crimson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cyan.
        /// </summary>
        public static string Color_Cyan {
            get {
                return ResourceManager.GetString("Color_Cyan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkBlue.
        /// </summary>
        public static string Color_DarkBlue {
            get {
                return ResourceManager.GetString("Color_DarkBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkCyan.
        /// </summary>
        public static string Color_DarkCyan {
            get {
                return ResourceManager.GetString("Color_DarkCyan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkGoldenRod.
        /// </summary>
        public static string Color_DarkGoldenRod {
            get {
                return ResourceManager.GetString("Color_DarkGoldenRod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkGray.
        /// </summary>
        public static string Color_DarkGray {
            get {
                return ResourceManager.GetString("Color_DarkGray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkGreen.
        /// </summary>
        public static string Color_DarkGreen {
            get {
                return ResourceManager.GetString("Color_DarkGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkGrey.
        /// </summary>
        public static string Color_DarkGrey {
            get {
                return ResourceManager.GetString("Color_DarkGrey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkKhaki.
        /// </summary>
        public static string Color_DarkKhaki {
            get {
                return ResourceManager.GetString("Color_DarkKhaki", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkMagenta.
        /// </summary>
        public static string Color_DarkMagenta {
            get {
                return ResourceManager.GetString("Color_DarkMagenta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkOliveGreen.
        /// </summary>
        public static string Color_DarkOliveGreen {
            get {
                return ResourceManager.GetString("Color_DarkOliveGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkOrange.
        /// </summary>
        public static string Color_DarkOrange {
            get {
                return ResourceManager.GetString("Color_DarkOrange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkOrchid.
        /// </summary>
        public static string Color_DarkOrchid {
            get {
                return ResourceManager.GetString("Color_DarkOrchid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkRed.
        /// </summary>
        public static string Color_DarkRed {
            get {
                return ResourceManager.GetString("Color_DarkRed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkSalmon.
        /// </summary>
        public static string Color_DarkSalmon {
            get {
                return ResourceManager.GetString("Color_DarkSalmon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkSeaGreen.
        /// </summary>
        public static string Color_DarkSeaGreen {
            get {
                return ResourceManager.GetString("Color_DarkSeaGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkSlateBlue.
        /// </summary>
        public static string Color_DarkSlateBlue {
            get {
                return ResourceManager.GetString("Color_DarkSlateBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkSlateGray.
        /// </summary>
        public static string Color_DarkSlateGray {
            get {
                return ResourceManager.GetString("Color_DarkSlateGray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkSlateGrey.
        /// </summary>
        public static string Color_DarkSlateGrey {
            get {
                return ResourceManager.GetString("Color_DarkSlateGrey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkTurquoise.
        /// </summary>
        public static string Color_DarkTurquoise {
            get {
                return ResourceManager.GetString("Color_DarkTurquoise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DarkViolet.
        /// </summary>
        public static string Color_DarkViolet {
            get {
                return ResourceManager.GetString("Color_DarkViolet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeepPink.
        /// </summary>
        public static string Color_DeepPink {
            get {
                return ResourceManager.GetString("Color_DeepPink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeepSkyBlue.
        /// </summary>
        public static string Color_DeepSkyBlue {
            get {
                return ResourceManager.GetString("Color_DeepSkyBlue", resourceCulture);
            }
        }
    }
}
