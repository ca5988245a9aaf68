using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Sessions
{
    /// <summary>
    /// Describes the member session edit command.
    /// </summary>
    public sealed class EditMemberSessionCommand : Command
    {
        /// <summary>
        /// Gets the title.
        /// </summary>
        public override string Title
        {
            get { return Resources.Command_EditMemberSession; }
        }
        
        /// <summary>
        /// Gets the tooltip.
        /// </summary>
        public override string ToolTip
        {
            get { return Resources.Command_EditMemberSession_Tooltip; }
        }
        
        /// <summary>
        /// Gets speech description
        /// </summary>
        public override string Speech
        {
            get { return Resources.Command_EditMemberSession_Speech; }
        }
        
        /// <summary>
        /// Gets the image resource name.
        /// </summary>
        public override string ImageResourceName
        {
            // Resource name of the command image, given as a literal rather than from Resources.
            get { return "GalriVo.Base.Images.member.session"; }
        }
        
        /// <summary>
        /// Initializes a new instance of the EditMemberSessionCommand class.
        /// </summary>
        public EditMemberSessionCommand() : base(typeof(EditMemberSessionCommand).FullName, "Command_Category_Sytem") {}


        /// <summary>
        /// Copy constructor; all state is taken over by the base class.
        /// </summary>
        public EditMemberSessionCommand(EditMemberSessionCommand inEditMemberSessionCommand) : base(inEditMemberSessionCommand)
        {
        }

        /// <summary>
        /// Sets the member session manager as the context parameter.
        /// </summary>
        protected override void FillContext(ICommandContext inContext)
        {
            // The session manager is set as the parameter before the base fills in the rest.
            inContext.Parameter = ApplicationContext.Current.MemberSessionManager;
            
            base.FillContext(inContext);
        }
        
        /// <summary>
        /// Invoke command.
        /// </summary>
        /// <returns></returns>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            return ApplicationContext.Current.MemberSessionManager.Edit(inContext);
        }
        
        public override bool CanExecute(object inParameter)
        {
            // Unavailable whenever no member session manager is present, whatever the base
            // decides.
            return ApplicationContext.Current.MemberSessionManager != null && base.CanExecute(inParameter);
        }
        
        public override CommandOptions Options
        {
            // No undo/redo support, so this edit is not meant to go through the undo history.
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation; }
        }
        
        protected override string GetSoftwareFeature()
        {
            return "System";
        }
    }
}
