/*
 * Join record between a knowledge base post and a tag, each given by id and also as an optional
 * nested DTO.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;

namespace Pelbefen.Web.DTO.Core.Tags;

public class KnowledgeBasePostTagDO : BaseDto
{
    public Guid Id { get; set; }

    public Guid KnowledgeBasePostId { get; set; }
    public KnowledgeBasePostDto KnowledgeBasePost { get; set; }

    public Guid TagId { get; set; }
    public TagDto Tag { get; set; }
}
