/*
 * JSON-bound model of a patch manifest, listing directories to delete and files, each with a path
 * and a SHA-256 string. Missing list keys leave empty lists rather than null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ReunionLauncher.Models;

public sealed class PatchManifest
{
    [JsonPropertyName("formatVersion")]
    public int FormatVersion { get; set; }

    [JsonPropertyName("generatedAtUtc")]
    public string? GeneratedAtUtc { get; set; }

    [JsonPropertyName("clientVersion")]
    public string ClientVersion { get; set; } = string.Empty;

    [JsonPropertyName("deleteDirectories")]
    public List<string> DeleteDirectories { get; set; } = new();

    [JsonPropertyName("files")]
    public List<PatchFileEntry> Files { get; set; } = new();
}

public sealed class PatchFileEntry
{
    [JsonPropertyName("path")]
    public string Path { get; set; } = string.Empty;

    /// <summary>
    /// Stored as read from JSON; its format is not checked here.
    /// </summary>
    [JsonPropertyName("sha256")]
    public string Sha256 { get; set; } = string.Empty;
}
