/*
 * Runs Setup.InstallCore against real temp folders: one test installs into a fresh path and checks
 * the returned exe, the copied files, the excluded setup files and the final progress; the other
 * passes an existing file as the destination.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DriverDiscoverySetup.Tests;

public class SetupTests
{
    /// <summary>Keeps every report in order, on the reporting thread (Progress&lt;T&gt; posts them later).</summary>
    private sealed class Recorder<T> : IProgress<T>
    {
        public List<T> Values { get; } = new();
        /// <summary>
        /// Adds synchronously, so every report is in Values by the time InstallCore returns.
        /// </summary>
        public void Report(T value) => Values.Add(value);
    }

    [Fact]
    public void InstallCore_CopiesTheProgramFilesIntoANewFolder()
    {
        var dest = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "DriverDiscovery");
        var progress = new Recorder<double>();
        var status = new Recorder<string>();
        try
        {
            // InstallCore copies from AppContext.BaseDirectory, which here is the test's output
            // folder.
            var exe = Setup.InstallCore(false, dest, progress, status);

            Assert.Equal(Path.Combine(dest, "DriverDiscovery.exe"), exe);
            Assert.True(File.Exists(Path.Combine(dest, "DriverDiscovery.dll")));
            Assert.True(File.Exists(Path.Combine(dest, "DriverDiscovery.runtimeconfig.json")));
            Assert.DoesNotContain(Directory.GetFiles(dest), f => Path.GetFileName(f).StartsWith("DriverDiscoverySetup"));
            // The last report is files.Length / files.Length, which is exactly 1.
            Assert.Equal(1, progress.Values[^1]);
            Assert.NotEmpty(status.Values);
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(dest)!, recursive: true);
        }
    }

    [Fact]
    public void InstallCore_ThrowsWhenTheFolderIsAnExistingFile()
    {
        var dest = Path.GetTempFileName();
        try
        {
            // CreateDirectory throws an IOException when the path names an existing file.
            Assert.ThrowsAny<IOException>(() => Setup.InstallCore(false, dest, new Recorder<double>(), new Recorder<string>()));
        }
        finally
        {
            File.Delete(dest);
        }
    }
}
