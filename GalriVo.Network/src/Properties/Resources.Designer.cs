#pragma warning disable

namespace GalriVo.Network.Properties {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis exécutez de nouveau ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
                    System.String resourceName = "fr";
                    if(Culture != null)
                    {
                        switch (Culture.TwoLetterISOLanguageName)
                        {
                            case "de":
                                resourceName = "de";
                                break;
                            case "en":
                                resourceName = "en";
                                break;
                            case "fr":
                                resourceName = "fr";
                                break;
                            default:
                                resourceName = "fr";
                                break;
						}
                    }
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GalriVo.Network.Properties.Resources_"+ resourceName, typeof(Resources).Assembly);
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

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_AlreadyExists => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_AlreadyExists", resourceCulture);

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Apply => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Apply", resourceCulture);

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Fail => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Fail", resourceCulture);

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Success => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Success", resourceCulture);

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_Title", resourceCulture);

        public static string Command_AddNetworkStorageConnectorConfigurationFromUriCommand_ToolTip => ResourceManager.GetString("Command_AddNetworkStorageConnectorConfigurationFromUriCommand_ToolTip", resourceCulture);

        public static string FtpRepositoryConnection_Host => ResourceManager.GetString("FtpRepositoryConnection_Host", resourceCulture);

        public static string FtpRepositoryConnection_Host_Prompt => ResourceManager.GetString("FtpRepositoryConnection_Host_Prompt", resourceCulture);

        public static string FtpRepositoryConnection_Login => ResourceManager.GetString("FtpRepositoryConnection_Login", resourceCulture);

        public static string FtpRepositoryConnection_Login_Prompt => ResourceManager.GetString("FtpRepositoryConnection_Login_Prompt", resourceCulture);

        public static string FtpRepositoryConnection_Password => ResourceManager.GetString("FtpRepositoryConnection_Password", resourceCulture);

        public static string FtpRepositoryConnection_Password_Prompt => ResourceManager.GetString("FtpRepositoryConnection_Password_Prompt", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Descr => ResourceManager.GetString("FtpStorageConnectorConfiguration_Descr", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Host => ResourceManager.GetString("FtpStorageConnectorConfiguration_Host", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Host_Prompt => ResourceManager.GetString("FtpStorageConnectorConfiguration_Host_Prompt", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Login => ResourceManager.GetString("FtpStorageConnectorConfiguration_Login", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Login_Prompt => ResourceManager.GetString("FtpStorageConnectorConfiguration_Login_Prompt", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Pwd => ResourceManager.GetString("FtpStorageConnectorConfiguration_Pwd", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Pwd_Prompt => ResourceManager.GetString("FtpStorageConnectorConfiguration_Pwd_Prompt", resourceCulture);

        public static string FtpStorageConnectorConfiguration_Title => ResourceManager.GetString("FtpStorageConnectorConfiguration_Title", resourceCulture);

        public static string Network_Network => ResourceManager.GetString("Network_Network", resourceCulture);

        public static string NetworkRepositoryConnection_Host => ResourceManager.GetString("NetworkRepositoryConnection_Host", resourceCulture);

        public static string NetworkRepositoryConnection_Host_Prompt => ResourceManager.GetString("NetworkRepositoryConnection_Host_Prompt", resourceCulture);

        public static string NetworkRepositoryConnection_Port => ResourceManager.GetString("NetworkRepositoryConnection_Port", resourceCulture);

        public static string NetworkRepositoryConnection_Port_Prompt => ResourceManager.GetString("NetworkRepositoryConnection_Port_Prompt", resourceCulture);

        public static string NetworkRepositoryConnection_UseHttps => ResourceManager.GetString("NetworkRepositoryConnection_UseHttps", resourceCulture);

        public static string NetworkRepositoryConnection_UseHttps_Prompt => ResourceManager.GetString("NetworkRepositoryConnection_UseHttps_Prompt", resourceCulture);

        public static string NetworkStorageConnector_DownloadFile => ResourceManager.GetString("NetworkStorageConnector_DownloadFile", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Descr => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Descr", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Host => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Host", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Host_Prompt => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Host_Prompt", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Port => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Port", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Port_Prompt => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Port_Prompt", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_Title => ResourceManager.GetString("NetworkStorageConnectorConfiguration_Title", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_UseHttps => ResourceManager.GetString("NetworkStorageConnectorConfiguration_UseHttps", resourceCulture);

        public static string NetworkStorageConnectorConfiguration_UseHttps_Prompt => ResourceManager.GetString("NetworkStorageConnectorConfiguration_UseHttps_Prompt", resourceCulture);

        public static string TelmeTroMeetingConnection_Host => ResourceManager.GetString("TelmeTroMeetingConnection_Host", resourceCulture);

        public static string TelmeTroMeetingConnection_Host_Prompt => ResourceManager.GetString("TelmeTroMeetingConnection_Host_Prompt", resourceCulture);

        public static string TelmeTroMeetingConnection_Port => ResourceManager.GetString("TelmeTroMeetingConnection_Port", resourceCulture);

        public static string TelmeTroMeetingConnection_Port_Prompt => ResourceManager.GetString("TelmeTroMeetingConnection_Port_Prompt", resourceCulture);
    }
}
