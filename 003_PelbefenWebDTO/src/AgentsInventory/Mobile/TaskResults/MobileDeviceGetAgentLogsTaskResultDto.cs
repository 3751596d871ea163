/*
 * Holds a list of log files, each entry a nested LogFileDto that pairs a Guid file id with a file
 * name.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.Mobile.TaskResults;

public class MobileDeviceGetAgentLogsTaskResultDto
{
    public List<LogFileDto> LogFiles;

    public class LogFileDto
    {
        public Guid FileId { get; set; }
        public string FileName { get; set; }
    }
}
