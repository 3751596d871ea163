/*
 * Parameters holding the same four values as WidgetCreateIssueButtonData, where IssueTypeId is a
 * non-nullable Guid.
 */
using System;
namespace Pelbefen.Shared.Dashboards.Widgets
{
    public class WidgetCreateIssueButtonParameters : WidgetParameters
    {
        public string Text { get; set; }
        public string ButtonText { get; set; }
        public string Color { get; set; }
        public Guid IssueTypeId { get; set; }

    }
}
