/*
 * Request to run a command line, with an optional working directory and requesting author.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteCommandLineExecuteRequestDto
{
    public string Command { get; set; }
    public string? WorkingDirectory { get; set; }
    public string? RequestAuthor { get; set; }
    /// <summary>
    /// Defaults to 60 seconds when the sender does not set it.
    /// </summary>
    public int TimeoutSeconds { get; set; } = 60;
}
