/*
 * Update request carrying the same five fields as the create command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

public class UpdateIssueFormDefinitionCommand : UpdateCommand
{
    public bool Agent { get; set; }
    public bool User { get; set; }
    public string Name { get; set; }
    public int FormType { get; set; }
    public bool IsWorkflowForm { get; set; }
}
