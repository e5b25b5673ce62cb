/*
 * JSON-bound server status in which every field is nullable, so a missing key stays null instead
 * of reading as false or empty.
 */
using System;
using System.Text.Json.Serialization;

namespace ReunionLauncher.Models;

public sealed class ServerStatusResponse
{
    [JsonPropertyName("updatedAt")]
    public DateTimeOffset? UpdatedAt { get; set; }

    [JsonPropertyName("serverOnline")]
    public bool? ServerOnline { get; set; }

    [JsonPropertyName("clientVersion")]
    public string? ClientVersion { get; set; }

    [JsonPropertyName("services")]
    public ServiceStatus? Services { get; set; }
}

public sealed class ServiceStatus
{
    [JsonPropertyName("login")]
    public bool? Login { get; set; }

    /// <summary>
    /// The JSON key "char" maps to this property, not "character".
    /// </summary>
    [JsonPropertyName("char")]
    public bool? Character { get; set; }

    [JsonPropertyName("map")]
    public bool? Map { get; set; }
}
