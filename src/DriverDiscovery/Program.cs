/*
 * Shows the legal notice text in one wrapping, scrolling window and runs the WPF application until
 * that window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DriverDiscovery;

/// <summary>Starts DriverDiscovery: one window showing the license and legal notice.</summary>
public static class Program
{
    /// <summary>
    /// WPF needs the main thread in a single-threaded apartment.
    /// </summary>
    [STAThread]
    public static void Main()
    {
        var text = new TextBlock { Text = LegalNotice.FullLegalText, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(16) };
        var window = new Window
        {
            Title = LegalNotice.Title, Width = 640, Height = 520,
            Content = new ScrollViewer { Content = text, VerticalScrollBarVisibility = ScrollBarVisibility.Auto },
        };
        // Run blocks while the window is open, so Main returns only after it closes.
        new Application().Run(window);
    }
}
