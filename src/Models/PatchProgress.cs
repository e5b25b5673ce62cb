/*
 * Immutable progress report whose stage, message and percentage are fixed at construction;
 * percentage range is not checked.
 */
namespace ReunionLauncher.Models;

public sealed class PatchProgress
{
    public PatchProgress(string stage, string message, double percentage)
    {
        Stage = stage;
        Message = message;
        Percentage = percentage;
    }

    public string Stage { get; }
    public string Message { get; }
    public double Percentage { get; }
}
