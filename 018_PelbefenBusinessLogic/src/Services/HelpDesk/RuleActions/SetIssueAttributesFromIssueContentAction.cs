/*
 * Fills issue fields and custom attributes with values cut out of the issue's own text by
 * configured patterns. For each configured pair that names a known attribute, DoActionAsync
 * extracts a candidate from the subject, the description and the last comment as the flags allow.
 * It keeps the first non-null candidate in that order and routes it either to a built-in issue
 * field or to a string attribute value, writing a history entry for each change. All edits collect
 * on one issue object that is saved and committed once at the end, after which the issue id is
 * passed to IssueUserAccessService.AddIssueToQueue.
 */
using Flurl.Util;
using Microsoft.Extensions.DependencyInjection;
using MimeKit.Encodings;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueAttributesFromIssueContentAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Extraction settings: which sources to read and the attribute and pattern pairs. They are
        /// fixed at construction.
        /// </summary>
        private SetIssueAttributesFromIssueContentActionParams _params;
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        public bool IsQueuable { get; set; }

        /// <summary>
        /// Runs the whole DoActionAsync at once rather than deferring it.
        /// </summary>
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public SetIssueAttributesFromIssueContentAction(Guid issueId, SetIssueAttributesFromIssueContentActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid actionId, Guid? ruleId) : base(issueId, actionId, ruleId, null, context)
        {
            _params = @params;
            _serviceProvider = serviceProvider;
            _callingUserService = serviceProvider.GetService<ICallingUserService>()!;
        }

        public async Task DoActionAsync()
        {
            // Loaded without tracking, so nothing changes in the store until EditAsync and
            // CommitAsync at the end. A missing issue stops the action before any work.
            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            if (issue == null)
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
            // Attribute values are attached by hand so that existing custom values can be found
            // and new ones appended below.
            issue.AttributeValues = (await context.IssueAttributeValue.GetAllForIssue(issueId)).Data;

            IssueHistoryService historyService = new(context, _callingUserService);
            // All attribute definitions are read once and then looked up per pair in memory.
            List<AttributeDefinition> allAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync()).Data;
            // Pairs without an attribute id are skipped here, and ids with no matching definition
            // are skipped by the null check below.
            foreach (SetIssueAttributeFromIssueContentPair attr in _params.Attributes.Where(x => x.IssueAttributeId.HasValue))
            {
                var attribute = allAttributes.FirstOrDefault(x => x.Id == attr.IssueAttributeId);

                if (attribute != null)
                {
                    string? subjectAttributeValue = null;
                    string? descriptionAttributeValue = null;
                    string? lastCommentAttributeValue = null;
                    // Each source is re-read from the repository for every pair, so a subject or
                    // description that an earlier pair changed in memory is not seen here; the
                    // stored text is used until the final save. Any exception inside this block is
                    // swallowed: values found before it stay set and later sources stay null. For
                    // example, if the issue has no comment, reading comment.ContentPlainText
                    // throws and only the last-comment value is lost.
                    try
                    {
                        if (_params.Subject)
                        {
                            var subject = await context.IssueRepository.GetIssueSubject(issueId);
                            subjectAttributeValue = attr.UseRange ?
                                FindRangePattern(subject, attr.ValueBeginPattern, attr.ValueEndPattern) :
                                FindSinglePattern(subject, attr.ValuePattern);
                        }

                        if (_params.Description)
                        {
                            // Range mode matches on the HTML-decoded markup and converts only the
                            // captured slice to plain text, so begin and end patterns may include
                            // tags. Single mode matches the stored plain text line by line.
                            var descriptionHttml = await context.IssueRepository.GetIssueDescription(issueId);
                            var descriptionPlainText = await context.IssueRepository.GetIssueDescriptionPlainText(issueId);
                            var description = WebUtility.HtmlDecode(descriptionHttml);
                            descriptionAttributeValue = attr.UseRange ?
                                HtmlHelper.ConvertToPlainText(FindRangePattern(description, attr.ValueBeginPattern, attr.ValueEndPattern)) :
                                FindSinglePattern(descriptionPlainText, attr.ValuePattern);
                        }

                        if (_params.LastComment)
                        {
                            var comment = (await context.IssueCommentRepository.GetLastForIssueAsync(issueId, new())).Data.FirstOrDefault();
                            var contentPlainText = comment.ContentPlainText;
                            var content = WebUtility.HtmlDecode(comment.Content);
                            lastCommentAttributeValue = attr.UseRange ?
                                HtmlHelper.ConvertToPlainText(FindRangePattern(content, attr.ValueBeginPattern, attr.ValueEndPattern)) :
                                FindSinglePattern(contentPlainText, attr.ValuePattern);
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Priority is subject, then description, then last comment. An empty capture
                    // is "" rather than null, so it still wins over later sources.
                    string? attributeValue = subjectAttributeValue ?? descriptionAttributeValue ?? lastCommentAttributeValue;

                    if (attributeValue != null)
                    {
                        // The five built-in codes write straight to issue fields. An unchanged
                        // value falls through this chain and is stopped by the exclusion test
                        // below, so no history is written for it.
                        if (attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail && issue.ReporterEmail != attributeValue)
                        {
                            await AddHistoryEntry(historyService, SystemAttributeCode.IssueReporterEmail, issue.ReporterEmail, attributeValue);
                            issue.ReporterEmail = attributeValue;
                        }
                        else if (attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber && issue.ReporterPhoneNumber != attributeValue)
                        {
                            await AddHistoryEntry(historyService, SystemAttributeCode.IssueReporterPhoneNumber, issue.ReporterPhoneNumber, attributeValue);
                            issue.ReporterPhoneNumber = attributeValue;
                        }
                        else if (attribute.SystemAttributeCode == SystemAttributeCode.IssueSubject && issue.Subject != attributeValue)
                        {
                            await AddHistoryEntry(historyService, SystemAttributeCode.IssueSubject, issue.Subject, attributeValue);
                            issue.Subject = attributeValue;
                        }
                        else if (attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription && issue.Description != attributeValue)
                        {
                            await AddHistoryEntry(historyService, SystemAttributeCode.IssueDescription, issue.Description, attributeValue);
                            issue.Description = attributeValue;
                            // The extracted text is kept as is and its plain-text twin is derived
                            // from it, so both description fields stay in step.
                            issue.DescriptionPlainText = HtmlHelper.ConvertToPlainText(attributeValue);
                        }
                        else if (attribute.SystemAttributeCode == SystemAttributeCode.IssueExternalKey && issue.ExternalKey != attributeValue)
                        {
                            await AddHistoryEntry(historyService, SystemAttributeCode.IssueExternalKey, issue.ExternalKey, attributeValue);
                            issue.ExternalKey = attributeValue;
                        }
                        else if (attribute.SystemAttributeCode != SystemAttributeCode.IssueReporterEmail && attribute.SystemAttributeCode != SystemAttributeCode.IssueReporterPhoneNumber && attribute.SystemAttributeCode != SystemAttributeCode.IssueSubject && attribute.SystemAttributeCode != SystemAttributeCode.IssueDescription && attribute.SystemAttributeCode != SystemAttributeCode.IssueExternalKey)
                        {
                            IssueAttributeValue? existAttribute = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == attr.IssueAttributeId);
                            if (existAttribute != null)
                            {
                                // Existing values of other data types are left as they are, even
                                // when a value was extracted.
                                if (existAttribute.DataType == AttributeDataType.String && existAttribute.StringValue != attributeValue)
                                {
                                    // History is prepared before the value is overwritten so that
                                    // the old string is captured.
                                    var ih = await historyService.PrepareIssueHistoryForAttributeAsync(issueId, attr.IssueAttributeId.Value, null, existAttribute.StringValue, null, attributeValue, AttributeChangeType.Update, ruleId);
                                    await context.IssueHistoryRepository.AddAsync(ih);

                                    existAttribute.StringValue = attributeValue;

                                    await context.IssueAttributeValue.EditAsync(existAttribute);
                                }
                            }
                            else
                            {
                                // A missing value is recorded as a Create and appended to the
                                // issue's collection, whereas updates go through
                                // IssueAttributeValue.EditAsync.
                                await context.IssueHistoryRepository.AddAsync(await historyService.PrepareIssueHistoryForAttributeAsync(issueId, attr.IssueAttributeId.Value, null, null, null, attributeValue, AttributeChangeType.Create, ruleId));

                                IssueAttributeValue attributeValue1 = new IssueAttributeValue
                                {
                                    Id = Guid.NewGuid(),
                                    DralaDexId = context.DralaDexId,
                                    DataType = AttributeDataType.String,
                                    StringValue = attributeValue,
                                    AttributeId = attr.IssueAttributeId.Value
                                };
                                issue.AttributeValues.Add(attributeValue1);
                            }
                        }
                    }
                }
            }

            // Saves built-in field changes and new attribute values together. This single commit
            // also covers every history entry added above.
            await context.IssueRepository.EditAsync(issue);
            await context.CommitAsync();

            // Reached only after CommitAsync returns; an exception from the commit skips it.
            await new IssueUserAccessService(context).AddIssueToQueue(issue.Id);
        }

        /// <summary>
        /// Matches "prefix{Value}suffix", with literal text around the placeholder. Example:
        /// pattern "Phone: {Value}" on the line "Phone: 555 1234" gives "555 1234". The capture is
        /// greedy and stays within one line, so with no suffix it takes the rest of the line.
        /// </summary>
        private static string? FindSinglePattern(string? text, string? valuePattern)
        {
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(valuePattern))
            {
                return null;
            }

            // Example: "Phone: {Value} ext" splits into "Phone: " and " ext", and each part is
            // escaped so characters such as '.' or '(' match literally. A pattern with no
            // placeholder yields one part and no Value group; a match then returns "", because an
            // undefined group name gives an empty, failed group.
            var parts = valuePattern.Split(new[] { "{Value}" }, StringSplitOptions.None);

            var escapedParts = parts.Select(Regex.Escape);
            // Each placeholder becomes a named group within one line; with several
            // placeholders the last group of that name wins.
            var regex = string.Join("(?<Value>.+)", escapedParts);

            Match match = Regex.Match(text, regex, RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (!match.Success)
            {
                return null;
            }

            return match.Groups["Value"].Value;
        }

        /// <summary>
        /// Captures the shortest text between literal begin and end markers, case-insensitively and
        /// across lines. Example: begin "Order:" and end "." on "Order: 42.\nRef: 7." give " 42",
        /// with surrounding spaces kept. Null or blank text, or a null or blank marker, returns
        /// null; markers present with nothing between them give "".
        /// </summary>
        private static string? FindRangePattern(string? text, string? beginPattern, string? endPattern)
        {
            if (string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(beginPattern) || string.IsNullOrWhiteSpace(endPattern))
            {
                return null;
            }

            string pattern = Regex.Escape(beginPattern) + "(?<Value>.*?)" + Regex.Escape(endPattern);

            Match match = Regex.Match(text, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            if (!match.Success)
            {
                return null;
            }

            return match.Groups["Value"].Value;
        }

        /// <summary>
        /// Records a built-in field change. A null or empty old text counts as Create and anything
        /// else as Update; the entry is tagged with this action's rule, rule action and workflow
        /// node ids.
        /// </summary>
        private async Task AddHistoryEntry(IssueHistoryService historyService, Guid attributeSystemCode, string? oldText, string newText)
        {
            await context.IssueHistoryRepository.AddAsync(await historyService.PrepareIssueHistoryDO(issueId, attributeSystemCode, null, oldText, null, newText, string.IsNullOrEmpty(oldText) ? AttributeChangeType.Create : AttributeChangeType.Update, ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId));
        }
    }
}
