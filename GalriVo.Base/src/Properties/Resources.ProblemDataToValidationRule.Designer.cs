namespace GalriVo.Base.Properties {
    using System;
    
    
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        public static string ProblemData_Email_Prompt {
            get {
                return ResourceManager.GetString("ProblemData_Email_Prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Problem.
        /// </summary>
        public static string ProblemData_Title {
            get {
                return ResourceManager.GetString("ProblemData_Title", resourceCulture);
            }
        }
                /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string ProblemData_Title_Prompt {
            get {
                return ResourceManager.GetString("ProblemData_Title_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create a QR Code when saving files.
        /// </summary>
        public static string QRCodeOptions_CreateQRCodeWhenSaveFile {
            get {
                return ResourceManager.GetString("QRCodeOptions_CreateQRCodeWhenSaveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option that allows the creation and management of QR Codes in the Scene Panels of GalriVo..
        /// </summary>
        public static string QRCodeOptions_Descr {
            get {
                return ResourceManager.GetString("QRCodeOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load associated file on QR Code detection.
        /// </summary>
        public static string QRCodeOptions_LoadAssociatedFile {
            get {
                return ResourceManager.GetString("QRCodeOptions_LoadAssociatedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QRCode Settings.
        /// </summary>
        public static string QRCodeOptions_Title {
            get {
                return ResourceManager.GetString("QRCodeOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query.
        /// </summary>
        public static string Query_Query {
            get {
                return ResourceManager.GetString("Query_Query", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Query Operator.
        /// </summary>
        public static string QueryCondition_ConditionOperator {
            get {
                return ResourceManager.GetString("QueryCondition_ConditionOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Type.
        /// </summary>
        public static string QueryCondition_ParameterType {
            get {
                return ResourceManager.GetString("QueryCondition_ParameterType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Query Criterion.
        /// </summary>
        public static string QueryCondition_QueryCondition {
            get {
                return ResourceManager.GetString("QueryCondition_QueryCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Value.
        /// </summary>
        public static string QueryCondition_ReferenceValue {
            get {
                return ResourceManager.GetString("QueryCondition_ReferenceValue", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string QueryData_Comment {
            get {
                return ResourceManager.GetString("QueryData_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creation Date.
        /// </summary>
        public static string QueryData_CreationDate {
            get {
                return ResourceManager.GetString("QueryData_CreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group By.
        /// </summary>
        public static string QueryData_GroupBy {
            get {
                return ResourceManager.GetString("QueryData_GroupBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string QueryData_Name {
            get {
                return ResourceManager.GetString("QueryData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order By.
        /// </summary>
        public static string QueryData_OrderBy {
            get {
                return ResourceManager.GetString("QueryData_OrderBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order Method.
        /// </summary>
        public static string QueryData_OrderMethod {
            get {
                return ResourceManager.GetString("QueryData_OrderMethod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Skip.
        /// </summary>
        public static string QueryData_SkipRecords {
            get {
                return ResourceManager.GetString("QueryData_SkipRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take.
        /// </summary>
        public static string QueryData_TakeRecords {
            get {
                return ResourceManager.GetString("QueryData_TakeRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Then By.
        /// </summary>
        public static string QueryData_ThenOrderBy {
            get {
                return ResourceManager.GetString("QueryData_ThenOrderBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second Descendant Order Method.
        /// </summary>
        public static string QueryData_ThenOrderMethod {
            get {
                return ResourceManager.GetString("QueryData_ThenOrderMethod", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Calculates the average of values in a column that matches the specified condition.
        /// </summary>
        public static string QueryFunction_Average {
            get {
                return ResourceManager.GetString("QueryFunction_Average", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculates the number of rows in a view or table that satisfy a condition.
        /// </summary>
        public static string QueryFunction_Count {
            get {
                return ResourceManager.GetString("QueryFunction_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves the highest value in a column that matches the specified condition.
        /// </summary>
        public static string QueryFunction_Max {
            get {
                return ResourceManager.GetString("QueryFunction_Max", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retrieves the lowest value in a column that matches the specified condition.
        /// </summary>
        public static string QueryFunction_Min {
            get {
                return ResourceManager.GetString("QueryFunction_Min", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Returns the sum of all values in a column that matches the specified condition.
        /// </summary>
        public static string QueryFunction_Sum {
            get {
                return ResourceManager.GetString("QueryFunction_Sum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visualization mode.
        /// </summary>
        public static string XRMode {
            get {
                return ResourceManager.GetString("XRMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Augmented Reality.
        /// </summary>
        public static string XRMode_AR {
            get {
                return ResourceManager.GetString("XRMode_AR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passthrough Augmented Reality.
        /// </summary>
        public static string XRMode_Passthrough {
            get {
                return ResourceManager.GetString("XRMode_Passthrough", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown Mode.
        /// </summary>
        public static string XRMode_Unknown {
            get {
                return ResourceManager.GetString("XRMode_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Virtual Reality.
        /// </summary>
        public static string XRMode_VR {
            get {
                return ResourceManager.GetString("XRMode_VR", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to No description.
        /// </summary>
        public static string Reference_Description_Empty {
            get {
                return ResourceManager.GetString("Reference_Description_Empty", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Request.
        /// </summary>
        public static string Request_Request {
            get {
                return ResourceManager.GetString("Request_Request", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        public static string RequestData_Attachments {
            get {
                return ResourceManager.GetString("RequestData_Attachments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        public static string RequestData_Attachments_Prompt {
            get {
                return ResourceManager.GetString("RequestData_Attachments_Prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string RequestData_Description {
            get {
                return ResourceManager.GetString("RequestData_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request or problem description.
        /// </summary>
        public static string RequestData_Description_Prompt {
            get {
                return ResourceManager.GetString("RequestData_Description_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-Mail.
        /// </summary>
        public static string RequestData_Email {
            get {
                return ResourceManager.GetString("RequestData_Email", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to E-Mail.
        /// </summary>
        public static string RequestData_Email_Prompt {
            get {
                return ResourceManager.GetString("RequestData_Email_Prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string RequestData_Title {
            get {
                return ResourceManager.GetString("RequestData_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string RequestData_Title_Prompt {
            get {
                return ResourceManager.GetString("RequestData_Title_Prompt", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string RoleData_Name {
            get {
                return ResourceManager.GetString("RoleData_Name", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Option used for configuring Remote Room Parameters..
        /// </summary>
        public static string RoomOptions_Descr {
            get {
                return ResourceManager.GetString("RoomOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote Room Settings.
        /// </summary>
        public static string RoomOptions_Title {
            get {
                return ResourceManager.GetString("RoomOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a custom repository.
        /// </summary>
        public static string RoomOptions_UseCustomRepository {
            get {
                return ResourceManager.GetString("RoomOptions_UseCustomRepository", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to 75%.
        /// </summary>
        public static string Scale_75 {
            get {
                return ResourceManager.GetString("Scale_75", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 100%.
        /// </summary>
        public static string Scale_100 {
            get {
                return ResourceManager.GetString("Scale_100", resourceCulture);
            }
        }

        public static string Scale_125 {
            get {
                return ResourceManager.GetString("Scale_125", resourceCulture);
            }
        }

        public static string Scale_150 {
            get {
                return ResourceManager.GetString("Scale_150", resourceCulture);
            }
        }

        public static string Scale_175 {
            get {
                return ResourceManager.GetString("Scale_175", resourceCulture);
            }
        }

        public static string Scale_200 {
            get {
                return ResourceManager.GetString("Scale_200", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Dashboard Panel.
        /// </summary>
        public static string ScenePanels_DashboardPanel {
            get {
                return ResourceManager.GetString("ScenePanels_DashboardPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene Panel.
        /// </summary>
        public static string ScenePanels_ScenePanel {
            get {
                return ResourceManager.GetString("ScenePanels_ScenePanel", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string ScenePanelTransform {
            get {
                return ResourceManager.GetString("ScenePanelTransform_Move", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string ScenePanelTransform_Move {
            get {
                return ResourceManager.GetString("ScenePanelTransform_Move", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Resize.
        /// </summary>
        public static string ScenePanelTransform_Resize {
            get {
                return ResourceManager.GetString("ScenePanelTransform_Resize", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string SceneTreeNodeType {
            get {
                return ResourceManager.GetString("SceneTreeNodeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assemblies.
        /// </summary>
        public static string SceneTreeNodeType_Assemblies {
            get {
                return ResourceManager.GetString("SceneTreeNodeType_Assemblies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spatial Mapping.
        /// </summary>
        public static string SceneTreeNodeType_SpatialMapping {
            get {
                return ResourceManager.GetString("SceneTreeNodeType_SpatialMapping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POI.
        /// </summary>
        public static string SceneTreeNodeType_POI {
            get {
                return ResourceManager.GetString("SceneTreeNodeType_POI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Annotation.
        /// </summary>
        public static string SceneTreeNodeType_Annotation {
            get {
                return ResourceManager.GetString("SceneTreeNodeType_Annotation", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Configuration of parameters used to select and manipulate objects in the 3D environment..
        /// </summary>
        public static string SelectionsOptions_Descr {
            get {
                return ResourceManager.GetString("SelectionsOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handheld Mouse rotations sensitivity.
        /// </summary>
        public static string SelectionsOptions_MouseRotationSensitivity {
            get {
                return ResourceManager.GetString("SelectionsOptions_MouseRotationSensitivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handheld Mouse sensitivity.
        /// </summary>
        public static string SelectionsOptions_MouseSensitivity {
            get {
                return ResourceManager.GetString("SelectionsOptions_MouseSensitivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handheld Mouse translations sensitivity.
        /// </summary>
        public static string SelectionsOptions_MouseTranslationSensitivity {
            get {
                return ResourceManager.GetString("SelectionsOptions_MouseTranslationSensitivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Handheld Mouse zoom sensitivity.
        /// </summary>
        public static string SelectionsOptions_MouseZoomSensitivity {
            get {
                return ResourceManager.GetString("SelectionsOptions_MouseZoomSensitivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse Mouse rotations.
        /// </summary>
        public static string SelectionsOptions_ReverseMouseRotation {
            get {
                return ResourceManager.GetString("SelectionsOptions_ReverseMouseRotation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First selection color.
        /// </summary>
        public static string SelectionsOptions_FirstSelectionColor {
            get {
                return ResourceManager.GetString("SelectionsOptions_FirstSelectionColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fifth selection color.
        /// </summary>
        public static string SelectionsOptions_FifthSelectionColor {
            get {
                return ResourceManager.GetString("SelectionsOptions_FifthSelectionColor", resourceCulture);
            }
        }

        
        /// <summary>
        ///   Looks up a localized string similar to Fourth selection color.
        /// </summary>
        public static string SelectionsOptions_FourthSelectionColor {
            get {
                return ResourceManager.GetString("SelectionsOptions_FourthSelectionColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Second selection color.
        /// </summary>
        public static string SelectionsOptions_SecondSelectionColor {
            get {
                return ResourceManager.GetString("SelectionsOptions_SecondSelectionColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Hand.
        /// </summary>
        public static string SelectionsOptions_SelectionHand {
            get {
                return ResourceManager.GetString("SelectionsOptions_SelectionHand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Third selection color.
        /// </summary>
        public static string SelectionsOptions_ThirdSelectionColor {
            get {
                return ResourceManager.GetString("SelectionsOptions_ThirdSelectionColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selections.
        /// </summary>
        public static string SelectionsOptions_Title {
            get {
                return ResourceManager.GetString("SelectionsOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vibration enable.
        /// </summary>
        public static string SelectionsOptions_VibrationEnable {
            get {
                return ResourceManager.GetString("SelectionsOptions_VibrationEnable", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Sensor.
        /// </summary>
        public static string SensorData_Name {
            get {
                return ResourceManager.GetString("SensorData_Name", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Error loading scene.\r\nMore information about this error can be found in the logs file (F1).\r\n\r\nWould you like to reset the user configuration?.
        /// </summary>
        public static string Service_Task_Error_F1 {
            get {
                return ResourceManager.GetString("Service_Task_Error_F1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scene loaded successfully in {0}.
        /// </summary>
        public static string Service_Task_Success_F1 {
            get {
                return ResourceManager.GetString("Service_Task_Success_F1", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string SessionData_CreationDate {
            get {
                return ResourceManager.GetString("SessionData_CreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        public static string SessionData_Identifier {
            get {
                return ResourceManager.GetString("SessionData_Identifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server IP address.
        /// </summary>
        public static string SessionData_IpAddress {
            get {
                return ResourceManager.GetString("SessionData_IpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HostIpAddress requirement not met.
        /// </summary>
        public static string SessionData_IpAddress_BadFormat {
            get {
                return ResourceManager.GetString("SessionData_IpAddress_BadFormat", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string SettingsData_Name {
            get {
                return ResourceManager.GetString("SettingsData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serialization.
        /// </summary>
        public static string SettingsData_Serialization {
            get {
                return ResourceManager.GetString("SettingsData_Serialization", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string VisibilityFilter_ShowAllItems {
            get {
                return ResourceManager.GetString("VisibilityFilter_ShowAllItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shown.
        /// </summary>
        public static string VisibilityFilter_ShowOnlyVisibleItems {
            get {
                return ResourceManager.GetString("VisibilityFilter_ShowOnlyVisibleItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hidden.
        /// </summary>
        public static string VisibilityFilter_ShowOnlyHiddenItems {
            get {
                return ResourceManager.GetString("VisibilityFilter_ShowOnlyHiddenItems", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string SoftwareData_Description {
            get {
                return ResourceManager.GetString("SoftwareData_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feautures.
        /// </summary>
        public static string SoftwareData_Features {
            get {
                return ResourceManager.GetString("SoftwareData_Features", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        public static string SoftwareData_Name {
            get {
                return ResourceManager.GetString("SoftwareData_Name", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        public static string SoftwareFeature_Feedback {
            get {
                return ResourceManager.GetString("SoftwareFeature_Feedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Online Account.
        /// </summary>
        public static string SoftwareFeature_OnlineAccount {
            get {
                return ResourceManager.GetString("SoftwareFeature_OnlineAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static string SoftwareFeature_Options {
            get {
                return ResourceManager.GetString("SoftwareFeature_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Files.
        /// </summary>
        public static string SoftwareFeature_ReadFilesAll {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Catia.
        /// </summary>
        public static string SoftwareFeature_ReadFilesCatia {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesCatia", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creo.
        /// </summary>
        public static string SoftwareFeature_ReadFilesCreo {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesCreo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inventor.
        /// </summary>
        public static string SoftwareFeature_ReadFilesInventor {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesInventor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rhino.
        /// </summary>
        public static string SoftwareFeature_ReadFilesRhino {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesRhino", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to SketchUp.
        /// </summary>
        public static string SoftwareFeature_ReadFilesSketchUp {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesSketchUp", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Solid Edge.
        /// </summary>
        public static string SoftwareFeature_ReadFilesSolidEdge {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesSolidEdge", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Solidworks.
        /// </summary>
        public static string SoftwareFeature_ReadFilesSolidworks {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesSolidworks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Point Cloud.
        /// </summary>
        public static string SoftwareFeature_ReadFilesPointsCloud {
            get {
                return ResourceManager.GetString("SoftwareFeature_ReadFilesPointsCloud", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Room.
        /// </summary>
        public static string SoftwareFeature_Room {
            get {
                return ResourceManager.GetString("SoftwareFeature_Room", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene Attributes.
        /// </summary>
        public static string SoftwareFeature_SceneAttributes {
            get {
                return ResourceManager.GetString("SoftwareFeature_SceneAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene Modification.
        /// </summary>
        public static string SoftwareFeature_SceneModification {
            get {
                return ResourceManager.GetString("SoftwareFeature_SceneModification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scene Position.
        /// </summary>
        public static string SoftwareFeature_ScenePositioning {
            get {
                return ResourceManager.GetString("SoftwareFeature_ScenePositioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System.
        /// </summary>
        public static string SoftwareFeature_System {
            get {
                return ResourceManager.GetString("SoftwareFeature_System", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Alignment.
        /// </summary>
        public static string StackLayoutData_HorizontalAlignment {
            get {
                return ResourceManager.GetString("StackLayoutData_HorizontalAlignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string StackLayoutData_Name {
            get {
                return ResourceManager.GetString("StackLayoutData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string StackLayoutData_Orientation {
            get {
                return ResourceManager.GetString("StackLayoutData_Orientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aligment.
        /// </summary>
        public static string StackLayoutData_VerticalAlignment {
            get {
                return ResourceManager.GetString("StackLayoutData_VerticalAlignment", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string StorageConfiguration_Name {
            get {
                return ResourceManager.GetString("StorageConfiguration_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string StorageConfiguration_Name_Prompt {
            get {
                return ResourceManager.GetString("StorageConfiguration_Name_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string StorageConfiguration_Path {
            get {
                return ResourceManager.GetString("StorageConfiguration_Path", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string StorageConfiguration_Path_Prompt {
            get {
                return ResourceManager.GetString("StorageConfiguration_Path_Prompt", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to The default local disk storage path used to save and load scene data.
        /// </summary>
        public static string StoragesServiceOptions_DefaultLocalDiskStoragePath {
            get {
                return ResourceManager.GetString("StoragesServiceOptions_DefaultLocalDiskStoragePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Local Disk Storage path.
        /// </summary>
        public static string StoragesServiceOptions_DefaultLocalDiskStoragePath_Prompt {
            get {
                return ResourceManager.GetString("StoragesServiceOptions_DefaultLocalDiskStoragePath_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Option that allows you to configure GalriVo&apos;s service for access to Storages..
        /// </summary>
        public static string StoragesServiceOptions_Descr {
            get {
                return ResourceManager.GetString("StoragesServiceOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select folder.
        /// </summary>
        public static string StoragesServiceOptions_SelectFolder {
            get {
                return ResourceManager.GetString("StoragesServiceOptions_SelectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storages Settings.
        /// </summary>
        public static string StoragesServiceOptions_Title {
            get {
                return ResourceManager.GetString("StoragesServiceOptions_Title", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Templates.
        /// </summary>
        public static string TemplateDocumentsService_Templates {
            get {
                return ResourceManager.GetString("TemplateDocumentsService_Templates", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Default Augmented Reality .RCArd Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomDefaultTemplateAR {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomDefaultTemplateAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default AR Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomDefaultTemplateAR_Prompt {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomDefaultTemplateAR_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Virtual Reality .RCvrd Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomDefaultTemplateVR {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomDefaultTemplateVR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default VR Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomDefaultTemplateVR_Prompt {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomDefaultTemplateVR_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates Directory.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomTemplatesDirectory {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomTemplatesDirectory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Templates directory.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_CustomTemplatesDirectory_Prompt {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_CustomTemplatesDirectory_Prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Option that allows you to configure GalriVo&apos;s service to work with custom templates.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_Descr {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates Settings.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_Title {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a default Augmented Reality .RCArd Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_UseCustomDefaultTemplateAR {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_UseCustomDefaultTemplateAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a default Virtual Reality .RCvrd Template.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_UseCustomDefaultTemplateVR {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_UseCustomDefaultTemplateVR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use a custom templates directory.
        /// </summary>
        public static string TemplateDocumentsServiceOptions_UseCustomTemplatesDirectory {
            get {
                return ResourceManager.GetString("TemplateDocumentsServiceOptions_UseCustomTemplatesDirectory", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to This action will terminate the current command and will cause all unsaved modifications to be discarded.\r\n\r\nDo you want to proceed?.
        /// </summary>
        public static string TerminateCurrentCommand_Modifications_Text {
            get {
                return ResourceManager.GetString("TerminateCurrentCommand_Modifications_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action will terminate the current command.\r\n\r\nDo you want to proceed?.
        /// </summary>
        public static string TerminateCurrentCommand_Text {
            get {
                return ResourceManager.GetString("TerminateCurrentCommand_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminate Current Command.
        /// </summary>
        public static string TerminateCurrentCommand_Title {
            get {
                return ResourceManager.GetString("TerminateCurrentCommand_Title", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Automatic.
        /// </summary>
        public static string TextureUVMode_Automatic {
            get {
                return ResourceManager.GetString("TextureUVMode_Automatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Model.
        /// </summary>
        public static string TextureUVMode_FromModel {
            get {
                return ResourceManager.GetString("TextureUVMode_FromModel", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Album.
        /// </summary>
        public static string TrackData_Album {
            get {
                return ResourceManager.GetString("TrackData_Album", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Band.
        /// </summary>
        public static string TrackData_Band {
            get {
                return ResourceManager.GetString("TrackData_Band", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BeatsPerMinute.
        /// </summary>
        public static string TrackData_BeatsPerMinute {
            get {
                return ResourceManager.GetString("TrackData_BeatsPerMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conductor.
        /// </summary>
        public static string TrackData_Conductor {
            get {
                return ResourceManager.GetString("TrackData_Conductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copyright.
        /// </summary>
        public static string TrackData_Copyright {
            get {
                return ResourceManager.GetString("TrackData_Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CustomText.
        /// </summary>
        public static string TrackData_CustomText {
            get {
                return ResourceManager.GetString("TrackData_CustomText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encoder.
        /// </summary>
        public static string TrackData_Encoder {
            get {
                return ResourceManager.GetString("TrackData_Encoder", resourceCulture);
            }
        }

        public static string TrackData_EncodingSettings {
            get {
                return ResourceManager.GetString("TrackData_EncodingSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileOwner.
        /// </summary>
        public static string TrackData_FileOwner {
            get {
                return ResourceManager.GetString("TrackData_FileOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Genre.
        /// </summary>
        public static string TrackData_Genre {
            get {
                return ResourceManager.GetString("TrackData_Genre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publisher.
        /// </summary>
        public static string TrackData_Publisher {
            get {
                return ResourceManager.GetString("TrackData_Publisher", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subtitle.
        /// </summary>
        public static string TrackData_Subtitle {
            get {
                return ResourceManager.GetString("TrackData_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string TrackData_Title {
            get {
                return ResourceManager.GetString("TrackData_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MusicBrainz_Track_ID.
        /// </summary>
        public static string TrackData_TrackId {
            get {
                return ResourceManager.GetString("TrackData_TrackId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Year.
        /// </summary>
        public static string TrackData_Year {
            get {
                return ResourceManager.GetString("TrackData_Year", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Value is mandatory.
        /// </summary>
        public static string UI_Error_RequireValue {
            get {
                return ResourceManager.GetString("UI_Error_RequireValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Selected item is invalid.
        /// </summary>
        public static string UI_Error_InvalidItem {
            get {
                return ResourceManager.GetString("UI_Error_InvalidItem", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to The update process was completed.
        /// \r\Would you like to restart GalriVo now?.
        /// </summary>
        public static string UpdaterService_UpdateNow_Restart_F1 {
            get {
                return ResourceManager.GetString("UpdaterService_UpdateNow_Restart_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The update process will be completed the next time you start GalriVo.
        ///\r\r\nSome files are in use and cannot be updated..
        /// </summary>
        public static string UpdaterService_UpdateNow_Text_F2 {
            get {
                return ResourceManager.GetString("UpdaterService_UpdateNow_Text_F2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updated.
        /// </summary>
        public static string UpdaterService_UpdateNow_Title_F1 {
            get {
                return ResourceManager.GetString("UpdaterService_UpdateNow_Title_F1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update is in progress. The update process will be completed the next time you start GalriVo.
        ///\r\r\nIt is not possible to update the application until this process is complete..
        /// </summary>
        public static string UpdaterService_UpdateNow_UpdateInProgress {
            get {
                return ResourceManager.GetString("UpdaterService_UpdateNow_UpdateInProgress", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string UserDeviceData_FriendlyName {
            get {
                return ResourceManager.GetString("UserDeviceData_FriendlyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Id.
        /// </summary>
        public static string UserDeviceData_Id {
            get {
                return ResourceManager.GetString("UserDeviceData_Id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operating System.
        /// </summary>
        public static string UserDeviceData_OperatingSystem {
            get {
                return ResourceManager.GetString("UserDeviceData_OperatingSystem", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string UserInterfaceDescriptor_Title {
            get {
                return ResourceManager.GetString("UserInterfaceDescriptor_Title", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        public static string UserLicenseFileData_CreationDate {
            get {
                return ResourceManager.GetString("UserLicenseFileData_CreationDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string UserLicenseFileData_Name {
            get {
                return ResourceManager.GetString("UserLicenseFileData_Name", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Angular Increment.
        /// </summary>
        public static string UserMovementsOptions_AngularIncrement {
            get {
                return ResourceManager.GetString("UserMovementsOptions_AngularIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angular increment used in the free movement of the scene, expressed in degrees.
        /// </summary>
        public static string UserMovementsOptions_AngularIncrement_Prompt {
            get {
                return ResourceManager.GetString("UserMovementsOptions_AngularIncrement_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angular Speed.
        /// </summary>
        public static string UserMovementsOptions_AngularSpeed {
            get {
                return ResourceManager.GetString("UserMovementsOptions_AngularSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angular speed used in free scene rotation operations, expressed in degrees per second.
        /// </summary>
        public static string UserMovementsOptions_AngularSpeed_Prompt {
            get {
                return ResourceManager.GetString("UserMovementsOptions_AngularSpeed_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Climb Over Shapes.
        /// </summary>
        public static string UserMovementsOptions_ClimbOverShapes {
            get {
                return ResourceManager.GetString("UserMovementsOptions_ClimbOverShapes", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Continuous Movements.
        /// </summary>
        public static string UserMovementsOptions_ContinuousMovements {
            get {
                return ResourceManager.GetString("UserMovementsOptions_ContinuousMovements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relocation Mode.
        /// </summary>
        public static string UserMovementsOptions_DefaultMode {
            get {
                return ResourceManager.GetString("UserMovementsOptions_DefaultMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options for configuring free and targeted movement capabilities in the environment..
        /// </summary>
        public static string UserMovementsOptions_Descr {
            get {
                return ResourceManager.GetString("UserMovementsOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incremental Movements.
        /// </summary>
        public static string UserMovementsOptions_IncrementalMovements {
            get {
                return ResourceManager.GetString("UserMovementsOptions_IncrementalMovements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear Increment.
        /// </summary>
        public static string UserMovementsOptions_LinearIncrement {
            get {
                return ResourceManager.GetString("UserMovementsOptions_LinearIncrement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear increment used in non-free user movements, expressed in meters.
        /// </summary>
        public static string UserMovementsOptions_LinearIncrement_Prompt {
            get {
                return ResourceManager.GetString("UserMovementsOptions_LinearIncrement_Prompt", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Linear Speed.
        /// </summary>
        public static string UserMovementsOptions_LinearSpeed {
            get {
                return ResourceManager.GetString("UserMovementsOptions_LinearSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear speed used in movements involving non-free movements, expressed in meters per second.
        /// </summary>
        public static string UserMovementsOptions_LinearSpeed_Prompt {
            get {
                return ResourceManager.GetString("UserMovementsOptions_LinearSpeed_Prompt", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Movements.
        /// </summary>
        public static string UserMovementsOptions_Title {
            get {
                return ResourceManager.GetString("UserMovementsOptions_Title", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Administrator.
        /// </summary>
        public static string UserRoles_Admin {
            get {
                return ResourceManager.GetString("UserRoles_Admin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer.
        /// </summary>
        public static string UserRoles_Customer {
            get {
                return ResourceManager.GetString("UserRoles_Customer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Administrator.
        /// </summary>
        public static string UserRoles_CustomerAdmin {
            get {
                return ResourceManager.GetString("UserRoles_CustomerAdmin", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Deadline.
        /// </summary>
        public static string UserSubscriptionData_Deadline {
            get {
                return ResourceManager.GetString("UserSubscriptionData_Deadline", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Device Id.
        /// </summary>
        public static string UserSubscriptionData_DeviceId {
            get {
                return ResourceManager.GetString("UserSubscriptionData_DeviceId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Core Features.
        /// </summary>
        public static string UserSubscriptionData_Features {
            get {
                return ResourceManager.GetString("UserSubscriptionData_Features", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to License Id.
        /// </summary>
        public static string UserSubscriptionData_LicenseId {
            get {
                return ResourceManager.GetString("UserSubscriptionData_LicenseId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string UserSubscriptionData_Product {
            get {
                return ResourceManager.GetString("UserSubscriptionData_Product", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Id.
        /// </summary>
        public static string UserSubscriptionData_PurchaserId {
            get {
                return ResourceManager.GetString("UserSubscriptionData_PurchaserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revoked.
        /// </summary>
        public static string UserSubscriptionData_Revoked {
            get {
                return ResourceManager.GetString("UserSubscriptionData_Revoked", resourceCulture);
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Value must not be any greater than {0}.
        /// </summary>
        public static string ValidationRule_Double_EqualsOrInferiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Double_EqualsOrInferiorThan_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value must not be less than {0}.
        /// </summary>
        public static string ValidationRule_Double_EqualsOrSuperiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Double_EqualsOrSuperiorThan_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value must be less than {0}.
        /// </summary>
        public static string ValidationRule_Double_StrictlyInferiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Double_StrictlyInferiorThan_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value must be greater than {0}.
        /// </summary>
        public static string ValidationRule_Double_StrictlySuperiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Double_StrictlySuperiorThan_F1", resourceCulture);
            }
        }
        

        /// <summary>
        ///   Looks up a localized string similar to Name must end with {0}.
        /// </summary>
        public static string ValidationRule_EndsWith_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_EndsWith_F1", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string ValidationRule_Error {
            get {
                return ResourceManager.GetString("ValidationRule_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Validation failed..
        /// </summary>
        public static string ValidationRule_Exception_Message {
            get {
                return ResourceManager.GetString("ValidationRule_Exception_Message", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value must not be any greater than {0}.
        /// </summary>
        public static string ValidationRule_Int_EqualsOrInferiorThan_F1 {
            get {
                return ResourceManager.GetString("ValidationRule_Int_EqualsOrInferiorThan_F1", resourceCulture);
            }
        }        
    }
}
