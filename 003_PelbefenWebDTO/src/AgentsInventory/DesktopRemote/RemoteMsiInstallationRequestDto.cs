/*
 * Request to install an MSI file identified by a TransferId and a FileName, with behaviour flags,
 * a timeout and a string-to-string property map.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteMsiInstallationRequestDto
{
    public Guid TransferId { get; set; }
    public string FileName { get; set; }
    public bool VerboseLogging { get; set; }
    /// <summary>
    /// SilentMode and NoRestart default to true while VerboseLogging defaults to false;
    /// TimeoutSeconds defaults to 1800, which is 30 minutes.
    /// </summary>
    public bool SilentMode { get; set; } = true;
    public bool NoRestart { get; set; } = true;
    public int TimeoutSeconds { get; set; } = 1800;
    /// <summary>
    /// Starts as an empty dictionary, so it is null only if a caller sets it that way.
    /// </summary>
    public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();
    public string? RequestAuthor { get; set; }
}
