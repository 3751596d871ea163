/*
 * Update request with the same template fields as the create command, on top of UpdateCommand's
 * members.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;

public class UpdateIssueCommentTemplateCommand : UpdateCommand
{
    public string Name { get; set; }
    public string Content { get; set; }
    public Guid? KnowledgeBasePostId { get; set; }
    public bool IsInternalEntry { get; set; }
    public bool IsDefault { get; set; }
    public int OrderIndex { get; set; }
}
