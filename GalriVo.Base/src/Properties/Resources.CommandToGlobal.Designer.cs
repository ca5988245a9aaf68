namespace GalriVo.Base.Properties {
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrir la politique de confidentialité.
        /// </summary>
        public static string Command_OpenPrivacyPolicy_Title {
            get {
                return ResourceManager.GetString("Command_OpenPrivacyPolicy_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher la politique de confidentialité.
        /// </summary>
        public static string Command_OpenPrivacyPolicy_ToolTip {
            get {
                return ResourceManager.GetString("Command_OpenPrivacyPolicy_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ouvrir les termes du service.
        /// </summary>
        public static string Command_OpenTermsOfService_Title {
            get {
                return ResourceManager.GetString("Command_OpenTermsOfService_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les termes du service.
        /// </summary>
        public static string Command_OpenTermsOfService_ToolTip {
            get {
                return ResourceManager.GetString("Command_OpenTermsOfService_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Notification supprimée.
        /// </summary>
        public static string Command_Notifications_Delete_Speech {
            get {
                return ResourceManager.GetString("Command_Notifications_Delete_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer.
        /// </summary>
        public static string Command_Quit {
            get {
                return ResourceManager.GetString("Command_Quit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermeture de {0}. Confirmer ?.
        /// </summary>
        public static string Command_Quit_ConfirmExit_F1 {
            get {
                return ResourceManager.GetString("Command_Quit_ConfirmExit_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer.
        /// </summary>
        public static string Command_Quit_Exit {
            get {
                return ResourceManager.GetString("Command_Quit_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter.
        /// </summary>
        public static string Command_Quit_Speech {
            get {
                return ResourceManager.GetString("Command_Quit_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous annulez %1.
        /// </summary>
        public static string Command_Redo_Descr {
            get {
                return ResourceManager.GetString("Command_Redo_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Restaurer {0}.
        /// </summary>
        public static string Command_Redo_Title {
            get {
                return ResourceManager.GetString("Command_Redo_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ré-appliquer cette modification.
        /// </summary>
        public static string Command_Redo_ToolTip {
            get {
                return ResourceManager.GetString("Command_Redo_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Restaurer.
        /// </summary>
        public static string Command_Redo_Speech {
            get {
                return ResourceManager.GetString("Command_Redo_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations de connexion au référentiel....
        /// </summary>
        public static string Command_RepositoryConnectionInfos {
            get {
                return ResourceManager.GetString("Command_RepositoryConnectionInfos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les informations de connexion AYON pour ce projet.
        /// </summary>
        public static string Command_RepositoryConnectionInfos_Tooltip {
            get {
                return ResourceManager.GetString("Command_RepositoryConnectionInfos_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exporter le référentiel....
        /// </summary>
        public static string Command_RepositoryExport {
            get {
                return ResourceManager.GetString("Command_RepositoryExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un fichier zip de destination.
        /// </summary>
        public static string Command_RepositoryExport_ChooseFileTitle {
            get {
                return ResourceManager.GetString("Command_RepositoryExport_ChooseFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Echec de l&apos;export du référentiel (erreur {0}).
        /// </summary>
        public static string Command_RepositoryExport_Fail {
            get {
                return ResourceManager.GetString("Command_RepositoryExport_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le référentiel a été exporté avec succès.
        /// </summary>
        public static string Command_RepositoryExport_Success {
            get {
                return ResourceManager.GetString("Command_RepositoryExport_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Importer un référentiel....
        /// </summary>
        public static string Command_RepositoryImport {
            get {
                return ResourceManager.GetString("Command_RepositoryImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir un fichier zip à importer.
        /// </summary>
        public static string Command_RepositoryImport_ChooseFileTitle {
            get {
                return ResourceManager.GetString("Command_RepositoryImport_ChooseFileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;import d&apos;un référentiel va écraser les données actuelles, êtes-vous sûr?.
        /// </summary>
        public static string Command_RepositoryImport_Confirm_F1 {
            get {
                return ResourceManager.GetString("Command_RepositoryImport_Confirm_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Echec de l&apos;import du référentiel (erreur {0}).
        /// </summary>
        public static string Command_RepositoryImport_Fail {
            get {
                return ResourceManager.GetString("Command_RepositoryImport_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le référentiel a été importé avec succès.
        /// </summary>
        public static string Command_RepositoryImport_Success {
            get {
                return ResourceManager.GetString("Command_RepositoryImport_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remettre les options par défaut.
        /// </summary>
        public static string Command_ResetOptions {
            get {
                return ResourceManager.GetString("Command_ResetOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options remises à zero.
        /// </summary>
        public static string Command_ResetOptions_Speech {
            get {
                return ResourceManager.GetString("Command_ResetOptions_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réinitialiser l&apos;interface utilisateur.
        /// </summary>
        public static string Command_ResetUserInterface {
            get {
                return ResourceManager.GetString("Command_ResetUserInterface", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Interface réinitialisée.
        /// </summary>
        public static string Command_ResetUserInterface_Speech {
            get {
                return ResourceManager.GetString("Command_ResetUserInterface_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jouer la lecture audio.
        /// </summary>
        public static string Command_Room_Animate {
            get {
                return ResourceManager.GetString("Command_Room_Animate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jouer la lecture.
        /// </summary>
        public static string Command_Room_Animate_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Animate_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer une nouvelle room.
        /// </summary>
        public static string Command_Room_Create {
            get {
                return ResourceManager.GetString("Command_Room_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer une nouvelle room en ligne.
        /// </summary>
        public static string Command_Room_Create_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Create_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rejoindre une room.
        /// </summary>
        public static string Command_Room_Join {
            get {
                return ResourceManager.GetString("Command_Room_Join", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rejoindre une salle existante en tant qu&apos;invité.
        /// </summary>
        public static string Command_Room_Join_Guest {
            get {
                return ResourceManager.GetString("Command_Room_Join_Guest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rejoindre une room existante en ligne.
        /// </summary>
        public static string Command_Room_Join_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Join_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter la room.
        /// </summary>
        public static string Command_Room_Leave {
            get {
                return ResourceManager.GetString("Command_Room_Leave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voulez-vous vraiment quitter cette salle ? Cette action déconnectera tous les utilisateurs de la salle.
        /// </summary>
        public static string Command_Room_Leave_Confirm {
            get {
                return ResourceManager.GetString("Command_Room_Leave_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter la room pour en créer une nouvelle.
        /// </summary>
        public static string Command_Room_Leave_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Leave_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Couper la réception audio.
        /// </summary>
        public static string Command_Room_Mute {
            get {
                return ResourceManager.GetString("Command_Room_Mute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactiver la transmission de la voix audio.
        /// </summary>
        public static string Command_Room_Mute_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Mute_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rétablir la réception audio.
        /// </summary>
        public static string Command_Room_Unmute {
            get {
                return ResourceManager.GetString("Command_Room_Unmute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réactiver la transmission de la voix audio.
        /// </summary>
        public static string Command_Room_Unmute_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Unmute_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Spatialiser la lecture.
        /// </summary>
        public static string Command_Room_SpatializeAudio {
            get {
                return ResourceManager.GetString("Command_Room_SpatializeAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer le son 3D.
        /// </summary>
        public static string Command_Room_SpatializeAudio_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_SpatializeAudio_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler la spatialisation audio.
        /// </summary>
        public static string Command_Room_UnspatializeAudio {
            get {
                return ResourceManager.GetString("Command_Room_UnspatializeAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Désactiver le son 3D.
        /// </summary>
        public static string Command_Room_UnspatializeAudio_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_UnspatializeAudio_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planifier une future réunion.
        /// </summary>
        public static string Command_Room_Plan {
            get {
                return ResourceManager.GetString("Command_Room_Plan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Envoyer les invitations.
        /// </summary>
        public static string Command_Room_Plan_SendInvitations {
            get {
                return ResourceManager.GetString("Command_Room_Plan_SendInvitations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Boîte de dialogue de planification de future réunion en ligne.
        /// </summary>
        public static string Command_Room_Plan_Tooltip {
            get {
                return ResourceManager.GetString("Command_Room_Plan_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Boîte de dialogue de sélection de fichier pour l&apos;enregistrement de document.
        /// </summary>
        public static string Command_SaveFileDialog_Speech {
            get {
                return ResourceManager.GetString("Command_SaveFileDialog_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistrer sous....
        /// </summary>
        public static string Command_SaveFileDialog_Title {
            get {
                return ResourceManager.GetString("Command_SaveFileDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Boîte de dialogue de sélection de fichier pour l&apos;enregistrement de document.
        /// </summary>
        public static string Command_SaveFileDialog_ToolTip {
            get {
                return ResourceManager.GetString("Command_SaveFileDialog_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisateurs connectés.
        /// </summary>
        public static string Command_ShowConnectedUsersCommand_Speech {
            get {
                return ResourceManager.GetString("Command_ShowConnectedUsersCommand_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les utilisateurs connectés.
        /// </summary>
        public static string Command_ShowConnectedUsersCommand_Title {
            get {
                return ResourceManager.GetString("Command_ShowConnectedUsersCommand_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher les utilisateurs connectés à cette room en ligne.
        /// </summary>
        public static string Command_ShowConnectedUsersCommand_ToolTip {
            get {
                return ResourceManager.GetString("Command_ShowConnectedUsersCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher l&apos;identifiant du device.
        /// </summary>
        public static string Command_ShowDeviceId {
            get {
                return ResourceManager.GetString("Command_ShowDeviceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Id du device: {0}.
        /// </summary>
        public static string Command_ShowDeviceId_Message_F1 {
            get {
                return ResourceManager.GetString("Command_ShowDeviceId_Message_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Affichage de l&apos;id du device.
        /// </summary>
        public static string Command_ShowDeviceId_Speech {
            get {
                return ResourceManager.GetString("Command_ShowDeviceId_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Signaler une erreur ou une anomalie.
        /// </summary>
        public static string Command_SubmitProblem {
            get {
                return ResourceManager.GetString("Command_SubmitProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le signalement n&apos;a pas fonctionné correctement. Erreur lors de l&apos;envoi de la requête: {0}.
        /// </summary>
        public static string Command_SubmitProblem_Fail {
            get {
                return ResourceManager.GetString("Command_SubmitProblem_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Boîte de dialogue de signalement d&apos;erreur.
        /// </summary>
        public static string Command_SubmitProblem_Speech {
            get {
                return ResourceManager.GetString("Command_SubmitProblem_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le signalement fut envoyé avec succès.
        /// </summary>
        public static string Command_SubmitProblem_Success {
            get {
                return ResourceManager.GetString("Command_SubmitProblem_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Envoyer un rapport d&apos;erreur ou d&apos;anomalie.
        /// </summary>
        public static string Command_SubmitProblem_Tooltip {
            get {
                return ResourceManager.GetString("Command_SubmitProblem_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Me contacter.
        /// </summary>
        public static string Command_SubmitRequest {
            get {
                return ResourceManager.GetString("Command_SubmitRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le message n&apos;a pas pu être envoyé. Erreur lors de l&apos;envoi de la requête: {0}.
        /// </summary>
        public static string Command_SubmitRequest_Fail {
            get {
                return ResourceManager.GetString("Command_SubmitRequest_Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contactez-moi.
        /// </summary>
        public static string Command_SubmitRequest_Speech {
            get {
                return ResourceManager.GetString("Command_SubmitRequest_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le message fut envoyé avec succès.
        /// </summary>
        public static string Command_SubmitRequest_Success {
            get {
                return ResourceManager.GetString("Command_SubmitRequest_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contactez-moi.
        /// </summary>
        public static string Command_SubmitRequest_Tooltip {
            get {
                return ResourceManager.GetString("Command_SubmitRequest_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous annulez %1.
        /// </summary>
        public static string Command_Undo_Descr {
            get {
                return ResourceManager.GetString("Command_Undo_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler {0}.
        /// </summary>
        public static string Command_Undo_Title {
            get {
                return ResourceManager.GetString("Command_Undo_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler cette modification.
        /// </summary>
        public static string Command_Undo_ToolTip {
            get {
                return ResourceManager.GetString("Command_Undo_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string Command_Undo_Speech {
            get {
                return ResourceManager.GetString("Command_Undo_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mettre à jour.
        /// </summary>
        public static string Command_Update {
            get {
                return ResourceManager.GetString("Command_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérifier les mises à jour?.
        /// </summary>
        public static string Command_Update_ConfirmInstall {
            get {
                return ResourceManager.GetString("Command_Update_ConfirmInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvelle version finalisée du logiciel : {0}. Voulez vous mettre à jour votre logiciel pour profiter de cette nouvelle version ?.
        /// </summary>
        public static string Command_Update_InstallNewVersion {
            get {
                return ResourceManager.GetString("Command_Update_InstallNewVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Redémarrer {0} pour terminer la mise à jour.
        /// </summary>
        public static string Command_Update_RestartAfterUpdate {
            get {
                return ResourceManager.GetString("Command_Update_RestartAfterUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Redémarrage de {0}. Confirmer ?.
        /// </summary>
        public static string Command_Update_RestartAutomatic_F1 {
            get {
                return ResourceManager.GetString("Command_Update_RestartAutomatic_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mise à jour.
        /// </summary>
        public static string Command_Update_Speech {
            get {
                return ResourceManager.GetString("Command_Update_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non à jour.
        /// </summary>
        public static string ComputedParameterStatus_OutOfDate {
            get {
                return ResourceManager.GetString("ComputedParameterStatus_OutOfDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A jour.
        /// </summary>
        public static string ComputedParameterStatus_UpToDate {
            get {
                return ResourceManager.GetString("ComputedParameterStatus_UpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Se termine par.
        /// </summary>
        public static string ConditionOperator_EndsWith {
            get {
                return ResourceManager.GetString("ConditionOperator_EndsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Egale.
        /// </summary>
        public static string ConditionOperator_Equals {
            get {
                return ResourceManager.GetString("ConditionOperator_Equals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Egale (non sensible à la casse).
        /// </summary>
        public static string ConditionOperator_EqualsIgnoreCase {
            get {
                return ResourceManager.GetString("ConditionOperator_EqualsIgnoreCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Egale ou inférieur.
        /// </summary>
        public static string ConditionOperator_EqualsOrInferiorThan {
            get {
                return ResourceManager.GetString("ConditionOperator_EqualsOrInferiorThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Egale ou supérieur.
        /// </summary>
        public static string ConditionOperator_EqualsOrSuperiorThan {
            get {
                return ResourceManager.GetString("ConditionOperator_EqualsOrSuperiorThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Différente.
        /// </summary>
        public static string ConditionOperator_NotEquals {
            get {
                return ResourceManager.GetString("ConditionOperator_NotEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Différente (non sensible à la casse).
        /// </summary>
        public static string ConditionOperator_NotEqualsIgnoreCase {
            get {
                return ResourceManager.GetString("ConditionOperator_NotEqualsIgnoreCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commence par.
        /// </summary>
        public static string ConditionOperator_StartsWith {
            get {
                return ResourceManager.GetString("ConditionOperator_StartsWith", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Strictement Inférieur.
        /// </summary>
        public static string ConditionOperator_StrictlyInferiorThan {
            get {
                return ResourceManager.GetString("ConditionOperator_StrictlyInferiorThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Strictement Supérieur.
        /// </summary>
        public static string ConditionOperator_StrictlySuperiorThan {
            get {
                return ResourceManager.GetString("ConditionOperator_StrictlySuperiorThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En cochant la case ci-dessous, vous donnez à cette application le droit d&apos;utiliser l&apos;intégralité du contenu de ce message.
        /// </summary>
        public static string ContactUsData_AcceptPrivacyPolicy {
            get {
                return ResourceManager.GetString("ContactUsData_AcceptPrivacyPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre Email.
        /// </summary>
        public static string ContactUsData_Email {
            get {
                return ResourceManager.GetString("ContactUsData_Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisissez votre adresse email.
        /// </summary>
        public static string ContactUsData_Email_Prompt {
            get {
                return ResourceManager.GetString("ContactUsData_Email_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Message.
        /// </summary>
        public static string ContactUsData_Message {
            get {
                return ResourceManager.GetString("ContactUsData_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisissez votre message.
        /// </summary>
        public static string ContactUsData_Message_Prompt {
            get {
                return ResourceManager.GetString("ContactUsData_Message_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prénom.
        /// </summary>
        public static string ContactUsData_Name {
            get {
                return ResourceManager.GetString("ContactUsData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez votre Prénom.
        /// </summary>
        public static string ContactUsData_Name_Prompt {
            get {
                return ResourceManager.GetString("ContactUsData_Name_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Je souhaite m&apos;abonner à la newsletter.
        /// </summary>
        public static string ContactUsData_SubscribeNewsLetter {
            get {
                return ResourceManager.GetString("ContactUsData_SubscribeNewsLetter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        public static string ContactUsData_Surname {
            get {
                return ResourceManager.GetString("ContactUsData_Surname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez votre Nom.
        /// </summary>
        public static string ContactUsData_Surname_Prompt {
            get {
                return ResourceManager.GetString("ContactUsData_Surname_Prompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Langue.
        /// </summary>
        public static string CountryData_Language {
            get {
                return ResourceManager.GetString("CountryData_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        public static string CountryData_Name {
            get {
                return ResourceManager.GetString("CountryData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description.
        /// </summary>
        public static string CountryData_SubName {
            get {
                return ResourceManager.GetString("CountryData_SubName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer un QR code à partir d&apos;un fichier.
        /// </summary>
        public static string CreateQRCodeFromFileCommand_Speech {
            get {
                return ResourceManager.GetString("CreateQRCodeFromFileCommand_Speech", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer un QR code à partir d&apos;un fichier.
        /// </summary>
        public static string CreateQRCodeFromFileCommand_Title {
            get {
                return ResourceManager.GetString("CreateQRCodeFromFileCommand_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer un QR code à partir d&apos;un fichier.
        /// </summary>
        public static string CreateQRCodeFromFileCommand_Tooltip {
            get {
                return ResourceManager.GetString("CreateQRCodeFromFileCommand_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empreinte MD5 (RFC 1321).
        /// </summary>
        public static string CryptoHash_Md5 {
            get {
                return ResourceManager.GetString("CryptoHash_Md5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empreinte SHA-1 (RFC 3174).
        /// </summary>
        public static string CryptoHash_Sha1 {
            get {
                return ResourceManager.GetString("CryptoHash_Sha1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empreinte SHA-256 (RFC 5754).
        /// </summary>
        public static string CryptoHash_Sha256 {
            get {
                return ResourceManager.GetString("CryptoHash_Sha256", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Empreinte SHA-512 (RFC 5754).
        /// </summary>
        public static string CryptoHash_Sha512 {
            get {
                return ResourceManager.GetString("CryptoHash_Sha512", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cryptée avec le PIN.
        /// </summary>
        public static string CryptoKeyPairData_EncryptedPrivateKey {
            get {
                return ResourceManager.GetString("CryptoKeyPairData_EncryptedPrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Public.
        /// </summary>
        public static string CryptoKeyPairData_PublicKey {
            get {
                return ResourceManager.GetString("CryptoKeyPairData_PublicKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir terminer votre session AR ?.
        /// </summary>
        public static string DefaultArFeaturesService_EnvironmentCapture_Question {
            get {
                return ResourceManager.GetString("DefaultArFeaturesService_EnvironmentCapture_Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminer la session AR.
        /// </summary>
        public static string DefaultArFeaturesService_EnvironmentCapture_Title {
            get {
                return ResourceManager.GetString("DefaultArFeaturesService_EnvironmentCapture_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Deplacement dans le monde virtuel.
        /// </summary>
        public static string DefaultUserMovementsMode {
            get {
                return ResourceManager.GetString("DefaultUserMovementsMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléportation.
        /// </summary>
        public static string DefaultUserMovementsMode_Teleportation {
            get {
                return ResourceManager.GetString("DefaultUserMovementsMode_Teleportation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Marche.
        /// </summary>
        public static string DefaultUserMovementsMode_Walk {
            get {
                return ResourceManager.GetString("DefaultUserMovementsMode_Walk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher le contenu sur.
        /// </summary>
        public static string DesktopViewCameraMode {
            get {
                return ResourceManager.GetString("DesktopViewCameraMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecran.
        /// </summary>
        public static string DesktopViewCameraMode_DesktopScreen {
            get {
                return ResourceManager.GetString("DesktopViewCameraMode_DesktopScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lunettes VR.
        /// </summary>
        public static string DesktopViewCameraMode_HMD {
            get {
                return ResourceManager.GetString("DesktopViewCameraMode_HMD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diagnostic.
        /// </summary>
        public static string DiagnosticOptions_Descr {
            get {
                return ResourceManager.GetString("DiagnosticOptions_Descr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Afficher le journal des opérations.
        /// </summary>
        public static string DiagnosticOptions_ShowLogOutput {
            get {
                return ResourceManager.GetString("DiagnosticOptions_ShowLogOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Diagnostic.
        /// </summary>
        public static string DiagnosticOptions_Title {
            get {
                return ResourceManager.GetString("DiagnosticOptions_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ticket d&apos;authentification expiré.
        /// </summary>
        public static string DisconnectCause_AuthenticationTicketExpired {
            get {
                return ResourceManager.GetString("DisconnectCause_AuthenticationTicketExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Retard coté client.
        /// </summary>
        public static string DisconnectCause_ClientTimeout {
            get {
                return ResourceManager.GetString("DisconnectCause_ClientTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Authentification personnalisée échouée.
        /// </summary>
        public static string DisconnectCause_CustomAuthenticationFailed {
            get {
                return ResourceManager.GetString("DisconnectCause_CustomAuthenticationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnecté à la demande du client.
        /// </summary>
        public static string DisconnectCause_DisconnectByClientLogic {
            get {
                return ResourceManager.GetString("DisconnectCause_DisconnectByClientLogic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnecté à la demande du serveur.
        /// </summary>
        public static string DisconnectCause_DisconnectByServerLogic {
            get {
                return ResourceManager.GetString("DisconnectCause_DisconnectByServerLogic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déconnecté à la demande du serveur (raison inconnue).
        /// </summary>
        public static string DisconnectCause_DisconnectByServerReasonUnknown {
            get {
                return ResourceManager.GetString("DisconnectCause.DisconnectByServerReasonUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exception.
        /// </summary>
        public static string DisconnectCause_Exception {
            get {
                return ResourceManager.GetString("DisconnectCause_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exception lors de la connexion.
        /// </summary>
        public static string DisconnectCause_ExceptionOnConnect {
            get {
                return ResourceManager.GetString("DisconnectCause_ExceptionOnConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Authentification invalide.
        /// </summary>
        public static string DisconnectCause_InvalidAuthentication {
            get {
                return ResourceManager.GetString("DisconnectCause_InvalidAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Zone invalide.
        /// </summary>
        public static string DisconnectCause_InvalidRegion {
            get {
                return ResourceManager.GetString("DisconnectCause_InvalidRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opération non autorisée dans l&apos;état courant.
        /// </summary>
        public static string DisconnectCause_OperationNotAllowedInCurrentState {
            get {
                return ResourceManager.GetString("DisconnectCause_OperationNotAllowedInCurrentState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Retard du serveur.
        /// </summary>
        public static string DisconnectCause_ServerTimeout {
            get {
                return ResourceManager.GetString("DisconnectCause_ServerTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Orientation.
        /// </summary>
        public static string DocumentLayoutData_Orientation {
            get {
                return ResourceManager.GetString("DocumentLayoutData_Orientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pagination.
        /// </summary>
        public static string DocumentLayoutData_Pagination {
            get {
                return ResourceManager.GetString("DocumentLayoutData_Pagination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Format d&apos;image des vignettes.
        /// </summary>
        public static string Document_ThumbnailImageType {
            get {
                return ResourceManager.GetString("Document_ThumbnailImageType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier le nom d&apos;utilisateur.
        /// </summary>
        public static string Editable_Copy_Username {
            get {
                return ResourceManager.GetString("Editable_Copy_Username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier {0}.
        /// </summary>
        public static string Editable_Copy_X_Username {
            get {
                return ResourceManager.GetString("Editable_Copy_X_Username", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Est développé.
        /// </summary>
        public static string Editable_IsExpanded {
            get {
                return ResourceManager.GetString("Editable_IsExpanded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ne peut pas être modifié.
        /// </summary>
        public static string Editable_IsReadOnly {
            get {
                return ResourceManager.GetString("Editable_IsReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Est sélectionné.
        /// </summary>
        public static string Editable_IsSelected {
            get {
                return ResourceManager.GetString("Editable_IsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cadre.
        /// </summary>
        public static string ElementarySurface_Frame {
            get {
                return ResourceManager.GetString("ElementarySurface_Frame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Corps du message.
        /// </summary>
        public static string Email_Body {
            get {
                return ResourceManager.GetString("Email_Body", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Corps du message en HTML.
        /// </summary>
        public static string Email_BodyHtml {
            get {
                return ResourceManager.GetString("Email_BodyHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compresser les fichiers joints dans un fichier zip.
        /// </summary>
        public static string Email_CompressAttachedFiles {
            get {
                return ResourceManager.GetString("Email_CompressAttachedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom du fichier dans lequel on compresse les pièces jointe.
        /// </summary>
        public static string Email_CompressFilename {
            get {
                return ResourceManager.GetString("Email_CompressFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taux de compression du fichier créé.
        /// </summary>
        public static string Email_CompressionLevel {
            get {
                return ResourceManager.GetString("Email_CompressionLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Email de l&apos;expéditeur.
        /// </summary>
        public static string Email_EmailFrom {
            get {
                return ResourceManager.GetString("Email_EmailFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Email du destinataire.
        /// </summary>
        public static string Email_EmailsTo {
            get {
                return ResourceManager.GetString("Email_EmailsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Index.
        /// </summary>
        public static string Email_Indix {
            get {
                return ResourceManager.GetString("Email_Indix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Objet.
        /// </summary>
        public static string Email_Subject {
            get {
                return ResourceManager.GetString("Email_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visionneuse de courriers électroniques.
        /// </summary>
        public static string EmailReceiverService_Title {
            get {
                return ResourceManager.GetString("EmailReceiverService_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouveau courrier électronique.
        /// </summary>
        public static string EmailSenderService_Title {
            get {
                return ResourceManager.GetString("EmailSenderService_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom d&apos;utilisateur.
        /// </summary>
        public static string EmailServerConnexion_Login {
            get {
                return ResourceManager.GetString("EmailServerConnexion_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe.
        /// </summary>
        public static string EmailServerConnexion_Password {
            get {
                return ResourceManager.GetString("EmailServerConnexion_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à POP3.
        /// </summary>
        public static string EmailServerConnexion_Pop3 {
            get {
                return ResourceManager.GetString("EmailServerConnexion_Pop3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Port POP3.
        /// </summary>
        public static string EmailServerConnexion_Pop3Port {
            get {
                return ResourceManager.GetString("EmailServerConnexion_Pop3Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à SMTP.
        /// </summary>
        public static string EmailServerConnexion_Smtp {
            get {
                return ResourceManager.GetString("EmailServerConnexion_Smtp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Port SMTP.
        /// </summary>
        public static string EmailServerConnexion_SmtpPort {
            get {
                return ResourceManager.GetString("EmailServerConnexion_SmtpPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser le mot de passe fourni pour l&apos;authentification.
        /// </summary>
        public static string EmailServerConnexion_UseNetworkCredential {
            get {
                return ResourceManager.GetString("EmailServerConnexion_UseNetworkCredential", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description.
        /// </summary>
        public static string ExternalComponentData_Description {
            get {
                return ResourceManager.GetString("ExternalComponentData_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composant externe.
        /// </summary>
        public static string ExternalComponentData_ExternalComponentData {
            get {
                return ResourceManager.GetString("ExternalComponentData_ExternalComponentData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Composants externes.
        /// </summary>
        public static string ExternalComponentData_ExternalComponentData_List {
            get {
                return ResourceManager.GetString("ExternalComponentData_ExternalComponentData_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à License.
        /// </summary>
        public static string ExternalComponentData_License {
            get {
                return ResourceManager.GetString("ExternalComponentData_License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom.
        /// </summary>
        public static string ExternalComponentData_Name {
            get {
                return ResourceManager.GetString("ExternalComponentData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Site internet.
        /// </summary>
        public static string ExternalComponentData_Website {
            get {
                return ResourceManager.GetString("ExternalComponentData_Website", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier modèle 3DXML.
        /// </summary>
        public static string File_3DXml {
            get {
                return ResourceManager.GetString("File_3DXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier bmp - BitMap Picture.
        /// </summary>
        public static string File_Bmp {
            get {
                return ResourceManager.GetString("File_Bmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier gif - Graphical Interchange Format.
        /// </summary>
        public static string File_Gif {
            get {
                return ResourceManager.GetString("File_Gif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier licence.
        /// </summary>
        public static string File_Lic {
            get {
                return ResourceManager.GetString("File_Lic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier modèle FBX.
        /// </summary>
        public static string File_Fbx {
            get {
                return ResourceManager.GetString("File_Fbx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier HTML - HyperText Markup Language.
        /// </summary>
        public static string File_Html {
            get {
                return ResourceManager.GetString("File_Html", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier modèle IFC.
        /// </summary>
        public static string File_Ifc {
            get {
                return ResourceManager.GetString("File_Ifc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier matériau de rendu.
        /// </summary>
        public static string File_Mat {
            get {
                return ResourceManager.GetString("File_Mat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier mp3.
        /// </summary>
        public static string File_Mp3 {
            get {
                return ResourceManager.GetString("File_Mp3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier mp4.
        /// </summary>
        public static string File_Mp4 {
            get {
                return ResourceManager.GetString("File_Mp4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier PDF - Adobe® Portable Document Format.
        /// </summary>
        public static string File_Pdf {
            get {
                return ResourceManager.GetString("File_Pdf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier modèle Sketchup.
        /// </summary>
        public static string File_Skp {
            get {
                return ResourceManager.GetString("File_Skp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier modèle STEP - STandard for the Exchange of Product data.
        /// </summary>
        public static string File_Step {
            get {
                return ResourceManager.GetString("File_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier assemblage.
        /// </summary>
        public static string File_RctAsm {
            get {
                return ResourceManager.GetString("File_RctAsm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier matériau.
        /// </summary>
        public static string File_RctMat {
            get {
                return ResourceManager.GetString("File_RctMat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier package.
        /// </summary>
        public static string File_RctPkg {
            get {
                return ResourceManager.GetString("File_RctPkg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier de scène.
        /// </summary>
        public static string File_RctScn {
            get {
                return ResourceManager.GetString("File_RctScn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier jpg - Joint Photographic Experts Group.
        /// </summary>
        public static string File_Jpg {
            get {
                return ResourceManager.GetString("File_Jpg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier png - Portable Network Graphics.
        /// </summary>
        public static string File_Png {
            get {
                return ResourceManager.GetString("File_Png", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier TIFF - Tagged Image File Format.
        /// </summary>
        public static string File_Tif {
            get {
                return ResourceManager.GetString("File_Tif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier WAV - Audio waveform.
        /// </summary>
        public static string File_Wav {
            get {
                return ResourceManager.GetString("File_Wav", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hauteur en pixel.
        /// </summary>
        public static string FileHeader_HeightInPixel {
            get {
                return ResourceManager.GetString("FileHeader_HeightInPixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Orientation en degré.
        /// </summary>
        public static string FileHeader_OrientationInDegree {
            get {
                return ResourceManager.GetString("FileHeader_OrientationInDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Largeur en pixel.
        /// </summary>
        public static string FileHeader_WidthInPixel {
            get {
                return ResourceManager.GetString("FileHeader_WidthInPixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à il y a %1 jour(s).
        /// </summary>
        public static string Format_TimeSpan_Ago_Days_F1 {
            get {
                return ResourceManager.GetString("Format_TimeSpan_Ago_Days_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à il y a %1 heure(s).
        /// </summary>
        public static string Format_TimeSpan_Ago_Hours_F1 {
            get {
                return ResourceManager.GetString("Format_TimeSpan_Ago_Hours_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à il y a %1 minute(s).
        /// </summary>
        public static string Format_TimeSpan_Ago_Minutes_F1 {
            get {
                return ResourceManager.GetString("Format_TimeSpan_Ago_Minutes_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à il y a une ou deux seconde(s).
        /// </summary>
        public static string Format_TimeSpan_Ago_Seconds_F1 {
            get {
                return ResourceManager.GetString("Format_TimeSpan_Ago_Seconds_F1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Femme/Féminin/Fille.
        /// </summary>
        public static string Gender_Female {
            get {
                return ResourceManager.GetString("Gender_Female", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Garçon/Homme/Masculin.
        /// </summary>
        public static string Gender_Male {
            get {
                return ResourceManager.GetString("Gender_Male", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter....
        /// </summary>
        public static string Global_Add {
            get {
                return ResourceManager.GetString("Global_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tous les fichiers.
        /// </summary>
        public static string Global_AllFiles {
            get {
                return ResourceManager.GetString("Global_AllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Parcourir....
        /// </summary>
        public static string Global_Browse {
            get {
                return ResourceManager.GetString("Global_Browse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string Global_Cancel {
            get {
                return ResourceManager.GetString("Global_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Celsius.
        /// </summary>
        public static string Global_Celsius {
            get {
                return ResourceManager.GetString("Global_Celsius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer.
        /// </summary>
        public static string Global_Close {
            get {
                return ResourceManager.GetString("Global_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fermer tout.
        /// </summary>
        public static string Global_CollapseAll {
            get {
                return ResourceManager.GetString("Global_CollapseAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copié.
        /// </summary>
        public static string Global_Copied {
            get {
                return ResourceManager.GetString("Global_Copied", resourceCulture);
            }
        }
    }
}
