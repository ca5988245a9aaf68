/*
 * Turns off keyword recognition on the application's keyword recognizer service. The command is
 * available only while such a service exists and recognition is on. It listens for the service's
 * IsRecognizeEnable changes so the UI re-queries CanExecute. Undo/redo, navigation and
 * accept/reject support are switched off.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Commands;
using System;
using System.ComponentModel;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Represents a command used to disable a speech keyword recognition service.
    /// </summary>
    public sealed class DisableKeywordRecognizerCommand : Command
    {
        public override string Title
        {
            get { return Properties.Resources.Command_KeywordRecognizer_Disable; }
        }
        public override string ToolTip
        {
            get { return Properties.Resources.Command_KeywordRecognizer_Disable_Tooltip; }
        }
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.speech.recognition.disabled"; }
        }
        /// <summary>
        /// The subscription is made only if the service exists at construction; a service that
        /// appears later is not observed by this instance.
        /// </summary>
        public DisableKeywordRecognizerCommand()
            : base(typeof(DisableKeywordRecognizerCommand).FullName, null)
        {
            if (ApplicationContext.Current.KeywordRecognizerService != null)
                ApplicationContext.Current.KeywordRecognizerService.PropertyChanged += KeywordRecognizerServicePropertyChanged;
        }
        /// <summary>
        /// A copy subscribes its own handler, so each instance receives the notifications
        /// independently.
        /// </summary>
        public DisableKeywordRecognizerCommand(DisableKeywordRecognizerCommand inDisableKeywordRecognizerCommand)
            : base(inDisableKeywordRecognizerCommand)
        {
            if (ApplicationContext.Current.KeywordRecognizerService != null)
                ApplicationContext.Current.KeywordRecognizerService.PropertyChanged += KeywordRecognizerServicePropertyChanged;
        }
        /// <summary>
        /// Returns Error when no service is registered; otherwise clearing the flag raises the
        /// service's property change, which reaches the handler below and refreshes CanExecute.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            IKeywordRecognizerService service = ApplicationContext.Current.KeywordRecognizerService;
            if (service == null)
                return CommandReturns.Error;
            service.IsRecognizeEnable = false;
            return CommandReturns.Ok;
        }
        public override bool CanExecute(object inParameter)
        {
            IKeywordRecognizerService service = ApplicationContext.Current.KeywordRecognizerService;
            if (service == null)
                return false;
            // Recognition is already off, so there is nothing to disable.
            if (!service.IsRecognizeEnable)
                return false;
            return base.CanExecute(inParameter);
        }
        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
        }
        private void KeywordRecognizerServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ordinal match on the property name; changes to any other property are ignored.
            if (string.Equals(e.PropertyName, "IsRecognizeEnable", StringComparison.Ordinal))
                OnCanExecuteChanged();
        }
    }
}
