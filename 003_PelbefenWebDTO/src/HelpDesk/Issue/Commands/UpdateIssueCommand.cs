/*
 * Update command carrying optional attribute values and attachment ids, optional form and workflow
 * form ids, an optional approval id with its result, an optional workflow stage action id and an
 * IsTemplate flag that defaults to false.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class UpdateIssueCommand : UpdateCommand
{        
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
    public Guid? FormId { get; set; }
    public Guid? IssueWorkflowFormId { get; set; }
    public Guid? IssueApprovalId { get; set; }
    /// <summary>
    /// Being a bool?, the approval result can be true, false or absent. Absent is distinct from a
    /// false result.
    /// </summary>
    public bool? IssueApprovalResult { get; set; }
    public Guid? IssueWorkflowStageActionId { get; set; }
    public bool IsTemplate { get; set; }

    public List<Guid>? ContentAttachmentIds { get; set; }
}
