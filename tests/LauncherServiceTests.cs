/*
 * Runs the launcher service against a stub HTTP handler that serves files from a
 * stubs/patch-server folder, mapping each request's URL path onto a file there. The path prefix
 * given to the service's base address selects the stub subtree. Updating a temporary folder twice
 * checks patching and then verification. Server status is read from the stub, and the
 * missing-manifest case expects the wrapped exception.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ReunionLauncher.Models;
using ReunionLauncher.Services;
using Xunit;

namespace ReunionLauncher.Tests;

public sealed class LauncherServiceTests
{
    /// <summary>
    /// Relative request names resolve under the base address, so the prefix "missing/" turns
    /// "manifest.json" into /missing/manifest.json.
    /// </summary>
    private static LauncherService Service(string path, string client) =>
        new(new HttpClient(new StubPatchServer()) { BaseAddress = new Uri("http://patch/" + path) }, client);

    [Fact]
    public async Task PatchesThenVerifiesTheClient()
    {
        var client = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(client + "/old");

        var first = await Service("", client).UpdateAsync(new Progress<PatchProgress>());
        var second = await Service("", client).UpdateAsync(new Progress<PatchProgress>());

        // The first run downloads the single listed file; the second run finds a matching hash and
        // counts it as verified instead.
        Assert.Equal(("1.0.1", 1, 0, 0, 1), (first.ClientVersion, first.UpdatedFiles, first.VerifiedFiles, second.UpdatedFiles, second.VerifiedFiles));
        Assert.False(Directory.Exists(client + "/old"));
    }

    [Fact]
    public async Task ReadsTheCharKeyAsCharacter()
    {
        var status = await Service("", "").GetServerStatusAsync();

        Assert.Equal((true, true), (status.ServerOnline, status.Services.Character));
    }

    [Fact]
    public async Task MissingPatchListThrows()
    {
        await Assert.ThrowsAsync<PatchManifestUnavailableException>(() => Service("missing/", "").UpdateAsync(new Progress<PatchProgress>()));
    }

    private sealed class StubPatchServer : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The default response is 200 OK with a fresh stream. An absent file makes
            // File.OpenRead throw here, which UpdateAsync wraps.
            return Task.FromResult(new HttpResponseMessage { Content = new StreamContent(File.OpenRead(AppContext.BaseDirectory + "../../../../stubs/patch-server" + request.RequestUri!.AbsolutePath)) });
        }
    }
}
