/*
 * Holds the choices of a modal that transfers an issue to Jira, and adds localized required-field
 * errors to the model state. ApplyModelErrors reads the Jira settings section and asks Jira which
 * fields the chosen project and issue type require. It flags priority, assignee and the configured
 * Tempo account field when Jira requires them and they are empty, and it flags project and type
 * whenever they are empty.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class JiraTransferIssueVM : ModalContentVM
{
    public Guid? IssueId { get; set; }

    [Required]
    [Display(Name = "Project")]
    public string? ProjectId { get; set; }

    [Required]
    [Display(Name = "Type")]
    public string? IssueTypeId { get; set; }

    [Display(Name = "Assignee person")]
    public string? JiraUserId { get; set; }

    [Display(Name = "Priority")]
    public string? JiraIssuePriorityId { get; set; }

    [Display(Name = "JIRA Account")]
    public string? JiraTempoUserId { get; set; }

    [Display(Name = "Components")]
    public List<string>? ComponentIds { get; set; }

    public JiraTransferIssueVM() : base("Issues/JiraTransferIssueView")
    {
    }

    public async Task ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer, ApiContext apiContext)
    {
        // The settings supply the id of the Tempo account field, which is compared against each
        // required Jira field below.
        var jiraConf = await apiContext.Configuration.GetSection<DTO.Settings.Configuration.JiraConfigurationDto>("jira");
        // ProjectId and IssueTypeId may still be empty here; the field configuration is fetched only
        // when both are set, and they are checked below.
        var fields = string.IsNullOrEmpty(ProjectId) || string.IsNullOrEmpty(IssueTypeId)
            ? null
            : (await apiContext.Jira.GetFieldConfiguration(ProjectId, IssueTypeId)).Content;

        var requiredMessage = localizer["This field is required!"].Value;

        // With no field configuration, only the project and type checks run. Because of the
        // else-if chain, each required field adds at most one error.
        if (fields != null)
        foreach (var required in fields.Where(x => x.Required))
        {
            if (string.IsNullOrEmpty(JiraIssuePriorityId) && required.FieldId == "priority")
            {
                modelState.AddModelError(nameof(JiraIssuePriorityId), requiredMessage);
            }
            else if (string.IsNullOrEmpty(JiraUserId) && required.FieldId == "assignee")
            {
                modelState.AddModelError(nameof(JiraUserId), requiredMessage);
            }
            else if (string.IsNullOrEmpty(JiraTempoUserId) && required.FieldId == jiraConf.JiraTempoAccountFieldId)
            {
                modelState.AddModelError(nameof(JiraTempoUserId), requiredMessage);
            }
        }

        if (string.IsNullOrEmpty(ProjectId))
        {
            modelState.AddModelError(nameof(ProjectId), requiredMessage);
        }

        if (string.IsNullOrEmpty(IssueTypeId))
        {
            modelState.AddModelError(nameof(IssueTypeId), requiredMessage);
        }
    }
}
