/*
 * Links one user identity to one knowledge base post with a creation date and an integer MarkType;
 * both ids are nullable.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class KnowledgeBasePostMarkingEF : HorizonEntityBase
{

    public Guid? UserIdentityId { get; set; }
    public Guid? KnowledgeBasePostId { get; set; }
    public DateTime? CreatedDate { get; set; }
    public int MarkType { get; set; }

    public UserIdentityEF UserIdentity { get; set; }
    public KnowledgeBasePostEF KnowledgeBasePost { get; set; }
}
