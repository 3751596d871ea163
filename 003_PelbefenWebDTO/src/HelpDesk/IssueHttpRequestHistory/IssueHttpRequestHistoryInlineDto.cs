/*
 * Inline form of the HTTP request record, adding a non-nullable execution date and the optional
 * rule definition ID and name shown beside the request and response.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory
{
    public class IssueHttpRequestHistoryInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid IssueId { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
        public DateTime ExecutedDate { get; set; }
        public Guid? RuleDefinitionId { get; set; }
        public string RuleDefinitionName { get; set; }
    }
}
