/*
 * Relates a knowledge base post to a knowledge base, a category, a file attachment or a person
 * under a relation context. Every id is nullable, so any of these links may be empty.
 */
using System;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class KnowledgeBasePostRelationEF : HorizonEntityBase
{
    public KnowledgeBasePostRelationEF()
    {
    }

    public Guid? KnowledgeBasePostId { get; set; }

    public Guid? KnowledgeBaseId { get; set; }

    public Guid? KnowledgeBaseCategoryId { get; set; }

    public Guid? FileAttachmentId { get; set; }

    public Guid? PersonId { get; set; }

    /// <summary>
    /// KnowledgeBasePostRelationContextEF holds the reverse collection of these rows.
    /// </summary>
    public Guid? KnowledgeBasePostRelationContextId { get; set; }

    public KnowledgeBasePostEF KnowledgeBasePost { get; set; }

    public KnowledgeBaseEF KnowledgeBase { get; set; }

    public KnowledgeBaseCategoryEF KnowledgeBaseCategory { get; set; }

    public FileResourceEF FileAttachment { get; set; }

    public PersonEF Person { get; set; }

    public KnowledgeBasePostRelationContextEF KnowledgeBasePostRelationContext { get; set; }
}
