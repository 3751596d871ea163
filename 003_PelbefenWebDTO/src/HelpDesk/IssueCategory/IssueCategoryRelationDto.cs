/*
 * One relation row from a category. The non-nullable IssueCategoryId is the anchor, and each
 * linked item is a nullable id: knowledge base, knowledge base category, post, priority, status,
 * tag or configuration item.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory
{
    public class IssueCategoryRelationDto
        : BaseDto
    {
        public Guid IssueCategoryId { get; set; }
        public Guid? KnowledgeBaseId { get; set; }
        public Guid? KnowledgeBaseCategoryId { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public Guid? IssuePriorityId { get; set; }
        public Guid? IssueStatusId { get; set; }
        public Guid? TagId { get; set; }
        public Guid? ConfigurationItemId { get; set; }
    }
}
