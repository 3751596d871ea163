/*
 * Builds the dropdown choices for a comment's author. Each item shows localized text and carries a
 * #{...} placeholder string as its value instead of a fixed person. The list is filled in the
 * constructor, so a localizer must be supplied there.
 */
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class CommentAuthorsVM
{
    public List<SelectListItem> Items { get; set; }
    public CommentAuthorsVM(IStringLocalizer localizer)
    {
        Items = [
            new SelectListItem { Text = localizer["CommentIssueAssigneePersons.LastAssigned"].Value, Value = "#{IssueAssigneePersons.LastAssigned}"},
            new SelectListItem { Text = localizer["CommentIssueAuthor"].Value,                       Value = "#{IssueAuthor}"},
            new SelectListItem { Text = localizer["CommentIssueReporter"].Value,                     Value = "#{IssueReporter}"}
        ];
    }
}
