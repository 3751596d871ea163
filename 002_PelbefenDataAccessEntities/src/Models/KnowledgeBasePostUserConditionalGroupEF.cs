/*
 * Join row linking one knowledge base post to one user conditional group; both ids are
 * non-nullable Guids.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class KnowledgeBasePostUserConditionalGroupEF : HorizonEntityBase
{
    public Guid KnowledgeBasePostId { get; set; }
    public Guid UserConditionalGroupId { get; set; }

    public KnowledgeBasePostEF KnowledgeBasePost { get; set; }
    public UserConditionalGroupEF UserConditionalGroup { get; set; }
}
