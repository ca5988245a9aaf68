namespace GalriVo.Base.Properties {
    public partial class Resources {
        
        public static string ValidationRule_Int_EqualsOrSuperiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Int_EqualsOrSuperiorThan_F1", resourceCulture);
            }
        }
        
        public static string ValidationRule_Int_StrictlyInferiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Int_StrictlyInferiorThan_F1", resourceCulture);
            }
        }
        
        public static string ValidationRule_Int_StrictlySuperiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Int_StrictlySuperiorThan_F1", resourceCulture);
            }
        }
        
        public static string ValidationRule_NullOrEmpty {
            get {
                return ResourceManager.GetString("ValidationRule_NullOrEmpty", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_Length {
            get {
                return ResourceManager.GetString("ValidationRule_Password_Length", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_NoDigit {
            get {
                return ResourceManager.GetString("ValidationRule_Password_NoDigit", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_NoLetter {
            get {
                return ResourceManager.GetString("ValidationRule_Password_NoLetter", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_NoUpper {
            get {
                return ResourceManager.GetString("ValidationRule_Password_NoUpper", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_RepetitiveCharacters {
            get {
                return ResourceManager.GetString("ValidationRule_Password_RepetitiveCharacters", resourceCulture);
            }
        }
        
        public static string ValidationRule_Password_SpecialCharactersAndSpaces {
            get {
                return ResourceManager.GetString("ValidationRule_Password_SpecialCharactersAndSpaces", resourceCulture);
            }
        }
        
        public static string ValidationRule_Path_InvalidFileName {
            get {
                return ResourceManager.GetString("ValidationRule_Path_InvalidFileName", resourceCulture);
            }
        }
        
        public static string ValidationRule_Path_InvalidFilePath {
            get {
                return ResourceManager.GetString("ValidationRule_Path_InvalidFilePath", resourceCulture);
            }
        }
        
        public static string ValidationRule_Path_InvalidPath {
            get {
                return ResourceManager.GetString("ValidationRule_Path_InvalidPath", resourceCulture);
            }
        }
        
        public static string ValidationRule_Regex {
            get {
                return ResourceManager.GetString("ValidationRule_Regex", resourceCulture);
            }
        }
        
        public static string ValidationRule_Regex_IsEmailAddress {
            get {
                return ResourceManager.GetString("ValidationRule_Regex_IsEmailAddress", resourceCulture);
            }
        }
        
        public static string ValidationRule_Regex_IsIpAddress {
            get {
                return ResourceManager.GetString("ValidationRule_Regex_IsIpAddress", resourceCulture);
            }
        }
        
        public static string ValidationRule_Regex_IsMacAddress {
            get {
                return ResourceManager.GetString("ValidationRule_Regex_IsMacAddress", resourceCulture);
            }
        }
        
        public static string ValidationRule_Regex_IsUrl {
            get {
                return ResourceManager.GetString("ValidationRule_Regex_IsUrl", resourceCulture);
            }
        }
        
        public static string ValidationRule_StartsWith_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_StartsWith_F1", resourceCulture);
            }
        }
        
        public static string ValidationRule_Type {
            get {
                return ResourceManager.GetString("ValidationRule_Type", resourceCulture);
            }
        }
        
        public static string VerticalAlignment_Bottom {
            get {
                return ResourceManager.GetString("VerticalAlignment_Bottom", resourceCulture);
            }
        }
        
        public static string VerticalAlignment_Center {
            get {
                return ResourceManager.GetString("VerticalAlignment_Center", resourceCulture);
            }
        }
        
        public static string VerticalAlignment_Stretch {
            get {
                return ResourceManager.GetString("VerticalAlignment_Stretch", resourceCulture);
            }
        }
        
        public static string VerticalAlignment_Top {
            get {
                return ResourceManager.GetString("VerticalAlignment_Top", resourceCulture);
            }
        }
        
        public static string VisualAnchoring_Pinned {
            get {
                return ResourceManager.GetString("VisualAnchoring_Pinned", resourceCulture);
            }
        }
        
        public static string VisualAnchoring_UnPinned {
            get {
                return ResourceManager.GetString("VisualAnchoring_UnPinned", resourceCulture);
            }
        }
        
        public static string VisualData_Name {
            get {
                return ResourceManager.GetString("VisualData_Name", resourceCulture);
            }
        }
        
        public static string VisualPositioning {
            get {
                return ResourceManager.GetString("VisualPositioning", resourceCulture);
            }
        }
        
        public static string VisualPositioning_LeftWrist {
            get {
                return ResourceManager.GetString("VisualPositioning_LeftWrist", resourceCulture);
            }
        }
        
        public static string VisualPositioning_Panel {
            get {
                return ResourceManager.GetString("VisualPositioning_Panel", resourceCulture);
            }
        }
        
        public static string VisualPositioning_RightWrist {
            get {
                return ResourceManager.GetString("VisualPositioning_RightWrist", resourceCulture);
            }
        }
        
        public static string VisualPositioning_FollowMe {
            get {
                return ResourceManager.GetString("VisualPositioning_FollowMe", resourceCulture);
            }
        }
        
        public static string WiFiData_Password {
            get {
                return ResourceManager.GetString("WiFiData_Password", resourceCulture);
            }
        }
        
        public static string WiFiData_Ssid {
            get {
                return ResourceManager.GetString("WiFiData_Ssid", resourceCulture);
            }
        }
        
        public static string WindowState_Maximized {
            get {
                return ResourceManager.GetString("WindowState_Maximized", resourceCulture);
            }
        }
        
        public static string WindowState_Minimized {
            get {
                return ResourceManager.GetString("WindowState_Minimized", resourceCulture);
            }
        }
        
        public static string WindowState_Normal {
            get {
                return ResourceManager.GetString("WindowState_Normal", resourceCulture);
            }
        }
        
        public static string WineData_Name {
            get {
                return ResourceManager.GetString("WineData_Name", resourceCulture);
            }
        }
        
        public static string WineData_Type {
            get {
                return ResourceManager.GetString("WineData_Type", resourceCulture);
            }
        }
        
        public static string WineType_NaturalSweetWine {
            get {
                return ResourceManager.GetString("WineType_NaturalSweetWine", resourceCulture);
            }
        }
        
        public static string WineType_None {
            get {
                return ResourceManager.GetString("WineType_None", resourceCulture);
            }
        }
        
        public static string WineType_PinkWine {
            get {
                return ResourceManager.GetString("WineType_PinkWine", resourceCulture);
            }
        }
        
        public static string WineType_RedWine {
            get {
                return ResourceManager.GetString("WineType_RedWine", resourceCulture);
            }
        }
        
        public static string WineType_SparklingPinkWine {
            get {
                return ResourceManager.GetString("WineType_SparklingPinkWine", resourceCulture);
            }
        }
        
        public static string WineType_SparklingWine {
            get {
                return ResourceManager.GetString("WineType_SparklingWine", resourceCulture);
            }
        }
        
        public static string WineType_StrawWine {
            get {
                return ResourceManager.GetString("WineType_StrawWine", resourceCulture);
            }
        }
        
        public static string WineType_WhiteWine {
            get {
                return ResourceManager.GetString("WineType_WhiteWine", resourceCulture);
            }
        }
        
        public static string WineType_YellowWine {
            get {
                return ResourceManager.GetString("WineType_YellowWine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New menu.
        /// </summary>
        public static string MenubarMenuNewMenuMenuItem {
            get {
                return ResourceManager.GetString("MenubarMenuNewMenuMenuItem", resourceCulture);
            }
        }
    }
}
