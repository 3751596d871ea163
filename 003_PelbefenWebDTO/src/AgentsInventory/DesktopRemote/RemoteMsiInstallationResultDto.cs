namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

/// <summary>
/// Outcome of an MSI installation run by the agent: msiexec's exit code (0 success, 3010 success
/// with restart needed) and its error text when it failed.
/// </summary>
public class RemoteMsiInstallationResultDto
{
    public int ExitCode { get; set; }
    public bool TimedOut { get; set; }
    public string? ErrorMessage { get; set; }
    public long DurationMilliseconds { get; set; }
}
