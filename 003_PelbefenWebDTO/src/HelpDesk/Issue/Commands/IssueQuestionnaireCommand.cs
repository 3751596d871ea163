/*
 * Update command with the same added members as ConfirmIssueCommand: an optional issue number and
 * an optional attribute value list.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class IssueQuestionnaireCommand : UpdateCommand
{
    public string? IssueNumber { get; set; }
    public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
}
