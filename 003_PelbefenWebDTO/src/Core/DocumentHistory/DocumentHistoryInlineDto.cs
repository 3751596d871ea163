/*
 * Flat history entry with an integer type, title and subtitle, old and new value text, a date, an
 * author as plain text and an optional system attribute code.
 */
using System;

namespace Pelbefen.Web.DTO.Core.DocumentHistory
{
    public class DocumentHistoryInlineDto : DTO.Common.BaseDto
    {
        public Guid Id { get; set; }
        public int Type { get; set; }
        public string? Title { get; set; }
        public string? Subtitle { get; set; }
        public string? OldValueText { get; set; }
        public string? NewValueText { get; set; }
        public DateTime? Date { get; set; }
        public string? Author { get; set; }
        public Guid? SystemAttributeCode { get; set; }
    }
}
