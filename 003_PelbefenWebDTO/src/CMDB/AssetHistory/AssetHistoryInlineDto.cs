/*
 * Flat history row that uses strings in place of the nested objects of AssetHistoryDto: an int
 * Type, a title and subtitle, old and new text, a date, an author, and an optional system
 * attribute code.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetHistory
{
    public class AssetHistoryInlineDto : BaseDto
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
    }



}
