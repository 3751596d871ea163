/*
 * Result holding one flag for whether an issue has any HTTP request history.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;

public class AnyHttpRequestHistoryForIssueDto:BaseDto
{
    public bool AnyHttpRequestHistory { get; set; }
}
