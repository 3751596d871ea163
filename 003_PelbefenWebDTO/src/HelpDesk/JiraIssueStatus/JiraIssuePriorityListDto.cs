/*
 * Priority list row pairing an internal Guid id with a name and a string JiraId.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus
{
    using Pelbefen.Web.DTO.Common;
    using System;
    public class JiraIssuePriorityListDto : BaseDto
    {
        public Guid Id { get; set; }

        public string? Name { get; set; }

        public string? JiraId { get; set; }
    }
}
