/*
 * Create command for an approval on one issue, which is named by a non-nullable id. Five flags
 * pick people tied to the issue, three optional id lists name persons, user groups and relation
 * types directly, and two optional form ids travel alongside.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CreateIssueApprovalCommand : CreateCommand
{
    public Guid IssueId { get; set; }
    /// <summary>
    /// All five flags are bools that default to false, so each source stays off unless a caller
    /// sets it.
    /// </summary>
    public bool IssueAuthorManager { get; set; }
    public bool IssueReporterManager { get; set; }
    public bool IssueAssigneePersons { get; set; }
    public bool IssueLastAssignedPerson { get; set; }
    public bool IssueAssigneeGroup { get; set; }
    public List<Guid>? PersonIds { get; set; }
    public List<Guid>? UserGroupIds { get; set; }
    public List<Guid>? PersonsRelatedToCIRelationTypeIds { get; set; }
    public Guid? AcceptanceFormId { get; set; }
    public Guid? RejectionFormId { get; set; }
}
