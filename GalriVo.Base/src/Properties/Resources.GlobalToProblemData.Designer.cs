namespace GalriVo.Base.Properties {
    public partial class Resources {
        
        public static string Global_CopyToClipboard {
            get {
                return ResourceManager.GetString("Global_CopyToClipboard", resourceCulture);
            }
        }
        
        public static string Global_CubicMeter {
            get {
                return ResourceManager.GetString("Global_CubicMeter", resourceCulture);
            }
        }
        
        public static string Global_Degree {
            get {
                return ResourceManager.GetString("Global_Degree", resourceCulture);
            }
        }
        
        public static string Global_Delete {
            get {
                return ResourceManager.GetString("Global_Delete", resourceCulture);
            }
        }
        
        public static string Global_DoNotShowAgain {
            get {
                return ResourceManager.GetString("Global_DoNotShowAgain", resourceCulture);
            }
        }
        
        public static string Global_Down {
            get {
                return ResourceManager.GetString("Global_Down", resourceCulture);
            }
        }
        
        public static string Global_Edit {
            get {
                return ResourceManager.GetString("Global_Edit", resourceCulture);
            }
        }
        
        public static string Global_Empty {
            get {
                return ResourceManager.GetString("Global_Empty", resourceCulture);
            }
        }
        
        public static string Global_ExpandAll {
            get {
                return ResourceManager.GetString("Global_ExpandAll", resourceCulture);
            }
        }
        
        public static string Global_Fahrenheit {
            get {
                return ResourceManager.GetString("Global_Fahrenheit", resourceCulture);
            }
        }
        
        public static string Global_FirstPage {
            get {
                return ResourceManager.GetString("Global_FirstPage", resourceCulture);
            }
        }
        
        public static string Global_Foot {
            get {
                return ResourceManager.GetString("Global_Foot", resourceCulture);
            }
        }
        
        public static string Global_Help {
            get {
                return ResourceManager.GetString("Global_Help", resourceCulture);
            }
        }
        
        public static string Global_Inch {
            get {
                return ResourceManager.GetString("Global_Inch", resourceCulture);
            }
        }
        
        public static string Global_Kelvin {
            get {
                return ResourceManager.GetString("Global_Kelvin", resourceCulture);
            }
        }
        
        public static string Global_Kilogram {
            get {
                return ResourceManager.GetString("Global_Kilogram", resourceCulture);
            }
        }
        
        public static string Global_LastPage {
            get {
                return ResourceManager.GetString("Global_LastPage", resourceCulture);
            }
        }
        
        public static string Global_Less {
            get {
                return ResourceManager.GetString("Global_Less", resourceCulture);
            }
        }
        
        public static string Global_Liter {
            get {
                return ResourceManager.GetString("Global_Liter", resourceCulture);
            }
        }
        
        public static string Global_Maximize {
            get {
                return ResourceManager.GetString("Global_Maximize", resourceCulture);
            }
        }
        
        public static string Global_Meter {
            get {
                return ResourceManager.GetString("Global_Meter", resourceCulture);
            }
        }
        
        public static string Global_Millimeter {
            get {
                return ResourceManager.GetString("Global_Millimeter", resourceCulture);
            }
        }
        
        public static string Global_Minimize {
            get {
                return ResourceManager.GetString("Global_Minimize", resourceCulture);
            }
        }
        
        public static string Global_More {
            get {
                return ResourceManager.GetString("Global_More", resourceCulture);
            }
        }
        
        public static string Global_NextPage {
            get {
                return ResourceManager.GetString("Global_NextPage", resourceCulture);
            }
        }
        
        public static string Global_No {
            get {
                return ResourceManager.GetString("Global_No", resourceCulture);
            }
        }
        
        public static string Global_OK {
            get {
                return ResourceManager.GetString("Global_OK", resourceCulture);
            }
        }
        
        public static string Global_Order {
            get {
                return ResourceManager.GetString("Global_Order", resourceCulture);
            }
        }
        
        public static string Global_Pound {
            get {
                return ResourceManager.GetString("Global_Pound", resourceCulture);
            }
        }
        
        public static string Global_PreviousPage {
            get {
                return ResourceManager.GetString("Global_PreviousPage", resourceCulture);
            }
        }
        
        public static string Global_Radian {
            get {
                return ResourceManager.GetString("Global_Radian", resourceCulture);
            }
        }
        
        public static string Global_Restore {
            get {
                return ResourceManager.GetString("Global_Restore", resourceCulture);
            }
        }
        
        public static string Global_ReverseAll {
            get {
                return ResourceManager.GetString("Global_ReverseAll", resourceCulture);
            }
        }
        
        public static string Global_Second {
            get {
                return ResourceManager.GetString("Global_Second", resourceCulture);
            }
        }
        
        public static string Global_SquareFoot {
            get {
                return ResourceManager.GetString("Global_SquareFoot", resourceCulture);
            }
        }
        
        public static string Global_SquareInch {
            get {
                return ResourceManager.GetString("Global_SquareInch", resourceCulture);
            }
        }
        
        public static string Global_SquareMeter {
            get {
                return ResourceManager.GetString("Global_SquareMeter", resourceCulture);
            }
        }
        
        public static string Global_SquareMillimeter {
            get {
                return ResourceManager.GetString("Global_SquareMillimeter", resourceCulture);
            }
        }
        
        public static string Global_Up {
            get {
                return ResourceManager.GetString("Global_Up", resourceCulture);
            }
        }
        
        public static string Global_Yes {
            get {
                return ResourceManager.GetString("Global_Yes", resourceCulture);
            }
        }
        
        public static string GridLayoutData_ColumnsNumber {
            get {
                return ResourceManager.GetString("GridLayoutData_ColumnsNumber", resourceCulture);
            }
        }
        
        public static string GridLayoutData_RowsNumber {
            get {
                return ResourceManager.GetString("GridLayoutData_RowsNumber", resourceCulture);
            }
        }
        
        public static string HandUsed {
            get {
                return ResourceManager.GetString("HandUsed", resourceCulture);
            }
        }
        
        public static string HandUsed_BothHands {
            get {
                return ResourceManager.GetString("HandUsed_BothHands", resourceCulture);
            }
        }
        
        public static string HandUsed_LeftHand {
            get {
                return ResourceManager.GetString("HandUsed_LeftHand", resourceCulture);
            }
        }
        
        public static string HandUsed_RightHand {
            get {
                return ResourceManager.GetString("HandUsed_RightHand", resourceCulture);
            }
        }
        
        public static string HorizontalAlignment_Center {
            get {
                return ResourceManager.GetString("HorizontalAlignment_Center", resourceCulture);
            }
        }
        
        public static string HorizontalAlignment_Left {
            get {
                return ResourceManager.GetString("HorizontalAlignment_Left", resourceCulture);
            }
        }
        
        public static string HorizontalAlignment_Right {
            get {
                return ResourceManager.GetString("HorizontalAlignment_Right", resourceCulture);
            }
        }
        
        public static string HorizontalAlignment_Stretch {
            get {
                return ResourceManager.GetString("HorizontalAlignment_Stretch", resourceCulture);
            }
        }
        
        public static string Hygrometry_Absolute {
            get {
                return ResourceManager.GetString("Hygrometry_Absolute", resourceCulture);
            }
        }
        
        public static string Hygrometry_Relative {
            get {
                return ResourceManager.GetString("Hygrometry_Relative", resourceCulture);
            }
        }
        
        public static string Hygrometry_Specific {
            get {
                return ResourceManager.GetString("Hygrometry_Specific", resourceCulture);
            }
        }
        
        public static string Language_de {
            get {
                return ResourceManager.GetString("Language_de", resourceCulture);
            }
        }
        
        public static string Language_en {
            get {
                return ResourceManager.GetString("Language_en", resourceCulture);
            }
        }
        
        public static string Language_fr {
            get {
                return ResourceManager.GetString("Language_fr", resourceCulture);
            }
        }
        
        public static string LicenseData_DeviceId {
            get {
                return ResourceManager.GetString("LicenseData_DeviceId", resourceCulture);
            }
        }
        
        public static string LicenseData_Expiration {
            get {
                return ResourceManager.GetString("LicenseData_Expiration", resourceCulture);
            }
        }
        
        public static string LicenseData_Identifier {
            get {
                return ResourceManager.GetString("LicenseData_Identifier", resourceCulture);
            }
        }
        
        public static string LicenseData_LicenseType {
            get {
                return ResourceManager.GetString("LicenseData_LicenseType", resourceCulture);
            }
        }
        
        public static string LicenseData_Product {
            get {
                return ResourceManager.GetString("LicenseData_Product", resourceCulture);
            }
        }
        
        public static string LicenseData_Quantity {
            get {
                return ResourceManager.GetString("LicenseData_Quantity", resourceCulture);
            }
        }
        
        public static string LicenseError_ExpiredLicense {
            get {
                return ResourceManager.GetString("LicenseError_ExpiredLicense", resourceCulture);
            }
        }
        
        public static string LicenseError_None {
            get {
                return ResourceManager.GetString("LicenseError_None", resourceCulture);
            }
        }
        
        public static string LicenseError_NotLicensedTo {
            get {
                return ResourceManager.GetString("LicenseError_NotLicensedTo", resourceCulture);
            }
        }
        
        public static string LicenseManagerService_Title {
            get {
                return ResourceManager.GetString("LicenseManagerService_Title", resourceCulture);
            }
        }
        
        public static string LicenseService_DemoMode_F1 {
            get {
                return ResourceManager.GetString("LicenseService_DemoMode_F1", resourceCulture);
            }
        }
        
        public static string LicenseService_NoLicense {
            get {
                return ResourceManager.GetString("LicenseService_NoLicense", resourceCulture);
            }
        }
        
        public static string LicenseService_Title {
            get {
                return ResourceManager.GetString("LicenseService_Title", resourceCulture);
            }
        }
        
        public static string LicenseService_ValidationFailures {
            get {
                return ResourceManager.GetString("LicenseService_ValidationFailures", resourceCulture);
            }
        }
        
        public static string LicenseType_Free {
            get {
                return ResourceManager.GetString("LicenseType_Free", resourceCulture);
            }
        }
        
        public static string LicenseType_Full {
            get {
                return ResourceManager.GetString("LicenseType_Full", resourceCulture);
            }
        }
        
        public static string LicenseType_Pro {
            get {
                return ResourceManager.GetString("LicenseType_Pro", resourceCulture);
            }
        }
        
        public static string LicenseType_Standard {
            get {
                return ResourceManager.GetString("LicenseType_Standard", resourceCulture);
            }
        }
        
        public static string LicenseType_Student {
            get {
                return ResourceManager.GetString("LicenseType_Student", resourceCulture);
            }
        }
        
        public static string LicenseType_Trial {
            get {
                return ResourceManager.GetString("LicenseType_Trial", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_CDRom {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_CDRom", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_DigitalCameraImagesFolder {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_DigitalCameraImagesFolder", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_Fixed {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_Fixed", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_Network {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_Network", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_MoviesSystemFolder {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_MoviesSystemFolder", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_MusicSystemFolder {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_MusicSystemFolder", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_PicturesSystemFolder {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_PicturesSystemFolder", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_Removable {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_Removable", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageType_Unknown {
            get {
                return ResourceManager.GetString("LocalDiskStorageType_Unknown", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageConnectorConfiguration_Descr {
            get {
                return ResourceManager.GetString("LocalDiskStorageConnectorConfiguration_Descr", resourceCulture);
            }
        }
        
        public static string LocalDiskStorageConnectorConfiguration_Title {
            get {
                return ResourceManager.GetString("LocalDiskStorageConnectorConfiguration_Title", resourceCulture);
            }
        }
        
        public static string LoginData_LoginProvider {
            get {
                return ResourceManager.GetString("LoginData_LoginProvider", resourceCulture);
            }
        }
        
        public static string LoginData_ProviderKey {
            get {
                return ResourceManager.GetString("LoginData_ProviderKey", resourceCulture);
            }
        }
        
        public static string LogItem_LogItem {
            get {
                return ResourceManager.GetString("LogItem_LogItem", resourceCulture);
            }
        }
        
        public static string LogItemData_Area {
            get {
                return ResourceManager.GetString("LogItemData_Area", resourceCulture);
            }
        }
        
        public static string LogItemData_Date {
            get {
                return ResourceManager.GetString("LogItemData_Date", resourceCulture);
            }
        }
        
        public static string LogItemData_Message {
            get {
                return ResourceManager.GetString("LogItemData_Message", resourceCulture);
            }
        }
        
        public static string LogItemData_Title {
            get {
                return ResourceManager.GetString("LogItemData_Title", resourceCulture);
            }
        }
        
        public static string LogItemData_Type {
            get {
                return ResourceManager.GetString("LogItemData_Type", resourceCulture);
            }
        }
        
        public static string LogService_Description {
            get {
                return ResourceManager.GetString("LogService_Description", resourceCulture);
            }
        }
        
        public static string LogService_Verbosity {
            get {
                return ResourceManager.GetString("LogService_Verbosity", resourceCulture);
            }
        }
        
        public static string MacroReader_File {
            get {
                return ResourceManager.GetString("MacroReader_File", resourceCulture);
            }
        }
        
        public static string MeasureData_Date {
            get {
                return ResourceManager.GetString("MeasureData_Date", resourceCulture);
            }
        }
        
        public static string MeasureData_Hygrometry {
            get {
                return ResourceManager.GetString("MeasureData_Hygrometry", resourceCulture);
            }
        }
        
        public static string MeasureData_SensorName {
            get {
                return ResourceManager.GetString("MeasureData_SensorName", resourceCulture);
            }
        }
        
        public static string MeasureData_Temperature {
            get {
                return ResourceManager.GetString("MeasureData_Temperature", resourceCulture);
            }
        }
        
        public static string MeasureData_Types {
            get {
                return ResourceManager.GetString("MeasureData_Types", resourceCulture);
            }
        }
        
        public static string MeasureType_GpsCoordinates {
            get {
                return ResourceManager.GetString("MeasureType_GpsCoordinates", resourceCulture);
            }
        }
        
        public static string MeasureType_GsmData {
            get {
                return ResourceManager.GetString("MeasureType_GsmData", resourceCulture);
            }
        }
        
        public static string MeasureType_Hygrometry {
            get {
                return ResourceManager.GetString("MeasureType_Hygrometry", resourceCulture);
            }
        }
        
        public static string MeasureType_Pressure {
            get {
                return ResourceManager.GetString("MeasureType_Pressure", resourceCulture);
            }
        }
        
        public static string MeasureType_RfidData {
            get {
                return ResourceManager.GetString("MeasureType_RfidData", resourceCulture);
            }
        }
        
        public static string MeasureType_Temperature {
            get {
                return ResourceManager.GetString("MeasureType_Temperature", resourceCulture);
            }
        }
        
        public static string MeasureType_Unknown {
            get {
                return ResourceManager.GetString("MeasureType_Unknown", resourceCulture);
            }
        }
        
        public static string MemberData_AccessFailedCount {
            get {
                return ResourceManager.GetString("MemberData_AccessFailedCount", resourceCulture);
            }
        }
        
        public static string MemberData_CreationDate {
            get {
                return ResourceManager.GetString("MemberData_CreationDate", resourceCulture);
            }
        }
        
        public static string MemberData_Email {
            get {
                return ResourceManager.GetString("MemberData_Email", resourceCulture);
            }
        }
        
        public static string MemberData_Email_BadFormat {
            get {
                return ResourceManager.GetString("MemberData_Email_BadFormat", resourceCulture);
            }
        }
        
        public static string MemberData_EmailConfirmed {
            get {
                return ResourceManager.GetString("MemberData_EmailConfirmed", resourceCulture);
            }
        }
        
        public static string MemberData_LockoutEnabled {
            get {
                return ResourceManager.GetString("MemberData_LockoutEnabled", resourceCulture);
            }
        }
        
        public static string MemberData_LockoutEndDateUtc {
            get {
                return ResourceManager.GetString("MemberData_LockoutEndDateUtc", resourceCulture);
            }
        }
        
        public static string MemberData_Password {
            get {
                return ResourceManager.GetString("MemberData_Password", resourceCulture);
            }
        }
        
        public static string MemberData_PhoneNumber {
            get {
                return ResourceManager.GetString("MemberData_PhoneNumber", resourceCulture);
            }
        }
        
        public static string MemberData_PhoneNumberConfirmed {
            get {
                return ResourceManager.GetString("MemberData_PhoneNumberConfirmed", resourceCulture);
            }
        }
        
        public static string MemberData_TwoFactorEnabled {
            get {
                return ResourceManager.GetString("MemberData_TwoFactorEnabled", resourceCulture);
            }
        }
        
        public static string MemberData_UserName {
            get {
                return ResourceManager.GetString("MemberData_UserName", resourceCulture);
            }
        }
        
        public static string MemberLevel_Free {
            get {
                return ResourceManager.GetString("MemberLevel_Free", resourceCulture);
            }
        }
        
        public static string MemberLevel_Premium {
            get {
                return ResourceManager.GetString("MemberLevel_Premium", resourceCulture);
            }
        }
        
        public static string MemberLevel_Professional {
            get {
                return ResourceManager.GetString("MemberLevel_Professional", resourceCulture);
            }
        }
        
        public static string MemberProfileData_Comment {
            get {
                return ResourceManager.GetString("MemberProfileData_Comment", resourceCulture);
            }
        }
        
        public static string MemberProfileData_Level {
            get {
                return ResourceManager.GetString("MemberProfileData_Level", resourceCulture);
            }
        }
        
        public static string MemberProfileData_MemberAvatar {
            get {
                return ResourceManager.GetString("MemberProfileData_MemberAvatar", resourceCulture);
            }
        }
        
        public static string MemberProfileData_MobilePin {
            get {
                return ResourceManager.GetString("MemberProfileData_MobilePin", resourceCulture);
            }
        }
        
        public static string MemberService_Title {
            get {
                return ResourceManager.GetString("MemberService_Title", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_Descr {
            get {
                return ResourceManager.GetString("MemberServiceOptions_Descr", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_ObtainLicenses {
            get {
                return ResourceManager.GetString("MemberServiceOptions_ObtainLicenses", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_Synchronize_Task {
            get {
                return ResourceManager.GetString("MemberServiceOptions_Synchronize_Task", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_SynchronizeDevices_Task {
            get {
                return ResourceManager.GetString("MemberServiceOptions_SynchronizeDevices_Task", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_SynchronizeLicenses_Task {
            get {
                return ResourceManager.GetString("MemberServiceOptions_SynchronizeLicenses_Task", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_SynchronizeSettings {
            get {
                return ResourceManager.GetString("MemberServiceOptions_SynchronizeSettings", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_SynchronizeSettings_Task {
            get {
                return ResourceManager.GetString("MemberServiceOptions_SynchronizeSettings_Task", resourceCulture);
            }
        }
        
        public static string MemberServiceOptions_Title {
            get {
                return ResourceManager.GetString("MemberServiceOptions_Title", resourceCulture);
            }
        }
        
        public static string MemberSession_MemberSession {
            get {
                return ResourceManager.GetString("MemberSession_MemberSession", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_MemberConnected_F2 {
            get {
                return ResourceManager.GetString("MemberSessionManager_MemberConnected_F2", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_MemberConnected_Tooltip_F2 {
            get {
                return ResourceManager.GetString("MemberSessionManager_MemberConnected_Tooltip_F2", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_SignIn {
            get {
                return ResourceManager.GetString("MemberSessionManager_SignIn", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_SignIn_Tooltip_F1 {
            get {
                return ResourceManager.GetString("MemberSessionManager_SignIn_Tooltip_F1", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_SignOut {
            get {
                return ResourceManager.GetString("MemberSessionManager_SignOut", resourceCulture);
            }
        }
        
        public static string MemberSessionManager_Title {
            get {
                return ResourceManager.GetString("MemberSessionManager_Title", resourceCulture);
            }
        }
        
        public static string MemberSessionManagerViewModel_SignIn_Error {
            get {
                return ResourceManager.GetString("MemberSessionManagerViewModel_SignIn_Error", resourceCulture);
            }
        }
        
        public static string MemberSessionManagerViewModel_SignIn_Success {
            get {
                return ResourceManager.GetString("MemberSessionManagerViewModel_SignIn_Success", resourceCulture);
            }
        }
        
        public static string MemberSessionManagerViewModel_SignIn_Title {
            get {
                return ResourceManager.GetString("MemberSessionManagerViewModel_SignIn_Title", resourceCulture);
            }
        }
        
        public static string MemberSessionManagerViewModel_SignOut_Confirm {
            get {
                return ResourceManager.GetString("MemberSessionManagerViewModel_SignOut_Confirm", resourceCulture);
            }
        }
        
        public static string MemberSessionManagerViewModel_SignOut_Title {
            get {
                return ResourceManager.GetString("MemberSessionManagerViewModel_SignOut_Title", resourceCulture);
            }
        }
        
        public static string Menu_Database {
            get {
                return ResourceManager.GetString("Menu_Database", resourceCulture);
            }
        }
        
        public static string Menu_Edit {
            get {
                return ResourceManager.GetString("Menu_Edit", resourceCulture);
            }
        }
        
        public static string Menu_File {
            get {
                return ResourceManager.GetString("Menu_File", resourceCulture);
            }
        }
        
        public static string Menu_Help {
            get {
                return ResourceManager.GetString("Menu_Help", resourceCulture);
            }
        }
        
        public static string MouseButton_Left {
            get {
                return ResourceManager.GetString("MouseButton_Left", resourceCulture);
            }
        }
        
        public static string MouseButton_Midlle {
            get {
                return ResourceManager.GetString("MouseButton_Midlle", resourceCulture);
            }
        }
        
        public static string MouseButton_Right {
            get {
                return ResourceManager.GetString("MouseButton_Right", resourceCulture);
            }
        }
        
        public static string NotificationData_Date {
            get {
                return ResourceManager.GetString("NotificationData_Date", resourceCulture);
            }
        }
        
        public static string NotificationData_Description {
            get {
                return ResourceManager.GetString("NotificationData_Description", resourceCulture);
            }
        }
        
        public static string NotificationData_Identifier {
            get {
                return ResourceManager.GetString("NotificationData_Identifier", resourceCulture);
            }
        }
        
        public static string NotificationData_Level {
            get {
                return ResourceManager.GetString("NotificationData_Level", resourceCulture);
            }
        }
        
        public static string NotificationData_Retention {
            get {
                return ResourceManager.GetString("NotificationData_Retention", resourceCulture);
            }
        }
        
        public static string NotificationData_Title {
            get {
                return ResourceManager.GetString("NotificationData_Title", resourceCulture);
            }
        }
        
        public static string NotificationsService_Title {
            get {
                return ResourceManager.GetString("NotificationsService_Title", resourceCulture);
            }
        }
        
        public static string Numerics_ArgumentMatrixSquare {
            get {
                return ResourceManager.GetString("Numerics_ArgumentMatrixSquare", resourceCulture);
            }
        }
        
        public static string Numerics_ArgumentVectorsSameLength {
            get {
                return ResourceManager.GetString("Numerics_ArgumentVectorsSameLength", resourceCulture);
            }
        }
        
        public static string OptionModification_None {
            get {
                return ResourceManager.GetString("OptionModification_None", resourceCulture);
            }
        }
        
        public static string OptionModification_RestartRequired {
            get {
                return ResourceManager.GetString("OptionModification_RestartRequired", resourceCulture);
            }
        }
        
        public static string OptionsManager_RestartRequired_F1 {
            get {
                return ResourceManager.GetString("OptionsManager_RestartRequired_F1", resourceCulture);
            }
        }
        
        public static string OptionsManager_RestartRequired_Title {
            get {
                return ResourceManager.GetString("OptionsManager_RestartRequired_Title", resourceCulture);
            }
        }
        
        public static string OptionsManager_Title {
            get {
                return ResourceManager.GetString("OptionsManager_Title", resourceCulture);
            }
        }
        
        public static string OptionsSynchronization_Error {
            get {
                return ResourceManager.GetString("OptionsSynchronization_Error", resourceCulture);
            }
        }
        
        public static string OptionsSynchronization_Ok {
            get {
                return ResourceManager.GetString("OptionsSynchronization_Ok", resourceCulture);
            }
        }
        
        public static string OptionsSynchronization_UpToDate {
            get {
                return ResourceManager.GetString("OptionsSynchronization_UpToDate", resourceCulture);
            }
        }
        
        public static string OrderBy_ModificationDate {
            get {
                return ResourceManager.GetString("OrderBy_ModificationDate", resourceCulture);
            }
        }
        
        public static string OrderBy {
            get {
                return ResourceManager.GetString("OrderBy", resourceCulture);
            }
        }
        
        public static string OrderBy_Name {
            get {
                return ResourceManager.GetString("OrderBy_Name", resourceCulture);
            }
        }
        
        public static string OrderBy_Size {
            get {
                return ResourceManager.GetString("OrderBy_Size", resourceCulture);
            }
        }
        
        public static string OrderMethod_Decreasing {
            get {
                return ResourceManager.GetString("OrderMethod_Decreasing", resourceCulture);
            }
        }
        
        public static string OrderMethod {
            get {
                return ResourceManager.GetString("OrderMethod", resourceCulture);
            }
        }
        
        public static string OrderMethod_Increasing {
            get {
                return ResourceManager.GetString("OrderMethod_Increasing", resourceCulture);
            }
        }
        
        public static string Orientation_Horizontal {
            get {
                return ResourceManager.GetString("Orientation_Horizontal", resourceCulture);
            }
        }
        
        public static string Orientation_Vertical {
            get {
                return ResourceManager.GetString("Orientation_Vertical", resourceCulture);
            }
        }
        
        public static string PageLayoutData_Orientation {
            get {
                return ResourceManager.GetString("PageLayoutData_Orientation", resourceCulture);
            }
        }
        
        public static string ParagraphData_Text {
            get {
                return ResourceManager.GetString("ParagraphData_Text", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_GetSubProperties {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_GetSubProperties", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_IncludeIsExpanded {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_IncludeIsExpanded", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_IncludeIsReadOnly {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_IncludeIsReadOnly", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_IncludeIsSelected {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_IncludeIsSelected", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_None {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_None", resourceCulture);
            }
        }
        
        public static string ParameterTypeFilter_OnlyNumerics {
            get {
                return ResourceManager.GetString("ParameterTypeFilter_OnlyNumerics", resourceCulture);
            }
        }
        
        public static string PassthroughMode {
            get {
                return ResourceManager.GetString("PassthroughMode", resourceCulture);
            }
        }
        
        public static string PassthroughMode_Overlay {
            get {
                return ResourceManager.GetString("PassthroughMode_Overlay", resourceCulture);
            }
        }
        
        public static string PassthroughMode_Underlay {
            get {
                return ResourceManager.GetString("PassthroughMode_Underlay", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Descr {
            get {
                return ResourceManager.GetString("PassthroughOptions_Descr", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Disabled {
            get {
                return ResourceManager.GetString("PassthroughOptions_Disabled", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Enable {
            get {
                return ResourceManager.GetString("PassthroughOptions_Enable", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Enabled {
            get {
                return ResourceManager.GetString("PassthroughOptions_Enabled", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Occlusion {
            get {
                return ResourceManager.GetString("PassthroughOptions_Occlusion", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Occlusion_Disabled {
            get {
                return ResourceManager.GetString("PassthroughOptions_Occlusion_Disabled", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Occlusion_Enabled {
            get {
                return ResourceManager.GetString("PassthroughOptions_Occlusion_Enabled", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Opacity {
            get {
                return ResourceManager.GetString("PassthroughOptions_Opacity", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Title {
            get {
                return ResourceManager.GetString("PassthroughOptions_Title", resourceCulture);
            }
        }
        
        public static string PassthroughOptions_Type {
            get {
                return ResourceManager.GetString("PassthroughOptions_Type", resourceCulture);
            }
        }
        
        public static string PathType_Directory {
            get {
                return ResourceManager.GetString("PathType_Directory", resourceCulture);
            }
        }
        
        public static string PathType_File {
            get {
                return ResourceManager.GetString("PathType_File", resourceCulture);
            }
        }
        
        public static string PersonData_Emails {
            get {
                return ResourceManager.GetString("PersonData_Emails", resourceCulture);
            }
        }
        
        public static string PersonData_FirstName {
            get {
                return ResourceManager.GetString("PersonData_FirstName", resourceCulture);
            }
        }
        
        public static string PersonData_Gender {
            get {
                return ResourceManager.GetString("PersonData_Gender", resourceCulture);
            }
        }
        
        public static string PersonData_MobilePhone {
            get {
                return ResourceManager.GetString("PersonData_MobilePhone", resourceCulture);
            }
        }
        
        public static string PersonData_Name {
            get {
                return ResourceManager.GetString("PersonData_Name", resourceCulture);
            }
        }
        
        public static string PersonData_Phone {
            get {
                return ResourceManager.GetString("PersonData_Phone", resourceCulture);
            }
        }
        
        public static string PersonData_Website {
            get {
                return ResourceManager.GetString("PersonData_Website", resourceCulture);
            }
        }
        
        public static string Problem_Problem {
            get {
                return ResourceManager.GetString("Problem_Problem", resourceCulture);
            }
        }
        
        public static string ProblemData_Attachments {
            get {
                return ResourceManager.GetString("ProblemData_Attachments", resourceCulture);
            }
        }
        
        public static string ProblemData_Attachments_Prompt {
            get {
                return ResourceManager.GetString("ProblemData_Attachments_Prompt", resourceCulture);
            }
        }
        
        public static string ProblemData_Description {
            get {
                return ResourceManager.GetString("ProblemData_Description", resourceCulture);
            }
        }
        
        public static string ProblemData_Description_Prompt {
            get {
                return ResourceManager.GetString("ProblemData_Description_Prompt", resourceCulture);
            }
        }
        
        public static string ProblemData_Email {
            get {
                return ResourceManager.GetString("ProblemData_Email", resourceCulture);
            }
        }
    }
}
