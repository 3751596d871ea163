/*
 * Create command carrying one issue id, the target project id and issue type id as strings, and a
 * set of optional values.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class JiraTransferIssueCommand : CreateCommand
{
    public Guid IssueId { get; set; }
    /// <summary>
    /// ProjectId and IssueTypeId are strings, not Guids, and have no initializer, so they are null
    /// unless set. The user, component and priority values are optional strings, and the calling
    /// user id is an optional Guid.
    /// </summary>
    public string ProjectId { get; set; }
    public string IssueTypeId { get; set; }
    public string? JiraUserId { get; set; }
    public string? JiraTempoUserId { get; set; }
    public List<string>? ComponentIds { get; set; }
    public string? JiraIssuePriorityId { get; set; }
    public Guid? CallingUserId { get; set; }
}
