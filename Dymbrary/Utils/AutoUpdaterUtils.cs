/*
 * Checks whether the running program sits in an auto-update install layout and, if so, starts that
 * install's Update.exe against a URL from the app settings. IsInstalledWithSquirrel yields the
 * root directory that AutoUpdate needs.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Dymbrary.Utils
{
    public static class AutoUpdaterUtils
    {
        public static bool IsInstalledWithSquirrel(string packageId, out string rootDirectory)
        {
            rootDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), packageId);
            var appDirectory = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
            // Example: an entry assembly in <LocalAppData>\Launcher\app-x\ with Update.exe in
            // <LocalAppData>\Launcher gives true. The app- prefix check is case-sensitive; the
            // parent comparison is not.
            return appDirectory.Name.StartsWith("app-")
                && string.Equals(appDirectory.Parent.FullName, rootDirectory, StringComparison.OrdinalIgnoreCase)
                && File.Exists(Path.Combine(rootDirectory, "Update.exe"));
        }

        public static void AutoUpdate(string packageId, string rootDirectory)
        {
            var updateUrl = ConfigurationManager.AppSettings["UpdateUrl"];
            // Without an UpdateUrl setting, no update is tried.
            if (string.IsNullOrEmpty(updateUrl)) return;
            // Update.exe is started without waiting for it to finish.
            Process.Start(Path.Combine(rootDirectory, "Update.exe"), "--update \"" + updateUrl + "\"");
        }
    }
}
