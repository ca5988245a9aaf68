/*
 * Declares queries for XR capabilities, the current XR mode and subsystem type names, plus an
 * XRModeChanged event whose handler type, declared below, receives the service itself.
 */
using System;
using System.ComponentModel;
using GalriVo.Base.Types;
using GalriVo.Core.Services;

namespace GalriVo.Base.Services
{
    public interface IXRManagementService : IService, IDisposable, INotifyPropertyChanged
    {
        XRCapabilities GetXRCapabilities();
        XRMode GetXRMode();
        string GetCameraSubsystemTypeName();
        string GetOcclusionSubsystemTypeName();

        event XRModeChangedEventHandler XRModeChanged;
    }

    public delegate void XRModeChangedEventHandler(IXRManagementService sender);
}
