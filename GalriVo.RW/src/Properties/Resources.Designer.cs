namespace GalriVo.RW.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
					string lang = "fr";
					if (Culture != null)
					{
						switch (Culture.TwoLetterISOLanguageName)
						{
							case "fr":
							case "en":
							case "de":
								lang = Culture.TwoLetterISOLanguageName;
								break;
							default:
								lang = "fr";
								break;
						}
					}
					var temp = new global::System.Resources.ResourceManager("GalriVo.RW.Properties.Resources_" + lang, typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                if ((object)resourceCulture != value) {
                    resourceCulture = value;
                    resourceMan = null;
                }
            }
        }

        public static string Catia3dXmlFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("Catia3dXmlFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string Catia3dXmlFileReaderOptions_ShapesAsSurfaces {
            get {
                return ResourceManager.GetString("Catia3dXmlFileReaderOptions_ShapesAsSurfaces", resourceCulture);
            }
        }
        
        public static string Catia3dXmlFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("Catia3dXmlFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_Length {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_Length", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_LimitDensity {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_LimitDensity", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_MaximumDensity {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_MaximumDensity", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_MaximumDensity_Prompt {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_MaximumDensity_Prompt", resourceCulture);
            }
        }
        
        public static string E57FileReaderOptions_Title {
            get {
                return ResourceManager.GetString("E57FileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemFrontVector {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemFrontVector", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemFrontVector_Prompt {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemFrontVector_Prompt", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemUpVector {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemUpVector", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemUpVector_Prompt {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemUpVector_Prompt", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemType {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemType", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_CoordinateSystemType_Prompt {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_CoordinateSystemType_Prompt", resourceCulture);
            }
        }
        
        public static string IfcFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("IfcFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_AngularTolerance {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_AngularTolerance", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_AngularTolerance_Prompt {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_AngularTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemFrontVector {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemFrontVector", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemFrontVector_Prompt {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemFrontVector_Prompt", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemUpVector {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemUpVector", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemUpVector_Prompt {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemUpVector_Prompt", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemType {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemType", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_CoordinateSystemType_Prompt {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_CoordinateSystemType_Prompt", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_LinearTolerance {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_LinearTolerance", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_LinearTolerance_Prompt {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_LinearTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_SimplifyCurves {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_SimplifyCurves", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_SimplifySurfaces {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_SimplifySurfaces", resourceCulture);
            }
        }
        
        public static string IgesFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("IgesFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_Length {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_Length", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_LimitDensity {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_LimitDensity", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_MaximumDensity {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_MaximumDensity", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_MaximumDensity_Prompt {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_MaximumDensity_Prompt", resourceCulture);
            }
        }
        
        public static string LasFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("LasFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string LasFileWriterOptions_Descr {
            get {
                return ResourceManager.GetString("LasFileWriterOptions_Descr", resourceCulture);
            }
        }
        
        public static string LasFileWriterOptions_Length {
            get {
                return ResourceManager.GetString("LasFileWriterOptions_Length", resourceCulture);
            }
        }
        
        public static string LasFileWriterOptions_Title {
            get {
                return ResourceManager.GetString("LasFileWriterOptions_Title", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_Length {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_Length", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_LimitDensity {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_LimitDensity", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_MaximumDensity {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_MaximumDensity", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_MaximumDensity_Prompt {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_MaximumDensity_Prompt", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_ShapesAsSurfaces {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_ShapesAsSurfaces", resourceCulture);
            }
        }
        
        public static string PlyFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("PlyFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string PlyFileWriterOptions_Descr {
            get {
                return ResourceManager.GetString("PlyFileWriterOptions_Descr", resourceCulture);
            }
        }
        
        public static string PlyFileWriterOptions_Length {
            get {
                return ResourceManager.GetString("PlyFileWriterOptions_Length", resourceCulture);
            }
        }
        
        public static string PlyFileWriterOptions_Title {
            get {
                return ResourceManager.GetString("PlyFileWriterOptions_Title", resourceCulture);
            }
        }
        
        public static string StlFileFormat {
            get {
                return ResourceManager.GetString("StlFileFormat", resourceCulture);
            }
        }
        
        public static string StlFileFormat_Binary {
            get {
                return ResourceManager.GetString("StlFileFormat_Binary", resourceCulture);
            }
        }
        
        public static string StlFileFormat_Text {
            get {
                return ResourceManager.GetString("StlFileFormat_Text", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_ColorFaces {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_ColorFaces", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_Length {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_Length", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_LengthMultiple {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_LengthMultiple", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_RecreateFaces {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_RecreateFaces", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_ShapesAsSurfaces {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_ShapesAsSurfaces", resourceCulture);
            }
        }
        
        public static string StlFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("StlFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_Descr {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_Descr", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_FileFormat {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_FileFormat", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_OnlyVisibleElements {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_OnlyVisibleElements", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_Length {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_Length", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_LengthMultiple {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_LengthMultiple", resourceCulture);
            }
        }
        
        public static string StlFileWriterOptions_Title {
            get {
                return ResourceManager.GetString("StlFileWriterOptions_Title", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_AngularTolerance {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_AngularTolerance", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_AngularTolerance_Prompt {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_AngularTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystem {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystem", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemFrontVector {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemFrontVector", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemFrontVector_Prompt {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemFrontVector_Prompt", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemUpVector {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemUpVector", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemUpVector_Prompt {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemUpVector_Prompt", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemType {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemType", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_CoordinateSystemType_Prompt {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_CoordinateSystemType_Prompt", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_LinearTolerance {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_LinearTolerance", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_LinearTolerance_Prompt {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_LinearTolerance_Prompt", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_ShapesAsSurfaces {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_ShapesAsSurfaces", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_SimplifyCurves {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_SimplifyCurves", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_SimplifySurfaces {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_SimplifySurfaces", resourceCulture);
            }
        }
        
        public static string StepFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("StepFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_Descr {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_Descr", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_Length {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_Length", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_LimitDensity {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_LimitDensity", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_MaximumDensity {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_MaximumDensity", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_MaximumDensity_Prompt {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_MaximumDensity_Prompt", resourceCulture);
            }
        }
        
        public static string XyzFileReaderOptions_Title {
            get {
                return ResourceManager.GetString("XyzFileReaderOptions_Title", resourceCulture);
            }
        }
        
        public static string XyzFileWriterOptions_Descr {
            get {
                return ResourceManager.GetString("XyzFileWriterOptions_Descr", resourceCulture);
            }
        }
        
        public static string XyzFileWriterOptions_Length {
            get {
                return ResourceManager.GetString("XyzFileWriterOptions_Length", resourceCulture);
            }
        }
        
        public static string XyzFileWriterOptions_Title {
            get {
                return ResourceManager.GetString("XyzFileWriterOptions_Title", resourceCulture);
            }
        }
    }
}
