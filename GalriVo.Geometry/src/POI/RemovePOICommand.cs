/*
 * Removes a point of interest from the scene of the current document, both when the command runs
 * and when a recorded macro is replayed. Invoke takes the POI from POICommandParameters and checks
 * that a scene document is current. It records a RemovePOIMacroAction when a macro is being
 * captured, then deselects and removes the POI. Replay goes through ExecuteMacroActionAsync, which
 * looks the POI up in the current scene by the identifier stored in the action.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using GalriVo.Base.Commands;
using GalriVo.Base.Services;
using GalriVo.Base.Macros;
using GalriVo.Base.Documents;

using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.POI
{
    public sealed class RemovePOICommand : SceneDocumentCommand
    {
        public override String Title
        {
            get { return Resources.Command_RemovePOICommand_Title; }
        }
        public override String ToolTip
        {
            get { return Resources.Command_RemovePOICommand_ToolTip; }
        }
        public override String Speech
        {
            get { return Resources.Command_RemovePOICommand_Speech; }
        }
        public override String ImageResourceName
        {
            get { return "GalriVo.Base.Images.remove"; }
        }
        public override Assembly ResourceAssembly
        {
            get { return typeof(GalriVo.Base.Stores).Assembly; }
        }

        /// <summary>
        /// The parameterless form registers under the type's full name, and the copy form
        /// duplicates an existing command.
        /// </summary>
        public RemovePOICommand() : base(typeof(RemovePOICommand).FullName, null)
        {
        }

        public RemovePOICommand(RemovePOICommand inRemovePOICommand) : base(inRemovePOICommand)
        {
        }

        public override CommandOptions Options
        {
            get
            {
                return CommandOptions.CloseCurrentOnDone |
                    CommandOptions.UniqueSelection |
                    CommandOptions.Undoable |
                    CommandOptions.Redoable |
                    CommandOptions.Recordable |
                    CommandOptions.DoesNotReset;
            }
        }

        protected override String GetSoftwareFeature()
        {
            return "SceneModification";
        }

        public override ICommandParameters CreateParameters()
        {
            return new POICommandParameters();
        }

        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            // Each failed check below returns InvalidParameters before anything is recorded or
            // changed, so a rejected call leaves the scene and any macro untouched.
            POICommandParameters lParameters = inContext.OriginalParameter as POICommandParameters;
            if (lParameters == null)
            {
                return CommandReturns.InvalidParameters;
            }

            IPOI lPOI = lParameters.POI;
            if (lPOI == null)
            {
                return CommandReturns.InvalidParameters;
            }

            ISceneDocument lDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lDocument == null)
            {
                return CommandReturns.InvalidParameters;
            }
            IScene lScene = lDocument.Scene;
            if (lScene == null)
            {
                return CommandReturns.InvalidParameters;
            }

            // Recording happens before the removal and only while a macro is being captured. The
            // action is built from the POI so that replay can find it again by identifier.
            if (inContext.Macro != null)
            {
                inContext.Macro.Actions.Add(new RemovePOIMacroAction(lPOI));
            }

            // ExecuteMacroActionAsync repeats the same deselect-then-remove pair, so the two paths
            // should be changed together.
            lPOI.IsSelected = false;
            lScene.RemovePOI(lPOI, true);

            return CommandReturns.Ok;
        }

        protected override Task ExecuteMacroActionAsync(IMacro inMacro, IMacroAction inAction)
        {
            // Replay never reports failure. An action of another type, no scene document, no
            // scene, or an identifier no longer in the scene each ends in a completed task with
            // nothing removed.
            RemovePOIMacroAction lAction = inAction as RemovePOIMacroAction;
            if (lAction == null)
            {
                return Task.CompletedTask;
            }

            ISceneDocument lDocument = DocumentsStore.Current.CurrentDocument as ISceneDocument;
            if (lDocument == null)
            {
                return Task.CompletedTask;
            }
            IScene lScene = lDocument.Scene;
            if (lScene == null)
            {
                return Task.CompletedTask;
            }

            IPOI lPOI;
            // The lookup is by identifier, so replay removes whichever POI in the current scene
            // carries the recorded identifier, not the original object instance.
            if (!lDocument.Scene.TryGetIdentifiable(lAction.SceneObjectIdentifier, out lPOI))
            {
                return Task.CompletedTask;
            }
            if (lPOI == null)
            {
                return Task.CompletedTask;
            }

            lPOI.IsSelected = false;
            lScene.RemovePOI(lPOI, true);

            return Task.CompletedTask;
        }
    }
}
