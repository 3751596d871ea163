/*
 * Holds one issue status's statistic for display: its id, color, name, an integer Time and a
 * Percentage. The DTO constructor copies them field by field; the parameterless one leaves
 * defaults.
 */
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueStatusStatisticWidgetVM
    {
        public Guid IssueStatusId { get; set; }
        public string Color { get; set; }
        public string Name { get; set; }
        public int Time { get; set; }
        public double Percentage { get; set; }

        public IssueStatusStatisticWidgetVM()
        { }

        public IssueStatusStatisticWidgetVM(IssueStatusStatisticWidgetDto dto)
        {
            IssueStatusId = dto.IssueStatusId;
            Color = dto.Color;
            Name = dto.Name;
            Time = dto.Time;
            Percentage = dto.Percentage;
        }
    }
}
