/*
 * Expands placeholder tokens in rule-action text with values read for one issue.
 * ReplaceTextPlaceholderFields is the entry point: it substitutes fixed issue, reporter, date, SLA
 * and history tokens one after another on the same string, then passes the result through the
 * assignee/observer, attachment, configuration-item and dynamic-person steps in that order. Each
 * step receives the text produced by the step before it, so a later step sees only the tokens that
 * earlier ones left in place. The instance flags prepareForJson and encodeHtml, read here and
 * handed to PersonPlaceholderReplacer, decide how free-text values are escaped.
 * ReplaceRecipientsPlaceholderFields_DynamicPersons is a separate pass for "@{" recipient tokens.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Shared;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {

        /// <summary>
        /// Returns a copy of text in which each recognised token, written with prefix in front of
        /// its opening brace, is replaced by the issue's value. Names are localised with
        /// userLanguage wherever the repository call takes it. With prefix "Parent.", the token
        /// "Parent.{IssueId}" is replaced, while a bare "{IssueId}" stays for a call made without a
        /// prefix. Lookups written behind an explicit Contains check run only when their token
        /// appears. Other lookups are passed as lambdas to ReplacePlaceholderIfContainsAsync.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields(string text, Guid issueId, LanguageCode userLanguage, string prefix = "")
        {
            // Null or empty input yields an empty string, never null, and no repository call is
            // made.
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            // The issue id is already known, so this token needs no lookup and is replaced
            // unconditionally. The Guid is written in its default hyphenated 36-character form.
            res = res.Replace(prefix + "{IssueId}", issueId.ToString());

            // Id lookups may return null. The null-conditional ToString plus the ?? fallback turns
            // a missing id into an empty string, so the token disappears instead of staying in the
            // text.
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueType.Id}", async () => (await context.IssueRepository.GetIssueTypeId(issueId))?.ToString() ?? string.Empty);

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueType.Name}", async () => await context.IssueRepository.GetIssueTypeName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueCategory.Id}", async () => (await context.IssueRepository.GetIssueCategoryId(issueId))?.ToString() ?? string.Empty);

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueCategory.Name}", async () => await context.IssueRepository.GetIssueCategoryName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueCategory.FullPathName}", async () => await context.IssueRepository.GetIssueCategoryFullPathName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueStatus.Id}", async () => (await context.IssueRepository.GetIssueStatusId(issueId))?.ToString() ?? string.Empty);

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueStatus.Name}", async () => await context.IssueRepository.GetIssueStatusName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueStatus.ExternalKey}", async () => await context.IssueRepository.GetIssueStatusExternalKey(issueId));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssuePriority.Id}", async () => (await context.IssueRepository.GetIssuePriorityId(issueId))?.ToString() ?? string.Empty);

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssuePriority.Name}", async () => await context.IssueRepository.GetIssuePriorityName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssuePriority.ExternalKey}", async () => await context.IssueRepository.GetIssuePriorityExternalKey(issueId));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueUrgency.Name}", async () => await context.IssueRepository.GetIssueUrgencyName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueImpact.Name}", async () => await context.IssueRepository.GetIssueImpactName(issueId, userLanguage));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueNumber}", async () => await context.IssueRepository.GetIssueNumber(issueId, userLanguage));

            // Subject, description and plain-text description are free text, so they pass through
            // the escaping steps chosen by the instance flags before insertion.
            if (res.Contains(prefix + "{IssueSubject}"))
            {
                string subject = await context.IssueRepository.GetIssueSubject(issueId);
                if (prepareForJson) subject = subject.EscapeForJsonString();
                res = res.Replace(prefix + "{IssueSubject}", subject);
            }

            if (res.Contains(prefix + "{IssueDescription}"))
            {
                string description = await context.IssueRepository.GetIssueDescription(issueId);
                // Only the description honours encodeHtml. HTML encoding runs first and JSON
                // escaping last, so the inserted text is in JSON-escaped form whenever
                // prepareForJson is set, even when HTML encoding also applies.
                if (encodeHtml) description = System.Web.HttpUtility.HtmlEncode(description);
                if (prepareForJson) description = description.EscapeForJsonString();
                res = res.Replace(prefix + "{IssueDescription}", description);
            }

            if (res.Contains(prefix + "{IssueDescriptionPlainText}"))
            {
                // The plain-text variant skips HTML encoding even when encodeHtml is set; only the
                // JSON step applies.
                string plainText = await context.IssueRepository.GetIssueDescriptionPlainText(issueId);
                if (prepareForJson) plainText = plainText.EscapeForJsonString();
                res = res.Replace(prefix + "{IssueDescriptionPlainText}", plainText);
            }

            // One person replacer serves the reporter, author and service-recipient tokens. Each
            // call passes its own token root and the person id resolved for that role.
            var personReplacer = new PersonPlaceholderReplacer(context, this.prepareForJson);

            // The trailing dot in the root keeps these person tokens apart from flat tokens such
            // as {IssueReporterEmail}, which begin with the same name but continue without a dot.
            if (res.Contains(prefix + "{IssueReporter."))
                res = await personReplacer.Replace(prefix + "{IssueReporter.", res, await context.IssueRepository.GetIssueReporterId(issueId));

            if (res.Contains(prefix + "{IssueAuthor."))
                res = await personReplacer.Replace(prefix + "{IssueAuthor.", res, await context.IssueRepository.GetIssueAuthorId(issueId));

            if (res.Contains(prefix + "{IssueServiceRecipient."))
                res = await personReplacer.Replace(prefix + "{IssueServiceRecipient.", res, await context.IssueRepository.GetIssueServiceRecipientId(issueId));

            // For date tokens, a missing date makes the lambda return null through the
            // null-conditional call. The reservation date is formatted with ToDisplayDate, the
            // other dates with ToDisplayDateTime.
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueResuming.Name}", async () => await context.IssueRepository.GetIssueResumingName(issueId));
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueReservationDate}", async () => (await context.IssueRepository.GetIssueReservationDate(issueId))?.ToDisplayDate());
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueReservationFrom}", async () => (await context.IssueRepository.GetIssueReservationFrom(issueId))?.ToDisplayDateTime());
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueReservationTo}", async () => (await context.IssueRepository.GetIssueReservationTo(issueId))?.ToDisplayDateTime());
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueDueDate}", async () => (await context.IssueRepository.GetIssueDueDate(issueId))?.ToDisplayDateTime());
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueCreatedDate}", async () => (await context.IssueRepository.GetIssueCreatedDate(issueId))?.ToDisplayDateTime());
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueClosedDate}", async () => (await context.IssueRepository.GetIssueClosedDate(issueId))?.ToDisplayDateTime());

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{AssigneeGroup.Name}", async () => await context.IssueRepository.GetIssueAssigneeGroupName(issueId));

            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueReporterLocation}", async () => await context.IssueRepository.GetIssueReporterLocation(issueId));
            res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{IssueReporterDepartment}", async () => await context.IssueRepository.GetIssueReporterDepartment(issueId));

            // Each structure or organization replacer is created only when its token root is
            // present. It receives the id resolved for the issue's reporter.
            if (res.Contains(prefix + "{IssueReporterOrganizationalStructure."))
            {
                PlaceholderReplacers.OrganizationalStructurePlaceholderReplacer organizationalStructurePlaceholderReplacer = new PlaceholderReplacers.OrganizationalStructurePlaceholderReplacer(context);
                res = await organizationalStructurePlaceholderReplacer.Replace(prefix + "{IssueReporterOrganizationalStructure.", res, await context.IssueRepository.GetIssueReporterOrganizationalStructureId(issueId));
            }

            if (res.Contains(prefix + "{IssueReporterLocationStructure."))
            {
                PlaceholderReplacers.LocationStructurePlaceholderReplacer locationStructurePlaceholderReplacer = new PlaceholderReplacers.LocationStructurePlaceholderReplacer(context);
                res = await locationStructurePlaceholderReplacer.Replace(prefix + "{IssueReporterLocationStructure.", res, await context.IssueRepository.GetIssueReporterLocationStructureId(issueId));
            }

            if (res.Contains(prefix + "{IssueReporterOrganization."))
            {
                PlaceholderReplacers.OrganizationPlaceholderReplacer organizationPlaceholderReplacer = new PlaceholderReplacers.OrganizationPlaceholderReplacer(context);
                res = await organizationPlaceholderReplacer.Replace(prefix + "{IssueReporterOrganization.", res, await context.IssueRepository.GetIssueReporterOrganizationId(issueId));
            }

            // Reporter cost-centre, contact and address values are fetched only after an explicit
            // Contains check. Email and phone come from helper methods of this class, not straight
            // from the repository.
            if (res.Contains(prefix + "{IssueReporterCostCenter}"))
                res = res.Replace(prefix + "{IssueReporterCostCenter}", await context.IssueRepository.GetIssueReporterCostCenter(issueId));

            if (res.Contains(prefix + "{IssueReporterEmail}"))
                res = res.Replace(prefix + "{IssueReporterEmail}", await GetIssueReporterEmail(issueId));

            if (res.Contains(prefix + "{IssueReporterPhone}"))
                res = res.Replace(prefix + "{IssueReporterPhone}", await GetIssueReporterPhone(issueId));

            if (res.Contains(prefix + "{IssueReporterAddressCity}"))
                res = res.Replace(prefix + "{IssueReporterAddressCity}", await context.IssueRepository.GetIssueReporterAddressCity(issueId));

            if (res.Contains(prefix + "{IssueReporterAddressStreet}"))
                res = res.Replace(prefix + "{IssueReporterAddressStreet}", await context.IssueRepository.GetIssueReporterAddressStreet(issueId));

            if (res.Contains(prefix + "{IssueReporterAddressZipCode}"))
                res = res.Replace(prefix + "{IssueReporterAddressZipCode}", await context.IssueRepository.GetIssueReporterAddressZipCode(issueId));

            if (res.Contains(prefix + "{IssueReporterAddressProvince}"))
                res = res.Replace(prefix + "{IssueReporterAddressProvince}", await context.IssueRepository.GetIssueReporterAddressProvince(issueId));

            if (res.Contains(prefix + "{IssueReporterAddressCountry}"))
                res = res.Replace(prefix + "{IssueReporterAddressCountry}", await context.IssueRepository.GetIssueReporterAddressCountry(issueId));

            // Both SLA due-date tokens share GetSLADueDate; the SLADefinitionAction argument picks
            // the response or resolution definition.
            if (res.Contains(prefix + "{IssueSLA.Response.DueDate}"))
                res = res.Replace(prefix + "{IssueSLA.Response.DueDate}", await GetSLADueDate(issueId, SLADefinitionAction.Response));

            if (res.Contains(prefix + "{IssueSLA.Resolution.DueDate}"))
                res = res.Replace(prefix + "{IssueSLA.Resolution.DueDate}", await GetSLADueDate(issueId, SLADefinitionAction.Resolution));

            if (res.Contains("{IssueObserverGroup.Name}"))
                res = res.Replace(prefix + "{IssueObserverGroup.Name}", await context.IssueRepository.GetIssueObserverGroupName(issueId));

            if (res.Contains("{IssueSLA.Response.RemainingTime.Min}"))
                res = res.Replace(prefix + "{IssueSLA.Response.RemainingTime.Min}", await GetSLARemainingTimeMin(issueId, SLADefinitionAction.Response));

            if (res.Contains("{IssueSLA.Resolution.RemainingTime.Min}"))
                res = res.Replace(prefix + "{IssueSLA.Resolution.RemainingTime.Min}", await GetSLARemainingTimeMin(issueId, SLADefinitionAction.Resolution));

            if (res.Contains("{IssueSLA.Response.RemainingTime.H_Min}"))
                res = res.Replace(prefix + "{IssueSLA.Response.RemainingTime.H_Min}", await GetSLARemainingTime_H_Min(issueId, SLADefinitionAction.Response));

            if (res.Contains("{IssueSLA.Resolution.RemainingTime.H_Min}"))
                res = res.Replace(prefix + "{IssueSLA.Resolution.RemainingTime.H_Min}", await GetSLARemainingTime_H_Min(issueId, SLADefinitionAction.Resolution));

            // With no SystemAttributeCode the history query asks for the latest entry's author
            // overall. The calls below pass a code to ask for the last change of that one
            // attribute.
            if (res.Contains("{IssueHistory.LastAdded.Author.Name}"))
                res = res.Replace(prefix + "{IssueHistory.LastAdded.Author.Name}", await context.IssueHistoryRepository.GetLastHistryEntryAuthorName(issueId));

            if (res.Contains("{IssueHistory.IssueStatus.LastAdded.Author.Name}"))
                res = res.Replace(prefix + "{IssueHistory.IssueStatus.LastAdded.Author.Name}", await context.IssueHistoryRepository.GetLastHistryEntryAuthorName(issueId, SystemAttributeCode.IssueStatus));

            if (res.Contains("{IssueHistory.IssuePriority.LastAdded.Author.Name}"))
                res = res.Replace(prefix + "{IssueHistory.IssuePriority.LastAdded.Author.Name}", await context.IssueHistoryRepository.GetLastHistryEntryAuthorName(issueId, SystemAttributeCode.IssuePriority));

            if (res.Contains("{IssueHistory.IssueAssigneeGroup.LastAdded.Author.Name}"))
                res = res.Replace(prefix + "{IssueHistory.IssueAssigneeGroup.LastAdded.Author.Name}", await context.IssueHistoryRepository.GetLastHistryEntryAuthorName(issueId, SystemAttributeCode.IssueAssigneeGroup));

            if (res.Contains("{IssueHistory.IssueAssigneePerson.LastAdded.Author.Name}"))
                res = res.Replace(prefix + "{IssueHistory.IssueAssigneePerson.LastAdded.Author.Name}", await context.IssueHistoryRepository.GetLastHistryEntryAuthorName(issueId, SystemAttributeCode.IssueAssigneePerson));


            // These passes run after all fixed tokens, in this order, each working on the text the
            // previous one returned.
            res = await ReplaceTextPlaceholderFields_AssigneeObserverPersons(res, issueId, prefix);

            res = await ReplaceAttachmentsJson(res, issueId, prefix);

            res = await ReplaceTextPlaceholderFields_DynamicConfigurationItems(res, issueId, prefix);

            res = await ReplaceTextPlaceholderFields_DynamicPersons(res, issueId, prefix);

            return res;
        }

        /// <summary>
        /// Replaces the attachments token with an indented JSON array holding one entry per file
        /// attached to the issue. Each entry carries name, content type, length and Base64 content.
        /// Content is loaded and encoded only when the token is present. Base64 grows data by a
        /// third, so a 3,000-byte file becomes 4,000 characters.
        /// </summary>
        private async Task<string> ReplaceAttachmentsJson(string text, Guid issueId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            if (res.Contains(prefix + "{IssueAttachments.All.Json}"))
            {
                var fileResourceService = new FileResourceService(this.context);
                var issueRelations = (await context.IssueRelationRepository.GetIssueFileAttachmentRelations(issueId)).Data;
                var attachments = new List<object>();
                // Relations without a FileAttachmentId are skipped. An issue with no attachments
                // serializes to an empty JSON array.
                foreach (var issueFileAttachment in issueRelations.Where(x => x.FileAttachmentId.HasValue))
                {
                    var fileResource = await fileResourceService.GetFileResource(issueFileAttachment.FileAttachmentId!.Value);
                    // The null-forgiving operator only silences the compiler warning.
                    // Convert.ToBase64String throws ArgumentNullException if Content is null at
                    // run time.
                    var fileContentBase64 = System.Convert.ToBase64String(fileResource.Content!);

                    attachments.Add(new
                    {
                        Name = fileResource.Name,
                        ContentType = fileResource.ContentType,
                        Content = fileContentBase64,
                        ContentLength = fileResource.ContentLength
                    });
                }
                // Newtonsoft writes the anonymous objects with their property names unchanged,
                // giving keys Name, ContentType, Content and ContentLength.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(attachments, Newtonsoft.Json.Formatting.Indented);
                // The JSON is inserted as it is; prepareForJson and encodeHtml are not applied to
                // it.
                res = res.Replace(prefix + "{IssueAttachments.All.Json}", json);
            }
            return res;
        }

        /// <summary>
        /// Fills assignee-person and observer tokens. The LastAssigned roots resolve a single
        /// person id and use Replace. The All roots hand the whole id list to ReplaceFlatList. The
        /// last-assigned assignee comes from PersonDAORepository; the other three lookups use
        /// IssueRepository.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_AssigneeObserverPersons(string text, Guid issueId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            var personReplacer = new PersonPlaceholderReplacer(context, this.prepareForJson);

            if (res.Contains(prefix + "{IssueAssigneePersons.LastAssigned."))
                res = await personReplacer.Replace(prefix + "{IssueAssigneePersons.LastAssigned.", res, await context.PersonDAORepository.GetLastAssignedPersonIdOfIssue(issueId));

            if (res.Contains(prefix + "{IssueAssigneePersons.All."))
                res = await personReplacer.ReplaceFlatList(prefix + "{IssueAssigneePersons.All.", res, await context.IssueRepository.GetAssigneePersonIds(issueId));

            if (res.Contains(prefix + "{IssueObservers.LastAssigned."))
                res = await personReplacer.Replace(prefix + "{IssueObservers.LastAssigned.", res, await context.IssueRepository.GetLastAssignedObserverId(issueId));

            if (res.Contains(prefix + "{IssueObservers.All."))
                res = await personReplacer.ReplaceFlatList(prefix + "{IssueObservers.All.", res, await context.IssueRepository.GetObserverIds(issueId));

            return res;
        }

        /// <summary>
        /// Fills configuration-item tokens for a fixed root and for every configuration-item
        /// attribute, using each attribute's name as the token root. For an attribute named
        /// "Printers" and an empty prefix, {Printers.LastAssigned.Id} and
        /// {Printers.LastAssigned.Name} get the last assigned item of that type. A list section
        /// named "Printers.All" is rendered once per item.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_DynamicConfigurationItems(string text, Guid issueId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            // The res parameter shadows the outer res. The local function works only on the text
            // passed in and returns the updated copy. It reads issueId and prefix from the
            // enclosing method.
            async Task<string> _ReplaceConfigurationItems(string res, string typeName, Guid? configurationItemTypeId)
            {
                if (res.Contains(prefix + "{" + typeName + ".LastAssigned.") && configurationItemTypeId != null)
                {
                    // When there is no last-assigned item of the type, the Id token becomes an
                    // empty string.
                    res = res
                        .Replace(prefix + "{" + typeName + ".LastAssigned.Id}", (await this.context.IssueRepository.GetLastAssignedConfigurationItemOfType(issueId, configurationItemTypeId.GetValueOrDefault()))?.ToString() ?? string.Empty);
                    res = await res.ReplacePlaceholderIfContainsAsync(prefix + "{" + typeName + ".LastAssigned.Name}", async () => await this.context.IssueRepository.GetLastAssignedConfigurationItemNameOfType(issueId, configurationItemTypeId!.Value));
                }
                if (res.Contains(prefix + "{" + typeName + ".All.") && configurationItemTypeId != null)
                {
                    // This runs only when a type id is given, so for the null-typed call the
                    // ".All." tokens are left untouched.
                    var configurationItemIds = await this.context.IssueRepository.GetConfigurationItemIdsOfType(issueId, configurationItemTypeId!.Value);

                    // The list renderer's output is returned straight away as this call's result.
                    // The identity function passed as renderWithoutSectionAsync hands back the
                    // text it is given untouched.
                    return await ListTemplateRenderer.RenderListTemplateAsync(
                        text: res,
                        sectionName: prefix + typeName + ".All",
                        items: configurationItemIds,

                        renderItemAsync: async (pattern, persId, i) =>
                        {
                            // Each copy of the section pattern gets its own Id and Name tokens
                            // filled. The lambda parameter persId holds a configuration-item id
                            // here.
                            return
                                pattern
                                .Replace(prefix + "{" + typeName + ".All.Id}", persId.ToString())
                                .ReplacePlaceholderIfContains(prefix + "{" + typeName + ".All.Name}", () => this.context.IssueRepository.GetConfigurationItemName(persId));
                        },
                        renderWithoutSectionAsync: (t) => Task.FromResult(t)
                    );
                }

                return res;
            }

            res = await _ReplaceConfigurationItems(res, "AllIssueConfigurationItems", null);

            // Dynamic replacement for custom attributes
            var dynamicConfigurationItems = await context.AttributeDefinitionDAORepository.GetAttributeIdsWithNameBySystemCode(SystemAttributeCode.IssueConfigurationItems);
            // Each entry's Key is the attribute id, used as the type id, and its Value is the name
            // used as the token root. The text is threaded through every iteration, so later
            // attributes see earlier replacements.
            foreach (var ci in dynamicConfigurationItems)
            {
                res = await _ReplaceConfigurationItems(res, ci.Value, ci.Key);
            }

            return res;
        }

        /// <summary>
        /// For each person attribute, loads the issue's persons held in that attribute and fills
        /// three token forms: LastAssigned for one person, All. for the flat list, and a list
        /// section named after the attribute.
        /// </summary>
        private async Task<string> ReplaceTextPlaceholderFields_DynamicPersons(string text, Guid issueId, string prefix = "")
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            var dynamicPersons = await context.AttributeDefinitionDAORepository.GetAttributeIdsWithNameBySystemCode(SystemAttributeCode.IssuePersons);
            foreach (var dynamicPerson in dynamicPersons)
            {
                // The persons query runs for every person attribute whether or not the text
                // mentions it, and a new replacer is built per attribute.
                var persons = await context.IssueRepository.GetPersonsFromAttribute(issueId, dynamicPerson.Key);
                var personReplacer = new PersonPlaceholderReplacer(context, this.prepareForJson);

                // LastOrDefault takes the final element of the list. With no persons, the default
                // value is passed to the replacer.
                if (res.Contains(prefix + "{" + dynamicPerson.Value + ".LastAssigned."))
                    res = await personReplacer.Replace(prefix + "{" + dynamicPerson.Value + ".LastAssigned.", res, persons.LastOrDefault());

                if (res.Contains(prefix + "{" + dynamicPerson.Value + ".All."))
                    res = await personReplacer.ReplaceFlatList(prefix + "{" + dynamicPerson.Value + ".All.", res, persons);

                // This check uses no brace, matching the section name given to the renderer. It
                // runs after the flat-list step, so it sees only what that step left.
                if (res.Contains(prefix + dynamicPerson.Value + ".All"))
                    res = await ListTemplateRenderer.RenderListTemplateAsync(
                            text: res,
                            sectionName: prefix + dynamicPerson.Value + ".All",
                            items: persons,

                            renderItemAsync: async (pattern, persId, i) =>
                            {
                                // Inside the section, tokens rooted at prefix plus "{" plus the
                                // attribute name plus "." are filled for the single person of each
                                // rendered copy. This uses the same Replace as for single persons.
                                return await personReplacer.Replace(prefix + "{" + dynamicPerson.Value + ".", pattern, persId);
                            },
                            renderWithoutSectionAsync: (t) => Task.FromResult(t)
                        );
            }

            return res;
        }

        /// <summary>
        /// Recipient variant: no prefix, tokens start with "@{", and only the All. flat list is
        /// filled, through ReplaceRecipientsFlatList. For an attribute named "Approvers", text
        /// containing "@{Approvers.All." is expanded from the persons held in that attribute.
        /// </summary>
        private async Task<string> ReplaceRecipientsPlaceholderFields_DynamicPersons(string text, Guid issueId)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string res = text;

            var dynamicPersons = await context.AttributeDefinitionDAORepository.GetAttributeIdsWithNameBySystemCode(SystemAttributeCode.IssuePersons);
            foreach (var dynamicPerson in dynamicPersons)
            {
                var persons = await context.IssueRepository.GetPersonsFromAttribute(issueId, dynamicPerson.Key);
                var personReplacer = new PersonPlaceholderReplacer(context, this.prepareForJson);

                // Only text that contains the attribute's "@{" root is rewritten. The persons
                // query still runs once per person attribute before this check.
                if (res.Contains("@{" + dynamicPerson.Value + ".All."))
                    res = await personReplacer.ReplaceRecipientsFlatList("@{" + dynamicPerson.Value + ".All.", res, persons);
            }

            return res;
        }

    }
}
