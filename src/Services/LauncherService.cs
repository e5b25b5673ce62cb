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
    public Task<ServerStatusResponse?> GetServerStatusAsync()
    {
        return http.GetFromJsonAsync<ServerStatusResponse>("status.json");
    }

    public async Task<PatchUpdateResult> UpdateAsync(IProgress<PatchProgress> progress)
    {
        PatchManifest manifest;
        try
        {
            manifest = await http.GetFromJsonAsync<PatchManifest>("manifest.json")
                ?? throw new InvalidDataException("Empty patch list.");
        }
        catch (Exception exception)
        {
            throw new PatchManifestUnavailableException("No patch list: " + exception.Message, exception);
        }

        foreach (string directory in manifest.DeleteDirectories)
        {
            string directoryPath = Path.Combine(clientDirectory, directory);
            if (Directory.Exists(directoryPath))
            {
                Directory.Delete(directoryPath, true);
            }
        }

        int updated = 0;
        int verified = 0;
        foreach (PatchFileEntry file in manifest.Files)
        {
            string localPath = Path.Combine(clientDirectory, file.Path);
            bool current = File.Exists(localPath)
                && Convert.ToHexStringLower(SHA256.HashData(await File.ReadAllBytesAsync(localPath))) == file.Sha256;
            if (current)
            {
                verified++;
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(localPath)!);
                await File.WriteAllBytesAsync(localPath, await http.GetByteArrayAsync(file.Path));
                updated++;
            }

            progress.Report(new PatchProgress(current ? "Verified" : "Updated", file.Path, 100.0 * (updated + verified) / manifest.Files.Count));
        }

        return new PatchUpdateResult(manifest.ClientVersion, updated, verified);
    }
}
