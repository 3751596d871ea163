/*
 * Builds the recipient choices for an SMS notification, each pairing a localized label with a
 * token string. Every token starts with a plus sign except the issue's own reporter organization,
 * which uses @ instead. The issue's own roles come first, followed by the same role set under four
 * related-issue scopes whose labels join a scope label to a role label. A parameterless
 * constructor yields an empty list instead. Nothing here resolves the tokens; the class only
 * produces the strings and their display texts.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

/// <summary>
/// Compared with the portal recipient list, this one adds reporter organization and service
/// companies, and leaves out the comment-mention and comment-author roles.
/// </summary>
public class SMSRecipientsVM
{
    /// <summary>
    /// Holds 52 entries when built with a localizer: 12 for the issue itself, then 10 each under
    /// ChildIssues.All, ChildIssues.LastAssigned, ParentIssues.All and ParentIssues.LastAssigned,
    /// in that order. For example, index 12 is the first related row, with token
    /// +{ChildIssues.All.IssueAuthor}, and index 51 is the last, with token
    /// +{ParentIssues.LastAssigned.IssueAssigneeGroup}.
    /// </summary>
    public List<SelectListItem> Items { get; set; } = default!;

    /// <summary>
    /// Leaves Items as an empty list rather than null, so a view that iterates it shows no choices
    /// instead of throwing on a null reference.
    /// </summary>
    public SMSRecipientsVM()
    {
        // A fresh list per instance, so adding to one model's Items never touches another's.
        Items = new List<SelectListItem>();
    }

    /// <summary>
    /// Labels come from SMS-prefixed keys, and related rows prepend the shared ChildIssueAll,
    /// ChildIssueLastAssigned, ParentIssueAll or ParentIssueLastAssigned text with no separator.
    /// Doubled braces in $-strings are escapes, so $"+{{IssueObservers.LastAssigned}}" gives
    /// +{IssueObservers.LastAssigned}, the same shape as the plain literals. Keys and tokens are
    /// not spelled alike: SMSServiceCompanies.All maps to IssueServiceCompanies.All, and
    /// SMSAssigneeGroup to AssigneeGroup at the top but IssueAssigneeGroup under each related
    /// scope. The @ prefix is used only for the issue's own reporter organization; related scopes
    /// write it with a plus sign.
    /// </summary>
    public SMSRecipientsVM(IStringLocalizer localizer)
    {
        //Singled persons and groups
        Items = new List<SelectListItem>()
        {
            new SelectListItem(){ Text = localizer["SMSIssueAuthor"].Value, Value = "+{IssueAuthor}" },
            new SelectListItem(){ Text = localizer["SMSIssueReporter"].Value, Value = "+{IssueReporter}" },
            new SelectListItem(){ Text = localizer["SMSIssueServiceRecipient"].Value, Value = "+{IssueServiceRecipient}" },
            new SelectListItem(){ Text = localizer["SMSIssueReporterOrganization"].Value, Value = "@{IssueReporterOrganization}" },
            new SelectListItem(){ Text = localizer["SMSIssueAssigneePersons.All"].Value, Value = $"+{{IssueAssigneePersons.All}}" },
            new SelectListItem(){ Text = localizer["SMSIssueAssigneePersons.LastAssigned"].Value, Value = $"+{{IssueAssigneePersons.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["SMSIssueObservers.All"].Value, Value = "+{IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["SMSIssueObservers.LastAssigned"].Value, Value = $"+{{IssueObservers.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["SMSServiceCompanies.All"].Value, Value = $"+{{IssueServiceCompanies.All}}" },
            new SelectListItem(){ Text = localizer["SMSServiceCompanies.LastAssigned"].Value, Value = $"+{{IssueServiceCompanies.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["SMSAssigneeGroup"].Value, Value = $"+{{AssigneeGroup}}" },
            new SelectListItem(){ Text = localizer["SMSIssueApprovalPerson.LastAssigned"].Value, Value = $"+{{IssueApprovalPerson.LastAssigned}}" },

            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueAuthor"].Value, Value = $"+{{ChildIssues.All.IssueAuthor}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueReporter"].Value, Value = $"+{{ChildIssues.All.IssueReporter}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueReporterOrganization"].Value, Value = $"+{{ChildIssues.All.IssueReporterOrganization}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueAssigneePersons.All"].Value, Value = $"+{{ChildIssues.All.IssueAssigneePersons.All}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueAssigneePersons.LastAssigned"].Value, Value = $"+{{ChildIssues.All.IssueAssigneePersons.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueObservers.All"].Value, Value = "+{ChildIssues.All.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSIssueObservers.LastAssigned"].Value, Value = $"+{{ChildIssues.All.IssueObservers.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSServiceCompanies.All"].Value, Value = $"+{{ChildIssues.All.IssueServiceCompanies.All}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSServiceCompanies.LastAssigned"].Value, Value = $"+{{ChildIssues.All.IssueServiceCompanies.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["SMSAssigneeGroup"].Value, Value = $"+{{ChildIssues.All.IssueAssigneeGroup}}" },

            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueAuthor"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueAuthor}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueReporter"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueReporter}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueReporterOrganization"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueReporterOrganization}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueAssigneePersons.All"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueAssigneePersons.All}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueAssigneePersons.LastAssigned"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueAssigneePersons.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueObservers.All"].Value, Value = "+{ChildIssues.LastAssigned.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSIssueObservers.LastAssigned"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueObservers.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSServiceCompanies.All"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueServiceCompanies.All}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSServiceCompanies.LastAssigned"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueServiceCompanies.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["SMSAssigneeGroup"].Value, Value = $"+{{ChildIssues.LastAssigned.IssueAssigneeGroup}}" },

            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueAuthor"].Value, Value = $"+{{ParentIssues.All.IssueAuthor}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueReporter"].Value, Value = $"+{{ParentIssues.All.IssueReporter}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueReporterOrganization"].Value, Value = $"+{{ParentIssues.All.IssueReporterOrganization}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueAssigneePersons.All"].Value, Value = $"+{{ParentIssues.All.IssueAssigneePersons.All}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueAssigneePersons.LastAssigned"].Value, Value = $"+{{ParentIssues.All.IssueAssigneePersons.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueObservers.All"].Value, Value = "+{ParentIssues.All.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSIssueObservers.LastAssigned"].Value, Value = $"+{{ParentIssues.All.IssueObservers.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSServiceCompanies.All"].Value, Value = $"+{{ParentIssues.All.IssueServiceCompanies.All}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSServiceCompanies.LastAssigned"].Value, Value = $"+{{ParentIssues.All.IssueServiceCompanies.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["SMSAssigneeGroup"].Value, Value = $"+{{ParentIssues.All.IssueAssigneeGroup}}" },

            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueAuthor"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueAuthor}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueReporter"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueReporter}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueReporterOrganization"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueReporterOrganization}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueAssigneePersons.All"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueAssigneePersons.All}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueAssigneePersons.LastAssigned"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueAssigneePersons.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueObservers.All"].Value, Value = "+{ParentIssues.LastAssigned.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSIssueObservers.LastAssigned"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueObservers.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSServiceCompanies.All"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueServiceCompanies.All}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSServiceCompanies.LastAssigned"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueServiceCompanies.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["SMSAssigneeGroup"].Value, Value = $"+{{ParentIssues.LastAssigned.IssueAssigneeGroup}}" },
        };
    }
}
