using Pelbefen.Shared.Dashboards.Widgets;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    /// <summary>
    /// The issue details page: the issue, what to open on arrival (questionnaire, workflow form,
    /// an approval of the current person) and how workflow stage actions limit its widgets.
    /// </summary>
    public class IssueDetailsVM
    {
        public IssueVM Issue { get; set; }

        public Guid? DashboardId { get; set; }

        public Guid? IssueTypeCode { get; set; }

        public bool HasQuestionnaire { get; set; }

        public bool OpenQuestionnaire { get; set; }

        public bool OpenWorkflowForm { get; set; }

        /// <summary>
        /// The EventType number of the action the page was opened for, if any.
        /// </summary>
        public int? IssueAction { get; set; }

        public Guid? IssueApprovalIdToOpen { get; set; }

        public Guid? WorkflowFormId { get; set; }

        public bool ObservingByLoggedUser { get; set; }

        public bool IsIssueServiceByWorkflowStageActions { get; set; }

        public List<IssuePanelType> WidgetsExcludedFromStageActionDisabling { get; set; } = new();

        public Guid? AssessmentOnChangeViewDefinitionId { get; set; }

        public Guid? OpinionOnChangeGridViewDefinitionId { get; set; }
    }
}
