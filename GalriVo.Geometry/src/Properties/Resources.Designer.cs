namespace GalriVo.Geometry.Properties {
    /// <summary>
    ///   Classe d'une ressource fortement typée, destinée entre autres à la consultation des chaînes localisées.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    string resourceName = "fr";
                    if ((Culture != null) && ((Culture.TwoLetterISOLanguageName == "de") || ((Culture.TwoLetterISOLanguageName == "en") || (Culture.TwoLetterISOLanguageName == "fr")))) {
                        resourceName = Culture.TwoLetterISOLanguageName;
                    }
                    else {
                        resourceName = "fr";
                    }
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalriVo.Geometry.Properties.Resources_" + resourceName, typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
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
        
        public static string AbsoluteOriginFrame {
            get {
                return ResourceManager.GetString("AbsoluteOriginFrame", resourceCulture);
            }
        }
        
        public static string AbsoluteOriginPoint {
            get {
                return ResourceManager.GetString("AbsoluteOriginPoint", resourceCulture);
            }
        }
        
        public static string AbsoluteXAxis {
            get {
                return ResourceManager.GetString("AbsoluteXAxis", resourceCulture);
            }
        }
        
        public static string AbsoluteXYPlane {
            get {
                return ResourceManager.GetString("AbsoluteXYPlane", resourceCulture);
            }
        }
        
        public static string AbsoluteXZPlane {
            get {
                return ResourceManager.GetString("AbsoluteXZPlane", resourceCulture);
            }
        }
        
        public static string AbsoluteZAxis {
            get {
                return ResourceManager.GetString("AbsoluteZAxis", resourceCulture);
            }
        }
        
        public static string AbsoluteYAxis {
            get {
                return ResourceManager.GetString("AbsoluteYAxis", resourceCulture);
            }
        }
        
        public static string AbsoluteYZPlane {
            get {
                return ResourceManager.GetString("AbsoluteYZPlane", resourceCulture);
            }
        }
        
        public static string Action_Register_Descr_F1 {
            get {
                return ResourceManager.GetString("Action_Register_Descr_F1", resourceCulture);
            }
        }
        
        public static string Animation_RevoluteJointClip {
            get {
                return ResourceManager.GetString("Animation_RevoluteJointClip", resourceCulture);
            }
        }
        
        public static string Animation_Animation {
            get {
                return ResourceManager.GetString("Animation_Animation", resourceCulture);
            }
        }
        
        public static string Animation_AudioFileClip {
            get {
                return ResourceManager.GetString("Animation_AudioFileClip", resourceCulture);
            }
        }
        
        public static string Animation_AudioFileClip_ClipProviderName {
            get {
                return ResourceManager.GetString("Animation_AudioFileClip_ClipProviderName", resourceCulture);
            }
        }
        
        public static string Animation_AudioFileClip_Play {
            get {
                return ResourceManager.GetString("Animation_AudioFileClip_Play", resourceCulture);
            }
        }
        
        public static string Animation_Clip_IsActive {
            get {
                return ResourceManager.GetString("Animation_Clip_IsActive", resourceCulture);
            }
        }
        
        public static string Animation_GroupRotationByAxisClip_Angle {
            get {
                return ResourceManager.GetString("Animation_GroupRotationByAxisClip_Angle", resourceCulture);
            }
        }
        
        public static string Animation_GroupRotationByAxisClip_ClipProviderName {
            get {
                return ResourceManager.GetString("Animation_GroupRotationByAxisClip_ClipProviderName", resourceCulture);
            }
        }
        
        public static string Animation_GroupRotationByAxisClip_LocalizedClassName {
            get {
                return ResourceManager.GetString("Animation_GroupRotationByAxisClip_LocalizedClassName", resourceCulture);
            }
        }
        
        public static string Animation_GroupTranslationByDirectionClip_ClipProviderName {
            get {
                return ResourceManager.GetString("Animation_GroupTranslationByDirectionClip_ClipProviderName", resourceCulture);
            }
        }
        
        public static string Animation_PositionableSceneObjectListClipGroup_ClipProviderName {
            get {
                return ResourceManager.GetString("Animation_PositionableSceneObjectListClipGroup_ClipProviderName", resourceCulture);
            }
        }
        
        public static string Animation_PositionableSceneObjectListClipGroup_LocalizedClassName {
            get {
                return ResourceManager.GetString("Animation_PositionableSceneObjectListClipGroup_LocalizedClassName", resourceCulture);
            }
        }
        
        public static string Animation_GroupTranslationByDirectionClip_Distance {
            get {
                return ResourceManager.GetString("Animation_GroupTranslationByDirectionClip_Distance", resourceCulture);
            }
        }
        
        public static string Animation_GroupTranslationByDirectionClip_LocalizedClassName {
            get {
                return ResourceManager.GetString("Animation_GroupTranslationByDirectionClip_LocalizedClassName", resourceCulture);
            }
        }
        
        public static string Animation_PrismaticJointClip {
            get {
                return ResourceManager.GetString("Animation_PrismaticJointClip", resourceCulture);
            }
        }
        
        public static string Animation_GroupVisibilityClip_Visible {
            get {
                return ResourceManager.GetString("Animation_GroupVisibilityClip_Visible", resourceCulture);
            }
        }
        
        public static string Animation_GroupVisibilityClip_ClipProviderName {
            get {
                return ResourceManager.GetString("Animation_GroupVisibilityClip_ClipProviderName", resourceCulture);
            }
        }
        
        public static string Animation_GroupVisibilityClip_LocalizedClassName {
            get {
                return ResourceManager.GetString("Animation_GroupVisibilityClip_LocalizedClassName", resourceCulture);
            }
        }
        
        public static string Annotation_Annotation {
            get {
                return ResourceManager.GetString("Annotation_Annotation", resourceCulture);
            }
        }
        
        public static string ArEnvironment_ArEnvironment {
            get {
                return ResourceManager.GetString("ArEnvironment_ArEnvironment", resourceCulture);
            }
        }
        
        public static string ArEnvironment_Create_MsgBox_Text {
            get {
                return ResourceManager.GetString("ArEnvironment_Create_MsgBox_Text", resourceCulture);
            }
        }
        
        public static string ArEnvironment_Create_MsgBox_Title {
            get {
                return ResourceManager.GetString("ArEnvironment_Create_MsgBox_Title", resourceCulture);
            }
        }
        
        public static string ArEnvironment_Username_F2 {
            get {
                return ResourceManager.GetString("ArEnvironment_Username_F2", resourceCulture);
            }
        }
        
        public static string ArMesh_ArMesh {
            get {
                return ResourceManager.GetString("ArMesh_ArMesh", resourceCulture);
            }
        }
        
        public static string ArMeshes_ArMeshes {
            get {
                return ResourceManager.GetString("ArMeshes_ArMeshes", resourceCulture);
            }
        }
        
        public static string ArPlane_ArPlane {
            get {
                return ResourceManager.GetString("ArPlane_ArPlane", resourceCulture);
            }
        }
        
        public static string ArPlanes_ArPlanes {
            get {
                return ResourceManager.GetString("ArPlanes_ArPlanes", resourceCulture);
            }
        }
        
        public static string Assembly_Area {
            get {
                return ResourceManager.GetString("Assembly_Area", resourceCulture);
            }
        }
        
        public static string Assembly_Assembly {
            get {
                return ResourceManager.GetString("Assembly_Assembly", resourceCulture);
            }
        }
        
        public static string Assembly_AssemblyCount {
            get {
                return ResourceManager.GetString("Assembly_AssemblyCount", resourceCulture);
            }
        }
        
        public static string Assembly_ShapeCount {
            get {
                return ResourceManager.GetString("Assembly_ShapeCount", resourceCulture);
            }
        }
        
        public static string Assembly_Triangles {
            get {
                return ResourceManager.GetString("Assembly_Triangles", resourceCulture);
            }
        }
        
        public static string Assembly_Volume {
            get {
                return ResourceManager.GetString("Assembly_Volume", resourceCulture);
            }
        }
        
        public static string Assembly_Vertexes {
            get {
                return ResourceManager.GetString("Assembly_Vertexes", resourceCulture);
            }
        }
        
        public static string Assembly_XSpan {
            get {
                return ResourceManager.GetString("Assembly_XSpan", resourceCulture);
            }
        }
        
        public static string Assembly_YSpan {
            get {
                return ResourceManager.GetString("Assembly_YSpan", resourceCulture);
            }
        }
        
        public static string Assembly_ZSpan {
            get {
                return ResourceManager.GetString("Assembly_ZSpan", resourceCulture);
            }
        }
        
        public static string AssociativeVectorRef_Length {
            get {
                return ResourceManager.GetString("AssociativeVectorRef_Length", resourceCulture);
            }
        }
        
        public static string AxisBy2Planes_AxisBy2Planes {
            get {
                return ResourceManager.GetString("AxisBy2Planes_AxisBy2Planes", resourceCulture);
            }
        }
        
        public static string AxisBy2Points_AxisBy2Points {
            get {
                return ResourceManager.GetString("AxisBy2Points_AxisBy2Points", resourceCulture);
            }
        }
        
        public static string AxisOnAxisConstraint_DestinationAxisType {
            get {
                return ResourceManager.GetString("AxisOnAxisConstraint_DestinationAxisType", resourceCulture);
            }
        }
        
        public static string AxisOnAxisConstraint_Distance {
            get {
                return ResourceManager.GetString("AxisOnAxisConstraint_Distance", resourceCulture);
            }
        }
        
        public static string AxisOnAxisConstraint_SourceAxisType {
            get {
                return ResourceManager.GetString("AxisOnAxisConstraint_SourceAxisType", resourceCulture);
            }
        }
        
        public static string AxisOnPlaneConstraint_DestinationPlaneType {
            get {
                return ResourceManager.GetString("AxisOnPlaneConstraint_DestinationPlaneType", resourceCulture);
            }
        }
        
        public static string AxisOnPlaneConstraint_SourceAxisType {
            get {
                return ResourceManager.GetString("AxisOnPlaneConstraint_SourceAxisType", resourceCulture);
            }
        }
        
        public static string AxisOnPointConstraint_DestinationPointType {
            get {
                return ResourceManager.GetString("AxisOnPointConstraint_DestinationPointType", resourceCulture);
            }
        }
        
        public static string AxisOnPointConstraint_SourceAxisType {
            get {
                return ResourceManager.GetString("AxisOnPointConstraint_SourceAxisType", resourceCulture);
            }
        }
        
        public static string AxisReference_IsReversed {
            get {
                return ResourceManager.GetString("AxisReference_IsReversed", resourceCulture);
            }
        }
        
        public static string BasicAxis_BasicAxis {
            get {
                return ResourceManager.GetString("BasicAxis_BasicAxis", resourceCulture);
            }
        }
        
        public static string BasicFrame_BasicFrame {
            get {
                return ResourceManager.GetString("BasicFrame_BasicFrame", resourceCulture);
            }
        }
        
        public static string BasicAxisRef_Axis {
            get {
                return ResourceManager.GetString("BasicAxisRef_Axis", resourceCulture);
            }
        }
        
        public static string BasicFrameRef_Frame {
            get {
                return ResourceManager.GetString("BasicFrameRef_Frame", resourceCulture);
            }
        }
        
        public static string BasicLineCurve_Axis {
            get {
                return ResourceManager.GetString("BasicLineCurve_Axis", resourceCulture);
            }
        }
        
        public static string BasicPlaneRef_Plane {
            get {
                return ResourceManager.GetString("BasicPlaneRef_Plane", resourceCulture);
            }
        }
        
        public static string BasicPoint_BasicPoint {
            get {
                return ResourceManager.GetString("BasicPoint_BasicPoint", resourceCulture);
            }
        }
        
        public static string BasicPointRef_Point {
            get {
                return ResourceManager.GetString("BasicPointRef_Point", resourceCulture);
            }
        }
        
        public static string BasicVectorRef_Vector {
            get {
                return ResourceManager.GetString("BasicVectorRef_Vector", resourceCulture);
            }
        }
        
        public static string BlockShape_LengthX {
            get {
                return ResourceManager.GetString("BlockShape_LengthX", resourceCulture);
            }
        }
        
        public static string BlockShape_LengthY {
            get {
                return ResourceManager.GetString("BlockShape_LengthY", resourceCulture);
            }
        }
        
        public static string BlockShape_LengthZ {
            get {
                return ResourceManager.GetString("BlockShape_LengthZ", resourceCulture);
            }
        }
        
        public static string BoundaryCurve_BoundaryType {
            get {
                return ResourceManager.GetString("BoundaryCurve_BoundaryType", resourceCulture);
            }
        }
        
        public static string BSplineCurve_Degree {
            get {
                return ResourceManager.GetString("BSplineCurve_Degree", resourceCulture);
            }
        }
        
        public static string BSplineCurve_IsPeriodic {
            get {
                return ResourceManager.GetString("BSplineCurve_IsPeriodic", resourceCulture);
            }
        }
        
        public static string BSplineCurve_Title {
            get {
                return ResourceManager.GetString("BSplineCurve_Title", resourceCulture);
            }
        }
        
        public static string BSplineSurface_Title {
            get {
                return ResourceManager.GetString("BSplineSurface_Title", resourceCulture);
            }
        }
        
        public static string CameraMode_Visit {
            get {
                return ResourceManager.GetString("CameraMode_Visit", resourceCulture);
            }
        }
        
        public static string CameraMode {
            get {
                return ResourceManager.GetString("CameraMode", resourceCulture);
            }
        }
        
        public static string CameraMode_Orbital {
            get {
                return ResourceManager.GetString("CameraMode_Orbital", resourceCulture);
            }
        }
        
        public static string CircleCurve_EndAngle {
            get {
                return ResourceManager.GetString("CircleCurve_EndAngle", resourceCulture);
            }
        }
        
        public static string CircleCurve_Frame {
            get {
                return ResourceManager.GetString("CircleCurve_Frame", resourceCulture);
            }
        }
        
        public static string CircleCurve_Length {
            get {
                return ResourceManager.GetString("CircleCurve_Length", resourceCulture);
            }
        }
        
        public static string CircleCurve_Origin {
            get {
                return ResourceManager.GetString("CircleCurve_Origin", resourceCulture);
            }
        }
        
        public static string CircleCurve_Radius {
            get {
                return ResourceManager.GetString("CircleCurve_Radius", resourceCulture);
            }
        }
        
        public static string CircleCurve_StartAngle {
            get {
                return ResourceManager.GetString("CircleCurve_StartAngle", resourceCulture);
            }
        }
        
        public static string CircleCurve_Title {
            get {
                return ResourceManager.GetString("CircleCurve_Title", resourceCulture);
            }
        }
        
        public static string Command_AddLayerCommand_Speech {
            get {
                return ResourceManager.GetString("Command_AddLayerCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_AddLayerCommand_Title {
            get {
                return ResourceManager.GetString("Command_AddLayerCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_AddLayerCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_AddLayerCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_AssemblySelection {
            get {
                return ResourceManager.GetString("Command_AssemblySelection", resourceCulture);
            }
        }
        
        public static string Command_AssemblySelection_Speech {
            get {
                return ResourceManager.GetString("Command_AssemblySelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_AxisSelection {
            get {
                return ResourceManager.GetString("Command_AxisSelection", resourceCulture);
            }
        }
        
        public static string Command_AxisSelection_Speech {
            get {
                return ResourceManager.GetString("Command_AxisSelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_CleanScene {
            get {
                return ResourceManager.GetString("Command_CleanScene", resourceCulture);
            }
        }
        
        public static string Command_CleanScene_Speech {
            get {
                return ResourceManager.GetString("Command_CleanScene_Speech", resourceCulture);
            }
        }
        
        public static string Command_DecreaseAnimationSpeedCommand_Speech {
            get {
                return ResourceManager.GetString("Command_DecreaseAnimationSpeedCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_DecreaseAnimationSpeedCommand_Title {
            get {
                return ResourceManager.GetString("Command_DecreaseAnimationSpeedCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_DecreaseAnimationSpeedCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_DecreaseAnimationSpeedCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditLayerCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditLayerCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditLayerCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditLayerCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditLayerCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditLayerCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditLightCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditLightCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditLightCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditLightCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditLightCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditLightCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditLogoCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditLogoCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditLogoCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditLogoCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditLogoCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditLogoCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditPOICommand_Title {
            get {
                return ResourceManager.GetString("Command_EditPOICommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditPOICommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditPOICommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditPOICommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditPOICommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditReflectionProbeCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditReflectionProbeCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditReflectionProbeCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditReflectionProbeCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditReflectionProbeCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditReflectionProbeCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditSceneObjectPropertiesCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditSceneObjectPropertiesCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditSceneObjectPropertiesCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditSceneObjectPropertiesCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditSceneObjectPropertiesCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditSceneObjectPropertiesCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditTransparency_Title {
            get {
                return ResourceManager.GetString("Command_EditTransparency_Title", resourceCulture);
            }
        }
        
        public static string Command_EditTransparency_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditTransparency_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditTransparency_Speech {
            get {
                return ResourceManager.GetString("Command_EditTransparency_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditWorldAnchorCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditWorldAnchorCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditWorldAnchorCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditWorldAnchorCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditWorldAnchorCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditWorldAnchorCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_FaceSelection {
            get {
                return ResourceManager.GetString("Command_FaceSelection", resourceCulture);
            }
        }
        
        public static string Command_FaceSelection_Speech {
            get {
                return ResourceManager.GetString("Command_FaceSelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_IncreaseAnimationSpeedCommand_Speech {
            get {
                return ResourceManager.GetString("Command_IncreaseAnimationSpeedCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_IncreaseAnimationSpeedCommand_Title {
            get {
                return ResourceManager.GetString("Command_IncreaseAnimationSpeedCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_IncreaseAnimationSpeedCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_IncreaseAnimationSpeedCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_MoveShape {
            get {
                return ResourceManager.GetString("Command_MoveShape", resourceCulture);
            }
        }
        
        public static string Command_MoveShape_Speech {
            get {
                return ResourceManager.GetString("Command_MoveShape_Speech", resourceCulture);
            }
        }
        
        public static string Command_PlaneSelection {
            get {
                return ResourceManager.GetString("Command_PlaneSelection", resourceCulture);
            }
        }
        
        public static string Command_PlaneSelection_Speech {
            get {
                return ResourceManager.GetString("Command_PlaneSelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_PointSelection {
            get {
                return ResourceManager.GetString("Command_PointSelection", resourceCulture);
            }
        }
        
        public static string Command_PointSelection_Speech {
            get {
                return ResourceManager.GetString("Command_PointSelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_RemovePOICommand_Title {
            get {
                return ResourceManager.GetString("Command_RemovePOICommand_Title", resourceCulture);
            }
        }
        
        public static string Command_RemovePOICommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_RemovePOICommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_RemovePOICommand_Speech {
            get {
                return ResourceManager.GetString("Command_RemovePOICommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_RemoveLogoCommand_Title {
            get {
                return ResourceManager.GetString("Command_RemoveLogoCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_RemoveLogoCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_RemoveLogoCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_RemoveLogoCommand_Speech {
            get {
                return ResourceManager.GetString("Command_RemoveLogoCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_SetRenderingMode {
            get {
                return ResourceManager.GetString("Command_SetRenderingMode", resourceCulture);
            }
        }
        
        public static string Command_SetRenderingMode_ToolTip {
            get {
                return ResourceManager.GetString("Command_SetRenderingMode_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_SetVisibilityMode {
            get {
                return ResourceManager.GetString("Command_SetVisibilityMode", resourceCulture);
            }
        }
        
        public static string Command_SetVisibilityMode_ToolTip {
            get {
                return ResourceManager.GetString("Command_SetVisibilityMode_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_ShapeSelection {
            get {
                return ResourceManager.GetString("Command_ShapeSelection", resourceCulture);
            }
        }
        
        public static string Command_ShapeSelection_Speech {
            get {
                return ResourceManager.GetString("Command_ShapeSelection_Speech", resourceCulture);
            }
        }
        
        public static string Command_ShowHideSceneObjects_Speech {
            get {
                return ResourceManager.GetString("Command_ShowHideSceneObjects_Speech", resourceCulture);
            }
        }
        
        public static string Command_ShowHideSceneObjects_Title {
            get {
                return ResourceManager.GetString("Command_ShowHideSceneObjects_Title", resourceCulture);
            }
        }
        
        public static string Command_ShowHideSceneObjects_ToolTip {
            get {
                return ResourceManager.GetString("Command_ShowHideSceneObjects_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_UpdateReflectionProbeCommand_Speech {
            get {
                return ResourceManager.GetString("Command_UpdateReflectionProbeCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_UpdateReflectionProbeCommand_Title {
            get {
                return ResourceManager.GetString("Command_UpdateReflectionProbeCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_UpdateReflectionProbeCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_UpdateReflectionProbeCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_AddConfigurationCommand_Speech {
            get {
                return ResourceManager.GetString("Command_AddConfigurationCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_AddConfigurationCommand_Title {
            get {
                return ResourceManager.GetString("Command_AddConfigurationCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_AddConfigurationCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_AddConfigurationCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_ApplyConfigurationCommand_Speech {
            get {
                return ResourceManager.GetString("Command_ApplyConfigurationCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_ApplyConfigurationCommand_Title {
            get {
                return ResourceManager.GetString("Command_ApplyConfigurationCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_ApplyConfigurationCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_ApplyConfigurationCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditConfigurationCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditConfigurationCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditConfigurationCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditConfigurationCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditConfigurationCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditConfigurationCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_RemoveConfigurationCommand_Speech {
            get {
                return ResourceManager.GetString("Command_RemoveConfigurationCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_RemoveConfigurationCommand_Title {
            get {
                return ResourceManager.GetString("Command_RemoveConfigurationCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_RemoveConfigurationCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_RemoveConfigurationCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string CompositeCurveSegment_SameSens {
            get {
                return ResourceManager.GetString("CompositeCurveSegment_SameSens", resourceCulture);
            }
        }
        
        public static string CompositeCurveSegment_Transition {
            get {
                return ResourceManager.GetString("CompositeCurveSegment_Transition", resourceCulture);
            }
        }
        
        public static string CompositeCurve_Title {
            get {
                return ResourceManager.GetString("CompositeCurve_Title", resourceCulture);
            }
        }
        
        public static string ConeShape_Height {
            get {
                return ResourceManager.GetString("ConeShape_Height", resourceCulture);
            }
        }
        
        public static string ConeShape_Radius {
            get {
                return ResourceManager.GetString("ConeShape_Radius", resourceCulture);
            }
        }
        
        public static string Configuration_ApplyFilter {
            get {
                return ResourceManager.GetString("Configuration_ApplyFilter", resourceCulture);
            }
        }
        
        public static string Configuration_Configuration {
            get {
                return ResourceManager.GetString("Configuration_Configuration", resourceCulture);
            }
        }
        
        public static string Configuration_CreationDateTime {
            get {
                return ResourceManager.GetString("Configuration_CreationDateTime", resourceCulture);
            }
        }
        
        public static string ConicalSurface_Diameter {
            get {
                return ResourceManager.GetString("ConicalSurface_Diameter", resourceCulture);
            }
        }
        
        public static string ConicalSurface_Radius {
            get {
                return ResourceManager.GetString("ConicalSurface_Radius", resourceCulture);
            }
        }
        
        public static string ConicalSurface_SemiAngle {
            get {
                return ResourceManager.GetString("ConicalSurface_SemiAngle", resourceCulture);
            }
        }
        
        public static string ConicalSurface_Title {
            get {
                return ResourceManager.GetString("ConicalSurface_Title", resourceCulture);
            }
        }
        
        public static string Constraint_AxisOnAxis {
            get {
                return ResourceManager.GetString("Constraint_AxisOnAxis", resourceCulture);
            }
        }
        
        public static string Constraint_AxisOnPlane {
            get {
                return ResourceManager.GetString("Constraint_AxisOnPlane", resourceCulture);
            }
        }
        
        public static string Constraint_AxisOnPoint {
            get {
                return ResourceManager.GetString("Constraint_AxisOnPoint", resourceCulture);
            }
        }
        
        public static string Constraint_Constraint {
            get {
                return ResourceManager.GetString("Constraint_Constraint", resourceCulture);
            }
        }
        
        public static string Constraint_DirectionOnDirection {
            get {
                return ResourceManager.GetString("Constraint_DirectionOnDirection", resourceCulture);
            }
        }
        
        public static string Constraint_FrameOnFrame {
            get {
                return ResourceManager.GetString("Constraint_FrameOnFrame", resourceCulture);
            }
        }
        
        public static string Constraint_IsInvalid {
            get {
                return ResourceManager.GetString("Constraint_IsInvalid", resourceCulture);
            }
        }
        
        public static string Constraint_IsReversed {
            get {
                return ResourceManager.GetString("Constraint_IsReversed", resourceCulture);
            }
        }
        
        public static string Constraint_Levelling {
            get {
                return ResourceManager.GetString("Constraint_Levelling", resourceCulture);
            }
        }
        
        public static string Constraint_OnPlane {
            get {
                return ResourceManager.GetString("Constraint_OnPlane", resourceCulture);
            }
        }
        
        public static string Constraint_OnAxis {
            get {
                return ResourceManager.GetString("Constraint_OnAxis", resourceCulture);
            }
        }
        
        public static string Constraint_OnPoint {
            get {
                return ResourceManager.GetString("Constraint_OnPoint", resourceCulture);
            }
        }
        
        public static string Constraint_Other {
            get {
                return ResourceManager.GetString("Constraint_Other", resourceCulture);
            }
        }
        
        public static string Constraint_PlaneOnPlane {
            get {
                return ResourceManager.GetString("Constraint_PlaneOnPlane", resourceCulture);
            }
        }
        
        public static string Constraint_PlaneOnPoint {
            get {
                return ResourceManager.GetString("Constraint_PlaneOnPoint", resourceCulture);
            }
        }
        
        public static string Constraint_PointOnAxis {
            get {
                return ResourceManager.GetString("Constraint_PointOnAxis", resourceCulture);
            }
        }
        
        public static string Constraint_PointOnPlane {
            get {
                return ResourceManager.GetString("Constraint_PointOnPlane", resourceCulture);
            }
        }
        
        public static string Constraint_PointOnPoint {
            get {
                return ResourceManager.GetString("Constraint_PointOnPoint", resourceCulture);
            }
        }
        
        public static string Command_CopyMaterialCommand_Speech {
            get {
                return ResourceManager.GetString("Command_CopyMaterialCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_CopyMaterialCommand_Title {
            get {
                return ResourceManager.GetString("Command_CopyMaterialCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_CopyMaterialCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_CopyMaterialCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_RemoveLayerCommand_Speech {
            get {
                return ResourceManager.GetString("Command_RemoveLayerCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_RemoveLayerCommand_Title {
            get {
                return ResourceManager.GetString("Command_RemoveLayerCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_RemoveLayerCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_RemoveLayerCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Curve_Range {
            get {
                return ResourceManager.GetString("Curve_Range", resourceCulture);
            }
        }
        
        public static string CurveBoundedSurface_ImplicitOuter {
            get {
                return ResourceManager.GetString("CurveBoundedSurface_ImplicitOuter", resourceCulture);
            }
        }
        
        public static string CurveEdge_IsReversed {
            get {
                return ResourceManager.GetString("CurveEdge_IsReversed", resourceCulture);
            }
        }
        
        public static string CylinderShape_Height {
            get {
                return ResourceManager.GetString("CylinderShape_Height", resourceCulture);
            }
        }
        
        public static string CylinderShape_Radius {
            get {
                return ResourceManager.GetString("CylinderShape_Radius", resourceCulture);
            }
        }
        
        public static string CylindricalSurface_Diameter {
            get {
                return ResourceManager.GetString("CylindricalSurface_Diameter", resourceCulture);
            }
        }
        
        public static string CylindricalSurface_Radius {
            get {
                return ResourceManager.GetString("CylindricalSurface_Radius", resourceCulture);
            }
        }
        
        public static string CylindricalSurface_Title {
            get {
                return ResourceManager.GetString("CylindricalSurface_Title", resourceCulture);
            }
        }
        
        public static string DefaultSunlight {
            get {
                return ResourceManager.GetString("DefaultSunlight", resourceCulture);
            }
        }
        
        public static string DegenerateToroidalSurface_SelectOuter {
            get {
                return ResourceManager.GetString("DegenerateToroidalSurface_SelectOuter", resourceCulture);
            }
        }
        
        public static string DirectionalLight_Direction {
            get {
                return ResourceManager.GetString("DirectionalLight_Direction", resourceCulture);
            }
        }
        
        public static string DirectionOnDirectionConstraint_Angle {
            get {
                return ResourceManager.GetString("DirectionOnDirectionConstraint_Angle", resourceCulture);
            }
        }
        
        public static string DirectionOnDirectionConstraint_DestinationDirectionType {
            get {
                return ResourceManager.GetString("DirectionOnDirectionConstraint_DestinationDirectionType", resourceCulture);
            }
        }
        
        public static string DirectionOnDirectionConstraint_SourceDirectionType {
            get {
                return ResourceManager.GetString("DirectionOnDirectionConstraint_SourceDirectionType", resourceCulture);
            }
        }
        
        public static string DistanceConstraint_Distance {
            get {
                return ResourceManager.GetString("DistanceConstraint_Distance", resourceCulture);
            }
        }
        
        public static string DistanceConstraint_Distance_Prompt {
            get {
                return ResourceManager.GetString("DistanceConstraint_Distance_Prompt", resourceCulture);
            }
        }
        
        public static string Command_CustomSelectionCommand_Title {
            get {
                return ResourceManager.GetString("Command_CustomSelectionCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_CustomSelectionCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_CustomSelectionCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_EditMaterialCommand_Speech {
            get {
                return ResourceManager.GetString("Command_EditMaterialCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_EditMaterialCommand_Title {
            get {
                return ResourceManager.GetString("Command_EditMaterialCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_EditMaterialCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_EditMaterialCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_RemoveMaterialCommand_Confirm_F1 {
            get {
                return ResourceManager.GetString("Command_RemoveMaterialCommand_Confirm_F1", resourceCulture);
            }
        }
        
        public static string Command_RemoveMaterialCommand_Speech {
            get {
                return ResourceManager.GetString("Command_RemoveMaterialCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_RemoveMaterialCommand_Title {
            get {
                return ResourceManager.GetString("Command_RemoveMaterialCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_RemoveMaterialCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_RemoveMaterialCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Command_ReplaceMaterialCommand_Speech {
            get {
                return ResourceManager.GetString("Command_ReplaceMaterialCommand_Speech", resourceCulture);
            }
        }
        
        public static string Command_ReplaceMaterialCommand_Title {
            get {
                return ResourceManager.GetString("Command_ReplaceMaterialCommand_Title", resourceCulture);
            }
        }
        
        public static string Command_ReplaceMaterialCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_ReplaceMaterialCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string EdgeReference_Description_F3 {
            get {
                return ResourceManager.GetString("EdgeReference_Description_F3", resourceCulture);
            }
        }
        
        public static string EdgeReference_IsReversed {
            get {
                return ResourceManager.GetString("EdgeReference_IsReversed", resourceCulture);
            }
        }
        
        public static string EllipseCurve_Origin {
            get {
                return ResourceManager.GetString("EllipseCurve_Origin", resourceCulture);
            }
        }
        
        public static string EllipseCurve_RadiusX {
            get {
                return ResourceManager.GetString("EllipseCurve_RadiusX", resourceCulture);
            }
        }
        
        public static string EllipseCurve_RadiusY {
            get {
                return ResourceManager.GetString("EllipseCurve_RadiusY", resourceCulture);
            }
        }
        
        public static string EllipseCurve_Title {
            get {
                return ResourceManager.GetString("EllipseCurve_Title", resourceCulture);
            }
        }
        
        public static string Face_Area {
            get {
                return ResourceManager.GetString("Face_Area", resourceCulture);
            }
        }
        
        public static string Face_Color {
            get {
                return ResourceManager.GetString("Face_Color", resourceCulture);
            }
        }
        
        public static string Face_Index {
            get {
                return ResourceManager.GetString("Face_Index", resourceCulture);
            }
        }
        
        public static string Face_Triangles {
            get {
                return ResourceManager.GetString("Face_Triangles", resourceCulture);
            }
        }
        
        public static string Face_Vertexes {
            get {
                return ResourceManager.GetString("Face_Vertexes", resourceCulture);
            }
        }
        
        public static string Face_XSpan {
            get {
                return ResourceManager.GetString("Face_XSpan", resourceCulture);
            }
        }
        
        public static string Face_YSpan {
            get {
                return ResourceManager.GetString("Face_YSpan", resourceCulture);
            }
        }
        
        public static string Face_ZSpan {
            get {
                return ResourceManager.GetString("Face_ZSpan", resourceCulture);
            }
        }
        
        public static string FaceReference_Description_F1 {
            get {
                return ResourceManager.GetString("FaceReference_Description_F1", resourceCulture);
            }
        }
        
        public static string FaceReference_IsReversed {
            get {
                return ResourceManager.GetString("FaceReference_IsReversed", resourceCulture);
            }
        }
        
        public static string FaceBound_BoundType {
            get {
                return ResourceManager.GetString("FaceBound_BoundType", resourceCulture);
            }
        }
        
        public static string FaceBound_IsReversed {
            get {
                return ResourceManager.GetString("FaceBound_IsReversed", resourceCulture);
            }
        }
        
        public static string FrameByPoints_FirstPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_FirstPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_SecondPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_SecondPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_ThirdPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_ThirdPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_FourthPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_FourthPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_FifthPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_FifthPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_FrameByPoints {
            get {
                return ResourceManager.GetString("FrameByPoints_FrameByPoints", resourceCulture);
            }
        }
        
        public static string FrameByPoints_SixthPoint {
            get {
                return ResourceManager.GetString("FrameByPoints_SixthPoint", resourceCulture);
            }
        }
        
        public static string FrameByPoints_ReverseX {
            get {
                return ResourceManager.GetString("FrameByPoints_ReverseX", resourceCulture);
            }
        }
        
        public static string FrameByPoints_ReverseZ {
            get {
                return ResourceManager.GetString("FrameByPoints_ReverseZ", resourceCulture);
            }
        }
        
        public static string FrameByPoints_XDirection {
            get {
                return ResourceManager.GetString("FrameByPoints_XDirection", resourceCulture);
            }
        }
        
        public static string FrameByPoints_XYPlane {
            get {
                return ResourceManager.GetString("FrameByPoints_XYPlane", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_SourceFrameType {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_SourceFrameType", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_DestinationFrameType {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_DestinationFrameType", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_XRotation {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_XRotation", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_YRotation {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_YRotation", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_ZRotation {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_ZRotation", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_XOffset {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_XOffset", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_YOffset {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_YOffset", resourceCulture);
            }
        }
        
        public static string FrameOnFrameConstraint_ZOffset {
            get {
                return ResourceManager.GetString("FrameOnFrameConstraint_ZOffset", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_GearJointDefinition {
            get {
                return ResourceManager.GetString("GearJointDefinition_GearJointDefinition", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_Ratio {
            get {
                return ResourceManager.GetString("GearJointDefinition_Ratio", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_FirstRevoluteJoint {
            get {
                return ResourceManager.GetString("GearJointDefinition_FirstRevoluteJoint", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_SecondRevoluteJoint {
            get {
                return ResourceManager.GetString("GearJointDefinition_SecondRevoluteJoint", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_FirstAngle {
            get {
                return ResourceManager.GetString("GearJointDefinition_FirstAngle", resourceCulture);
            }
        }
        
        public static string GearJointDefinition_SecondAngle {
            get {
                return ResourceManager.GetString("GearJointDefinition_SecondAngle", resourceCulture);
            }
        }
        
        public static string GatheringPlace_GatheringPlace {
            get {
                return ResourceManager.GetString("GatheringPlace_GatheringPlace", resourceCulture);
            }
        }
        
        public static string Geometry_Geometry {
            get {
                return ResourceManager.GetString("Geometry_Geometry", resourceCulture);
            }
        }
        
        public static string JointDefinition_IsActive {
            get {
                return ResourceManager.GetString("JointDefinition_IsActive", resourceCulture);
            }
        }
        
        public static string JointDefinition_Name {
            get {
                return ResourceManager.GetString("JointDefinition_Name", resourceCulture);
            }
        }
        
        public static string Kinematic_AllowManualManipulation {
            get {
                return ResourceManager.GetString("Kinematic_AllowManualManipulation", resourceCulture);
            }
        }
        
        public static string Kinematic_Kinematic {
            get {
                return ResourceManager.GetString("Kinematic_Kinematic", resourceCulture);
            }
        }
        
        public static string Layer_Layer {
            get {
                return ResourceManager.GetString("Layer_Layer", resourceCulture);
            }
        }
        
        public static string LevellingConstraint_Angle {
            get {
                return ResourceManager.GetString("LevellingConstraint_Angle", resourceCulture);
            }
        }
        
        public static string LevellingConstraint_Angle_Prompt {
            get {
                return ResourceManager.GetString("LevellingConstraint_Angle_Prompt", resourceCulture);
            }
        }
        
        public static string LevellingConstraint_SourceDirectionType {
            get {
                return ResourceManager.GetString("LevellingConstraint_SourceDirectionType", resourceCulture);
            }
        }
        
        public static string LevellingConstraint_Type {
            get {
                return ResourceManager.GetString("LevellingConstraint_Type", resourceCulture);
            }
        }
        
        public static string LevellingType_Horizontal {
            get {
                return ResourceManager.GetString("LevellingType_Horizontal", resourceCulture);
            }
        }
        
        public static string LevellingType_Vertical {
            get {
                return ResourceManager.GetString("LevellingType_Vertical", resourceCulture);
            }
        }
        
        public static string Light_Color {
            get {
                return ResourceManager.GetString("Light_Color", resourceCulture);
            }
        }
        
        public static string Light_Intensity {
            get {
                return ResourceManager.GetString("Light_Intensity", resourceCulture);
            }
        }
        
        public static string Light_Intensity_Prompt {
            get {
                return ResourceManager.GetString("Light_Intensity_Prompt", resourceCulture);
            }
        }
        
        public static string Light_Light {
            get {
                return ResourceManager.GetString("Light_Light", resourceCulture);
            }
        }
        
        public static string LineCurve_Direction {
            get {
                return ResourceManager.GetString("LineCurve_Direction", resourceCulture);
            }
        }
        
        public static string LineCurve_Length {
            get {
                return ResourceManager.GetString("LineCurve_Length", resourceCulture);
            }
        }
        
        public static string LineCurve_Origin {
            get {
                return ResourceManager.GetString("LineCurve_Origin", resourceCulture);
            }
        }
        
        public static string LineCurve_Title {
            get {
                return ResourceManager.GetString("LineCurve_Title", resourceCulture);
            }
        }
        
        public static string LinkJointDefinition_IsReversed {
            get {
                return ResourceManager.GetString("LinkJointDefinition_IsReversed", resourceCulture);
            }
        }
        
        public static string LodMode_None {
            get {
                return ResourceManager.GetString("LodMode_None", resourceCulture);
            }
        }
        
        public static string LodMode_ThreeLevels {
            get {
                return ResourceManager.GetString("LodMode_ThreeLevels", resourceCulture);
            }
        }
        
        public static string LodMode_TwoLevels {
            get {
                return ResourceManager.GetString("LodMode_TwoLevels", resourceCulture);
            }
        }
        
        public static string Logo_Size {
            get {
                return ResourceManager.GetString("Logo_Size", resourceCulture);
            }
        }
        
        public static string Logo_Width {
            get {
                return ResourceManager.GetString("Logo_Width", resourceCulture);
            }
        }
        
        public static string Logo_Height {
            get {
                return ResourceManager.GetString("Logo_Height", resourceCulture);
            }
        }
        
        public static string Logo_Position {
            get {
                return ResourceManager.GetString("Logo_Position", resourceCulture);
            }
        }
        
        public static string Logo_Position_X {
            get {
                return ResourceManager.GetString("Logo_Position_X", resourceCulture);
            }
        }
        
        public static string Logo_Position_Y {
            get {
                return ResourceManager.GetString("Logo_Position_Y", resourceCulture);
            }
        }
        
        public static string Logo_Angle {
            get {
                return ResourceManager.GetString("Logo_Angle", resourceCulture);
            }
        }
        
        public static string Logo_HorizontalAlignment_Prompt {
            get {
                return ResourceManager.GetString("Logo_HorizontalAlignment_Prompt", resourceCulture);
            }
        }
        
        public static string Logo_Logo {
            get {
                return ResourceManager.GetString("Logo_Logo", resourceCulture);
            }
        }
        
        public static string Logo_VerticalAlignment {
            get {
                return ResourceManager.GetString("Logo_VerticalAlignment", resourceCulture);
            }
        }
        
        public static string Logo_VerticalAlignment_Prompt {
            get {
                return ResourceManager.GetString("Logo_VerticalAlignment_Prompt", resourceCulture);
            }
        }
        
        public static string ManifoldSolidBrep_IsFaceted {
            get {
                return ResourceManager.GetString("ManifoldSolidBrep_IsFaceted", resourceCulture);
            }
        }
        
        public static string Material_BlendSharpness {
            get {
                return ResourceManager.GetString("Material_BlendSharpness", resourceCulture);
            }
        }
        
        public static string Material_Color {
            get {
                return ResourceManager.GetString("Material_Color", resourceCulture);
            }
        }
        
        public static string Material_DiffuseColor {
            get {
                return ResourceManager.GetString("Material_DiffuseColor", resourceCulture);
            }
        }
        
        public static string Material_Emission {
            get {
                return ResourceManager.GetString("Material_Emission", resourceCulture);
            }
        }
        
        public static string Material_ImageType {
            get {
                return ResourceManager.GetString("Material_ImageType", resourceCulture);
            }
        }
        
        public static string Material_Material {
            get {
                return ResourceManager.GetString("Material_Material", resourceCulture);
            }
        }
        
        public static string Material_Metallic {
            get {
                return ResourceManager.GetString("Material_Metallic", resourceCulture);
            }
        }
        
        public static string Material_Reflexions {
            get {
                return ResourceManager.GetString("Material_Reflexions", resourceCulture);
            }
        }
        
        public static string Material_TextureOrientation {
            get {
                return ResourceManager.GetString("Material_TextureOrientation", resourceCulture);
            }
        }
        
        public static string Material_TransparentSticker {
            get {
                return ResourceManager.GetString("Material_TransparentSticker", resourceCulture);
            }
        }
        
        public static string Material_UVMode {
            get {
                return ResourceManager.GetString("Material_UVMode", resourceCulture);
            }
        }
        
        public static string MaterialModel {
            get {
                return ResourceManager.GetString("MaterialModel", resourceCulture);
            }
        }
        
        public static string MaterialModel_Prompt {
            get {
                return ResourceManager.GetString("MaterialModel_Prompt", resourceCulture);
            }
        }
        
        public static string MaterialModel_Substance3D {
            get {
                return ResourceManager.GetString("MaterialModel_Substance3D", resourceCulture);
            }
        }
        
        public static string MaterialModel_PBR {
            get {
                return ResourceManager.GetString("MaterialModel_PBR", resourceCulture);
            }
        }
        
        public static string Material_Smoothness {
            get {
                return ResourceManager.GetString("Material_Smoothness", resourceCulture);
            }
        }
        
        public static string Material_SpecularShininess {
            get {
                return ResourceManager.GetString("Material_SpecularShininess", resourceCulture);
            }
        }
        
        public static string Material_SpecularSpreading {
            get {
                return ResourceManager.GetString("Material_SpecularSpreading", resourceCulture);
            }
        }
        
        public static string Material_Transparency {
            get {
                return ResourceManager.GetString("Material_Transparency", resourceCulture);
            }
        }
        
        public static string Material_VideoType {
            get {
                return ResourceManager.GetString("Material_VideoType", resourceCulture);
            }
        }
        
        public static string Mesh_Mesh {
            get {
                return ResourceManager.GetString("Mesh_Mesh", resourceCulture);
            }
        }
        
        public static string MidPlane_FirstPlane {
            get {
                return ResourceManager.GetString("MidPlane_FirstPlane", resourceCulture);
            }
        }
        
        public static string MidPlane_MidPlane {
            get {
                return ResourceManager.GetString("MidPlane_MidPlane", resourceCulture);
            }
        }
        
        public static string MidPlane_SecondPlane {
            get {
                return ResourceManager.GetString("MidPlane_SecondPlane", resourceCulture);
            }
        }
        
        public static string OffsetPlane_OriginalPlane {
            get {
                return ResourceManager.GetString("OffsetPlane_OriginalPlane", resourceCulture);
            }
        }
        
        public static string OffsetPlane_OffsetDistance {
            get {
                return ResourceManager.GetString("OffsetPlane_OffsetDistance", resourceCulture);
            }
        }
        
        public static string MidPoint_FirstPoint {
            get {
                return ResourceManager.GetString("MidPoint_FirstPoint", resourceCulture);
            }
        }
        
        public static string MidPoint_MidPoint {
            get {
                return ResourceManager.GetString("MidPoint_MidPoint", resourceCulture);
            }
        }
        
        public static string MidPoint_SecondPoint {
            get {
                return ResourceManager.GetString("MidPoint_SecondPoint", resourceCulture);
            }
        }
        
        public static string OffsetPlane_OffsetPlane {
            get {
                return ResourceManager.GetString("OffsetPlane_OffsetPlane", resourceCulture);
            }
        }
        
        public static string OffsetPoint_OriginalPoint {
            get {
                return ResourceManager.GetString("OffsetPoint_OriginalPoint", resourceCulture);
            }
        }
        
        public static string OffsetPoint_OffsetDirection {
            get {
                return ResourceManager.GetString("OffsetPoint_OffsetDirection", resourceCulture);
            }
        }
        
        public static string OffsetPoint_OffsetDistance {
            get {
                return ResourceManager.GetString("OffsetPoint_OffsetDistance", resourceCulture);
            }
        }
        
        public static string OffsetPoint_OffsetPoint {
            get {
                return ResourceManager.GetString("OffsetPoint_OffsetPoint", resourceCulture);
            }
        }
        
        public static string OffsetSurface_Distance {
            get {
                return ResourceManager.GetString("OffsetSurface_Distance", resourceCulture);
            }
        }
        
        public static string OffsetSurface_Title {
            get {
                return ResourceManager.GetString("OffsetSurface_Title", resourceCulture);
            }
        }
        
        public static string OffsetSurface_SelfIntersect {
            get {
                return ResourceManager.GetString("OffsetSurface_SelfIntersect", resourceCulture);
            }
        }
        
        public static string OrientedClosedShape_IsReversed {
            get {
                return ResourceManager.GetString("OrientedClosedShape_IsReversed", resourceCulture);
            }
        }
        
        public static string OrientedEdge_IsReversed {
            get {
                return ResourceManager.GetString("OrientedEdge_IsReversed", resourceCulture);
            }
        }
        
        public static string OrientedOpenShape_IsReversed {
            get {
                return ResourceManager.GetString("OrientedOpenShape_IsReversed", resourceCulture);
            }
        }
        
        public static string Part_Part {
            get {
                return ResourceManager.GetString("Part_Part", resourceCulture);
            }
        }
        
        public static string PlanarJointDefinition_PlanarJointDefinition {
            get {
                return ResourceManager.GetString("PlanarJointDefinition_PlanarJointDefinition", resourceCulture);
            }
        }
        
        public static string PlanarSurface_Title {
            get {
                return ResourceManager.GetString("PlanarSurface_Title", resourceCulture);
            }
        }
        
        public static string PlaneBy3Points_PlaneBy3Points {
            get {
                return ResourceManager.GetString("PlaneBy3Points_PlaneBy3Points", resourceCulture);
            }
        }
        
        public static string PlaneOnPlaneConstraint_DestinationPlaneType {
            get {
                return ResourceManager.GetString("PlaneOnPlaneConstraint_DestinationPlaneType", resourceCulture);
            }
        }
        
        public static string PlaneOnPlaneConstraint_DestinationPointType {
            get {
                return ResourceManager.GetString("PlaneOnPlaneConstraint_DestinationPointType", resourceCulture);
            }
        }
        
        public static string PlaneOnPlaneConstraint_SourcePlaneType {
            get {
                return ResourceManager.GetString("PlaneOnPlaneConstraint_SourcePlaneType", resourceCulture);
            }
        }
        
        public static string PlaneOnPointConstraint_DestinationPointType {
            get {
                return ResourceManager.GetString("PlaneOnPointConstraint_DestinationPointType", resourceCulture);
            }
        }
        
        public static string PlaneOnPointConstraint_SourcePlaneType {
            get {
                return ResourceManager.GetString("PlaneOnPointConstraint_SourcePlaneType", resourceCulture);
            }
        }
        
        public static string PlaneReference_IsReversed {
            get {
                return ResourceManager.GetString("PlaneReference_IsReversed", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_PrismaticJointDefinition {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_PrismaticJointDefinition", resourceCulture);
            }
        }
        
        public static string AxisBy2Planes_FirstPlane {
            get {
                return ResourceManager.GetString("AxisBy2Planes_FirstPlane", resourceCulture);
            }
        }
        
        public static string AxisBy2Planes_SecondPlane {
            get {
                return ResourceManager.GetString("AxisBy2Planes_SecondPlane", resourceCulture);
            }
        }
        
        public static string AxisBy2Points_FirstPoint {
            get {
                return ResourceManager.GetString("AxisBy2Points_FirstPoint", resourceCulture);
            }
        }
        
        public static string AxisBy2Points_SecondPoint {
            get {
                return ResourceManager.GetString("AxisBy2Points_SecondPoint", resourceCulture);
            }
        }
        
        public static string PlaneBy3Points_FirstPoint {
            get {
                return ResourceManager.GetString("PlaneBy3Points_FirstPoint", resourceCulture);
            }
        }
        
        public static string PlaneBy3Points_SecondPoint {
            get {
                return ResourceManager.GetString("PlaneBy3Points_SecondPoint", resourceCulture);
            }
        }
        
        public static string PlaneBy3Points_ThirdPoint {
            get {
                return ResourceManager.GetString("PlaneBy3Points_ThirdPoint", resourceCulture);
            }
        }
        
        public static string POIActions_Animation {
            get {
                return ResourceManager.GetString("POIActions_Animation", resourceCulture);
            }
        }
        
        public static string POIActions_ChangeVisibility {
            get {
                return ResourceManager.GetString("POIActions_ChangeVisibility", resourceCulture);
            }
        }
        
        public static string POIActions_Configurations {
            get {
                return ResourceManager.GetString("POIActions_Configurations", resourceCulture);
            }
        }
        
        public static string POIActions_GoToGatheringPlace {
            get {
                return ResourceManager.GetString("POIActions_GoToGatheringPlace", resourceCulture);
            }
        }
        
        public static string POIActions_OpenAudioFile {
            get {
                return ResourceManager.GetString("POIActions_OpenAudioFile", resourceCulture);
            }
        }
        
        public static string POIActions_OpenImageFile {
            get {
                return ResourceManager.GetString("POIActions_OpenImageFile", resourceCulture);
            }
        }
        
        public static string POIActions_OpenPDFFile {
            get {
                return ResourceManager.GetString("POIActions_OpenPDFFile", resourceCulture);
            }
        }
        
        public static string POIActions_OpenVideoFile {
            get {
                return ResourceManager.GetString("POIActions_OpenVideoFile", resourceCulture);
            }
        }
        
        public static string POIActions_OpenWebPage {
            get {
                return ResourceManager.GetString("POIActions_OpenWebPage", resourceCulture);
            }
        }
        
        public static string POIActionAnimations_Play {
            get {
                return ResourceManager.GetString("POIActionAnimations_Play", resourceCulture);
            }
        }
        
        public static string POIActionAnimations_PlayLoop {
            get {
                return ResourceManager.GetString("POIActionAnimations_PlayLoop", resourceCulture);
            }
        }
        
        public static string POIActionAnimations_Stop {
            get {
                return ResourceManager.GetString("POIActionAnimations_Stop", resourceCulture);
            }
        }
        
        public static string POIActionVisibility_ReverseVisibility {
            get {
                return ResourceManager.GetString("POIActionVisibility_ReverseVisibility", resourceCulture);
            }
        }
        
        public static string POIActionVisibility_SetVisible {
            get {
                return ResourceManager.GetString("POIActionVisibility_SetVisible", resourceCulture);
            }
        }
        
        public static string POIActionVisibility_SetInvisible {
            get {
                return ResourceManager.GetString("POIActionVisibility_SetInvisible", resourceCulture);
            }
        }
        
        public static string POIActionVideos_Video {
            get {
                return ResourceManager.GetString("POIActionVideos_Video", resourceCulture);
            }
        }
        
        public static string POIActionVideos_Video180 {
            get {
                return ResourceManager.GetString("POIActionVideos_Video180", resourceCulture);
            }
        }
        
        public static string POIActionVideos_Video360 {
            get {
                return ResourceManager.GetString("POIActionVideos_Video360", resourceCulture);
            }
        }
        
        public static string POI_POI {
            get {
                return ResourceManager.GetString("POI_POI", resourceCulture);
            }
        }
        
        public static string POITypes_File {
            get {
                return ResourceManager.GetString("POITypes_File", resourceCulture);
            }
        }
        
        public static string POITypes_Assembly {
            get {
                return ResourceManager.GetString("POITypes_Assembly", resourceCulture);
            }
        }
        
        public static string PointInCloudReference_Description_F1 {
            get {
                return ResourceManager.GetString("PointInCloudReference_Description_F1", resourceCulture);
            }
        }
        
        public static string PointLight_ConstantAttenuation {
            get {
                return ResourceManager.GetString("PointLight_ConstantAttenuation", resourceCulture);
            }
        }
        
        public static string PointLight_LinearAttenuation {
            get {
                return ResourceManager.GetString("PointLight_LinearAttenuation", resourceCulture);
            }
        }
        
        public static string PointLight_Position {
            get {
                return ResourceManager.GetString("PointLight_Position", resourceCulture);
            }
        }
        
        public static string PointLight_QuadraticAttenuation {
            get {
                return ResourceManager.GetString("PointLight_QuadraticAttenuation", resourceCulture);
            }
        }
        
        public static string PointLight_Range {
            get {
                return ResourceManager.GetString("PointLight_Range", resourceCulture);
            }
        }
        
        public static string PointOnAxisConstraint_DestinationAxisType {
            get {
                return ResourceManager.GetString("PointOnAxisConstraint_DestinationAxisType", resourceCulture);
            }
        }
        
        public static string PointOnAxisConstraint_SourcePointType {
            get {
                return ResourceManager.GetString("PointOnAxisConstraint_SourcePointType", resourceCulture);
            }
        }
        
        public static string PointOnPlaneConstraint_DestinationPlaneType {
            get {
                return ResourceManager.GetString("PointOnPlaneConstraint_DestinationPlaneType", resourceCulture);
            }
        }
        
        public static string PointOnPlaneConstraint_SourcePointType {
            get {
                return ResourceManager.GetString("PointOnPlaneConstraint_SourcePointType", resourceCulture);
            }
        }
        
        public static string PointOnPointConstraint_DestinationPointType {
            get {
                return ResourceManager.GetString("PointOnPointConstraint_DestinationPointType", resourceCulture);
            }
        }
        
        public static string PointOnPointConstraint_Distance {
            get {
                return ResourceManager.GetString("PointOnPointConstraint_Distance", resourceCulture);
            }
        }
        
        public static string PointOnPointConstraint_SourcePointType {
            get {
                return ResourceManager.GetString("PointOnPointConstraint_SourcePointType", resourceCulture);
            }
        }
        
        public static string PointInRenderingReference_Description_F1 {
            get {
                return ResourceManager.GetString("PointInRenderingReference_Description_F1", resourceCulture);
            }
        }
        
        public static string PointProjectionType {
            get {
                return ResourceManager.GetString("PointProjectionType", resourceCulture);
            }
        }
        
        public static string PointProjectionType_Axis {
            get {
                return ResourceManager.GetString("PointProjectionType_Axis", resourceCulture);
            }
        }
        
        public static string PointProjectionType_Plane {
            get {
                return ResourceManager.GetString("PointProjectionType_Plane", resourceCulture);
            }
        }
        
        public static string PositionableSceneObjectReference_IsReversed {
            get {
                return ResourceManager.GetString("PositionableSceneObjectReference_IsReversed", resourceCulture);
            }
        }
        
        public static string ProjectedPoint_OriginalPoint {
            get {
                return ResourceManager.GetString("ProjectedPoint_OriginalPoint", resourceCulture);
            }
        }
        
        public static string ProjectedPoint_Axis {
            get {
                return ResourceManager.GetString("ProjectedPoint_Axis", resourceCulture);
            }
        }
        
        public static string ProjectedPoint_Plane {
            get {
                return ResourceManager.GetString("ProjectedPoint_Plane", resourceCulture);
            }
        }
        
        public static string ProjectedPoint_ProjectedPoint {
            get {
                return ResourceManager.GetString("ProjectedPoint_ProjectedPoint", resourceCulture);
            }
        }
        
        public static string PointRef_Origin {
            get {
                return ResourceManager.GetString("PointRef_Origin", resourceCulture);
            }
        }
        
        public static string PointVertex_Location {
            get {
                return ResourceManager.GetString("PointVertex_Location", resourceCulture);
            }
        }
        
        public static string PolylineCurve_IsPeriodic {
            get {
                return ResourceManager.GetString("PolylineCurve_IsPeriodic", resourceCulture);
            }
        }
        
        public static string PolylineConstructionCurve_Name {
            get {
                return ResourceManager.GetString("PolylineConstructionCurve_Name", resourceCulture);
            }
        }
        
        public static string PolylineCurve_Length {
            get {
                return ResourceManager.GetString("PolylineCurve_Length", resourceCulture);
            }
        }
        
        public static string PolylineCurve_Title {
            get {
                return ResourceManager.GetString("PolylineCurve_Title", resourceCulture);
            }
        }
        
        public static string PolylineCurve2D_IsPeriodic {
            get {
                return ResourceManager.GetString("PolylineCurve2D_IsPeriodic", resourceCulture);
            }
        }
        
        public static string PositioningFrame_Frame {
            get {
                return ResourceManager.GetString("PositioningFrame_Frame", resourceCulture);
            }
        }
        
        public static string PositioningFrame_OriginalFrame {
            get {
                return ResourceManager.GetString("PositioningFrame_OriginalFrame", resourceCulture);
            }
        }
        
        public static string PositioningOptions_Descr {
            get {
                return ResourceManager.GetString("PositioningOptions_Descr", resourceCulture);
            }
        }
        
        public static string PositioningOptions_FixPositionDuringImport {
            get {
                return ResourceManager.GetString("PositioningOptions_FixPositionDuringImport", resourceCulture);
            }
        }
        
        public static string PositioningOptions_InFrontOfYou {
            get {
                return ResourceManager.GetString("PositioningOptions_InFrontOfYou", resourceCulture);
            }
        }
        
        public static string PositioningOptions_InFrontOfYouDistance {
            get {
                return ResourceManager.GetString("PositioningOptions_InFrontOfYouDistance", resourceCulture);
            }
        }
        
        public static string PositioningOptions_InFrontOfYouDistance_Prompt {
            get {
                return ResourceManager.GetString("PositioningOptions_InFrontOfYouDistance_Prompt", resourceCulture);
            }
        }
        
        public static string PositioningOptions_InFrontOfYouPartMaxDimension {
            get {
                return ResourceManager.GetString("PositioningOptions_InFrontOfYouPartMaxDimension", resourceCulture);
            }
        }
        
        public static string PositioningOptions_InFrontOfYouPartMaxDimension_Prompt {
            get {
                return ResourceManager.GetString("PositioningOptions_InFrontOfYouPartMaxDimension_Prompt", resourceCulture);
            }
        }
        
        public static string PositioningOptions_NeverInTheGround {
            get {
                return ResourceManager.GetString("PositioningOptions_NeverInTheGround", resourceCulture);
            }
        }
        
        public static string PositioningOptions_PositioningAfterImport {
            get {
                return ResourceManager.GetString("PositioningOptions_PositioningAfterImport", resourceCulture);
            }
        }
        
        public static string PositioningOptions_Title {
            get {
                return ResourceManager.GetString("PositioningOptions_Title", resourceCulture);
            }
        }
        
        public static string PositioningView_AddConstraint {
            get {
                return ResourceManager.GetString("PositioningView_AddConstraint", resourceCulture);
            }
        }
        
        public static string PositioningView_Manual_Positioning {
            get {
                return ResourceManager.GetString("PositioningView_Manual_Positioning", resourceCulture);
            }
        }
        
        public static string Progress_FileWritingAndCaching {
            get {
                return ResourceManager.GetString("Progress_FileWritingAndCaching", resourceCulture);
            }
        }
        
        public static string Progress_ImportFromFile {
            get {
                return ResourceManager.GetString("Progress_ImportFromFile", resourceCulture);
            }
        }
        
        public static string Progress_PointsCloudOrganization {
            get {
                return ResourceManager.GetString("Progress_PointsCloudOrganization", resourceCulture);
            }
        }
        
        public static string Progress_RenderingCalculation {
            get {
                return ResourceManager.GetString("Progress_RenderingCalculation", resourceCulture);
            }
        }
        
        public static string Progress_Visualization {
            get {
                return ResourceManager.GetString("Progress_Visualization", resourceCulture);
            }
        }
        
        public static string Progress_VolumesCalculation {
            get {
                return ResourceManager.GetString("Progress_VolumesCalculation", resourceCulture);
            }
        }
        
        public static string QuadShape_LengthX {
            get {
                return ResourceManager.GetString("QuadShape_LengthX", resourceCulture);
            }
        }
        
        public static string QuadShape_LengthY {
            get {
                return ResourceManager.GetString("QuadShape_LengthY", resourceCulture);
            }
        }
        
        public static string RackAndPinionJointDefinition_Rack {
            get {
                return ResourceManager.GetString("RackAndPinionJointDefinition_Rack", resourceCulture);
            }
        }
        
        public static string RackAndPinionJointDefinition_Pinion {
            get {
                return ResourceManager.GetString("RackAndPinionJointDefinition_Pinion", resourceCulture);
            }
        }
        
        public static string RackAndPinionJointDefinition_Angle {
            get {
                return ResourceManager.GetString("RackAndPinionJointDefinition_Angle", resourceCulture);
            }
        }
        
        public static string RackAndPinionJointDefinition_Distance {
            get {
                return ResourceManager.GetString("RackAndPinionJointDefinition_Distance", resourceCulture);
            }
        }
        
        public static string RenderingMode {
            get {
                return ResourceManager.GetString("RenderingMode", resourceCulture);
            }
        }
        
        public static string RenderingMode_Prompt {
            get {
                return ResourceManager.GetString("RenderingMode_Prompt", resourceCulture);
            }
        }
        
        public static string RenderingMode_OnlyEdges {
            get {
                return ResourceManager.GetString("RenderingMode_OnlyEdges", resourceCulture);
            }
        }
        
        public static string RenderingMode_Shaded {
            get {
                return ResourceManager.GetString("RenderingMode_Shaded", resourceCulture);
            }
        }
        
        public static string RenderingMode_ShadedWithEdges {
            get {
                return ResourceManager.GetString("RenderingMode_ShadedWithEdges", resourceCulture);
            }
        }
        
        public static string Representation_Representation {
            get {
                return ResourceManager.GetString("Representation_Representation", resourceCulture);
            }
        }
        
        public static string ReversibleDistanceConstraint_Reversed {
            get {
                return ResourceManager.GetString("ReversibleDistanceConstraint_Reversed", resourceCulture);
            }
        }
        
        public static string RevoluteSurface_Direction {
            get {
                return ResourceManager.GetString("RevoluteSurface_Direction", resourceCulture);
            }
        }
        
        public static string PairJointDefinition_FirstRigidGroup {
            get {
                return ResourceManager.GetString("PairJointDefinition_FirstRigidGroup", resourceCulture);
            }
        }
        
        public static string PairJointDefinition_SecondRigidGroup {
            get {
                return ResourceManager.GetString("PairJointDefinition_SecondRigidGroup", resourceCulture);
            }
        }
        
        public static string PlanarJointDefinition_Plane {
            get {
                return ResourceManager.GetString("PlanarJointDefinition_Plane", resourceCulture);
            }
        }
        
        public static string POI_CloseAllOpenWindows {
            get {
                return ResourceManager.GetString("POI_CloseAllOpenWindows", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_Direction {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_Direction", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_HasLimits {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_HasLimits", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_MinimumDistance {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_MinimumDistance", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_MinimumDistance_Prompt {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_MinimumDistance_Prompt", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_MaximumDistance {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_MaximumDistance", resourceCulture);
            }
        }
        
        public static string PrismaticJointDefinition_MaximumDistance_Prompt {
            get {
                return ResourceManager.GetString("PrismaticJointDefinition_MaximumDistance_Prompt", resourceCulture);
            }
        }
        
        public static string RackAndPinionJointDefinition_RackAndPinionJointDefinition {
            get {
                return ResourceManager.GetString("RackAndPinionJointDefinition_RackAndPinionJointDefinition", resourceCulture);
            }
        }
        
        public static string ReflectionProbe_Intensity {
            get {
                return ResourceManager.GetString("ReflectionProbe_Intensity", resourceCulture);
            }
        }
        
        public static string ReflectionProbe_Intensity_Prompt {
            get {
                return ResourceManager.GetString("ReflectionProbe_Intensity_Prompt", resourceCulture);
            }
        }
        
        public static string ReflectionProbe_ReflectionProbe {
            get {
                return ResourceManager.GetString("ReflectionProbe_ReflectionProbe", resourceCulture);
            }
        }
        
        public static string ReflectionProbe_UseCustomSkybox {
            get {
                return ResourceManager.GetString("ReflectionProbe_UseCustomSkybox", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_Axis {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_Axis", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_UseMotor {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_UseMotor", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_HasLimits {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_HasLimits", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_MinimumAngle {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_MinimumAngle", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_MinimumAngle_Prompt {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_MinimumAngle_Prompt", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_MaximumAngle {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_MaximumAngle", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_MaximumAngle_Prompt {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_MaximumAngle_Prompt", resourceCulture);
            }
        }
        
        public static string RevoluteJointDefinition_RevoluteJointDefinition {
            get {
                return ResourceManager.GetString("RevoluteJointDefinition_RevoluteJointDefinition", resourceCulture);
            }
        }
        
        public static string RigidGroupDefinition_RigidGroupDefinition {
            get {
                return ResourceManager.GetString("RigidGroupDefinition_RigidGroupDefinition", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_Center {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_Center", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_DirectionZ {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_DirectionZ", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_HasLimits {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_HasLimits", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleX {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleX", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleX_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleX_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleX {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleX", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleX_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleX_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleY {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleY", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleY_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleY_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleY {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleY", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleY_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleY_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleZ {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleZ", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MinimumAngleZ_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MinimumAngleZ_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleZ {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleZ", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_MaximumAngleZ_Prompt {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_MaximumAngleZ_Prompt", resourceCulture);
            }
        }
        
        public static string SphericalJointDefinition_SphericalJointDefinition {
            get {
                return ResourceManager.GetString("SphericalJointDefinition_SphericalJointDefinition", resourceCulture);
            }
        }
        
        public static string RevoluteSurface_Origin {
            get {
                return ResourceManager.GetString("RevoluteSurface_Origin", resourceCulture);
            }
        }
        
        public static string RevoluteSurface_Title {
            get {
                return ResourceManager.GetString("RevoluteSurface_Title", resourceCulture);
            }
        }
        
        public static string Scene_MainCameraFrame {
            get {
                return ResourceManager.GetString("Scene_MainCameraFrame", resourceCulture);
            }
        }
        
        public static string Scene_Scene {
            get {
                return ResourceManager.GetString("Scene_Scene", resourceCulture);
            }
        }
        
        public static string Scene_WorkspaceFrame {
            get {
                return ResourceManager.GetString("Scene_WorkspaceFrame", resourceCulture);
            }
        }
        
        public static string SceneDocumentReader_CanNotReadFile_F1 {
            get {
                return ResourceManager.GetString("SceneDocumentReader_CanNotReadFile_F1", resourceCulture);
            }
        }
        
        public static string SceneDocumentReader_File {
            get {
                return ResourceManager.GetString("SceneDocumentReader_File", resourceCulture);
            }
        }
        
        public static string SceneDocument_HideProductTreeInViewer {
            get {
                return ResourceManager.GetString("SceneDocument_HideProductTreeInViewer", resourceCulture);
            }
        }
        
        public static string SceneObject_Attributes {
            get {
                return ResourceManager.GetString("SceneObject_Attributes", resourceCulture);
            }
        }
        
        public static string SceneObject_IsGhost {
            get {
                return ResourceManager.GetString("SceneObject_IsGhost", resourceCulture);
            }
        }
        
        public static string SceneObject_IsVisible {
            get {
                return ResourceManager.GetString("SceneObject_IsVisible", resourceCulture);
            }
        }
        
        public static string SceneObject_Layer {
            get {
                return ResourceManager.GetString("SceneObject_Layer", resourceCulture);
            }
        }
        
        public static string SceneObject_Warning_FromCorruptedFile {
            get {
                return ResourceManager.GetString("SceneObject_Warning_FromCorruptedFile", resourceCulture);
            }
        }
        
        public static string Selection_Color {
            get {
                return ResourceManager.GetString("Selection_Color", resourceCulture);
            }
        }
        
        public static string Selection_Selection {
            get {
                return ResourceManager.GetString("Selection_Selection", resourceCulture);
            }
        }
        
        public static string Shape_Area {
            get {
                return ResourceManager.GetString("Shape_Area", resourceCulture);
            }
        }
        
        public static string Shape_Color {
            get {
                return ResourceManager.GetString("Shape_Color", resourceCulture);
            }
        }
        
        public static string Shape_Faces {
            get {
                return ResourceManager.GetString("Shape_Faces", resourceCulture);
            }
        }
        
        public static string Shape_Shape {
            get {
                return ResourceManager.GetString("Shape_Shape", resourceCulture);
            }
        }
        
        public static string Shape_Triangles {
            get {
                return ResourceManager.GetString("Shape_Triangles", resourceCulture);
            }
        }
        
        public static string Shape_Vertexes {
            get {
                return ResourceManager.GetString("Shape_Vertexes", resourceCulture);
            }
        }
        
        public static string Shape_Volume {
            get {
                return ResourceManager.GetString("Shape_Volume", resourceCulture);
            }
        }
        
        public static string Shape_XSpan {
            get {
                return ResourceManager.GetString("Shape_XSpan", resourceCulture);
            }
        }
        
        public static string Shape_YSpan {
            get {
                return ResourceManager.GetString("Shape_YSpan", resourceCulture);
            }
        }
        
        public static string Shape_ZSpan {
            get {
                return ResourceManager.GetString("Shape_ZSpan", resourceCulture);
            }
        }
        
        public static string ShapesAssembly_Geometry {
            get {
                return ResourceManager.GetString("ShapesAssembly_Geometry", resourceCulture);
            }
        }
        
        public static string SphereShape_Center {
            get {
                return ResourceManager.GetString("SphereShape_Center", resourceCulture);
            }
        }
        
        public static string SphereShape_Radius {
            get {
                return ResourceManager.GetString("SphereShape_Radius", resourceCulture);
            }
        }
        
        public static string SphericalSurface_Title {
            get {
                return ResourceManager.GetString("SphericalSurface_Title", resourceCulture);
            }
        }
        
        public static string SphericalSurface_Radius {
            get {
                return ResourceManager.GetString("SphericalSurface_Radius", resourceCulture);
            }
        }
        
        public static string SpotLight_Direction {
            get {
                return ResourceManager.GetString("SpotLight_Direction", resourceCulture);
            }
        }
        
        public static string SpotLight_InnerConeAngle {
            get {
                return ResourceManager.GetString("SpotLight_InnerConeAngle", resourceCulture);
            }
        }
        
        public static string SpotLight_OuterConeAngle {
            get {
                return ResourceManager.GetString("SpotLight_OuterConeAngle", resourceCulture);
            }
        }
        
        public static string Surface_IsReversed {
            get {
                return ResourceManager.GetString("Surface_IsReversed", resourceCulture);
            }
        }
        
        public static string SurfaceFace_IsReversed {
            get {
                return ResourceManager.GetString("SurfaceFace_IsReversed", resourceCulture);
            }
        }
        
        public static string Texture_Texture {
            get {
                return ResourceManager.GetString("Texture_Texture", resourceCulture);
            }
        }
        
        public static string TextureOrientation_Rot0 {
            get {
                return ResourceManager.GetString("TextureOrientation_Rot0", resourceCulture);
            }
        }
        
        public static string TextureOrientation_Rot90 {
            get {
                return ResourceManager.GetString("TextureOrientation_Rot90", resourceCulture);
            }
        }
        
        public static string TextureOrientation_Rot180 {
            get {
                return ResourceManager.GetString("TextureOrientation_Rot180", resourceCulture);
            }
        }
        
        public static string TextureOrientation_Rot270 {
            get {
                return ResourceManager.GetString("TextureOrientation_Rot270", resourceCulture);
            }
        }
        
        public static string ToreShape_EndAngle {
            get {
                return ResourceManager.GetString("ToreShape_EndAngle", resourceCulture);
            }
        }
        
        public static string ToreShape_Radius1 {
            get {
                return ResourceManager.GetString("ToreShape_Radius1", resourceCulture);
            }
        }
        
        public static string ToreShape_Radius2 {
            get {
                return ResourceManager.GetString("ToreShape_Radius2", resourceCulture);
            }
        }
        
        public static string ToreShape_StartAngle {
            get {
                return ResourceManager.GetString("ToreShape_StartAngle", resourceCulture);
            }
        }
        
        public static string ToroidalSurface_MajorDiameter {
            get {
                return ResourceManager.GetString("ToroidalSurface_MajorDiameter", resourceCulture);
            }
        }
        
        public static string ToroidalSurface_MajorRadius {
            get {
                return ResourceManager.GetString("ToroidalSurface_MajorRadius", resourceCulture);
            }
        }
        
        public static string ToroidalSurface_MinorDiameter {
            get {
                return ResourceManager.GetString("ToroidalSurface_MinorDiameter", resourceCulture);
            }
        }
        
        public static string ToroidalSurface_MinorRadius {
            get {
                return ResourceManager.GetString("ToroidalSurface_MinorRadius", resourceCulture);
            }
        }
        
        public static string ToroidalSurface_Title {
            get {
                return ResourceManager.GetString("ToroidalSurface_Title", resourceCulture);
            }
        }
        
        public static string TrigonometricCurve_Orientation {
            get {
                return ResourceManager.GetString("TrigonometricCurve_Orientation", resourceCulture);
            }
        }
        
        public static string TrimmedCurve_SenseAgreement {
            get {
                return ResourceManager.GetString("TrimmedCurve_SenseAgreement", resourceCulture);
            }
        }
        
        public static string UnitVectorRef_UnitVector {
            get {
                return ResourceManager.GetString("UnitVectorRef_UnitVector", resourceCulture);
            }
        }
        
        public static string VertexReference_Description_F4 {
            get {
                return ResourceManager.GetString("VertexReference_Description_F4", resourceCulture);
            }
        }
        
        public static string VisibilityMode {
            get {
                return ResourceManager.GetString("VisibilityMode", resourceCulture);
            }
        }
        
        public static string VisibilityMode_All {
            get {
                return ResourceManager.GetString("VisibilityMode_All", resourceCulture);
            }
        }
        
        public static string VisibilityMode_OnlyHidden {
            get {
                return ResourceManager.GetString("VisibilityMode_OnlyHidden", resourceCulture);
            }
        }
        
        public static string VisibilityMode_OnlyVisible {
            get {
                return ResourceManager.GetString("VisibilityMode_OnlyVisible", resourceCulture);
            }
        }
        
        public static string VisibilityMode_Prompt {
            get {
                return ResourceManager.GetString("VisibilityMode_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_AngularTolerance {
            get {
                return ResourceManager.GetString("VisualizationOptions_AngularTolerance", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_AngularTolerance_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_AngularTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_Descr {
            get {
                return ResourceManager.GetString("VisualizationOptions_Descr", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_FilterByLength {
            get {
                return ResourceManager.GetString("VisualizationOptions_FilterByLength", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_FilterByLength_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_FilterByLength_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_FilterByLengthValue {
            get {
                return ResourceManager.GetString("VisualizationOptions_FilterByLengthValue", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_FilterByLengthValue_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_FilterByLengthValue_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_LinearTolerance {
            get {
                return ResourceManager.GetString("VisualizationOptions_LinearTolerance", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_LinearTolerance_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_LinearTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_Lod {
            get {
                return ResourceManager.GetString("VisualizationOptions_Lod", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_Lod_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_Lod_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_RemoveHoles {
            get {
                return ResourceManager.GetString("VisualizationOptions_RemoveHoles", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_RemoveHoles_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_RemoveHoles_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_RemoveHolesRadius {
            get {
                return ResourceManager.GetString("VisualizationOptions_RemoveHolesRadius", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_RemoveHolesRadius_Prompt {
            get {
                return ResourceManager.GetString("VisualizationOptions_RemoveHolesRadius_Prompt", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_Title {
            get {
                return ResourceManager.GetString("VisualizationOptions_Title", resourceCulture);
            }
        }
        
        public static string VisualizationOptions_UpdateVisualization {
            get {
                return ResourceManager.GetString("VisualizationOptions_UpdateVisualization", resourceCulture);
            }
        }
        
        public static string WorldAnchor_Name {
            get {
                return ResourceManager.GetString("WorldAnchor_Name", resourceCulture);
            }
        }
        
        public static string WorldAnchor_Name_Placeholder {
            get {
                return ResourceManager.GetString("WorldAnchor_Name_Placeholder", resourceCulture);
            }
        }
        
        public static string WorldAnchor_ShowLabel {
            get {
                return ResourceManager.GetString("WorldAnchor_ShowLabel", resourceCulture);
            }
        }
        
        public static string WorldAnchor_WorldAnchor {
            get {
                return ResourceManager.GetString("WorldAnchor_WorldAnchor", resourceCulture);
            }
        }
    }
}
