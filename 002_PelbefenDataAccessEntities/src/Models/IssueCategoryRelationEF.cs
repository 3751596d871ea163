
/*
 * Links one issue category to related items: a knowledge base, a knowledge base category or post,
 * a priority, a status, a tag or a configuration item. Only IssueCategoryId is required and every
 * other Id is nullable, so this class lets a row set any mix of them, including none.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCategoryRelationEF : HorizonEntityBase
    {
        public System.Guid IssueCategoryId { get; set; }
        public Nullable<System.Guid> KnowledgeBaseId { get; set; }
        public Nullable<System.Guid> KnowledgeBaseCategoryId { get; set; }
        public Nullable<System.Guid> KnowledgeBasePostId { get; set; }
        public Nullable<System.Guid> IssuePriorityId { get; set; }
        public Nullable<System.Guid> IssueStatusId { get; set; }
        public Nullable<System.Guid> TagId { get; set; }
        public Nullable<System.Guid> ConfigurationItemId { get; set; }
    
        public IssueCategoryEF IssueCategory { get; set; }
        public KnowledgeBaseEF KnowledgeBase { get; set; }
        public KnowledgeBaseCategoryEF KnowledgeBaseCategory { get; set; }
        public KnowledgeBasePostEF KnowledgeBasePost { get; set; }
        public IssuePriorityEF IssuePriority { get; set; }
        public IssueStatusEF IssueStatus { get; set; }
        /// <summary>
        /// Tag is written as Tags.TagEF because TagEF lives in the Tags namespace, which this file
        /// does not import.
        /// </summary>
        public Tags.TagEF Tag { get; set; }
        public ConfigurationItemEF ConfigurationItem { get; set; }
    }
}
