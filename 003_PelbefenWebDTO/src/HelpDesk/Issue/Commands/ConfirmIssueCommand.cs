/*
 * Update command carrying an optional issue number string and an optional list of attribute
 * values, both nullable.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class ConfirmIssueCommand : UpdateCommand
{
    public string? IssueNumber { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
