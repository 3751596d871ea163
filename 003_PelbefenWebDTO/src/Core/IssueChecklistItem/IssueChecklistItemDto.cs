/*
 * A checklist item on an issue, with title, description, colors and an optional order index. It
 * has a nullable CompletedDate alongside the person who completed it.
 */
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItem
{
    public class IssueChecklistItemDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime? CompletedDate { get; set; }

        public PersonDto CompletedBy { get; set; }

        public int? OrderIndex { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }
    }
}
