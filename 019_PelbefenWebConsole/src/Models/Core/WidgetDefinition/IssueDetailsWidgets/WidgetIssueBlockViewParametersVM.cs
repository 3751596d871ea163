/*
 * Parameters for the issue block panel in issue details, with one nullable flag per issue field
 * that controls whether it is shown. The parameterless constructor only sets PanelType and leaves
 * every flag null. The JSON constructor resolves each missing flag to a fixed default, so it never
 * leaves a flag null. The Display names on the flags label the form fields.
 */
using Newtonsoft.Json;

using Pelbefen.Shared.Dashboards.Widgets;

using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets
{
    public class WidgetIssueBlockViewParametersVM : WidgetIssueDetailsPanelParametersVM
    {
        public WidgetIssueBlockViewParametersVM() : base()
        {
            this.PanelType = IssuePanelType.IssueBlock;
        }

        public WidgetIssueBlockViewParametersVM(string _parmas) : base()
        {
            WidgetIssueBlockViewParametersVM paramsDto =
             JsonConvert.DeserializeObject<WidgetIssueBlockViewParametersVM>(_parmas) ;
            // PanelType comes from the JSON because this constructor calls base(), not this().
            // Without the key, PanelType is IssueBlock, set by the DTO's own constructor.
            this.PanelType = paramsDto.PanelType;

            // A flag that is null after deserialization, whether absent or explicitly null in the
            // JSON, takes a default. The default is true for every flag except DueDateSLA and
            // ChangeNumber, which default to false. For example, {"ShowIssueSubject":false} yields
            // Subject false, DueDateSLA and ChangeNumber false, and every other flag true.
            this.ShowIssueSubject =  paramsDto.ShowIssueSubject ?? true;
            this.ShowIssueCategory = paramsDto.ShowIssueCategory ?? true;
            this.ShowIssueStatus = paramsDto.ShowIssueStatus ?? true;
            this.ShowJiraIssueStatus = paramsDto.ShowJiraIssueStatus ?? true;
            this.ShowJiraIssueLink = paramsDto.ShowJiraIssueLink ?? true;
            this.ShowIssuePriority = paramsDto.ShowIssuePriority ?? true;
            this.ShowJiraIssuePriority = paramsDto.ShowJiraIssuePriority ?? true;
            this.ShowIssueImpact = paramsDto.ShowIssueImpact ?? true;
            this.ShowIssueUrgency = paramsDto.ShowIssueUrgency ?? true;
            this.ShowIssuCreatedDate = paramsDto.ShowIssuCreatedDate ?? true;
            this.ShowIssuDueDate = paramsDto.ShowIssuDueDate ?? true;
            // This is one of the two flags that stay hidden unless the JSON turns them on.
            this.ShowIssuDueDateSLA = paramsDto.ShowIssuDueDateSLA ?? false;
            this.ShowIssuSuspendedToDate = paramsDto.ShowIssuSuspendedToDate ?? true;
            this.ShowIssuClosedDate = paramsDto.ShowIssuClosedDate ?? true;
            this.ShowIssuTags = paramsDto.ShowIssuTags ?? true;
            this.ShowIssueChangeNumber= paramsDto.ShowIssueChangeNumber ?? false;
        }

        [Display(Name = "Subject")]
        public bool? ShowIssueSubject { get; set; }

        [Display(Name = "Category")]
        public bool? ShowIssueCategory { get; set; }

        [Display(Name = "Status")]
        public bool? ShowIssueStatus { get; set; }

        [Display(Name = "Jira Status")]
        public bool? ShowJiraIssueStatus { get; set; }
        [Display(Name = "Jira link")]
        public bool? ShowJiraIssueLink { get; set; }

        [Display(Name = "Priority")]
        public bool? ShowIssuePriority { get; set; }

        [Display(Name = "Jira Priority")]
        public bool? ShowJiraIssuePriority { get; set; }

        [Display(Name = "Impact")]
        public bool? ShowIssueImpact { get; set; }

        [Display(Name = "Urgency")]
        public bool? ShowIssueUrgency { get; set; }

        [Display(Name = "Created date")]
        public bool? ShowIssuCreatedDate { get; set; }

        [Display(Name = "Due date")]
        public bool? ShowIssuDueDate { get; set; }

        [Display(Name = "Due date SLA")]
        public bool? ShowIssuDueDateSLA { get; set; }

        [Display(Name = "Suspended to date")]
        public bool? ShowIssuSuspendedToDate { get; set; }

        [Display(Name = "Closed date")]
        public bool? ShowIssuClosedDate { get; set; }

        [Display(Name = "Tags")]
        public bool? ShowIssuTags { get; set; }

        [Display(Name = "Change number")]
        public bool? ShowIssueChangeNumber { get;set; }

    }
}
