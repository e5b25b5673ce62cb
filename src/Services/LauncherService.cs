/*
 * Reads server status and brings a client folder in line with a JSON patch manifest. UpdateAsync
 * fetches the manifest, recursively deletes the directories it lists, then checks each listed
 * file. A file is downloaded again when it is absent or when its SHA-256 differs from the manifest
 * hash. A progress report follows every file, and the result carries the manifest's client version
 * with counts of updated and verified files.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ReunionLauncher.Models;

namespace ReunionLauncher.Services;

public sealed class LauncherService(HttpClient http, string clientDirectory)
{
    public Task<ServerStatusResponse?> GetServerStatusAsync() => http.GetFromJsonAsync<ServerStatusResponse>("status.json");

    public async Task<PatchUpdateResult> UpdateAsync(IProgress<PatchProgress> progress)
    {
        PatchManifest manifest;
        try
        {
            manifest = (await http.GetFromJsonAsync<PatchManifest>("manifest.json"))!;
        }
        catch (Exception exception)
        {
            // Any failure while fetching or parsing the manifest becomes this one exception type,
            // which the window catches.
            throw new PatchManifestUnavailableException("No patch list: " + exception.Message, exception);
        }

        foreach (var directory in manifest.DeleteDirectories)
        {
            var path = Path.Combine(clientDirectory, directory);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        int updated = 0;
        int done = 0;
        foreach (var file in manifest.Files)
        {
            var path = Path.Combine(clientDirectory, file.Path);
            // The file is read only if it exists, and the comparison is case-sensitive, so
            // manifest hashes must be lowercase hex to match.
            var current = File.Exists(path)
                && Convert.ToHexStringLower(SHA256.HashData(await File.ReadAllBytesAsync(path))) == file.Sha256;
            if (!current)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                // file.Path is used twice: as a path relative to the client folder and as a URL
                // relative to the HTTP base address.
                await File.WriteAllBytesAsync(path, await http.GetByteArrayAsync(file.Path));
                updated++;
            }

            // Pre-increment makes the last report exactly 100; with 4 files the reports are 25,
            // 50, 75, 100.
            progress.Report(new PatchProgress(current ? "Verified" : "Updated", file.Path, 100.0 * ++done / manifest.Files.Count));
        }

        // Every checked file is either updated or verified, so with 5 files and 2 updated the
        // verified count is 3.
        return new PatchUpdateResult(manifest.ClientVersion, updated, done - updated);
    }
}
