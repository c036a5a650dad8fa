/*
 * Runs a two-page Setup wizard: the folder page takes an install path, and the Legal page shows
 * the shared legal notice as styled text and requires a checkbox before installing. Pages are
 * switched by toggling the visibility of pages and buttons, so OnContinue and OnBack must undo
 * each other exactly. OnInstall runs Setup.InstallCore on a worker thread and reports progress and
 * status back through Progress objects that update the bar and status line. _installing blocks
 * closing while that runs, and ExitCode carries the outcome to whoever shows the window: 0 after
 * success, 1 after cancel or an unfinished run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DriverDiscovery;
using Microsoft.Win32;

namespace DriverDiscoverySetup;

/// <summary>Wizard UI for Setup.</summary>
public partial class InstallerWindow : Window
{
    /// <summary>0 on a successful install, 1 if the user cancelled.</summary>
    public int ExitCode { get; private set; } = 1;

    /// <summary>
    /// True only while InstallCore is being awaited; OnClosing reads it to refuse closing.
    /// </summary>
    private bool _installing;
    /// <summary>
    /// Path returned by InstallCore; stays null until an install succeeds, which OnLaunch checks.
    /// </summary>
    private string _installedExe;

    /// <summary>
    /// The legal blocks are added once here, so going Back and Continue again does not append them
    /// twice.
    /// </summary>
    public InstallerWindow(string defaultDest)
    {
        InitializeComponent();
        PathBox.Text = defaultDest;
        BuildLegalNotice();
    }

    /// <summary>Renders the shared legal notice into the Legal page.</summary>
    private void BuildLegalNotice()
    {
        LegalTitle.Text = LegalNotice.Title;
        LegalSubtitle.Text = LegalNotice.Subtitle;
        foreach (var block in LegalNotice.Blocks)
        {
            switch (block.Kind)
            {
                case LegalBlockKind.Heading:   AddHeading(block.Text); break;
                case LegalBlockKind.Bullet:    AddBullet(block.Text); break;
                case LegalBlockKind.Footnote:  AddPara(block.Text, small: true); break;
                default:                       AddPara(block.Text); break;
            }
        }
    }

    private void AddHeading(string text)
    {
        // FindResource looks the brush key up in the window's resources; the same keys are used by
        // the paragraph and bullet builders.
        LegalBody.Children.Add(new TextBlock
        {
            Text = text, FontSize = 13, FontWeight = FontWeights.SemiBold,
            Foreground = (Brush)FindResource("Gold"),
            Margin = new Thickness(0, 16, 0, 4),
            TextWrapping = TextWrapping.Wrap,
        });
    }
    /// <summary>
    /// Footnotes use the small variant: 10 pt, the dimmer SubFg brush, no gap below and a 15 line
    /// height, against 11.5 pt, Fg, a 6 gap and 17 for normal paragraphs.
    /// </summary>
    private void AddPara(string text, bool small = false)
    {
        LegalBody.Children.Add(new TextBlock
        {
            Text = text, FontSize = small ? 10 : 11.5,
            Foreground = (Brush)FindResource(small ? "SubFg" : "Fg"),
            Margin = new Thickness(0, 0, 0, small ? 0 : 6),
            TextWrapping = TextWrapping.Wrap, LineHeight = small ? 15 : 17,
        });
    }
    private void AddBullet(string text)
    {
        // LastChildFill lets the text take the remaining width and wrap, while the dot docked left
        // and top-aligned stays beside the first line of a multi-line bullet.
        var row = new DockPanel { Margin = new Thickness(8, 0, 0, 4), LastChildFill = true };
        var dot = new TextBlock
        {
            Text = "•", Foreground = (Brush)FindResource("Gold"),
            Margin = new Thickness(0, 0, 8, 0), VerticalAlignment = VerticalAlignment.Top,
        };
        DockPanel.SetDock(dot, Dock.Left);
        row.Children.Add(dot);
        row.Children.Add(new TextBlock
        {
            Text = text, Foreground = (Brush)FindResource("Fg"),
            TextWrapping = TextWrapping.Wrap, LineHeight = 17,
        });
        LegalBody.Children.Add(row);
    }

    /// <summary>Step 1 -> 2: validate the folder, then show the legal-notice page.</summary>
    private void OnContinue(object sender, RoutedEventArgs e)
    {
        // Only the pass or fail result matters here; OnInstall validates again and uses the path
        // it gets then.
        if (!ValidateDest(out _)) return;
        FolderPage.Visibility = Visibility.Collapsed;
        LegalPage.Visibility = Visibility.Visible;
        BackBtn.Visibility = AcceptBtn.Visibility = Visibility.Visible;
        ContinueBtn.Visibility = Visibility.Collapsed;
        // The checkbox keeps its state across Back and Continue, so the Accept button is re-synced
        // to it on every entry.
        AcceptBtn.IsEnabled = AcceptCheck.IsChecked == true;
        StatusText.Text = "Please review and accept the license & legal notice.";
    }

    /// <summary>Step 2 -> 1: back to the folder page.</summary>
    private void OnBack(object sender, RoutedEventArgs e)
    {
        LegalPage.Visibility = Visibility.Collapsed;
        FolderPage.Visibility = Visibility.Visible;
        BackBtn.Visibility = AcceptBtn.Visibility = Visibility.Collapsed;
        ContinueBtn.Visibility = Visibility.Visible;
        StatusText.Text = "Ready to install.";
    }

    /// <summary>Enables "Accept and install" only once the legal notice is accepted.</summary>
    private void OnAcceptToggled(object sender, RoutedEventArgs e)
    {
        AcceptBtn.IsEnabled = AcceptCheck.IsChecked == true;
    }

    /// <summary>Validates the install folder. Sets StatusText on failure.</summary>
    private bool ValidateDest(out string dest)
    {
        // Empty after trimming fails; otherwise GetFullPath makes a relative entry absolute
        // against the current directory, e.g. "apps\DD" becomes a folder under it, and throws on
        // malformed paths, which is reported instead. Existence and write access are not checked.
        dest = PathBox.Text.Trim();
        if (dest.Length == 0) { StatusText.Text = "Please choose an installation folder."; return false; }
        try { dest = Path.GetFullPath(dest); }
        catch { StatusText.Text = "That installation path is not valid."; return false; }
        return true;
    }

    private void OnBrowse(object sender, RoutedEventArgs e)
    {
        var dlg = new OpenFolderDialog { Title = "Choose where to install DriverDiscovery" };
        try
        {
            // Starts the dialog in the parent of the current entry when that folder exists; any
            // exception from odd text is ignored and the dialog opens at its default place.
            var parent = Directory.GetParent(PathBox.Text.Trim())?.FullName;
            if (parent != null && Directory.Exists(parent)) dlg.InitialDirectory = parent;
        }
        catch { }
        if (dlg.ShowDialog(this) != true) return;
        var path = dlg.FolderName;
        // Appends a DriverDiscovery subfolder unless the chosen folder already has that name in
        // any letter case: picking C:\Tools gives C:\Tools\DriverDiscovery, while
        // C:\Tools\driverdiscovery is kept as is. The trailing separator is trimmed first so
        // GetFileName sees the last folder name.
        if (!string.Equals(Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar)),
            "DriverDiscovery", StringComparison.OrdinalIgnoreCase))
            path = Path.Combine(path, "DriverDiscovery");
        PathBox.Text = path;
    }

    private async void OnInstall(object sender, RoutedEventArgs e)
    {
        // Checked again here even though the button's enabled state follows the checkbox.
        if (AcceptCheck.IsChecked != true) { StatusText.Text = "You must accept the license & legal notice to install."; return; }
        if (!ValidateDest(out var dest)) { OnBack(sender, e); return; }

        _installing = true;
        // Locks every control that could change the inputs or close the window while the worker
        // runs.
        BackBtn.IsEnabled = CancelBtn.IsEnabled = AcceptCheck.IsEnabled = AcceptBtn.IsEnabled = false;
        Bar.Visibility = Visibility.Visible;
        Bar.Value = 0;

        // Progress objects made on the UI thread run their callbacks there, so the worker can
        // report safely; a reported 0.25 becomes a bar value of 25.
        var progress = new Progress<double>(v => Bar.Value = v * 100);
        var status = new Progress<string>(s => StatusText.Text = s);
        try
        {
            // Task.Run keeps the window responsive; the returned executable path is kept for the
            // Launch button.
            _installedExe = await Task.Run(() => Setup.InstallCore(false, dest, progress, status));
            _installing = false;
            Bar.Value = 100;
            StatusText.Text = "Installation complete.";
            // On success the wizard switches to Launch and Close only, and the exit code becomes
            // 0.
            BackBtn.Visibility = CancelBtn.Visibility = AcceptBtn.Visibility = Visibility.Collapsed;
            AcceptCheck.Visibility = Visibility.Collapsed;
            LaunchBtn.Visibility = CloseBtn.Visibility = Visibility.Visible;
            ExitCode = 0;
        }
        catch (Exception ex)
        {
            // On failure the controls are unlocked so the user can retry, and the exit code keeps
            // its earlier value.
            _installing = false;
            Bar.Visibility = Visibility.Collapsed;
            StatusText.Text = "Installation failed.";
            BackBtn.IsEnabled = AcceptBtn.IsEnabled = CancelBtn.IsEnabled = AcceptCheck.IsEnabled = true;
            MessageBox.Show(this, ex.Message, "DriverDiscovery Setup - installation failed",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    private void OnLaunch(object sender, RoutedEventArgs e)
    {
        try
        {
            // Any start error is swallowed; the exit code is 0 either way because the install
            // itself succeeded.
            if (_installedExe != null)
                Process.Start(new ProcessStartInfo(_installedExe) { UseShellExecute = true, WorkingDirectory = Path.GetDirectoryName(_installedExe)! });
        }
        catch { }
        ExitCode = 0;
        Close();
    }

    private void OnCancel(object sender, RoutedEventArgs e) { ExitCode = 1; Close(); }
    private void OnCloseDone(object sender, RoutedEventArgs e) { ExitCode = 0; Close(); }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Cancels every close request, including the title-bar button, while InstallCore is
        // running.
        if (_installing) { e.Cancel = true; return; } // never abort mid-install
        base.OnClosing(e);
    }
}
