/*
 * Stores a reusable checklist entry definition: a formatted and a plain-text title and
 * description, colours, creator and creation time. The constructor gives every new instance a
 * fresh Guid.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.IssueChecklistItems
{
    public class IssueChecklistItemTemplate : BaseModel
    {
        public string Title { get; set; }

        /// <summary>
        /// Kept next to Title, but nothing here keeps the two in step, so callers must set both.
        /// </summary>
        public string TitlePlainText { get; set; }

        public string Description { get; set; }

        public string DescriptionPlainText { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }

        public Guid? CreatedById { get; set; }

        public UserIdentity CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }

        public IssueChecklistItemTemplate()
        {
            Id = Guid.NewGuid();
        }
    }
}
