using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace DriverDiscoverySetup;

/// <summary>The setup's start, and the install that the wizard runs.</summary>
public static class Setup
{
    [STAThread]
    public static int Main()
    {
        // The user's local programs folder needs no elevation.
        var dest = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "Programs", "DriverDiscovery");
        var window = new InstallerWindow(dest);
        new Application().Run(window);
        return window.ExitCode;
    }

    /// <summary>
    /// Copies the DriverDiscovery program's files from beside the setup into dest, overwriting an
    /// earlier install, and returns the installed DriverDiscovery.exe. Progress is a fraction from
    /// 0 to 1. Throws with a readable message when it cannot install.
    /// </summary>
    public static string InstallCore(bool silent, string dest, IProgress<double> progress, IProgress<string> status)
    {
        var source = AppContext.BaseDirectory;
        // DriverDiscovery.exe, .dll, .runtimeconfig.json and so on, and the apphost without an
        // extension; the setup's own DriverDiscoverySetup.* files do not match.
        var files = Directory.GetFiles(source)
            .Where(f => Path.GetFileName(f) is var name
                && (name == "DriverDiscovery" || name.StartsWith("DriverDiscovery.", StringComparison.Ordinal)))
            .ToArray();
        if (files.Length == 0)
            throw new FileNotFoundException($"The DriverDiscovery program files were not found in {source}.");

        status.Report($"Creating {dest}...");
        progress.Report(0);
        Directory.CreateDirectory(dest);
        for (var i = 0; i < files.Length; i++)
        {
            var name = Path.GetFileName(files[i]);
            status.Report($"Copying {name}...");
            File.Copy(files[i], Path.Combine(dest, name), overwrite: true);
            progress.Report((i + 1) / (double)files.Length);
        }
        return Path.Combine(dest, "DriverDiscovery.exe");
    }
}
