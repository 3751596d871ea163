/*
 * Extends the issue widget model with a filter expression that is fixed at construction. The
 * two-argument constructor leaves the active state to the one-argument base constructor.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueRelatedIssuesWidgetVM : IssueWidgetVM
    {
        public IssueRelatedIssuesWidgetVM(Guid id, bool isActive, string filterExpression) : base(id, isActive)
        {
            FilterExpression = filterExpression;
        }

        public IssueRelatedIssuesWidgetVM(Guid id, string filterExpression) : base(id)
        {
            FilterExpression = filterExpression;
        }

        public string FilterExpression { get; }
    }
}
