/*
 * Immutable outcome of a patch update, holding the resulting client version and counts of updated
 * and verified files.
 */
namespace ReunionLauncher.Models;

public sealed class PatchUpdateResult
{
    public PatchUpdateResult(string clientVersion, int updatedFiles, int verifiedFiles)
    {
        ClientVersion = clientVersion;
        UpdatedFiles = updatedFiles;
        VerifiedFiles = verifiedFiles;
    }

    public string ClientVersion { get; }
    public int UpdatedFiles { get; }
    public int VerifiedFiles { get; }
}
