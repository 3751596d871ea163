/*
 * Fills placeholders in IssueAction's message templates and recipient strings with data about an
 * issue: workflow stage actions, configuration items on approvals, attribute values, comments and
 * the author, reporter and service recipient contacts. Each method takes a string, looks up the
 * data for the tags it contains through the repositories on context, and returns a new string;
 * none of them changes its input. Simple tags in braces are replaced one for one, while Begin/End
 * blocks are cut out, their inner text is repeated once per item, and the joined copies go back in
 * their place. ReplaceTextPlaceholderFields runs the stage action pass first and then the approval
 * configuration item pass, so the second pass sees text the first has already filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories;

using AutoMapper;

using Newtonsoft.Json;

using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO;

using System.Text.RegularExpressions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.HelpDesk;

using AttributeDisplayValueDto = Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDisplayValueDto;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        
        /// <summary>
        /// For a null or empty template it returns an empty string, never null. Both the LastAdded
        /// and LastCanceled approvals are found by issue; an issue with no such approval, or an
        /// approval with no items, makes the matching tags empty.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_ApprovalCIs(string text, Guid issueId)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;
            // The data is only queried when the text names some LastAdded approval tag, so
            // templates without it cost no database call.
            if (text.Contains("{IssueApprovals.LastAdded.ConfigurationItems"))
            {
                List<ConfigurationItem> configurationItems = new ();
                var approvalId = await context.IssueRepository.GetLastAddedApprovalId(issueId);
                if (approvalId.HasValue)
                {
                    var resultCI = await context.ConfigurationItemRepository.GetAllAssociatedWithApprovalAsNoTracking(approvalId.Value);
                    configurationItems = resultCI.Data;
                }
                if (configurationItems != null && configurationItems.Count > 0)
                {
                    // Names and display values are joined with a bare newline, so two items A and
                    // B give "A\nB". Values are inserted as stored, without HTML encoding.
                    result = result.Replace("{IssueApprovals.LastAdded.ConfigurationItems.All.Name}", string.Join("\n", configurationItems.Select(x=>x.Name)));
                    result = result.Replace("{IssueApprovals.LastAdded.ConfigurationItems.All.DisplayValue}", string.Join("\n", configurationItems.Select(x => x.DisplayValue)));
                }
                else
                {
                    result = result.Replace("{IssueApprovals.LastAdded.ConfigurationItems.All.Name}", "");
                    result = result.Replace("{IssueApprovals.LastAdded.ConfigurationItems.All.DisplayValue}", "");
                }
            }

            if (text.Contains("{IssueApprovals.LastCanceled.ConfigurationItems"))
            {
                List<ConfigurationItem> configurationItems = new ();
                var approvalId = await context.IssueRepository.GetLastCanceledApprovalId(issueId);
                if (approvalId.HasValue)
                {
                    var resultCI = await context.ConfigurationItemRepository.GetAllAssociatedWithApprovalAsNoTracking(approvalId.Value);
                    configurationItems = resultCI.Data;
                }

                if (configurationItems != null && configurationItems.Count > 0)
                {
                    result = result.Replace("{IssueApprovals.LastCanceled.ConfigurationItems.All.Name}", string.Join("\n", configurationItems.Select(x => x.Name)));
                    result = result.Replace("{IssueApprovals.LastCanceled.ConfigurationItems.All.DisplayValue}", string.Join("\n", configurationItems.Select(x => x.DisplayValue)));
                }
                else
                {
                    result = result.Replace("{IssueApprovals.LastCanceled.ConfigurationItems.All.Name}", "");
                    result = result.Replace("{IssueApprovals.LastCanceled.ConfigurationItems.All.DisplayValue}", "");
                }
            }

            // The pattern has no Singleline option, but [^`] still matches line breaks, so a block
            // may span lines; any backtick between the markers stops it matching. Being greedy, it
            // runs from the first Begin marker to the last End marker.
            Regex regexApprovalConfigurationItem = new Regex(@"\$IssueApprovals\.LastAdded\.ConfigurationItems\.All\.Begin[^`]*\$IssueApprovals\.LastAdded\.ConfigurationItems\.All\.End");
            if (regexApprovalConfigurationItem.IsMatch(result))
            {
                // Only the first match is expanded. Its text is then replaced wherever that exact
                // text occurs in the result.
                var matchedValue = regexApprovalConfigurationItem.Match(result);
                string value = matchedValue.Value;
                //get the pattern
                string pattern = value.Replace(@"$IssueApprovals.LastAdded.ConfigurationItems.All.Begin", "").Replace("$IssueApprovals.LastAdded.ConfigurationItems.All.End", "");
                List<Guid> configurationItemIds = new();
                var approvalId = await context.IssueRepository.GetLastAddedApprovalId(issueId);
                if (approvalId.HasValue)
                {
                    // Unlike the simple tags above, this block needs only the item ids, because
                    // every copy of the template is filled per item by
                    // ReplaceIssueConfigurationItem.
                    configurationItemIds = await context.ConfigurationItemRepository.GetConfigurationItemIdsAssociatedWithApproval(approvalId.Value);
                }
                string configurationItemList = string.Empty;
                //add pattern for each member
                foreach (var configurationItemId in configurationItemIds)
                {
                    string singleApprovalConfigurationItem = pattern;
                    // Each copy starts from the unfilled template. For example,
                    // "{IssueConfigurationItem.Name}<br>" with items A and B builds "A<br>B<br>".
                    singleApprovalConfigurationItem = await ReplaceIssueConfigurationItem(singleApprovalConfigurationItem, configurationItemId);

                    configurationItemList += singleApprovalConfigurationItem;
                }
                // When the issue has no approval or the approval has no items, the whole block,
                // markers included, is replaced with an empty string.
                result = result.Replace(value, configurationItemList);
            }

            return result;
        }

        /// <summary>
        /// Fills the per-item tags inside one copy of the approval block. Each tag triggers its own
        /// repository call, made only when the tag is present.
        /// </summary>
        private async Task<string> ReplaceIssueConfigurationItem(string text, Guid configurationItemId)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;

            if (result.Contains("{IssueConfigurationItem.Name}"))
            {
                result = result.Replace("{IssueConfigurationItem.Name}",
                    await context.ConfigurationItemRepository.GetConfigurationItemName(configurationItemId));
            }

            if (result.Contains("{IssueConfigurationItem.DisplayValue}"))
            {
                result = result.Replace("{IssueConfigurationItem.DisplayValue}",
                    await context.ConfigurationItemRepository.GetConfigurationItemDisplayValue(configurationItemId));
            }

            if (result.Contains("{IssueConfigurationItem.RelationAttributeValues}"))
            {
                // issueId is not a parameter here, so it is the IssueAction member. The relation
                // links that issue to this configuration item and holds the attribute values of
                // the link.
                Guid? relationId =await  context.IssueRepository.GetConfigurationItemIssueRelationId(issueId, configurationItemId);
                if (relationId != null)
                {
                    var attributeValues =  await context.IssueRepository.GetIssueRelationAttributeDisplayValues(relationId.Value);
                    //prepare the values
                    string values = string.Empty;
                    foreach (var attributeValue in attributeValues)
                    {
                        // Only the value is HTML encoded, not the label, and CRLF is turned into
                        // ", " after the label and value are joined. Label "Port" with value
                        // "a\r\nb" becomes "Port: a, b<br>".
                        values += (attributeValue.Label + ": " + WebUtility.HtmlEncode(attributeValue.Value)).Replace("\r\n", ", ");
                        values += "<br>";
                    }
                    result = result.Replace("{IssueConfigurationItem.RelationAttributeValues}", values);
                }
                else
                {
                    // Without a relation between the issue and the item, the tag is removed rather
                    // than left in the text.
                    result = result.Replace("{IssueConfigurationItem.RelationAttributeValues}", string.Empty);
                }
            }

            return result;
        }
        private async Task<string> ReplaceTextPlaceholderFields(string text, Guid issueId, string prefix = "")
        {
            // Stage action tags are filled before approval tags. prefix applies only to the stage
            // action pass.
            var result = await ReplaceTextPlaceholderFields_StageActions(text, issueId, prefix);
            result = await ReplaceTextPlaceholderFields_ApprovalCIs(result, issueId);
            return result;
        }
        private async Task<string> ReplaceTextPlaceholderFields_StageActions(string text, Guid issueId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;
            // Only this tag is looked up with prefix in front of it. The two tags below are
            // matched without it.
            if (result.Contains(prefix + "{IssueWorkflowStageActions.LastProcessed.ActionName}"))
            {
                result = result.Replace(prefix + "{IssueWorkflowStageActions.LastProcessed.ActionName}", await context.IssueRepository.GetLastProcessedWorkflowStageActionName(issueId));
            }
         
            if (result.Contains("{IssueWorkflowStageActions.LastAdded.ToBeProcessedBy.Name}"))
            {
                var processedById = await context.IssueRepository.GetLastAddedWorkflowStageActionToBeProcessedById(issueId);
                if (processedById.HasValue)
                {
                    // When no processor id is found, the tag is left in the text unchanged rather
                    // than emptied.
                    result = result.Replace("{IssueWorkflowStageActions.LastAdded.ToBeProcessedBy.Name}", 
                        await context.PersonDAORepository.GetPersonFullName(processedById));
                }
            }

            if (result.Contains("{IssueWorkflowStageActions.LastAdded.Name}"))
            {
                result = result.Replace("{IssueWorkflowStageActions.LastAdded.Name}", await context.IssueRepository.GetLastAddedWorkflowStageActionName(issueId));
            }

            return result;
        }
       
        /// <summary>
        /// Unlike its siblings, it returns text as given, so a null or empty text or a missing
        /// action id passes through untouched. The action is loaded before the tag check, so a
        /// valid id always costs one lookup.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_StageAction(string text, Guid? workflowStageActionId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text) || !workflowStageActionId.HasValue)
            {
                return text;
            }

            var result = text;
            var stageAction = await context.WorkflowStageActionRepository.GetByActionId(workflowStageActionId.Value);

            if (result.Contains(prefix + "{IssueWorkflowStageAction.ActionName}"))
            {
                // A missing action gives an empty name, so the tag disappears instead of staying
                // in the text.
                result = result.Replace(prefix + "{IssueWorkflowStageAction.ActionName}", stageAction?.Name ?? "");
            }
           
            return result;
        }

        /// <summary>
        /// Fills one {Name} tag per attribute definition in attributes, then expands the issue-wide
        /// and configuration item attribute blocks. For a null or empty template it returns an
        /// empty string.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_AttributeValues(string text, List<AttributeDefinition> attributes,
            Issue issue, LanguageCode userLanguage)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text; 
            // issueFromDb and issue refer to the same object, so the assignment below replaces
            // issue.AttributeValues with the values loaded from the repository, and every lookup
            // in the loop reads those.
            var issueFromDb = issue; 
            
            var issueAttributeValuesResult = await context.IssueAttributeValue.GetAllForIssue(issue.Id);
            issueFromDb.AttributeValues = issueAttributeValuesResult.Data;
            
            foreach (var att in attributes)
            {
                // The try wraps one attribute at a time. If one throws, its tag stays as it was
                // and the loop goes on with the next attribute.
                try
                {
                    // Attributes are matched by name. The first value decides which branch runs,
                    // while the dictionary and text branches then collect every value with that
                    // name, which is how multi-valued attributes are handled.
                    var valueDto = issue.AttributeValues.FirstOrDefault(x => x.Attribute.Name == att.Name);

                if (valueDto != null)
                {
                    // Control type is tested before data type, so a date, time or date-time
                    // control is formatted as such whatever its data type.
                    if (valueDto.Attribute.ControlType == AttributeControlType.DateTime)
                    {
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valueDto.DateTimeValue.ToDisplayDateTime());
                    } else if (valueDto.Attribute.ControlType == AttributeControlType.Date)
                    {
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valueDto.DateTimeValue.ToDisplayDate());
                    }
                    else if (valueDto.Attribute.ControlType == AttributeControlType.Time)
                    {
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valueDto.DateTimeValue.ToDisplayTime());
                    }
                    else if (valueDto.Attribute.DataType == AttributeDataType.DictionaryValue)
                    {
                        List<string> values = new List<string>();
                        List<string> valuesExternalKeys = new List<string>();
                        foreach (var dto in issue.AttributeValues.Where(x => x.Attribute.Name == att.Name))
                        {
                            if (dto.DictionaryValueId != null)
                            {
                                // Each selected dictionary value adds its full path in the user's
                                // language. An external key is added only when it is not empty, so
                                // the two lists can end up with different lengths.
                                values.Add(await GetDictionaryValueFullPathValue((Guid)dto.DictionaryValueId,userLanguage));
                                var externalKeyValue = await context.DictionaryValueRepository.GetExternalKeyValue((Guid)dto.DictionaryValueId);
                                if (!string.IsNullOrEmpty(externalKeyValue))
                                {
                                    // Keys that contain "#{" go through TranslationService in the
                                    // user's language. Other keys are used as stored.
                                    if (externalKeyValue.Contains("#{"))
                                    {
                                        externalKeyValue = await new TranslationService(context, null).TranslateAsync(externalKeyValue,
                                            userLanguage);
                                    }
                                    
                                    valuesExternalKeys.Add(externalKeyValue);
                                }
                            }
                        }
                        // Both lists are sorted before joining, so stored order doesn't matter:
                        // paths "b" and "a" give "a<br>b".
                        var valuesSeparatedByDelimiter = string.Join("<br>",values.Order().ToArray());
                        var externalKeyValuesSeparatedByDelimiter = string.Join(",",valuesExternalKeys.Order().ToArray());

                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valuesSeparatedByDelimiter);
                        // A second tag, {Name.ExternalKeysSeparatedByComma}, gets the sorted keys
                        // joined with commas.
                        result = result.Replace("{" + valueDto.Attribute.Name + ".ExternalKeysSeparatedByComma}", externalKeyValuesSeparatedByDelimiter);
                    }
                    else if (valueDto.Attribute.DataType == AttributeDataType.Bit)
                    {
                        var valueStr = string.Empty;
                        // BitValue is nullable. True and false each map to their own HTML
                        // character reference, and null leaves valueStr empty, so the tag is
                        // removed.
                        if (valueDto.BitValue == true)
                        {
                            valueStr = "&#10003";
                        }
                        if (valueDto.BitValue == false)
                        {
                            valueStr = "&#10539";
                        }
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valueStr);
                    }
                    else if (valueDto.Attribute.DataType == AttributeDataType.Numeric || valueDto.Attribute.DataType == AttributeDataType.Decimal)
                    {
                        // NumericValue wins when set, and DecimalValue is used only when it is
                        // null. If both are null, Replace gets null as the new value and removes
                        // the tag.
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valueDto.NumericValue?.ToString() ?? valueDto.DecimalValue?.ToString());
                    }
                   
                    else
                    {
                        List<string> values = new List<string>();
                        foreach (var dto in issue.AttributeValues.Where(x => x.Attribute.Name == att.Name))
                        {
                            if (!string.IsNullOrEmpty(dto.StringValue))
                            {
                                // Encoding comes first so the <br/> tags added below stay markup.
                                // Translation runs on the encoded text.
                                var stringValue = WebUtility.HtmlEncode(dto.StringValue);
                                if (valueDto.Attribute.ControlType == AttributeControlType.MultiLineText)
                                {
                                     stringValue = stringValue.Replace(Environment.NewLine, "<br/>");
                                }
                                if (stringValue.Contains("#{"))
                                {
                                    stringValue =
                                        await new TranslationService(context, null).TranslateAsync(stringValue, userLanguage);
                                }
                                values.Add(stringValue);
                            }
                        }
                        // Empty strings are skipped, and the rest are sorted and joined with
                        // "<br/>"; with no values left the tag becomes empty.
                        var valuesSeparatedByDelimiter = string.Join("<br/>",values.Order().ToArray());
                        result = result.Replace("{" + valueDto.Attribute.Name + "}", valuesSeparatedByDelimiter);
                    }
                }
                else
                {
                    // An attribute with no value on the issue has its tag removed.
                    result = result.Replace("{" + att.Name + "}", "");
                }
                }
                catch (Exception e)
                {
                   Console.WriteLine(e);
                   //skip the attribute value, because it is possible that some problem occurred in sub-classes(Like problem with reading dictionaryDisplayValue and so on)
                   
                }
               
            }
            
            //handle the {Issue.AttributeValues.Begin...{AttributeLabel ... {AttributeValue ....Issue.AttributeValues.End} tags
            Regex regexIssueAttribute = new Regex(@"\$Issue\.AttributeValues\.Begin[^`]*\$Issue\.AttributeValues\.End");
            // The marker check reads the original text while the regex runs on the filled result.
            // issueId here is again the IssueAction member rather than issue.Id.
            if (text.Contains("Issue.AttributeValues.Begin") && regexIssueAttribute.IsMatch(result))
            {
                var matchedValue = regexIssueAttribute.Match(result);
                string value = matchedValue.Value;
                //get the pattern
                string pattern = value.Replace(@"$Issue.AttributeValues.Begin", "").Replace("$Issue.AttributeValues.End", "");
                string values =  string.Empty;
                var issueAttributeValues = await context.IssueRepository.GetIssueAttributeDisplayValues(issueId);
                //add pattern for each member
                foreach (var attributeValue in issueAttributeValues)
                {
                    // Each display value fills one copy of the block template: the label goes in
                    // as it is and the value is HTML encoded. With no values, the block is
                    // removed.
                    values += pattern.Replace("{AttributeLabel}", attributeValue.Label).Replace("{AttributeValue}", WebUtility.HtmlEncode(attributeValue.Value));
                }
                result = result.Replace(value, values);
            }
            
            //handle the $IssueConfigurationItems.LastAssigned.AttributeValues.Begin...{AttributeLabel ... {AttributeValue ....$IssueConfigurationItems.LastAssigned.AttributeValues.End tags
            Regex regexCIAttributes = new Regex(@"\$IssueConfigurationItems\.LastAssigned\.AttributeValues\.Begin[^`]*\$IssueConfigurationItems\.LastAssigned\.AttributeValues\.End");
            if (text.Contains("$IssueConfigurationItems.LastAssigned.AttributeValues.Begin") && regexCIAttributes.IsMatch(result))
            {
                // The relation is the issue's most recently added configuration item relation, and
                // its attribute display values fill the block.
                var relationId = await context.IssueRepository.GetLastAddedRelationIdOfConfigurationItem(issueId);
                
                var matchedValue = regexCIAttributes.Match(result);
                string value = matchedValue.Value;
                //get the pattern
                string pattern = value.Replace(@"$IssueConfigurationItems.LastAssigned.AttributeValues.Begin", "").Replace("$IssueConfigurationItems.LastAssigned.AttributeValues.End", "");
                string values =  string.Empty;
                var ciAttributeValues = await context.IssueRepository.GetIssueRelationAttributeDisplayValues(relationId);
                //add pattern for each member
                foreach (var attributeValue in ciAttributeValues)
                {
                    // After encoding, CRLF inside a value becomes "<br>", so "a\r\nb" shows as two
                    // lines.
                    values += pattern.Replace("{AttributeLabel}", attributeValue.Label).Replace("{AttributeValue}", WebUtility.HtmlEncode(attributeValue.Value).Replace("\r\n","<br>"));
                }
                result = result.Replace(value, values);
            }
            
            return result;
        }
        
        /// <summary>
        /// For a null or empty template it returns an empty string. Each of the four comment
        /// queries runs on every call, whether or not its tag is in the text.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_Comments(string text,  Issue issue, LanguageCode userLanguage)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;
            
            //Accumulated issue Comments
            result = result.Replace("{Comments}", await _issueCommentEmailService.GetIssueComments(issue.Id, null, true,userLanguage));
            // The four variants differ only in the configuration item flag and the owner flag
            // given to GetIssueComments. No person is passed to any of them.
            result = result.Replace("{CommentsWithoutCIOnly}", await _issueCommentEmailService.GetIssueComments(issue.Id, null, false,userLanguage));
            result = result.Replace("{CommentsToOwner}", await _issueCommentEmailService.GetIssueComments(issue.Id, personId: null, isForCI: true, isForOwner: true,userLanguage));
            result = result.Replace("{CommentsWithoutCIOnlyToOwner}", await _issueCommentEmailService.GetIssueComments(issue.Id, personId: null, isForCI: false, isForOwner: true,userLanguage));

            return result;
        }
        
        /// <summary>
        /// Replaces the author tags in a recipient string: "+" gives phone numbers, "id" the person
        /// id, "@" the e-mail and "#" the identity. to must not be null, since Contains is called
        /// on it first.
        /// </summary>
        private async Task<string> ReplaceAuthorRecipientsPlaceholderFields(string to, Issue issue)
        {
            if (!to.Contains("IssueAuthor"))
                return to;

            var authorIndentityId = await context.IssueRepository.GetIssueAuthorFirstIndentityId(issue.Id);
            var authorId = issue.AuthorId;
            var authorEmail = await context.IssueRepository.GetIssueAuthorEmail(issue.Id);

            // When the repository has no author e-mail, the first address GetEmails returns for
            // the author id is used instead.
            if (string.IsNullOrEmpty(authorEmail) && authorId.HasValue)
            {
                List<string> emails = await GetEmails(new Guid[] { authorId.Value });
                authorEmail = emails.FirstOrDefault();
            }

            if (authorId.HasValue)
            {
                // The phone and id tags need an author id; without one they are left in the
                // string.
                to = to.Replace(@"+{IssueAuthor}", string.Join(";", await GetMobilePhoneNumbers(new Guid[] { authorId.Value })));
                to = to.Replace(@"id{IssueAuthor}", string.Join(";", authorId.Value));
            }

            // A null e-mail joins to an empty string, so the tag is removed rather than left in
            // place.
            to = to.Replace(@"@{IssueAuthor}", string.Join(";", authorEmail));
            // The identity id is preferred, then the e-mail, then an empty string. With identity
            // 42 missing and e-mail "x@y", the tag becomes "x@y".
            to = to.Replace(@"#{IssueAuthor}", authorIndentityId?.ToString() ?? (authorEmail ?? ""));

            return to;
        }

        /// <summary>
        /// Replaces the service recipient tags in a recipient string. Addresses are read only when
        /// a recipient id exists, so without one the list stays empty.
        /// </summary>
        private async Task<string> ReplaceServiceRecipientRecipientsPlaceholderFields(string to, Guid issueId)
        {
            if (!to.Contains("IssueServiceRecipient"))
                return to;

            var serviceRecipientId = await context.IssueRepository.GetIssueServiceRecipientId(issueId);
            var serviceRecipientIndentityId = await context.IssueRepository.GetIssueServiceRecipientFirstIndentityId(issueId);

            List<string> serviceRecipientEmail = serviceRecipientId.HasValue
                ? await GetEmails(new Guid[] { serviceRecipientId.Value })
                : new List<string>();

            if (serviceRecipientId.HasValue)
            {
                // All four tags are filled from the recipient id. The "#" tag gets the person id
                // here, not the identity id.
                to = to.Replace(@"@{IssueServiceRecipient}", string.Join(";", serviceRecipientEmail));
                to = to.Replace(@"+{IssueServiceRecipient}", string.Join(";", await GetMobilePhoneNumbers(new Guid[] { serviceRecipientId.Value })));
                to = to.Replace(@"id{IssueServiceRecipient}", string.Join(";", serviceRecipientId.Value));
                to = to.Replace(@"#{IssueServiceRecipient}", string.Join(";", serviceRecipientId.Value));
            }

            // This fills "#{IssueServiceRecipient}" from the service recipient's identity or first
            // e-mail when the block above has left that tag in the text; "#{IssueReporter}" is
            // left for the reporter's own handling.
            if ((serviceRecipientIndentityId != null) || serviceRecipientEmail.Any())
            {
                // An empty list makes FirstOrDefault null, and Replace then removes the tag. The
                // identity id, when present, takes precedence.
                to = to.Replace(@"#{IssueServiceRecipient}", serviceRecipientIndentityId?.ToString() ?? serviceRecipientEmail.FirstOrDefault());

            }

            return to;
        }

        /// <summary>
        /// Replaces the reporter tags in a recipient string, and the reporter manager's e-mail tag.
        /// The e-mail is taken from the first source that yields one: the repository's reporter
        /// e-mail, the reporter id's addresses, the repository's author e-mail, then the author
        /// id's addresses.
        /// </summary>
        private async Task<string> ReplaceReporterRecipientsPlaceholderFields(string to, Issue issue)
        {
            if (!to.Contains("IssueReporter"))
                return to;

            var reporterIndentityId = await context.IssueRepository.GetIssueReporterFirstIndentityId(issue.Id);


            var reporterId = issue.ReporterId;
            var reporterEmail = await context.IssueRepository.GetIssueReporterEmail(issue.Id);

            // The fallbacks run only when the repository gives no reporter e-mail. The author is
            // used only when the issue has no reporter id at all.
            if (string.IsNullOrEmpty(reporterEmail))
            {

                if (reporterId.HasValue)
                {
                    List<string> emails = await GetEmails(new Guid[] { reporterId.Value });
                    reporterEmail = emails.FirstOrDefault();
                }
                else {
                    
                    //if reporterId is empty, assign the reporter email to be same as the author email
                    var authorEmail = await context.IssueRepository.GetIssueAuthorEmail(issue.Id);
                    if (!string.IsNullOrEmpty(authorEmail))
                    {
                        reporterEmail = authorEmail;
                    }
                    else
                    {
                        if (issue.AuthorId.HasValue)
                        {
                            List<string> emails = await GetEmails(new Guid[] { issue.AuthorId.Value });
                            reporterEmail = emails.FirstOrDefault();
                        }
                        
                    }
                }
            }

            // The phone and id tags are filled only when a reporter id exists; otherwise they are
            // left in the string.
            if (reporterId.HasValue)
            {
                to = to.Replace(@"+{IssueReporter}", string.Join(";", await GetMobilePhoneNumbers(new Guid[] { reporterId.Value })));
                to = to.Replace(@"id{IssueReporter}", string.Join(";", reporterId.Value));
            }

            to = to.Replace(@"@{IssueReporter}", string.Join(";", reporterEmail));
            // The identity id wins over the e-mail. If both are missing, Replace gets null and
            // removes the tag.
            to = to.Replace(@"#{IssueReporter}", reporterIndentityId?.ToString() ?? reporterEmail);

            // Only the first manager is used, and all of that manager's addresses are joined with
            // ";". Without a manager the tag stays in the string.
            var reporterManagerId = await context.IssueRepository.GetIssueReporterFirstManagerId(issue.Id);
            if (reporterManagerId != null)
            {
                to = to.Replace(@"@{IssueReporterManager}", string.Join(";", await GetEmails(new Guid[] { reporterManagerId.Value })));
            }

            return to;
        }
    }
}
