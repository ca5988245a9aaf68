/*
 * Builds Windows cmd command chains that install, remove, restart or update the TelmeTro and
 * GalriVoUpdater services, and runs each chain elevated. Each public method starts a StringBuilder
 * with "/C", appends one or two private fragment builders, and passes the text to ExecuteAsAdmin,
 * which runs cmd hidden and waits for it to exit. In the chains, steps joined by "&" run whatever
 * the result of the step before, while steps joined by "&&" run only if the command just before
 * them succeeded. Each fragment starts with a space, so it can follow "/C" or another fragment
 * directly.
 */
using System.Diagnostics;
using System;
using System.Reflection;
using System.IO;
using System.Text;

namespace TelmeTro
{
    static class CmdUtilities
    {
        /// <summary>
        /// Verb "runas" asks the shell for elevation, which takes effect only because
        /// UseShellExecute is true. Exceptions such as a declined elevation prompt are swallowed,
        /// so callers get no sign of failure.
        /// </summary>
        public static void ExecuteAsAdmin(string fileName, string args)
        {
            try
            {
                ProcessStartInfo proc = new ProcessStartInfo();
                proc.WindowStyle = ProcessWindowStyle.Hidden;
                proc.FileName = fileName;
                proc.Arguments = args;
                proc.UseShellExecute = true;
                proc.Verb = "runas";
                proc.CreateNoWindow = true;
                Process pro = Process.Start(proc);

                if (pro != null)
                {
                    // Blocks the caller until the whole chain has finished.
                    pro.WaitForExit();
                }
            }
            catch (Exception)
            {

            }
        }

        public static void InstallAndStartTelmeTroServiceAndGalriVoUpdaterService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            InstallAndStartTelmeTroService(stringBuilder);
            // Because the two parts are joined by "&", the updater part runs even if the TelmeTro
            // part fails.
            stringBuilder.Append(" &");
            InstallAndStartGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        public static void InstallAndStartTelmeTroService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            InstallAndStartTelmeTroService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        /// <summary>
        /// Copies the folder that holds the running assembly into %ProgramW6432%\ObneRix\TelmeTro
        /// and registers TelmeTro.exe there as an auto-start service.
        /// </summary>
        private static void InstallAndStartTelmeTroService(StringBuilder inStringBuilder)
        {
            // CodeBase is a file URI; LocalPath turns it into a normal path, and its directory is
            // the folder that xcopy copies.
            Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string fileDir = Path.GetDirectoryName(uriCodeBase.LocalPath);

            string programW6432 = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
            string tarangetDir = Path.Combine(programW6432, "ObneRix", "TelmeTro");
            string targetExe = Path.Combine(tarangetDir, "TelmeTro.exe");

            string displayName = Properties.Resources.WindowsService_DisplayName;
            string description = Properties.Resources.WindowsService_Description;

            // These clean-up steps are joined by "&" so that a missing service, a missing firewall
            // rule or an existing folder on a first install does not stop the chain.
            inStringBuilder.Append(" net stop \"TelmeTro\"");
            inStringBuilder.Append(" & sc.exe delete \"TelmeTro\"");
            inStringBuilder.Append(" & netsh advfirewall firewall delete rule name=\"TelmeTro\"");
            inStringBuilder.Append(" & mkdir \"" + tarangetDir + "\"");
            // The xcopy flags copy subfolders, including empty ones, plus hidden and system files,
            // keep attributes, overwrite read-only files without asking, treat the target as a
            // folder and suppress file listings.
            inStringBuilder.Append(" & xcopy /E /K /H /I /Y /Q /R \"" + fileDir + "\" \"" + tarangetDir + "\"");
            // These calls allow each listed app package to reach local loopback addresses, so
            // those apps can talk to the service on the same machine.
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.TelmeTro_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoTouch_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoTouchForSteamVR_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoTouchForSteamVRbeta_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoTouchForWMRbeta_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoView_0p36xnzp9rrw6");
            inStringBuilder.Append(" & CheckNetIsolation LoopbackExempt -a -n=ObneRix.GalriVoViewbeta_0p36xnzp9rrw6");
            // From this step on, each step runs only if the one before it succeeded, so the
            // service is not created or started after a failed step.
            inStringBuilder.Append(" && sc.exe create \"TelmeTro\" displayname=\"" + displayName + "\" start=auto binpath=\"" + targetExe + "\"");
            inStringBuilder.Append(" && sc.exe description \"TelmeTro\" \"" + description + "\"");
            // sc failure sets the recovery actions: restart after 60000 ms on the first two
            // failures, and the run action after 1000 ms on the third.
            inStringBuilder.Append(" && sc.exe failure \"TelmeTro\" reset=0 actions=restart/60000/restart/60000/run/1000");
            // Both inbound rules allow only this executable, and only on the domain and private
            // firewall profiles.
            inStringBuilder.Append(" && netsh advfirewall firewall add rule name=\"TelmeTro\" dir=in action=allow program=\"" + targetExe + "\" enable=yes protocol=TCP profile=domain,private");
            inStringBuilder.Append(" && netsh advfirewall firewall add rule name=\"TelmeTro\" dir=in action=allow program=\"" + targetExe + "\" enable=yes protocol=UDP profile=domain,private");
            inStringBuilder.Append(" && sc.exe start \"TelmeTro\"");
        }

        public static void InstallAndStartGalriVoUpdaterService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            InstallAndStartGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        /// <summary>
        /// Takes the source from a sibling folder named GalriVoUpdater. For example, an assembly in
        /// C:\App\TelmeTro gives C:\App, and the source becomes C:\App\GalriVoUpdater.
        /// </summary>
        private static void InstallAndStartGalriVoUpdaterService(StringBuilder inStringBuilder)
        {
            Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string fileDir = Path.GetDirectoryName(uriCodeBase.LocalPath);
            fileDir = Path.GetDirectoryName(fileDir);
            fileDir = Path.Combine(fileDir, "GalriVoUpdater");

            string programW6432 = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
            string tarangetDir = Path.Combine(programW6432, "ObneRix", "GalriVoUpdater");
            string targetExe = Path.Combine(tarangetDir, "GalriVoUpdater.exe");

            string displayName = Properties.Resources.UpdaterService_DisplayName;
            string description = Properties.Resources.UpdaterService_Description;

            inStringBuilder.Append(" net stop \"GalriVoUpdater\"");
            inStringBuilder.Append(" & sc.exe delete \"GalriVoUpdater\"");
            inStringBuilder.Append(" & mkdir \"" + tarangetDir + "\"");
            inStringBuilder.Append(" & xcopy /E /K /H /I /Y /Q /R \"" + fileDir + "\" \"" + tarangetDir + "\"");
            inStringBuilder.Append(" && sc.exe create \"GalriVoUpdater\" displayname=\"" + displayName + "\" start=auto binpath=\"" + targetExe + "\"");
            inStringBuilder.Append(" && sc.exe description \"GalriVoUpdater\" \"" + description + "\"");
            inStringBuilder.Append(" && sc.exe failure \"GalriVoUpdater\" reset=0 actions=restart/60000/restart/60000/run/1000");
            inStringBuilder.Append(" && sc.exe start \"GalriVoUpdater\"");
        }

        public static void UninstallTelmeTroService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            UninstallTelmeTroService(stringBuilder);
            // Removing TelmeTro also removes the updater service, and "&" lets that second part
            // run even if the first part fails.
            stringBuilder.Append(" &");
            UninstallGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        /// <summary>
        /// No files are deleted; only the service registration and its firewall rule are removed.
        /// </summary>
        static void UninstallTelmeTroService(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(" sc.exe stop \"TelmeTro\"");
            inStringBuilder.Append(" & sc.exe delete \"TelmeTro\"");
            inStringBuilder.Append(" & netsh advfirewall firewall delete rule name=\"TelmeTro\"");
        }

        public static void UninstallGalriVoUpdaterService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            UninstallGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        static void UninstallGalriVoUpdaterService(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(" sc.exe stop \"GalriVoUpdater\"");
            inStringBuilder.Append(" & sc.exe delete \"GalriVoUpdater\"");
        }

        public static void RestartTelmeTroService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            RestartTelmeTroService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        static void RestartTelmeTroService(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append(" net stop \"TelmeTro\"");
            // net start runs only when net stop succeeds, so a service that was not running is
            // left stopped.
            inStringBuilder.Append(" && net start \"TelmeTro\"");
        }

        public static void UpdateWindowsService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            UpdateWindowsService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        /// <summary>
        /// Copies the current files over the installed TelmeTro folder between a stop and a start.
        /// The service registration and firewall rules stay unchanged, and sc.exe start runs only
        /// if xcopy succeeded.
        /// </summary>
        static void UpdateWindowsService(StringBuilder inStringBuilder)
        {
            Uri uriCodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            string fileDir = Path.GetDirectoryName(uriCodeBase.LocalPath);

            string programW6432 = Environment.ExpandEnvironmentVariables("%ProgramW6432%");
            string tarangetDir = Path.Combine(programW6432, "ObneRix", "TelmeTro");

            inStringBuilder.Append(" net stop \"TelmeTro\"");
            inStringBuilder.Append(" & xcopy /E /K /H /I /Y /Q /R \"" + fileDir + "\" \"" + tarangetDir + "\"");
            inStringBuilder.Append(" && sc.exe start \"TelmeTro\"");
        }

        public static void RestartTelmeTroServiceAndInstallAndStartGalriVoUpdaterService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            RestartTelmeTroService(stringBuilder);
            // "&" lets the updater install run whatever the result of the restart.
            stringBuilder.Append(" &");
            InstallAndStartGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }

        public static void RestartTelmeTroServiceAndUninstallGalriVoUpdaterService()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("/C");
            RestartTelmeTroService(stringBuilder);
            // "&" lets the updater removal run whatever the result of the restart.
            stringBuilder.Append(" &");
            UninstallGalriVoUpdaterService(stringBuilder);
            ExecuteAsAdmin("cmd", stringBuilder.ToString());
        }
    }
}
