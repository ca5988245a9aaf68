namespace GalriVo.Core.Properties
{
    using System;

    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    string cultureName = "fr";
                    if (Culture != null)
                    {
                        if (Culture.TwoLetterISOLanguageName == "de")
                        {
                            cultureName = Culture.TwoLetterISOLanguageName;
                        }
                        else if (Culture.TwoLetterISOLanguageName == "en")
                        {
                            cultureName = Culture.TwoLetterISOLanguageName;
                        }
                        else if (Culture.TwoLetterISOLanguageName == "fr")
                        {
                            cultureName = Culture.TwoLetterISOLanguageName;
                        }
                        else
                        {
                            cultureName = "fr";
                        }
                    }
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalriVo.Core.Properties.Resources_" + cultureName, typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                if (ReferenceEquals(resourceCulture, value))
                {
                    return;
                }
                resourceCulture = value;
                resourceMan = null;
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Front Vector.
        /// </summary>
        public static string CoordinateSystemFrontVector
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemFrontVector", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parité base {{First = X, Second = Y, Third = Z}}.
        /// </summary>
        public static string CoordinateSystemFrontVector_ParityEven
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemFrontVector_ParityEven", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parité base {{First = X, Second = Z, Third = Y}}.
        /// </summary>
        public static string CoordinateSystemFrontVector_ParityEvenNegative
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemFrontVector_ParityEvenNegative", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Imparité base {{First = X, Second = Z, Third = Y}}.
        /// </summary>
        public static string CoordinateSystemFrontVector_ParityOdd
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemFrontVector_ParityOdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Imparité base {{First = X, Second = Y, Third = Z}}.
        /// </summary>
        public static string CoordinateSystemFrontVector_ParityOddNegative
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemFrontVector_ParityOddNegative", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Up Vector.
        /// </summary>
        public static string CoordinateSystemUpVector
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à X.
        /// </summary>
        public static string CoordinateSystemUpVector_X
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_X", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à X Down.
        /// </summary>
        public static string CoordinateSystemUpVector_XDown
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_XDown", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Y.
        /// </summary>
        public static string CoordinateSystemUpVector_Y
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_Y", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Y Down.
        /// </summary>
        public static string CoordinateSystemUpVector_YDown
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_YDown", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Z.
        /// </summary>
        public static string CoordinateSystemUpVector_Z
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_Z", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Z Down.
        /// </summary>
        public static string CoordinateSystemUpVector_ZDown
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemUpVector_ZDown", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type.
        /// </summary>
        public static string CoordinateSystemType
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemType", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Right Handed.
        /// </summary>
        public static string CoordinateSystemType_RightHanded
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemType_RightHanded", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Left Handed.
        /// </summary>
        public static string CoordinateSystemType_LeftHanded
        {
            get
            {
                return ResourceManager.GetString("CoordinateSystemType_LeftHanded", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser les informations complètes du journal.
        /// </summary>
        public static string LogDescription_Full
        {
            get
            {
                return ResourceManager.GetString("LogDescription_Full", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser les informations basiques du journal.
        /// </summary>
        public static string LogDescription_Light
        {
            get
            {
                return ResourceManager.GetString("LogDescription_Light", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser les informations normales du journal.
        /// </summary>
        public static string LogDescription_Normal
        {
            get
            {
                return ResourceManager.GetString("LogDescription_Normal", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactiver la sortie.
        /// </summary>
        public static string LogOptions_DisableOutput
        {
            get
            {
                return ResourceManager.GetString("LogOptions_DisableOutput", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactiver la sauvegarde.
        /// </summary>
        public static string LogOptions_DisableSaving
        {
            get
            {
                return ResourceManager.GetString("LogOptions_DisableSaving", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun.
        /// </summary>
        public static string LogOptions_None
        {
            get
            {
                return ResourceManager.GetString("LogOptions_None", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string LogType_Error
        {
            get
            {
                return ResourceManager.GetString("LogType_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information.
        /// </summary>
        public static string LogType_Info
        {
            get
            {
                return ResourceManager.GetString("LogType_Info", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement.
        /// </summary>
        public static string LogType_Warning
        {
            get
            {
                return ResourceManager.GetString("LogType_Warning", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreurs seulement.
        /// </summary>
        public static string LogVerbosity_JustErrors
        {
            get
            {
                return ResourceManager.GetString("LogVerbosity_JustErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Normal.
        /// </summary>
        public static string LogVerbosity_Normal
        {
            get
            {
                return ResourceManager.GetString("LogVerbosity_Normal", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucun.
        /// </summary>
        public static string LogVerbosity_Quiet
        {
            get
            {
                return ResourceManager.GetString("LogVerbosity_Quiet", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string NotificationType_Error
        {
            get
            {
                return ResourceManager.GetString("NotificationType_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Information.
        /// </summary>
        public static string NotificationType_Info
        {
            get
            {
                return ResourceManager.GetString("NotificationType_Info", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avertissement.
        /// </summary>
        public static string NotificationType_Warning
        {
            get
            {
                return ResourceManager.GetString("NotificationType_Warning", resourceCulture);
            }
        }
    }
}
