using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ReunionLauncher.Models;
using ReunionLauncher.Services;
using Xunit;

namespace ReunionLauncher.Tests;

public sealed class LauncherServiceTests
{
    private static LauncherService Service(string path, string client) =>
        new(new HttpClient(new StubPatchServer()) { BaseAddress = new Uri("http://patch/" + path) }, client);

    [Fact]
    public async Task UpdateAsyncPatchesThenVerifiesTheClient()
    {
        string client = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(client, "old"));

        PatchUpdateResult first = await Service("", client).UpdateAsync(new Progress<PatchProgress>());
        PatchUpdateResult second = await Service("", client).UpdateAsync(new Progress<PatchProgress>());

        Assert.Equal(("1.0.1", 1, 0), (first.ClientVersion, first.UpdatedFiles, first.VerifiedFiles));
        Assert.False(Directory.Exists(Path.Combine(client, "old")));
        Assert.Equal((0, 1), (second.UpdatedFiles, second.VerifiedFiles));
    }

    [Fact]
    public async Task GetServerStatusAsyncReadsTheCharKeyAsCharacter()
    {
        ServerStatusResponse? status = await Service("", "").GetServerStatusAsync();

        Assert.Equal((true, true), (status?.ServerOnline, status?.Services?.Character));
    }

    [Fact]
    public async Task UpdateAsyncWithoutPatchListThrows()
    {
        await Assert.ThrowsAsync<PatchManifestUnavailableException>(
            () => Service("missing/", "").UpdateAsync(new Progress<PatchProgress>()));
    }

    private sealed class StubPatchServer : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            string path = AppContext.BaseDirectory + "../../../../stubs/patch-server" + request.RequestUri!.AbsolutePath;
            return File.Exists(path)
                ? new HttpResponseMessage { Content = new ByteArrayContent(await File.ReadAllBytesAsync(path, cancellationToken)) }
                : new HttpResponseMessage(HttpStatusCode.NotFound);
        }
    }
}
