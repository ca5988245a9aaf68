using GalriVo.Base.Context;
using GalriVo.Security.Licenses;

namespace GalriVo.Security.Extensions
{
    /// <summary>
    /// Joins the security services to the application context.
    /// </summary>
    public static class ApplicationContextExtensions
    {
        /// <summary>
        /// Must run once at start-up, before the context runs. The licence service factory
        /// (ApplicationContext.GetLicenseService) is set by the caller, which holds the public key;
        /// this sets the licence manager service factory, unless the caller has set one.
        /// </summary>
        public static void InitializeContext()
        {
            if (ApplicationContext.GetLicenseManagerService == null)
            {
                ApplicationContext.GetLicenseManagerService = () => new LicenseManagerService();
            }
        }
    }
}
