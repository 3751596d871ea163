/*
 * One entry of an item's history: an integer kind, title and subtitle, old and new values as text,
 * date, author and an optional system attribute code.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory
{
    public class ConfigurationItemHistoryInlineDto : BaseDto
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
