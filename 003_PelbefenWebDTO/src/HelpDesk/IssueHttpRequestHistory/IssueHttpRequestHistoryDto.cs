/*
 * Record of one HTTP call tied to an issue, with the request and response kept as strings.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory
{
    public class IssueHttpRequestHistoryDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid IssueId { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
    }
}
