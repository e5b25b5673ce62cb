/*
 * Exception type carrying a message and an optional inner exception as its cause.
 */
using System;

namespace ReunionLauncher.Models;

public sealed class PatchManifestUnavailableException : Exception
{
    public PatchManifestUnavailableException(string message, Exception? innerException = null)
        : base(message, innerException)
    {
    }
}
