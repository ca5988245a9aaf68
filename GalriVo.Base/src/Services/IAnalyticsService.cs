/*
 * Declares telemetry and support reporting: a DisableTelemetry switch, and bool results for
 * problem, request and contact submissions. Crash, event and exception tracking return void, so
 * callers cannot observe whether they succeeded.
 */
using System;
using GalriVo.Base.Data;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface IAnalyticsService : IService
    {
        bool DisableTelemetry { get; set; }

        #region Methods
        void SendCrashReport(Exception inUnhandledException);
        bool SubmitProblem(IProblemData inProblemData);
        bool SubmitRequest(IRequestData inRequestData);

        bool ContactUs(IContactUsData inContactUsData);

        void TrackEvent(string inMessage);

        void TrackException(Exception inException);

        #endregion Methods
    }
}
