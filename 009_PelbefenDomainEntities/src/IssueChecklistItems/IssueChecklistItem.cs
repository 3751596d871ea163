/*
 * Holds one checklist entry: title, description, author, creation and completion details, an
 * optional order index and display colours. The constructor gives each new instance its own Guid.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.IssueChecklistItems
{
    public class IssueChecklistItem : BaseModel
    {
        public string Title { get; set; }

        public string Description { get; set; }
        
        public Guid? AuthorId { get; set; }

        public Users.Person Author { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? CompletedDate { get; set; }

        public Users.Person CompletedBy { get; set; }

        public Guid? CompletedById { get; set; }

        public int? OrderIndex { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }

        public IssueChecklistItem()
        {
            // The Id is set at construction, so a new item already has a unique key before it is
            // stored. Code that sets Id afterwards replaces it.
            Id = Guid.NewGuid();
        }
    }
}
