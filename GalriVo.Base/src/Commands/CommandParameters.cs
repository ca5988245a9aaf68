using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.Views;
using System;

namespace GalriVo.Base.Commands
{
    /// <summary>
    /// Command input parameter passed to <see cref="ICommand.Execute(Object)">ICommand.Execute()</see> 
    /// method.
    /// </summary>
    /// <seealso cref="ICommand"/>
    /// <seealso cref="ICommand{TCommandParameters}"/>
    /// <seealso cref="GalriVo.Base.Types.ICloneable"/>
    ///<seealso cref="ICommandParameters"/>
    [Serializable()]
    public class CommandParameters : ICommandParameters, GalriVo.Base.Types.ICloneable
    {
        /// <summary>
        /// By default, subscribers do not need to listen to CanExecuteChanged.
        /// </summary>
        public virtual bool MustSubscribeCanExecuteChangedEvent => false;

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Parameter can only be set by a constructor or by FillParameter.
        /// </summary>
        public object Parameter
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating the command view presenter.
        /// This is set before executing the command.
        /// </summary>
        public IViewPresenter ViewPresenter {get; set;}

        /// <summary>
        /// Gets a value indicating the message box presenter.
        /// </summary>
        public IMessageBoxPresenter MessageBoxPresenter {get; set;}

        /// <summary>
        /// Gets a value indicating the open file dialog presenter.
        /// </summary>
        public IOpenFileDialogPresenter OpenFileDialogPresenter {get; set;}

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameters"/> class.
        /// </summary>
        public CommandParameters()
        {
            // Every parameter and presenter starts as null.
            this.Parameter = null;
            this.ViewPresenter = null;
            this.MessageBoxPresenter = null;
            this.OpenFileDialogPresenter = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameters"/> class using a parameter.
        /// </summary>
        /// <param name="inParameter">The input parameter.</param>
        public CommandParameters(object inParameter)
        {
            // Only the parameter is set; the presenters stay null.
            this.Parameter = inParameter;
            this.ViewPresenter = null;
            this.MessageBoxPresenter = null;
            this.OpenFileDialogPresenter = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameters"/> class using another one as source.
        /// </summary>
        public CommandParameters(CommandParameters inCommandParameters)
        {
            // The copy is shallow: the parameter and the presenters are shared with the source.
            this.Parameter = inCommandParameters.Parameter;
            this.ViewPresenter = inCommandParameters.ViewPresenter;
            this.MessageBoxPresenter = inCommandParameters.MessageBoxPresenter;
            this.OpenFileDialogPresenter = inCommandParameters.OpenFileDialogPresenter;
        }

        /// <summary>
        /// Derived classes can override this to validate or convert the value; this base version
        /// accepts any value and always returns true.
        /// </summary>
        public virtual bool FillParameter(object inParameter)
        {
            this.Parameter = inParameter;
            return true;
        }
        /// <summary>
        /// Clone always builds the base type, so derived classes need their own override to keep
        /// their type.
        /// </summary>
        public virtual Object Clone()
        {		
            // The copy shares the parameter and presenters with the source, and it has no
            // CanExecuteChanged subscribers.
            return new CommandParameters(this);
        }


        /// <summary>
        /// The null-conditional invoke makes raising the event with no subscribers do nothing.
        /// </summary>
        protected virtual void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, new EventArgs());
    }
}
