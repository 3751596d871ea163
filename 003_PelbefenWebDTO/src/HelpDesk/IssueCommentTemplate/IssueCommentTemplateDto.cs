/*
 * Read model of a comment template, pairing the nullable author and knowledge-base post IDs with
 * their loaded PersonDto and KnowledgeBasePostDto, plus name, body, flags and order index.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate;

public class IssueCommentTemplateDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public PersonDto Author { get; set; }
    public Guid? AuthorId { get; set; }
    public string Content { get; set; }
    public Guid? KnowledgeBasePostId { get; set; }
    public bool IsInternalEntry { get; set; }
    public bool IsDefault { get; set; }
    public int OrderIndex { get; set; }

    public KnowledgeBasePostDto KnowledgeBasePost { get; set; }
}
