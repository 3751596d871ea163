/*
 * A checklist item template. Title and Description each come with a separate plain text version,
 * alongside the creation date and colors.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate
{
    public class IssueChecklistItemTemplateDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string TitlePlainText { get; set; }

        public string Description { get; set; }

        public string DescriptionPlainText { get; set; }

        public DateTime CreatedDate { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }
    }
}
