/*
 * Event data for the replacement of an accept/cancel interceptor, holding the previous and the new
 * interceptor exactly as given; either may be null.
 */
using System;

using GalriVo.Base.Commands;

namespace GalriVo.Base.UI.ViewModels
{
    public class AcceptCancelInterceptorChangedArgs : EventArgs
    {
        public readonly IAcceptCancelInterceptor  OldInterceptor;
        public readonly IAcceptCancelInterceptor  NewInterceptor;

        public AcceptCancelInterceptorChangedArgs(IAcceptCancelInterceptor inOldInterceptor, IAcceptCancelInterceptor inNewInterceptor)
        {
            OldInterceptor = inOldInterceptor;
            NewInterceptor = inNewInterceptor;
        }
    }
}
