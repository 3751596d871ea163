/*
 * Builds the fixed list of recipient choices for a portal notification, each pairing a localized
 * label with an id{...} token. The first rows name roles on the issue itself; the rest repeat a
 * smaller role set under four related-issue scopes. Labels for those related rows are a scope
 * label joined to a role label. The class only builds these strings and resolves none of them.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

/// <summary>
/// Has no parameterless constructor, so it can be created only with a localizer, as Translate in
/// the portal template model does.
/// </summary>
public class PortalRecipientsVM
{
    /// <summary>
    /// Holds 39 entries in a fixed order: 11 for the issue itself, then 7 each under
    /// ChildIssues.All, ChildIssues.LastAssigned, ParentIssues.All and ParentIssues.LastAssigned.
    /// </summary>
    public List<SelectListItem> Items { get; set; } = default!;

    /// <summary>
    /// Every label is read from the localizer while this runs, so the texts are fixed at
    /// construction and a new instance is needed to show them in another language.
    /// </summary>
    public PortalRecipientsVM(IStringLocalizer localizer)
    {
        // Plain and interpolated literals give the same shape: in $"id{{AssigneeGroup}}" the
        // doubled braces are escapes, yielding id{AssigneeGroup}. Related labels are plain
        // concatenation, for example the ChildIssueAll text directly followed by the
        // WWWIssueAuthor text, so any spacing must come from the resources. Related rows cover
        // only author, reporter, assignee persons, observers and the assignee group. The group
        // token differs by scope: AssigneeGroup at the top but IssueAssigneeGroup under
        // ChildIssues and ParentIssues, though both use the WWWAssigneeGroup label.
        Items = new List<SelectListItem>()
        {
            new SelectListItem(){ Text = localizer["WWWIssueAuthor"].Value, Value = "id{IssueAuthor}" },
            new SelectListItem(){ Text = localizer["WWWIssueReporter"].Value, Value = "id{IssueReporter}" },
            new SelectListItem(){ Text = localizer["WWWIssueServiceRecipient"].Value, Value = "id{IssueServiceRecipient}" },
            new SelectListItem(){ Text = localizer["WWWIssueAssigneePersons.All"].Value, Value = "id{IssueAssigneePersons.All}" },
            new SelectListItem(){ Text = localizer["WWWIssueAssigneePersons.LastAssigned"].Value, Value = "id{IssueAssigneePersons.LastAssigned}" },
            new SelectListItem(){ Text = localizer["WWWIssueObservers.All"].Value, Value = "id{IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["WWWIssueObservers.LastAssigned"].Value, Value = "id{IssueObservers.LastAssigned}" },
            new SelectListItem(){ Text = localizer["WWWAssigneeGroup"].Value, Value = $"id{{AssigneeGroup}}" },
            new SelectListItem(){ Text = localizer["WWWIssueApprovalPerson.LastAssigned"].Value, Value = $"id{{IssueApprovalPerson.LastAssigned}}" },
            new SelectListItem(){ Text = localizer["WWWIssueCommentMentionsPerson.LastAdded"].Value, Value = "id{IssueCommentMentionsPerson.LastAdded}" },
            new SelectListItem(){ Text = localizer["WWWIssueCommentAuthor.LastAdded"].Value, Value = "id{IssueCommentAuthor.LastAdded}" },
                                
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueAuthor"].Value, Value = "id{ChildIssues.All.IssueAuthor}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueReporter"].Value, Value = "id{ChildIssues.All.IssueReporter}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueAssigneePersons.All"].Value, Value = "id{ChildIssues.All.IssueAssigneePersons.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueAssigneePersons.LastAssigned"].Value, Value = "id{ChildIssues.All.IssueAssigneePersons.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueObservers.All"].Value, Value = "id{ChildIssues.All.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWIssueObservers.LastAssigned"].Value, Value = "id{ChildIssues.All.IssueObservers.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ChildIssueAll"].Value + localizer["WWWAssigneeGroup"].Value, Value = "id{ChildIssues.All.IssueAssigneeGroup}" },

            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueAuthor"].Value, Value = "id{ChildIssues.LastAssigned.IssueAuthor}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueReporter"].Value, Value = "id{ChildIssues.LastAssigned.IssueReporter}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueAssigneePersons.All"].Value, Value = "id{ChildIssues.LastAssigned.IssueAssigneePersons.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueAssigneePersons.LastAssigned"].Value, Value = "id{ChildIssues.LastAssigned.IssueAssigneePersons.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueObservers.All"].Value, Value = "id{ChildIssues.LastAssigned.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWIssueObservers.LastAssigned"].Value, Value = "id{ChildIssues.LastAssigned.IssueObservers.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ChildIssueLastAssigned"].Value + localizer["WWWAssigneeGroup"].Value, Value = "id{ChildIssues.LastAssigned.IssueAssigneeGroup}" },

            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueAuthor"].Value, Value = "id{ParentIssues.All.IssueAuthor}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueReporter"].Value, Value = "id{ParentIssues.All.IssueReporter}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueAssigneePersons.All"].Value, Value = "id{ParentIssues.All.IssueAssigneePersons.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueAssigneePersons.LastAssigned"].Value, Value = "id{ParentIssues.All.IssueAssigneePersons.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueObservers.All"].Value, Value = "id{ParentIssues.All.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWIssueObservers.LastAssigned"].Value, Value = "id{ParentIssues.All.IssueObservers.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ParentIssueAll"].Value + localizer["WWWAssigneeGroup"].Value, Value = "id{ParentIssues.All.IssueAssigneeGroup}" },

            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueAuthor"].Value, Value = "id{ParentIssues.LastAssigned.IssueAuthor}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueReporter"].Value, Value = "id{ParentIssues.LastAssigned.IssueReporter}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueAssigneePersons.All"].Value, Value = "id{ParentIssues.LastAssigned.IssueAssigneePersons.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueAssigneePersons.LastAssigned"].Value, Value = "id{ParentIssues.LastAssigned.IssueAssigneePersons.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueObservers.All"].Value, Value = "id{ParentIssues.LastAssigned.IssueObservers.All}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWIssueObservers.LastAssigned"].Value, Value = "id{ParentIssues.LastAssigned.IssueObservers.LastAssigned}" },
            new SelectListItem(){ Text = localizer["ParentIssueLastAssigned"].Value + localizer["WWWAssigneeGroup"].Value, Value = "id{ParentIssues.LastAssigned.IssueAssigneeGroup}" },
        };
    }
}
