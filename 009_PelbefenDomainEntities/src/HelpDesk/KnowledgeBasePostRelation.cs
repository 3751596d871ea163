/*
 * Links a knowledge base post to a knowledge base, a category, a file attachment or a person, with
 * an optional context describing the kind of relation. Every foreign key is nullable, and nothing
 * in the class requires any particular one to be set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePostRelation : BaseModel
	{
        public Guid? KnowledgeBasePostId { get; set; }        
        public Guid? KnowledgeBaseId { get; set; }        
        public Guid? KnowledgeBaseCategoryId { get; set; }        
        public Guid? FileAttachmentId { get; set; }        
        public Guid? PersonId { get; set; }        
        public Guid? KnowledgeBasePostRelationContextId { get; set; }        
        public KnowledgeBaseCategory KnowledgeBaseCategory { get; set; }
        public KnowledgeBasePost KnowledgeBasePost { get; set; }        
        public KnowledgeBase KnowledgeBase { get; set; }        
        public FileResource FileAttachment { get; set; }        
        public Person Person { get; set; }        
        public KnowledgeBasePostRelationContext KnowledgeBasePostRelationContext { get; set; }        
    }
}
