/*
 * Holds one work-log entry for an issue: who logged it, the work time as an integer, and the work
 * and creation dates.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol;

using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;


public class IssueWorkLogProtocolDto
{
    public Guid IssueId { get; set; }
    public int WorkTime { get; set; }
    public string PersonName { get; set; }
    public DateTime WorkDate { get; set; }
    public DateTime CreatedAt { get; set; }
}
