/*
 * Holds one row of report data: field and category labels, a double value with a count, an
 * optional grouping type number, and grouping and subgrouping object ids stored as strings.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.ReportDatas
{
    public class ReportData : BaseModel
    {
        public string Field { get; set; }
        public string CategoryField { get; set; }
        public double Data { get; set; }
        public int Count { get; set; }
        public string GroupingObjectId { get; set; }
        public int? GroupingObjectType { get; set; }
        public string SubgroupingObjectId { get; set; }
    }
}
