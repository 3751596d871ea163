/*
 * Expands comment placeholders in a rule action's text for one issue. Comments are loaded through
 * context.IssueCommentRepository only when the text mentions IssueComments. Fixed LastAdded and
 * BeforeLastAdded placeholders take their fields from the last and second-to-last entries of that
 * list. Each $...{...IssueComments.All...} template is repeated once per comment; it can be
 * reversed by date, can drop internal entries, and can be split into internal, reporter and
 * assignee formats. When there are no comments, every recognised placeholder becomes an empty
 * string. The encodeHtml field decides whether author-supplied values are HTML-encoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public partial class IssueAction
{
    /// <summary>
    /// Returns the value HTML-encoded when the encodeHtml field is set and unchanged otherwise. It
    /// is used for author-supplied comment fields; dates, status names and priority names skip it.
    /// </summary>
    private string EncodeCommentValue(string value)
    {
        return encodeHtml ? HttpUtility.HtmlEncode(value) : value;
    }

    public async Task<string> IssueDescriptionPlaceholdersAdvanced(string text, Issue issue, LanguageCode userLanguage)
    {
        // Null or empty text yields an empty string rather than null, and issue is not read in
        // that case.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var issueDescription = text;

        List<IssueCommentDAORepository.IssueCommentPlaceholderFieldsData> issueComments = null;
        // The repository is queried only when IssueComments appears somewhere in the text.
        // Otherwise issueComments stays null and the else branch below runs, where its
        // replacements find nothing to remove.
        if (issueDescription.Contains("IssueComments"))
        {
            issueComments = await context.IssueCommentRepository.GetIssueCommentPlaceholderFieldsDataList(issue.Id);
        }

        // Both a null list (no lookup) and an empty list (the issue has no comments) take the else
        // branch. LastAdded values come from the final element in the order the repository
        // returned the list.
        if (issueComments != null && issueComments.Any())
        {
            // Replace the issue comments placeholders
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Content}", encodeHtml ? HttpUtility.HtmlEncode(issueComments.Last().Content) : issueComments.Last().Content);
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.ContentPlainText}", EncodeCommentValue(issueComments.Last().ContentPlainText));
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.Name}", EncodeCommentValue(issueComments.Last().AuthorName ?? issueComments.Last().AuthorEmail));
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.Phone}", EncodeCommentValue(issueComments.Last().AuthorPhone));
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.JobTitle}", EncodeCommentValue(issueComments.Last().AuthorJobTitle));
            // Uses DateTime.ToString in the current culture's default format, unlike the All
            // templates, which use ToDisplayDateTime. Neither this value nor StatusName is
            // encoded.
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.CreationDate}", issueComments.Last().CreatedDate.ToString());
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.StatusName}", issueComments.Last().StatusName);
            // The priority lookup runs only when its placeholder is present. If the last comment
            // has no priority name, the issue's priority name in userLanguage is fetched instead,
            // so the placeholder is still filled.
            if (issueDescription.Contains("{IssueComments.LastAdded.PriorityName}"))
            {
                var priorityName = issueComments.Last().PriorityName;
                if (string.IsNullOrEmpty(priorityName))
                {
                    priorityName = await context.IssueRepository.GetIssuePriorityName(issue.Id, userLanguage);
                }
                issueDescription = issueDescription.Replace("{IssueComments.LastAdded.PriorityName}", priorityName);
            }

            IssueCommentDAORepository.IssueCommentPlaceholderFieldsData? lastButOneComment = null;
            // Skip(Count - 2).Take(1) picks the element at index Count - 2. With 5 comments it
            // skips 3 and returns the fourth. With a single comment, the BeforeLastAdded
            // placeholders are cleared below instead.
            if (issueComments.Count() >= 2)
            {
                lastButOneComment = issueComments.Skip(issueComments.Count() - 2).Take(1).FirstOrDefault();
            }
            if (lastButOneComment != null)
            {
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Content}", encodeHtml ? HttpUtility.HtmlEncode(lastButOneComment.Content) : lastButOneComment.Content);
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Name}", EncodeCommentValue(lastButOneComment.AuthorName ?? lastButOneComment.AuthorEmail));
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Phone}", EncodeCommentValue(lastButOneComment.AuthorPhone));
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.JobTitle}", EncodeCommentValue(lastButOneComment.AuthorJobTitle));
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.CreationDate}", lastButOneComment.CreatedDate.ToString());
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.StatusName}", lastButOneComment.StatusName);
            }
            else
            {
                // With fewer than two comments, the BeforeLastAdded placeholders are cleared so
                // that no raw braces remain in the output.
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Content}", "");
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Name}", "");
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Phone}", "");
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.JobTitle}", "");
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.CreationDate}", "");
                issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.StatusName}", "");
            }


            // Process IssueComments.All.* placeholders with sorting and filtering
            var allCommentsRegex = new Regex(@"\$(DESC)?\{[^{}]*IssueComments\.All[^{}]*\}(.IncludeInternalEntries\(\))?");
            // The pattern matches $ or $DESC, then one brace pair with no nested braces whose text
            // contains IssueComments.All, then an optional IncludeInternalEntries() suffix. For
            // example, $DESC{IssueComments.All.Person.Name:
            // IssueComments.All.Content<br>}.IncludeInternalEntries() is a single match.
            if (allCommentsRegex.IsMatch(issueDescription))
            {
                var allCommentsMatches = allCommentsRegex.Matches(issueDescription);
                // Matches are collected once, before any replacement. Text inserted from comments
                // is therefore not scanned again for new templates.
                for (int i = 0; i < allCommentsMatches.Count(); i++)
                {
                    var allCommentsPlaceholderText = allCommentsMatches[i].Value;
                    // Both flags come from a substring search over the whole match, template body
                    // included. Without DESC the list keeps repository order; with DESC it is
                    // sorted newest CreatedDate first.
                    var hasDescOrder = allCommentsPlaceholderText.Contains("DESC");
                    var includeInternalEntries = allCommentsPlaceholderText.Contains("IncludeInternalEntries");
                    var placeholderComments = issueComments;
                    
                    // Apply sorting
                    if (hasDescOrder)
                    {
                        placeholderComments = placeholderComments.OrderByDescending(x => x.CreatedDate).ToList();
                    }
                    
                    // Apply filtering - exclude internal entries by default unless explicitly included
                    if (!includeInternalEntries)
                    {
                        // Internal entries are dropped unless the placeholder carries
                        // IncludeInternalEntries(). An InternalEntry block therefore renders
                        // output only when that suffix is present.
                        placeholderComments = placeholderComments.Where(x => !x.IsInternalEntry).ToList();
                    }
                    
                    // Stripping the wrappers leaves the per-comment template, and every closing
                    // brace is removed, including any inside the body. The example above becomes
                    // IssueComments.All.Person.Name: IssueComments.All.Content<br>.
                    var cleanPlaceholderText = allCommentsPlaceholderText.Replace("${", "").Replace("$DESC{", "").Replace("}", "").Replace(".IncludeInternalEntries()", "");
                    string resultComments = "";
                    
                    // Check for special formatting blocks
                    var internalEntryFormatRegex = new Regex(@"\$InternalEntry\.Begin[^`]*\$InternalEntry\.End");
                    var issueReporterFormatRegex = new Regex(@"\$IssueReporter\.Begin[^`]*\$IssueReporter\.End");
                    var issueAssigneeFormatRegex = new Regex(@"\$IssueAssigneePerson\.Begin[^`]*\$IssueAssigneePerson\.End");
                    
                    // Once any of the three Begin/End blocks is present, only the block bodies are
                    // used and text outside them is dropped. A comment whose category has no block
                    // adds nothing, because a failed Match has an empty Value. A block body cannot
                    // contain a backtick and runs to the last matching End marker.
                    if (internalEntryFormatRegex.IsMatch(cleanPlaceholderText) || issueReporterFormatRegex.IsMatch(cleanPlaceholderText) || issueAssigneeFormatRegex.IsMatch(cleanPlaceholderText))
                    {
                        var internalEntryFormatMatch = internalEntryFormatRegex.Match(cleanPlaceholderText);
                        var issueReporterFormatMatch = issueReporterFormatRegex.Match(cleanPlaceholderText);
                        var issueAssigneeFormatMatch = issueAssigneeFormatRegex.Match(cleanPlaceholderText);
                        var internalEntryFormat = internalEntryFormatMatch?.Value ?? "";
                        var issueReporterFormat = issueReporterFormatMatch?.Value ?? "";
                        var issueAssigneeFormat = issueAssigneeFormatMatch?.Value ?? "";
                        
                        // Extract the format part after removing prefix
                        var internalEntryInnerFormat = internalEntryFormat.Replace("$InternalEntry.Begin", "").Replace("$InternalEntry.End", "");
                        var issueReporterInnerFormat = issueReporterFormat.Replace("$IssueReporter.Begin", "").Replace("$IssueReporter.End", "");
                        var issueAssigneeInnerFormat = issueAssigneeFormat.Replace("$IssueAssigneePerson.Begin", "").Replace("$IssueAssigneePerson.End", "");

                        // Each comment falls into exactly one category, checked in this order:
                        // internal first, then reporter, then assignee. An internal comment
                        // written by the reporter still uses the internal format. A comment counts
                        // as the reporter's when its AuthorId equals issue.ReporterId, or when its
                        // AuthorEmail and issue.AuthorEmail are both non-blank and equal by
                        // case-sensitive comparison. Every other external comment uses the
                        // assignee format.
                        foreach (var comment in placeholderComments)
                        {
                            if (comment.IsInternalEntry)
                            {
                                // it is internal entry, always use internal entry format
                                resultComments += internalEntryInnerFormat
                                    .Replace("IssueComments.All.CreationDate", comment.CreatedDate.ToDisplayDateTime())
                                    .Replace("IssueComments.All.Content", EncodeCommentValue(comment.Content))
                                    .Replace("IssueComments.All.Person.Name", EncodeCommentValue(comment.AuthorName ?? comment.AuthorEmail))
                                    .Replace("IssueComments.All.Person.Phone", EncodeCommentValue(comment.AuthorPhone))
                                    .Replace("IssueComments.All.Person.JobTitle", EncodeCommentValue(comment.AuthorJobTitle));
                                // Keeps internal entries away from the reporter and assignee
                                // checks below.
                                continue;
                            }
                            
                            // it is external entry
                            if (
                                comment.AuthorId == issue.ReporterId
                                || (
                                    // this condition is for the case that the comment is from external provider
                                    ((!string.IsNullOrWhiteSpace(comment.AuthorEmail)) && (!string.IsNullOrWhiteSpace(issue.AuthorEmail)) && (comment.AuthorEmail == issue.AuthorEmail))
                                )
                            )
                            {
                                // it is comment from issue reporter
                                resultComments += issueReporterInnerFormat
                                    .Replace("IssueComments.All.CreationDate", comment.CreatedDate.ToDisplayDateTime())
                                    .Replace("IssueComments.All.Content", EncodeCommentValue(comment.Content))
                                    .Replace("IssueComments.All.Person.Name", EncodeCommentValue(comment.AuthorName ?? comment.AuthorEmail))
                                    .Replace("IssueComments.All.Person.Phone", EncodeCommentValue(comment.AuthorPhone))
                                    .Replace("IssueComments.All.Person.JobTitle", EncodeCommentValue(comment.AuthorJobTitle));
                            }
                            else
                            {
                                // it is comment from issue assignee person
                                resultComments += issueAssigneeInnerFormat
                                    .Replace("IssueComments.All.CreationDate", comment.CreatedDate.ToDisplayDateTime())
                                    .Replace("IssueComments.All.Content", EncodeCommentValue(comment.Content))
                                    .Replace("IssueComments.All.Person.Name", EncodeCommentValue(comment.AuthorName ?? comment.AuthorEmail))
                                    .Replace("IssueComments.All.Person.Phone", EncodeCommentValue(comment.AuthorPhone))
                                    .Replace("IssueComments.All.Person.JobTitle", EncodeCommentValue(comment.AuthorJobTitle));
                            }
                        }
                    }
                    else
                    {
                        // Standard comment formatting
                        foreach (var comment in placeholderComments)
                        {
                            // Without blocks, the whole cleaned template is repeated for each
                            // comment and joined with no separator, so any spacing must live
                            // inside the template. Tokens are plain substrings without braces.
                            // Dates use ToDisplayDateTime and are not encoded.
                            resultComments += cleanPlaceholderText
                                .Replace("IssueComments.All.CreationDate", comment.CreatedDate.ToDisplayDateTime())
                                .Replace("IssueComments.All.Content", EncodeCommentValue(comment.Content))
                                .Replace("IssueComments.All.Person.Name", EncodeCommentValue(comment.AuthorName ?? comment.AuthorEmail))
                                .Replace("IssueComments.All.Person.Phone", EncodeCommentValue(comment.AuthorPhone))
                                .Replace("IssueComments.All.Person.JobTitle", EncodeCommentValue(comment.AuthorJobTitle));
                        }
                    }
                    
                    // string.Replace swaps every occurrence of this exact placeholder text. A
                    // repeated identical template is expanded on its first pass, and later matches
                    // find nothing left to replace.
                    issueDescription = issueDescription.Replace(allCommentsPlaceholderText, resultComments);
                }
            }
        }
        else
        {
            // When there are no comments, every fixed placeholder is cleared. This includes
            // PriorityName, which is not looked up in this branch.
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Content}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.ContentPlainText}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.Name}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.Phone}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.Person.JobTitle}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.CreationDate}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.PriorityName}", "");
            issueDescription = issueDescription.Replace("{IssueComments.LastAdded.StatusName}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Content}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Name}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.Phone}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.Person.JobTitle}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.CreationDate}", "");
            issueDescription = issueDescription.Replace("{IssueComments.BeforeLastAdded.StatusName}", "");
            
            // Clear all comments placeholders
            var allCommentsRegex = new Regex(@"\$(DESC)?\{[^{}]*IssueComments\.All[^{}]*\}(.IncludeInternalEntries\(\))?");
            // Each All template is removed whole, including its formatting blocks and suffix, so
            // no per-comment text or markup is left behind.
            if (allCommentsRegex.IsMatch(issueDescription))
            {
                var allCommentsMatches = allCommentsRegex.Matches(issueDescription);
                for (int i = 0; i < allCommentsMatches.Count(); i++)
                {
                    var allCommentsPlaceholderText = allCommentsMatches[i].Value;
                    issueDescription = issueDescription.Replace(allCommentsPlaceholderText, "");
                }
            }
        }
        
        // Only the comment placeholders listed above are changed; everything else in the text is
        // returned as it was.
        return issueDescription;
    }
}
