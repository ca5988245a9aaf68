/*
 * Turns on keyword recognition on the application's keyword recognizer service. It can run only
 * when that service exists and recognition is currently off, which makes it the counterpart of the
 * disable command. The command listens for IsRecognizeEnable changes on the service and raises
 * CanExecuteChanged so its enabled state follows the flag.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Commands;
using System;
using System.ComponentModel;

namespace GalriVo.Base.Services
{
    /// <summary>
    /// Represents a command used to enable a speech keyword recognition service.
    /// </summary>
    public sealed class EnableKeywordRecognizerCommand : Command
    {
        public override string Title
        {
            get { return Properties.Resources.Command_KeywordRecognizer_Enable; }
        }
        public override string ToolTip
        {
            get { return Properties.Resources.Command_KeywordRecognizer_Enable_Tooltip; }
        }
        public override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.speech.recognition.enabled"; }
        }
        /// <summary>
        /// The handler is attached only if the service exists now; a service registered afterwards
        /// is not watched.
        /// </summary>
        public EnableKeywordRecognizerCommand()
            : base(typeof(EnableKeywordRecognizerCommand).FullName, null)
        {
            if (ApplicationContext.Current.KeywordRecognizerService != null)
                ApplicationContext.Current.KeywordRecognizerService.PropertyChanged += KeywordRecognizerServicePropertyChanged;
        }
        /// <summary>
        /// The copy attaches its own handler rather than relying on the source's subscription.
        /// </summary>
        public EnableKeywordRecognizerCommand(EnableKeywordRecognizerCommand inEnableKeywordRecognizerCommand)
            : base(inEnableKeywordRecognizerCommand)
        {
            if (ApplicationContext.Current.KeywordRecognizerService != null)
                ApplicationContext.Current.KeywordRecognizerService.PropertyChanged += KeywordRecognizerServicePropertyChanged;
        }
        /// <summary>
        /// Setting the flag to true triggers the service's property change, and through the handler
        /// this command then reports that it can no longer execute.
        /// </summary>
        protected override CommandReturns Invoke(ICommandContext inContext)
        {
            IKeywordRecognizerService service = ApplicationContext.Current.KeywordRecognizerService;
            if (service == null)
                return CommandReturns.Error;
            service.IsRecognizeEnable = true;
            return CommandReturns.Ok;
        }
        public override bool CanExecute(object inParameter)
        {
            IKeywordRecognizerService service = ApplicationContext.Current.KeywordRecognizerService;
            if (service == null)
                return false;
            // Already enabled, so the command is greyed out.
            if (service.IsRecognizeEnable)
                return false;
            return base.CanExecute(inParameter);
        }
        public override CommandOptions Options
        {
            get { return CommandOptions.DoNotSupportUndoRedo | CommandOptions.DoNotSupportNavigation | CommandOptions.DoNotSupportAcceptReject; }
        }
        private void KeywordRecognizerServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsRecognizeEnable matters here, compared ordinally.
            if (string.Equals(e.PropertyName, "IsRecognizeEnable", StringComparison.Ordinal))
                OnCanExecuteChanged();
        }
    }
}
