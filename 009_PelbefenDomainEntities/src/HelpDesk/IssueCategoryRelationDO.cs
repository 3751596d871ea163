/*
 * Links one issue category to optional related records: a knowledge base, its category or post, a
 * priority, a status, a tag and a configuration item. Each link is a nullable Guid paired with a
 * navigation property.
 */
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCategoryRelationDO : BaseModel
    {
        /// <summary>
        /// This key is not nullable, so every row belongs to a category; each of the other keys may
        /// be null on its own.
        /// </summary>
        public Guid IssueCategoryId { get; set; }

        public Guid? KnowledgeBaseId { get; set; }
        public Guid? KnowledgeBaseCategoryId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public Guid? IssueStatusId { get; set; }
        public Guid? TagId { get; set; }
        public Guid? ConfigurationItemId { get; set; }

        public KnowledgeBase KnowledgeBase { get; set; }
        public KnowledgeBaseCategory KnowledgeBaseCategory { get; set; }
        public KnowledgeBasePost KnowledgeBasePost { get; set; }
        public IssuePriority IssuePriority { get; set; }
        public IssueStatus IssueStatus { get; set; }
        public Tag Tag { get; set; }
        public ConfigurationItem ConfigurationItem { get; set; }

        public IssueCategoryRelationDO()
        {

        }
    }
}
