/*
 * Update command pairing a non-nullable issue id with a nullable knowledge base post id.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class AssignSolutionToIssueCommand : UpdateCommand
{
    public Guid IssueId { get; set; }
    public Guid? KnowledgeBasePostId { get; set; }
}
