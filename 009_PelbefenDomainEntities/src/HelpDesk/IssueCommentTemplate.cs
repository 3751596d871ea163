/*
 * Reusable comment text that may have an author and a linked knowledge base post. It has flags for
 * internal entries and default use, an ordering index, and a list of conditions.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCommentTemplate : BaseModel
    {
        public string Name { get; set; }
        public PersonEF Author { get; set; }
        public Guid? AuthorId { get; set; }
        public string Content { get; set; }
        public Guid? KnowledgeBasePostId { get; set; }
        public KnowledgeBasePost KnowledgeBasePost { get; set; }
        public bool IsInternalEntry { get; set; }
        public bool IsDefault { get; set; }
        public int OrderIndex { get; set; }

        /// <summary>
        /// The constructor does not initialize this list, so it is null until assigned; each
        /// condition points back through IssueCommentTemplateId.
        /// </summary>
        public List<IssueCommentTemplateCondition> IssueCommentTemplateCondition { get; set; }

        public IssueCommentTemplate()
        {
            
        }
    }
}
