/*
 * Carries the licence service that raised a licence-loaded event. LicenseService raises it after
 * each import that adds a licence, passing itself as the service.
 */
using System;
using System.Security.Principal;
using System.Xml.XPath;
using GalriVo.Core.RW;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.Services;
using GalriVo.Core.Types;

namespace GalriVo.Base.Licenses
{
    public class LicenseLoadedEventArgs : EventArgs
    {
        public readonly ILicenseService Service;
        public LicenseLoadedEventArgs(ILicenseService inService)
        {
            this.Service = inService;
        }
    }
}
