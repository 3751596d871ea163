using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueStatusStatisticViewWidgetDto : BaseDto
    {
        public List<IssueStatusStatisticWidgetDto> IssueStatuses { get; set; }
    }

    /// <summary>
    /// One slice of the status chart.
    /// </summary>
    public class IssueStatusStatisticWidgetDto
    {
        /// <summary>
        /// Issue status Id
        /// </summary>
        public Guid IssueStatusId { get; set; }
        /// <summary>
        /// Issue status Hex color
        /// </summary>
        public String Color { get; set; }
        /// <summary>
        /// Issue status name (translated)
        /// </summary>
        public String Name { get; set; }
        /// <summary>
        /// Count Issue
        /// </summary>
        public int Time { get; set; }
        /// <summary>
        /// Percentage count
        /// </summary>
        public double Percentage { get; set; }
    }
}
