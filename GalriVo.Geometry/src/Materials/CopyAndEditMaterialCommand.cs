/*
 * Chains two commands so that a material is copied and its new copy is then opened for editing.
 * Invoke performs no copy itself: it queues CopyMaterialCommand with the context's parameter, then
 * EditMaterialCommand with no parameter, and returns OK. FillNextCommandParameter links the two
 * steps. Given the context of the finished copy step, when the next queued step is the edit, it
 * passes that context's Result on as the edit's parameter. The edit step therefore depends on the
 * copy step having set Result first.
 */
using GalriVo.Base;
using System.Reflection;

namespace GalriVo.Geometry.Materials
{
    /// <summary>
    /// This command copies a material in a scene document and then edits its new copy.
    /// </summary>
    public sealed class CopyAndEditMaterialCommand : Commands.SceneDocumentCommand
    {
        #region Properties
        public override string Title => Properties.Resources.Command_CopyMaterialCommand_Title;
        public override string ToolTip => Properties.Resources.Command_CopyMaterialCommand_ToolTip;
        public override string Speech => Properties.Resources.Command_CopyMaterialCommand_Speech;
        /// <summary>
        /// The image name is looked up in the assembly given by ResourceAssembly, which is the Base
        /// assembly rather than this one.
        /// </summary>
        public override string ImageResourceName => "GalriVo.Base.Images.copy";
        public override Assembly ResourceAssembly => typeof(Base.Stores).Assembly;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor of CopyAndEditMaterialCommand.
        /// </summary>
        public CopyAndEditMaterialCommand()
            : base(typeof(CopyAndEditMaterialCommand).FullName, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inCopyAndEditMaterialCommand">Command to copy.</param>
        public CopyAndEditMaterialCommand(CopyAndEditMaterialCommand inCopyAndEditMaterialCommand) : base(inCopyAndEditMaterialCommand) { }
        #endregion

        #region Overridden methods
        public override Base.Commands.CommandOptions Options
        {
            get
            {
                return  Base.Commands.CommandOptions.OneClick |
                        Base.Commands.CommandOptions.UseCurrentCommand |
                        Base.Commands.CommandOptions.AutoAppendScene |
                        Base.Commands.CommandOptions.AutoAppendSceneSelection;
            }
        }

        protected override Base.Commands.CommandReturns Invoke(Base.Commands.ICommandContext inContext)
        {
            // The edit step gets a null parameter here because the copy does not exist yet;
            // FillNextCommandParameter fills it in once the copy step has run.
            Base.Commands.NextCommandArgs[] lNextArgs = new Base.Commands.NextCommandArgs[]
                                {
                                    new Base.Commands.NextCommandArgs(typeof(CopyMaterialCommand), 
                                        false, 
                                        inContext.Parameter, inContext),
									new Base.Commands.NextCommandArgs(typeof(EditMaterialCommand),
                                        false,
                                        null, inContext)
                                };

            inContext.NextCommand = new Base.Commands.NextCommand(this, lNextArgs);

            return (Base.Commands.CommandReturns.OK);
        }

        public override void FillNextCommandParameter(Base.Commands.ICommandContext inCommandContext)
        {
            // Only the context of the copy step is acted on; contexts of any other command, the
            // edit step included, leave parameters as they are.
            if (inCommandContext.Command.GetCommandType() != typeof(CopyMaterialCommand))
                return;

            // A null Next means nothing is queued after the current step, so there is no parameter
            // to fill.
            Base.Commands.NextCommandArgs lNext = inCommandContext.NextCommand.Next;
            if (lNext == null)
                return;

            if (lNext.CommandType != typeof(EditMaterialCommand))
                return;

            // Result holds the material that CopyMaterialCommand.Invoke published, so the edit
            // step opens the copy rather than the original.
            lNext.CommandParameter = inCommandContext.Result;
        }
        #endregion
    } // End of CopyAndEditMaterialCommand class
} // End of GalriVo.Geometry.Materials namespace
