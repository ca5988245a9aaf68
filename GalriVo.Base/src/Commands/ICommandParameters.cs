/*
 * Cloneable command parameter holder: FillParameter loads it from a raw value and returns success,
 * and it carries view, message box and file dialog presenters.
 */
using GalriVo.Base.Types;
using GalriVo.Base.UI;
using GalriVo.Base.UI.Views;
using System;

namespace GalriVo.Base.Commands
{
    public interface ICommandParameters : Types.ICloneable
    {
        event EventHandler CanExecuteChanged;
        bool MustSubscribeCanExecuteChangedEvent { get; }

        object Parameter { get; }
        IViewPresenter ViewPresenter { get; set; }
        IMessageBoxPresenter MessageBoxPresenter { get; set; }
        IOpenFileDialogPresenter OpenFileDialogPresenter { get; set; }
        bool FillParameter(object inParameter);
    }
}
