/*
 * Static helpers that read the current TelmeTro option objects from the application's options
 * manager and fall back to fixed defaults when no object is registered or a stored value is out of
 * range. Each call looks the options up again, so results follow later edits. The metting defaults
 * (start true, port 9050, ten connections) match the TelmeTroMettingOptions default constructor.
 */
using GalriVo.Base.Context;
using System;
using System.IO;

namespace TelmeTroKernel
{
    public static class OptionsUtilities
    {
        /// <summary>
        /// Get server identifier
        /// </summary>
        public static Guid GetServerIdentifier()
        {
            // Guid.Empty signals that no TelmeTroOptions object is registered.
            Guid lReturnedValue = Guid.Empty;
            Options.TelmeTroOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroOptions>();
            if (lOptions != null)
            {
                lReturnedValue = lOptions.TelmeTroIdentifier;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get server port
        /// </summary>
        public static int GetServerPort()
        {
            // Zero or negative stored ports are ignored, so 5050 is used then too; for example
            // ServerPort = 0 yields 5050.
            int lReturnedValue = 5050;
            Options.TelmeTroOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroOptions>();
            if (lOptions != null &&
                lOptions.ServerPort > 0)
            {
                lReturnedValue = lOptions.ServerPort;
            }   
            return lReturnedValue;
        }

        /// <summary>
        /// Get 'use HTTPS' option
        /// </summary>
        public static bool GetServerUseHttps()
        {
            // HTTPS stays off unless a registered options object turns it on.
            bool lReturnedValue = false;
            Options.TelmeTroOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroOptions>();
            if (lOptions != null)
            {
                lReturnedValue = lOptions.UseHttps;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get "start metting server" option
        /// </summary>
        public static bool StartMettingServer()
        {
            // Starts the metting server by default when no metting options are registered.
            bool lReturnedValue = true;
            Options.TelmeTroMettingOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroMettingOptions>();
            if (lOptions != null)
            {
                lReturnedValue = lOptions.StartServer;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get metting server port
        /// </summary>
        public static int GetMettingServerPort()
        {
            // Same rule as GetServerPort, with the metting default 9050.
            int lReturnedValue = 9050;
            Options.TelmeTroMettingOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroMettingOptions>();
            if (lOptions != null &&
                lOptions.ServerPort > 0)
            {
                lReturnedValue = lOptions.ServerPort;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get metting server max connections
        /// </summary>
        public static int GetMettingServerMaxConnections()
        {
            // Needs more than one connection to take the stored value: a stored 1 or 0 falls back
            // to 10, while 2 is returned as is.
            int lReturnedValue = 10;
            Options.TelmeTroMettingOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroMettingOptions>();
            if (lOptions != null &&
                lOptions.MaxConnections > 1)
            {
                lReturnedValue = lOptions.MaxConnections;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get cache directory
        /// </summary>
        public static string GetCacheDirectory()
        {
            // The temp path is only the fallback when no options object exists; a registered
            // object's CacheDirectory is returned unchanged.
            string lReturnedValue = Path.GetTempPath();
            Options.TelmeTroOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroOptions>();
            if (lOptions != null) 
            {
                lReturnedValue = lOptions.CacheDirectory;
            }
            return lReturnedValue;
        }

        /// <summary>
        /// Get repository directory
        /// </summary>
        public static string GetRepositoryDirectory()
        {
            string lReturnedValue = Path.GetTempPath();
            Options.TelmeTroOptions lOptions = ApplicationContext.Current.OptionsManager.Get<Options.TelmeTroOptions>();
            if (lOptions != null) 
            {
                lReturnedValue = lOptions.RepositoryDirectory;
            }
            // A non-empty machine-level TelmeTroRepositoryPath variable overrides both the option
            // and the temp path; user or process level variables are not read.
            var lRepositoryPathEnvVar = Environment.GetEnvironmentVariable("TelmeTroRepositoryPath", EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrEmpty(lRepositoryPathEnvVar))
            {
                lReturnedValue = lRepositoryPathEnvVar;
            }
            return lReturnedValue;
        }
    }
}
