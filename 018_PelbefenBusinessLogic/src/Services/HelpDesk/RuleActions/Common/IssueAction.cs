/*
 * Expands placeholder tokens in rule-action parameters for a help-desk issue, and queues rule
 * actions for later execution. The core ReplacePlaceholderFields overload loads the issue or
 * issues, the configured base URL and the non-system attribute definitions. It then passes
 * contents, subject and recipient strings through a fixed chain of replacer methods, each taking
 * the previous step's output. The typed overloads (email, SMS, portal message, comment,
 * description, subject) pack their fields into FieldsWithPlaceholders, call that core overload,
 * and copy the results into a new parameter object. All lookups and the queue writes go through
 * the shared DAOContext, and both queue methods commit straight away.
 */
using Microsoft.Extensions.Localization;
using MediatR;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Organization;
using Pelbefen.Web.DTO.CMDB;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBase;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Dynamic.Core;
using System.Security.Principal;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
    public partial class IssueAction
    {
        /// <summary>
        /// The issue this action works on; used for queue rows, for issue identifiers, and as the
        /// default issue in the service-company replacer.
        /// </summary>
        protected Guid issueId { get; private set; }
        /// <summary>
        /// Rule, rule action and workflow node ids copied onto every queued row; they stay null
        /// when the two-argument constructor is used.
        /// </summary>
        protected Guid? ruleId { get; private set; }
        protected Guid? ruleActionId { get; private set; }
        protected Guid? workflowNodeId { get; private set; }

        /// <summary>
        /// Single data context shared by every repository call here; AddToQueueAsync commits on it,
        /// which also saves any other pending changes tracked by it.
        /// </summary>
        protected DAOContext context { get; private set; }

        protected bool encodeHtml { get; set; }

        protected bool prepareForJson { get; set; }
        
        /// <summary>
        /// Leaves ruleActionId null, so only the AddToQueueAsync overload that takes an explicit
        /// action code can be used on such an instance.
        /// </summary>
        public IssueAction(
            Guid issueId,
            DAOContext context
            )
        {
            this.issueId = issueId;
            this.context = context;
        }

        public IssueAction(
            Guid issueId,
            Guid? ruleActionId,
            Guid? ruleId,
            Guid? workflowNodeId,
            DAOContext context
            )
        {
            this.issueId = issueId;
            this.ruleId = ruleId;
            this.ruleActionId = ruleActionId;
            this.workflowNodeId = workflowNodeId;
            this.context = context;
        }

        /// <summary>
        /// Builds a Scheduled queue row from the stored rule action definition: code, name, module
        /// and repeat flag come from the definition. withResult overrides the definition's
        /// WithResult only when it is non-null. Requires ruleActionId to be set, because .Value is
        /// read, and requires the definition to exist, because First throws on an empty result.
        /// </summary>
        protected async Task AddToQueueAsync(string parameters, bool? withResult = null)
        {
            var ruleActionDefinition = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId.Value)).Data.First();
            var queueItem = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = ruleId,
                RuleActionDefinitionId = ruleActionId,
                WorkflowNodeId = workflowNodeId,
                ActionCode = ruleActionDefinition.ActionCode,
                Name = ruleActionDefinition.Name,
                Module = ruleActionDefinition.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                WithResult = withResult ?? ruleActionDefinition.WithResult,
                RepeatInErrorCase = ruleActionDefinition.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
                IssueId = issueId,
            };
            // Parameters are stored exactly as passed; serialising them is up to the caller.
            queueItem.Parameters = parameters;
            await context.RuleActionQueueRepository.AddAsync(queueItem);
            // Committing here makes each queued action its own save, independent of any later
            // failure in the caller.
            await context.CommitAsync();
        }

        /// <summary>
        /// Queues an action with no definition lookup: the caller supplies code, module and flags,
        /// and Name is set to "-" because there is no definition to take it from.
        /// </summary>
        protected async Task AddToQueueAsync(string parameters, int actionCode, int module, bool repeatInErrorCase, bool withResult = false)
        {
            var queueItem = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = ruleId,
                RuleActionDefinitionId = ruleActionId,
                WorkflowNodeId = workflowNodeId,
                ActionCode = actionCode,
                Name = "-",
                Module = module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                WithResult = withResult,
                RepeatInErrorCase = repeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
                IssueId = issueId,
            };
            queueItem.Parameters = parameters;
            await context.RuleActionQueueRepository.AddAsync(queueItem);
            await context.CommitAsync();
        }

        /// <summary>
        /// Runs the core replacement once per language entry in the contents translations, so the
        /// language set comes from the contents alone. A subject translation with no matching
        /// contents language is dropped. Subject and contents gain one entry per language. To, CC,
        /// ExcludedEmailAdressess and IncludeAttachments are overwritten on every pass, so the last
        /// language's values win. With no content entries, the translations stay empty and To and
        /// CC are left unset.
        /// </summary>
        public async Task<SendEmailActionParams> ReplacePlaceholderFields(SendEmailActionParams _params, FieldsWithPlaceholdersOptions options = null)
        {
            if(options == null)
            {
                options = new FieldsWithPlaceholdersOptions();
            }

            var result = new SendEmailActionParams()
            {
                SubjectTranslationsDecoded = new Translation(),
                ContentsTranslationsDecoded = new Translation(),
                ExcludedEmailAdressess = _params.ExcludedEmailAdressess,
                AttachmentsFileNameMask = _params.AttachmentsFileNameMask,
                PreferSingleMailWithMultipleRecipients = _params.PreferSingleMailWithMultipleRecipients,
                ReportDefinitionId = _params.ReportDefinitionId,
            };

            foreach (var contentEntry in _params.ContentsTranslationsDecoded.Entries)
            {
                // To and CC are joined by this marker so a single pass of contact resolution
                // handles both, and are split apart again afterwards.
                var recipientsBreak = "[PELBEFEN_RECIPIENTS_BREAK]";
                var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
                {
                    To = _params.To + recipientsBreak + _params.CC,
                    ExcludedTo = _params.ExcludedEmailAdressess,
                    Subject = _params.SubjectTranslationsDecoded.GetText(contentEntry.LanguageCode),
                    Contents = _params.ContentsTranslationsDecoded.GetText(contentEntry.LanguageCode),
                    IncludeAttachments = _params.IncludeAttachments,
                }, contentEntry.LanguageCode, options);

                // Empty sides of the marker are kept, so To stays at index 0 and CC at index 1
                // even when one of them resolves to nothing.
                var recipients = fields.To.Split(recipientsBreak, StringSplitOptions.None);
                // Index 0 is always the To part, even when To resolved to an empty string.
                result.To = recipients.FirstOrDefault();
                // Length is 1 only when the marker is missing from the resolved string; CC then
                // keeps its default.
                if(recipients.Length > 1)
                {
                    result.CC = recipients[1];
                }
                // Taken from the resolved fields, so the excluded list is the contact-resolved one
                // (it is resolved only when not blank).
                result.ExcludedEmailAdressess = fields.ExcludedTo;
                result.SubjectTranslationsDecoded.Entries.Add(
                    new TranslationEntryDO(
                        fields.Subject,
                        contentEntry.LanguageCode));
                result.ContentsTranslationsDecoded.Entries.Add(
                    new TranslationEntryDO(
                        fields.Contents,
                        contentEntry.LanguageCode));
                result.IncludeAttachments = fields.IncludeAttachments;
            }

            return result;
        }

        /// <summary>
        /// Phone numbers travel through the To slot so that contact resolvers expand them; subject
        /// is empty because SMS has none. Sender, modem and authorization fields are copied
        /// unchanged.
        /// </summary>
        public async Task<SendSMSActionParams> ReplacePlaceholderFields(SendSMSActionParams _params, LanguageCode languageCode)
        {
            var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = _params.PhoneNumbers,
                Subject = "",
                Contents = _params.Contents,
            }, languageCode);
            
            return new SendSMSActionParams()
            {
                PhoneNumbers = fields.To,
                Contents = fields.Contents,
                NotificationMethod = _params.NotificationMethod,
                AuthorizationUser = _params.AuthorizationUser,
                AuthorizationPassword = _params.AuthorizationPassword,
                SenderNumber = _params.SenderNumber,
                ModemNo = _params.ModemNo,
            };
        }

        /// <summary>
        /// Title maps to Subject and the recipient text to To. After resolution, each ';'-separated
        /// entry that parses as a Guid is added to PersonIds. For example, "x;3f...;" gives one
        /// added id, while "x" remains in To only. The caller's PersonIds list is modified in place
        /// and shared with the returned object, and duplicates are not removed.
        /// </summary>
        public async Task<SendPortalMessageActionParams> ReplacePlaceholderFields(SendPortalMessageActionParams _params, LanguageCode languageCode)
        {
            // A null To becomes "" so the resolved string can always be split.
            var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = _params.To ?? "",
                Subject = _params.Title,
                Contents = _params.Contents,
            }, languageCode);

            if (_params.PersonIds == null)
            {
                _params.PersonIds = new List<Guid>();
            }

            foreach (var addrConsideredPersonId in fields.To.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                if (Guid.TryParse(addrConsideredPersonId, out var personId))
                {
                    _params.PersonIds.Add(personId);
                }
            }

            return new SendPortalMessageActionParams()
            {
                To = fields.To,
                PersonIds = _params.PersonIds,
                Title = fields.Subject,
                Contents = fields.Contents,
                Destinations = _params.Destinations,
            };
        }

        /// <summary>
        /// Author goes through the To slot so it receives contact resolution rather than text
        /// placeholders; all other comment settings are copied unchanged.
        /// </summary>
        public async Task<AddCommentToIssueActionParams> ReplacePlaceholderFields(AddCommentToIssueActionParams _params, LanguageCode languageCode)
        {
            var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = _params.Author ?? "",
                Subject = "",
                Contents = _params.Contents,
            }, languageCode);

            return new AddCommentToIssueActionParams()
            {
                PersonId = _params.PersonId,
                Author = fields.To,
                Contents = fields.Contents,
                KnowledgeBasePostId = _params.KnowledgeBasePostId,
                Attachments = _params.Attachments,
                IsInternalEntry = _params.IsInternalEntry,
                IssueStatusId = _params.IssueStatusId,
                IssueCommentTypeId = _params.IssueCommentTypeId,
                IssuePriorityId = _params.IssuePriorityId,
                RecipientMails = _params.RecipientMails,
                RecipientMailsCc = _params.RecipientMailsCc,
                RecipientMailsBcc = _params.RecipientMailsBcc,
                RecipientMailSubject = _params.RecipientMailSubject,
                JiraCommentId = _params.JiraCommentId,
            };
        }

        /// <summary>
        /// Only Content is expanded; the insert, replace and tag settings are copied as given.
        /// </summary>
        public async Task<UpdateIssueDescriptionActionParams> ReplacePlaceholderFields(UpdateIssueDescriptionActionParams _params, LanguageCode languageCode)
        {
            var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = "",
                Subject = "",
                Contents = _params.Content,
            }, languageCode);

            return new UpdateIssueDescriptionActionParams()
            {
                Content = fields.Contents,
                ReplaceAll = _params.ReplaceAll,
                InsertAfter = _params.InsertAfter,
                InsertBefore = _params.InsertBefore,
                InsertBetween = _params.InsertBetween,
                StartTag = _params.StartTag,
                EndTag = _params.EndTag,
            };
        }

        /// <summary>
        /// Only Content is expanded; To and Subject are empty because the subject text itself is
        /// the content.
        /// </summary>
        public async Task<UpdateIssueSubjectActionParams> ReplacePlaceholderFields(UpdateIssueSubjectActionParams _params, LanguageCode languageCode)
        {
            var fields = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = "",
                Subject = "",
                Contents = _params.Content,
            }, languageCode);

            return new UpdateIssueSubjectActionParams()
            {
                Content = fields.Contents,
            };
        }

        /// <summary>
        /// Null inputs and null options are normalised first. With Issues grouping, every id in
        /// options.IssueIds is loaded (First throws on a missing issue) and contents are rendered
        /// as a list over them. Otherwise only this.issueId is loaded and the per-issue replacers
        /// run in sequence. Later steps, and the whole subject chain, use the first loaded issue.
        /// The To and ExcludedTo strings only pass through ReplaceContactResolvers.
        /// </summary>
        public async Task<FieldsWithPlaceholders> ReplacePlaceholderFields(FieldsWithPlaceholders fields, LanguageCode languageCode, FieldsWithPlaceholdersOptions options = null)
        {
            if(options == null)
            {
                options = new FieldsWithPlaceholdersOptions();
            }

            // Null fields are turned into "" so every replacer receives a string.
            var to = fields.To ?? "";
            var excludedTo = fields.ExcludedTo ?? "";
            var subject = fields.Subject ?? "";
            var contents = fields.Contents ?? "";

            var issues = new List<Domain.Entities.HelpDdesk.Issue>();

            Domain.Entities.HelpDdesk.Issue createdIssue = null;
            if (options.Grouping == FieldsWithPlaceholdersOptions.GroupingSubject.Issues)
            {
                foreach (var issueOptionsId in options.IssueIds)
                {
                    issues.Add((await context.IssueRepository.GetAsNoTrackingAsync(issueOptionsId)).Data.First());
                }
            }
            else
            {
                // FirstOrDefault here, unlike First in the grouped branch, lets a missing issue
                // through as a null list element instead of throwing at this point.
                createdIssue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
                issues.Add(createdIssue);
            }

            // With Issues grouping this is the first issue in options.IssueIds; subject and the
            // shared steps below are resolved against it only.
            var issue = issues.FirstOrDefault();

            // Keeps only definitions without a SystemAttributeCode, so attribute-value
            // placeholders cover user-defined attributes only.
            var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsNoTrackingAsync(0, 0, new DataQuery()))
                .Data.Where(x => x.SystemAttributeCode == null).ToList();

            // May yield no entry; the link replacer then receives a null base URL through
            // baseUrl?.Value.
            var baseUrlResult = await context.Configuration.GetByKey(ConfigurationKey.BaseURL);
            var baseUrl = baseUrlResult.Data.FirstOrDefault();

            if (options.Grouping == FieldsWithPlaceholdersOptions.GroupingSubject.Issues)
            {
                contents = await RenderListTemplateForIssuesAsync(
                           contents,
                           attributes,
                           issues,
                           baseUrl,
                           languageCode);
            }
            else
            {
                // Each call takes the previous call's output, so text inserted by one step (for
                // example a comment or attribute value) is still visible to every later step in
                // the chain.
                contents = await ReplaceChildOrParentIssueTextPlaceholderFields(
                           contents,
                           issue,
                           languageCode);

                // Uses the field issueId, while the steps after it use issue.Id; in this branch
                // both refer to the same issue.
                contents = await ReplaceIssueIdentifiers(contents, issueId);
                contents = await ReplaceIssueLink(contents, issue, baseUrl?.Value);
                contents = await ReplaceTextPlaceholderFields(contents, issue.Id, languageCode);
                contents = await ReplaceTextPlaceholderFields_AssigneeObserverPersons(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_Comments(contents, issue, languageCode);
                contents = await ReplaceTextPlaceholderFields_AttributeValues(contents, attributes, issue, languageCode);
                // Second ReplaceTextPlaceholderFields overload, without a language; it runs after
                // the language-aware overload and the attribute-value step.
                contents = await ReplaceTextPlaceholderFields(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_StageActions(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_WorkLogs(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_OrganizationContractBillingRate(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_IssueAssets(contents, issue.Id);
                contents = await ReplaceTextPlaceholderFields_ServiceCompanies(contents);
                contents = await ReplaceTextPlaceholderFields_IssueSolutions_LastAdded(contents, issue.Id, languageCode);
            }


            // Runs for both groupings and receives a copy of options.WorkflowStageActionIds.
            contents = await RenderListTemplateForWorkflowStageActionsAsync(
                       contents,
                       attributes,
                       issue,
                       options.WorkflowStageActionIds.ToList(),
                       baseUrl,
                       languageCode);

            // These three steps also run for both groupings and use the first issue's id.
            contents = await ReplaceTextPlaceholderFields_DynamicConfigurationItems(contents, issue.Id);
            contents = await ReplaceTextPlaceholderFields_DynamicPersons(contents, issue.Id);
            contents = await ReplaceTextPlaceholderFields_ApprovalCIs(contents, issue.Id);


            // The subject chain is shorter than the contents chain: it has no link, work log,
            // billing, asset, service-company or solution steps. Identifiers always use the field
            // issueId, even when Issues grouping picked other issues.
            subject = await ReplaceIssueIdentifiers(subject, issueId);
            subject = await ReplaceChildOrParentIssueTextPlaceholderFields(
                           subject,
                           issue,
                           languageCode);

            subject = await ReplaceTextPlaceholderFields(subject, issue.Id, languageCode);
            subject = await ReplaceTextPlaceholderFields_AssigneeObserverPersons(subject, issue.Id);
            subject = await ReplaceTextPlaceholderFields_Comments(subject, issue, languageCode);
            subject = await ReplaceTextPlaceholderFields_AttributeValues(subject, attributes, issue, languageCode);
            subject = await ReplaceTextPlaceholderFields(subject, issue.Id);
            subject = await ReplaceTextPlaceholderFields_StageActions(subject, issue.Id);

            to = await ReplaceContactResolvers(to);
            // A blank exclusion list is returned as it came in rather than resolved.
            if (!string.IsNullOrWhiteSpace(excludedTo))
            {
                excludedTo = await ReplaceContactResolvers(excludedTo);
            }

            // IncludeAttachments is passed through untouched; no replacer reads it.
            return new FieldsWithPlaceholders
            {
                To = to,
                ExcludedTo = excludedTo,
                Contents = contents,
                Subject = subject,
                IncludeAttachments = fields.IncludeAttachments,
            };
        }

        /// <summary>
        /// The lazy pattern removes each "+{...}" token separately: "+{a} or +{b}" becomes " or ".
        /// Since '.' does not match a newline, a token that spans lines is left in place.
        /// </summary>
        public string RemoveUnReplacedPhonesInBrackets(string str)
        {
            var pattern = @"\+\{.*?\}";
            var result = Regex.Replace(str, pattern, "");
            return result;
        }

        /// <summary>
        /// Same rule as the phone variant, for "@{...}" tokens: each is removed up to its nearest
        /// closing brace on the same line.
        /// </summary>
        public string RemoveUnReplacedEmailsInBrackets(string str)
        {
            var pattern = @"\@\{.*?\}";
            var result = Regex.Replace(str, pattern, "");
            return result;
        }

        /// <summary>
        /// Removes only the space character; tabs and other whitespace are kept.
        /// </summary>
        static string RemoveSpacesSubstrings(string input)
        {
            var pattern = @" ";
            return Regex.Replace(input, pattern, "");
        }

        /// <summary>
        /// Each fixed {CurrentlyLogged.*} token triggers its repository lookup only when it occurs
        /// in the text; person data comes from userService.UserId and the user name from LoginId.
        /// When a lookup returns null, string.Replace removes the token. Null or empty text returns
        /// "".
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_CurrentlyLogged(string text, ICallingUserService userService)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;

            if (result.Contains("{CurrentlyLogged.FirstName}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.FirstName}", await context.PersonDAORepository.GetPersonFirstName(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.LastName}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.LastName}", await context.PersonDAORepository.GetPersonLastName(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.FullName}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.FullName}", await context.PersonDAORepository.GetPersonFullName(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.UserName}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.UserName}", await context.UserLoginRepository.GetUserNameById(userService.LoginId));
            }
            if (result.Contains("{CurrentlyLogged.Manager}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.Manager}", await context.PersonDAORepository.GetPersonFirstManagerFullName(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.EmailAddress}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.EmailAddress}", await context.PersonDAORepository.GetFirstPersonEmail(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.MobilePhone}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.MobilePhone}", await context.PersonDAORepository.GetFirstPersonMobilePhone(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.StationaryPhone}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.StationaryPhone}", await context.PersonDAORepository.GetFirstPersonStationaryPhone(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.Department}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.Department}", await context.PersonDAORepository.GetFirstPersonDepartment(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.Location}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.Location}", await context.PersonDAORepository.GetFirstPersonLocation(userService.UserId));
            }
            if (result.Contains("{CurrentlyLogged.JobTitle}"))
            {
                result = result
                    .Replace("{CurrentlyLogged.JobTitle}", await context.PersonDAORepository.GetFirstPersonJobTitle(userService.UserId));
            }

            // Loaded on every call, even when no attribute token is present. Fixed tokens are
            // replaced first, so an attribute whose name matches one of them (for example
            // FirstName) never gets its own value.
            var personAttributes = (await context.AttributeDefinitionDAORepository.GetAllPersonAttributes()).Data;

            foreach (var personAttribute in personAttributes)
            {
                if (result.Contains("{CurrentlyLogged." + personAttribute.Name + "}"))
                {
                    result = result
                        .Replace("{CurrentlyLogged." + personAttribute.Name + "}", await context.PersonDAORepository.GetPersonAttributeValue(personAttribute.Id, userService.UserId));
                }
            }

            return result;
        }

        /// <summary>
        /// The last work log id is looked up only when the text mentions IssueWorkLogs.LastAdded.
        /// The checks test the name without braces, but each Replace targets the braced token. When
        /// there is no work log, all four tokens are removed so none is left raw.
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_WorkLogs(string text, Guid issueId)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;

            Guid? lastAddedWorkLogId = null;

            if (result.Contains("IssueWorkLogs.LastAdded"))
            {
                lastAddedWorkLogId = await context.IssueRepository.GetLastAddedWorkLogId(issueId);
            }

            if (lastAddedWorkLogId != null && result.Contains("IssueWorkLogs.LastAdded.WorkDate"))
            {
                result = result
                    .Replace("{IssueWorkLogs.LastAdded.WorkDate}", (await context.IssueWorkLogRepository.GetWorkLogWorkDate(lastAddedWorkLogId.Value)).ToString() ?? "");
            }
            if (lastAddedWorkLogId != null && result.Contains("IssueWorkLogs.LastAdded.WorkTime"))
            {
                result = result
                    .Replace("{IssueWorkLogs.LastAdded.WorkTime}", (await context.IssueWorkLogRepository.GetWorkLogWorkTime(lastAddedWorkLogId.Value)).ToString() ?? "");
            }
            if (lastAddedWorkLogId != null && result.Contains("IssueWorkLogs.LastAdded.Person.Name"))
            {
                result = result
                    .Replace("{IssueWorkLogs.LastAdded.Person.Name}", (await context.IssueWorkLogRepository.GetWorkLogPersonName(lastAddedWorkLogId.Value)));
            }
            if (lastAddedWorkLogId != null && result.Contains("IssueWorkLogs.LastAdded.WorklogType.Name"))
            {
                result = result
                    .Replace("{IssueWorkLogs.LastAdded.WorklogType.Name}", (await context.IssueWorkLogRepository.GetWorkLogTypeName(lastAddedWorkLogId.Value)));
            }
            if (lastAddedWorkLogId == null)
            {
                result = result.Replace("{IssueWorkLogs.LastAdded.WorkDate}", string.Empty);
                result = result.Replace("{IssueWorkLogs.LastAdded.WorkTime}", string.Empty);
                result = result.Replace("{IssueWorkLogs.LastAdded.Person.Name}", string.Empty);
                result = result.Replace("{IssueWorkLogs.LastAdded.WorklogType.Name}", string.Empty);
            }

            return result;
        }

        /// <summary>
        /// The subscription remaining time belongs to the reporter's organization. With no
        /// organization the token is removed and the method returns early. Otherwise the first
        /// Subscription billing entry is formatted as hours:minutes, or the token is removed when
        /// there is none.
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_OrganizationContractBillingRate(string text, Guid issueId)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;
            var organizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issueId);

            if (organizationId is null)
            {
                result = result.Replace("{OrganizationContractBillingRate.SubscriptionRemaining}", "");
                return result;
            }

            if (result.Contains("{OrganizationContractBillingRate.SubscriptionRemaining}"))
            {
                // Created per call on the same context, so it reads through the same data context
                // as every other lookup here.
                var organizationBillingService = new OrganizationBillingService(context);
                var organizationBilling = await organizationBillingService.GetFirstOrganizationBillingByKind(organizationId.Value, OrganizationContractBillingKind.Subscription);

                if (organizationBilling != null)
                {
                    // Hours are not wrapped at 24: 1505 minutes gives TotalHours 25.08, truncated
                    // to 25, and Minutes 5, producing "25:05".
                    var time = TimeSpan.FromMinutes(organizationBilling.SubscriptionHoursRemainingInLimitInMinutes);

                    result = result.Replace("{OrganizationContractBillingRate.SubscriptionRemaining}", $"{(int)time.TotalHours}:{time.Minutes:00}");
                }
                else
                {
                    result = result.Replace("{OrganizationContractBillingRate.SubscriptionRemaining}", "");
                }
            }

            return result;
        }

        /// <summary>
        /// "$IssueAssets" marks a list template that is expanded over all of the issue's asset ids
        /// with "{IssueAsset." field tokens. The LastAssigned tokens are resolved separately for
        /// the most recently assigned asset. The list step runs first, on the original text.
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_IssueAssets(string text, Guid issueId)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;

            // One replacer instance serves both the list template and the single-asset
            // replacement.
            var assetReplacer = new Pelbefen.BusinessLogic.Services.HelpDesk
                .RuleActions.Common.PlaceholderReplacers.AssetPlaceholderReplacer(context);

            if (result.Contains("$IssueAssets"))
            {
                var assetIds = await context.IssueRepository.GetAssetIds(issueId);
                result = await assetReplacer.ReplaceListTeplate("IssueAssets", "{IssueAsset.", result, assetIds);
            }

            if (result.Contains("IssueAssets.LastAssigned"))
            {
                var assetId = await context.IssueRepository.GetLastAssignedAssetId(issueId);
                result = await assetReplacer.Replace("{IssueAssets.LastAssigned.", result, assetId);
            }

            return result;
        }

        /// <summary>
        /// The last added solution's knowledge-base post id is fetched only when the text mentions
        /// IssueSolutions.LastAdded. Each of the three tokens gets the post's number, title or
        /// summary, with title and summary in userLanguage. A token is removed whenever there is no
        /// post or its text is absent.
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_IssueSolutions_LastAdded(string text, Guid issueId, LanguageCode userLanguage)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var result = text;
            Guid? postId = null;

            if (result.Contains("IssueSolutions.LastAdded"))
            {
                postId = await context.IssueRepository.GetLastAddedSolutionKnowledgeBasePostId(issueId);
            }

            if (postId != null && result.Contains("IssueSolutions.LastAdded.KBPost.Number"))
            {
                result = result
                    .Replace("{IssueSolutions.LastAdded.KBPost.Number}", await context.KnowledgeBasePostRepository.GetKnowledgeBasePostNumber(postId.Value));
            }
            else
            {
                result = result.Replace("{IssueSolutions.LastAdded.KBPost.Number}", "");
            }
            if (postId != null && result.Contains("IssueSolutions.LastAdded.KBPost.Title"))
            {
                result = result
                    .Replace("{IssueSolutions.LastAdded.KBPost.Title}", await context.KnowledgeBasePostRepository.GetKnowledgeBasePostTitle(postId.Value, userLanguage));
            }
            else
            {
                result = result.Replace("{IssueSolutions.LastAdded.KBPost.Title}", "");
            }
            if (postId != null && result.Contains("IssueSolutions.LastAdded.KBPost.Summary"))
            {
                result = result
                    .Replace("{IssueSolutions.LastAdded.KBPost.Summary}", await context.KnowledgeBasePostRepository.GetKnowledgeBasePostSummary(postId.Value, userLanguage));
            }
            else
            {
                result = result.Replace("{IssueSolutions.LastAdded.KBPost.Summary}", "");
            }

            return result;
        }

        /// <summary>
        /// The issueId argument overrides the instance's issue when given. The lookup runs for any
        /// token starting with "{IssueServiceCompanies.LastAssigned", but only the Name token is
        /// replaced here. It becomes an empty string when no service company is assigned.
        /// </summary>
        public async Task<string> ReplaceTextPlaceholderFields_ServiceCompanies(string text, Guid? issueId = null)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var issnueId = issueId ?? this.issueId;
            var result = text;
            Guid? organizationId = null;

            if (result.Contains("{IssueServiceCompanies.LastAssigned"))
            {
                organizationId = await context.IssueRepository.GetLastAssignedServiceCompanyId(issnueId);
            }

            var orgName = string.Empty;
            if (organizationId != null)
            {
                orgName = await context.OrganizationsRepository.GetOrganizationName(organizationId.Value);
            }

            if (result.Contains("{IssueServiceCompanies.LastAssigned.Name}"))
            {
                result = result.Replace("{IssueServiceCompanies.LastAssigned.Name}", orgName!);
            }

            return result;
        }
    }
}
