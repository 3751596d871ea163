/*
 * Flattened history entry for inline display: an integer type, title and subtitle, date and author
 * name as text, optional rule reference, and old and new values as raw text, IDs and translated
 * text.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueHistory
{
    public class IssueHistoryInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public int Type { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string OldValueText { get; set; }
        public string NewValueText { get; set; }
        public DateTime? Date { get; set; }
        public string Author { get; set; }
        public Guid? SystemAttributeCode { get; set; }
        public Guid? RuleDefinitionId { get; set; }
        public string RuleDefinitionName { get; set; }
        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }
        /// <summary>
        /// Translated variants sit beside the raw OldValueText and NewValueText.
        /// </summary>
        public string OldValueTextTranslated { get; set; }
        public string NewValueTextTranslated { get; set; }

    }
}
