/*
 * Update command carrying an optional issue number string, an optional status id and an optional
 * list of attribute values. All three added members are nullable.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class CloseIssueCommand : UpdateCommand
{
    public string? IssueNumber { get; set; }
    public Guid? IssueStatusId { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
