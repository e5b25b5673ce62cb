/*
 * Builds a launcher service aimed at a local HTTP server and, once the window has loaded, shows
 * the server's status and then updates the client, feeding each progress report into the progress
 * bar and text. Failed requests and a missing patch list end up as the progress text.
 */
using System;
using System.Net.Http;
using ReunionLauncher.Models;
using ReunionLauncher.Services;

namespace ReunionLauncher;

public partial class MainWindow : System.Windows.Window
{
    public MainWindow()
    {
        InitializeComponent();
        // Patched files are written under the application's own base directory.
        var service = new LauncherService(new HttpClient { BaseAddress = new Uri("http://localhost:8080/") }, AppContext.BaseDirectory);
        Loaded += async (sender, e) =>
        {
            try
            {
                var status = await service.GetServerStatusAsync();
                // The null-conditional chain prints blanks instead of throwing when the status
                // body or its services block is null.
                StatusText.Text = $"Online: {status?.ServerOnline} Login: {status?.Services?.Login} Char: {status?.Services?.Character} Map: {status?.Services?.Map}";
                // Progress created on the UI thread posts each report back to that thread, so the
                // callback can set controls directly.
                var result = await service.UpdateAsync(new Progress<PatchProgress>(report =>
                {
                    Progress.Value = report.Percentage;
                    ProgressText.Text = $"{report.Stage} {report.Message}";
                }));
                ProgressText.Text = $"Client {result.ClientVersion}: {result.UpdatedFiles} updated, {result.VerifiedFiles} verified";
            }
            catch (Exception exception) when (exception is HttpRequestException or PatchManifestUnavailableException)
            {
                ProgressText.Text = exception.Message;
            }
        };
    }
}
