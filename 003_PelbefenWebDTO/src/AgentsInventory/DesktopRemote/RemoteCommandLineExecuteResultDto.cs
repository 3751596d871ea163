/*
 * Outcome of a remote command run: captured output and error text, exit code, timeout flag,
 * elapsed milliseconds and the working directory used.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteCommandLineExecuteResultDto
{
    public string StandardOutput { get; set; }
    public string StandardError { get; set; }
    public int ExitCode { get; set; }
    public bool TimedOut { get; set; }
    public long DurationMilliseconds { get; set; }
    public string WorkingDirectory { get; set; }
}
