/*
 * Takes over accepting or cancelling the current command, reporting availability and async need,
 * and raising events when availability changes.
 */
using System;

namespace GalriVo.Base.Commands
{
    public interface IAcceptCancelInterceptor
    {
        bool CanAccept { get; }

        bool CanCancel { get; }

        bool IsAcceptMustBeAsync();

        bool IsCancelMustBeAsync();

        bool OnInvokeAcceptCurrentCmdCommand();

        bool OnInvokeCancelCurrentCmdCommand();

        event EventHandler CanAcceptChanged;

        event EventHandler CanCancelChanged;
    }
}
