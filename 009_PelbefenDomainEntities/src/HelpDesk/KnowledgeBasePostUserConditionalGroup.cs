/*
 * Join row linking a knowledge base post to a user conditional group. Both ids are non-nullable,
 * so each row names exactly one post and one group.
 */
using System;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk;

public class KnowledgeBasePostUserConditionalGroup : BaseModel
{
    public Guid KnowledgeBasePostId { get; set; }
    public Guid UserConditionalGroupId { get; set; }

    public KnowledgeBasePost KnowledgeBasePost { get; set; }
    public UserConditionalGroup UserConditionalGroup { get; set; }
}
