/*
 * Describes a reusable issue comment text with an optional author and knowledge base post,
 * internal and default flags, an order index and a virtual collection of conditions. Its templates
 * can be ordered by OrderIndex.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion.Internal;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCommentTemplateEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public PersonEF Author { get; set; }
        public Nullable<System.Guid> AuthorId { get; set; }
        public string Content { get; set; }
        public Nullable<System.Guid> KnowledgeBasePostId { get; set; }
        public KnowledgeBasePostEF KnowledgeBasePost { get; set; }
        public bool IsInternalEntry { get; set; }
        public bool IsDefault { get; set; }
        public int OrderIndex { get; set; }
    
        public virtual System.Collections.Generic.ICollection<IssueCommentTemplateConditionEF> IssueCommentTemplateCondition { get; set; }
    }
}
