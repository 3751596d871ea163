/*
 * Create request for an issue form definition with Agent and User flags, a name, an integer form
 * type and a workflow-form flag.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

public class CreateIssueFormDefinitionCommand : CreateCommand
{
    public bool Agent { get; set; }
    public bool User { get; set; }
    public string Name { get; set; }
    public int FormType { get; set; }
    public bool IsWorkflowForm { get; set; }
}
