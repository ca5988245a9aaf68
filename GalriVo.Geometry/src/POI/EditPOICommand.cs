/*
 * Edits the data of an existing point of interest in a scene document. CreateViewModel reads the
 * POI from the command's POICommandParameters and fills a POIViewModel in edit mode, turning a
 * file link into a storage file when the link is a file URI. Invoke hands the work to the
 * context's Edit. Accept writes the edited values back onto the same POI and then calls the base
 * Accept. Only the fields that belong to the chosen action are written back, so data kept for
 * other actions stays on the POI.
 */
using GalriVo.Base.Commands;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.Storages;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace GalriVo.Geometry.POI
{
	public sealed class EditPOICommand : SceneDocumentCommand
	{
		public override string Title
		{
			get { return Resources.Command_EditPOICommand_Title; }
		}

		public override string ToolTip
		{
			get { return Resources.Command_EditPOICommand_ToolTip; }
		}

		public override string Speech
		{
			get { return Resources.Command_EditPOICommand_Speech; }
		}

		public override string HelpId
		{
			get { return "C709885F-5680-44C9-92BA-C3B6E39F25CD"; }
		}

		public override string ImageResourceName
		{
			get { return "GalriVo.Base.Images.edit"; }
		}

		public override Assembly ResourceAssembly
		{
			get { return typeof(GalriVo.Base.Stores).Assembly; }
		}

		public EditPOICommand()
			: base(typeof(EditPOICommand).FullName, null)
		{
		}

		public EditPOICommand(EditPOICommand inEditPOICommand) :
			base(inEditPOICommand)
		{
		}

		#region ICommand Members

		public override CommandOptions Options
		{
			get
			{
				return
					CommandOptions.Repeatable |
					CommandOptions.WantFocus |
					CommandOptions.RequireDocument |
					CommandOptions.RequireSelection;
			}
		}

		/// <summary>
		/// Provides the POICommandParameters type that CreateViewModel and Accept expect to find in
		/// OriginalParameter.
		/// </summary>
		public override ICommandParameters CreateParameters()
		{
			return new POICommandParameters();
		}

        protected override string GetSoftwareFeature()
        {
            return "SceneModification";
        }

        protected override IViewModel CreateViewModel(ICommandContext inContext)
		{
			// Convert ICommandParameters into the real type after a check
			POICommandParameters tCommandParams = inContext.OriginalParameter as POICommandParameters;

			IPOI tPoi = tCommandParams.POI;

			// Get Link
			Uri tLink;
			IStorageFile tLinkFile = null;
			// The link is looked up only when the POI gives a URI and that URI is a file; web
			// links leave tLinkFile null.
			if (tPoi.TryGetUri(out tLink, out _) && tLink.IsFile)
			{
				var tStoragesService = GalriVo.Base.Context.ApplicationContext.Current.StoragesService;

				// With no storages service, no view model is returned.
				if (tStoragesService == null)
					return null;

				// The one tLinkFile fills the PDF, image, video or audio slot, only the slot that
				// matches the action, while WebPage gets the raw link only for OpenWebPage. Both
				// lists are copied, so edits in the view model do not touch the POI before Accept.
				tStoragesService.TryFindStorageFile(tLink, out tLinkFile);
			}

			// ViewModel containing the parameters
            return new POIViewModel(Title)
			{
				Edit = true,
				UserName = tPoi.UserName,
				POIType = tPoi.Type,
				AssemblyFile = null,
				Action = tPoi.Action,
				WebPage = (tPoi.Action == POIActions.OpenWebPage ? tPoi.Link : string.Empty),
				PDFFile = (tPoi.Action == POIActions.OpenPDFFile ? tLinkFile : null),
				ImageFile = (tPoi.Action == POIActions.OpenImageFile ? tLinkFile : null),
				VideoType = tPoi.VideoType,
				VideoFile = (tPoi.Action == POIActions.OpenVideoFile ? tLinkFile : null),
				VisibilityType = tPoi.VisibilityType,
				VisibilitySceneObjectList = new System.Collections.Generic.List<ISceneObjectReference>(tPoi.VisibilitySceneObjectList),
				GatheringPlaceReference = tPoi.GatheringPlace,
				AnimationReference = tPoi.Animation,
				AnimationType = tPoi.AnimationType,
				ConfigurationList = new System.Collections.Generic.List<Configurations.IConfigurationReference>(tPoi.ConfigurationList),
				AudioFile = (tPoi.Action == POIActions.OpenAudioFile ? tLinkFile : null),
				CloseAllOpenWindows = tPoi.CloseAllOpenWindows,
			};
		}

		protected override CommandReturns Invoke(ICommandContext inContext)
		{
			// Returns whatever the context's Edit reports.
			return inContext.Edit();
        }

        public override CommandReturns Accept(ICommandContext inContext)
        {
            // Convert ICommandParameters into the real type after a check
            if (!(inContext.OriginalParameter is POICommandParameters tCommandParams))
                return CommandReturns.InvalidInputParameter;

            // If either the parameters or the view model has the wrong type, InvalidInputParameter
            // is returned and the POI is left untouched.
            if (!(inContext.ViewModel is POIViewModel tViewModel))
                return CommandReturns.InvalidInputParameter;

            // UserName, Action and CloseAllOpenWindows are always written; the switch then writes
            // only the data of the new action.
            IPOI tPois = tCommandParams.POI;
            tPois.UserName = tViewModel.UserName;
            tPois.Action = tViewModel.Action;
            tPois.CloseAllOpenWindows = tViewModel.CloseAllOpenWindows;

            switch (tPois.Action)
            {
                case POIActions.OpenWebPage:
                    // Remove spaces at beginning or end
                    string url = tViewModel.WebPage;
                    // A null or empty URL is stored unchanged; otherwise, for example, "  x "
                    // becomes "x".
                    if (!string.IsNullOrEmpty(url))
                    {
                        url = url.TrimEnd();
                        url = url.TrimStart();
                    }

                    tPois.Link = url;
                    break;
                case POIActions.OpenPDFFile:
                    // With no file chosen, the link is cleared to an empty string, not left at the
                    // previous path.
                    tPois.Link = tViewModel.PDFFile != null ? tViewModel.PDFFile.Path : string.Empty; ;
                    break;
                case POIActions.OpenImageFile:
                    tPois.Link = tViewModel.ImageFile != null ? tViewModel.ImageFile.Path : string.Empty; ;
                    break;
                case POIActions.OpenVideoFile:
                    tPois.Link = tViewModel.VideoFile != null ? tViewModel.VideoFile.Path : string.Empty; ;
                    tPois.VideoType = tViewModel.VideoType;
                    break;
                case POIActions.ChangeVisibility:
                    tPois.VisibilityType = tViewModel.VisibilityType;
                    // The view model's list is assigned directly, so from here the POI holds the
                    // copy that CreateViewModel made.
                    tPois.VisibilitySceneObjectList = tViewModel.VisibilitySceneObjectList;
                    break;
                case POIActions.GoToGatheringPlace:
                    tPois.GatheringPlace = tViewModel.GatheringPlaceReference;
                    break;
                case POIActions.Animation:
                    tPois.Animation = tViewModel.AnimationReference;
                    tPois.AnimationType = tViewModel.AnimationType;
                    break;
				case POIActions.Configurations:
					tPois.ConfigurationList = tViewModel.ConfigurationList;
                    break;
                case POIActions.OpenAudioFile:
                    tPois.Link = tViewModel.AudioFile != null ? tViewModel.AudioFile.Path : string.Empty; ;
                    break;
            }

            // The base Accept runs only after the POI has been updated.
            return base.Accept(inContext);
        }

		protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
		{
			// Macro playback does nothing for this command and completes at once.
			return Task.CompletedTask;
		}

		#endregion ICommand Members
	}
}
