/*
 * Create request for a comment template with name, body, optional knowledge-base post link,
 * internal and default flags and an integer order index.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Commands;

public class CreateIssueCommentTemplateCommand : CreateCommand
{ 
    public string Name { get; set; }
    public string Content { get; set; }
    public Guid? KnowledgeBasePostId { get; set; }
    public bool IsInternalEntry { get; set; }
    public bool IsDefault { get; set; }
    public int OrderIndex { get; set; }
}
