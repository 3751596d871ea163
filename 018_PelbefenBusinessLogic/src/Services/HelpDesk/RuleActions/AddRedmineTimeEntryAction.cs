/*
 * Creates a Redmine time entry for a worklog and stores the returned entry id on that worklog.
 * DoActionAsync loads the worklog and builds the entry. The issue id and hours come from the
 * worklog only when the parameter templates contain the expected placeholders. The activity id is
 * parsed from the parameters. When field mappings are configured, each mapped issue attribute
 * value is sent as a Redmine custom field. Exceptions thrown after the worklog is loaded are
 * logged and swallowed. A failure while loading the worklog reaches the caller.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Extensions.Redmine;
using Pelbefen.Utilities.Extensions;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddRedmineTimeEntryAction : IssueAction, IRuleAction
    {

    
        private Guid worklogId;
        protected AddRedmineTimeEntryActionParams _params { get; private set; }
        private readonly ILogger<RulesInvoker> logger;
        private readonly ICallingUserService userService;

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return null;
        }
        public AddRedmineTimeEntryAction(Guid worklogId, AddRedmineTimeEntryActionParams _params, DAOContext context, ICallingUserService callingUserService, ILogger<RulesInvoker> logger) : base(worklogId, context)
        {
            this._params = _params;
            this.logger = logger;
            this.worklogId = worklogId;
            userService = callingUserService;
        }

        public async Task DoActionAsync()
        {
            // This runs before the try block, so a missing worklog or a repository error
            // propagates instead of being logged.
            IssueWorkLog worklog = (await context.IssueWorkLogRepository.GetAsync(worklogId)).Data[0];
            try
            {
                using var client = await RedmineApiClient.CreateDefaultAsync(context, userService.RedmineUserId);
                // int.Parse on ActivityId throws for non-numeric text. The catch below handles
                // that, and no entry is created.
                WorklogRedmineCreationDto worklogRedmine = new WorklogRedmineCreationDto()
                {
                    issue_id = IssueTemplateReplace(_params.IssueId, worklog),
                    activity_id = int.Parse(_params.ActivityId),
                    hours = HoursTemplateReplace(_params.Hours, worklog)
                };


                // Runs only for a non-null, non-empty mapping list. The issue, the attribute
                // definitions and the Redmine custom field list are each fetched once, before the
                // loop.
                if(_params.FieldMapping?.Any() == true)
                {
                    Issue issue = (await context.IssueRepository.GetAsNoTrackingAsync(worklog.IssueId)).Data[0];
                    var attributes = await context.AttributeDefinitionDAORepository.GetAllIssueAttributes(null, new DataQuery());

                    var idsCF = await client.GetCustomFields();

                    foreach (var mapping in _params.FieldMapping)
                    {
                      
                        // attr can be null when no definition matches. It is only used to decide
                        // the issue-number fallback.
                        var attr = attributes.Data.FirstOrDefault(x => x.Id == mapping.AttributeId);

                        string? attributeValue = issue.AttributeValues?.FirstOrDefault(x => x.AttributeId == mapping.AttributeId)?.StringValue;

                        // Matches the Redmine field by comparing its numeric id as text with the
                        // mapping's string id. With no match, the name is null but the field is
                        // still added.
                        string cfName = idsCF.FirstOrDefault(x => x.id.ToString() == mapping.CustomAttributeId)?.name;

                        // An attribute with no stored value still yields something when its
                        // definition is the issue-number system attribute: the issue's own Number
                        // is used.
                        if (attributeValue == null && attr?.SystemAttributeCode == SystemAttributeCode.IssueNumber)
                        {
                            attributeValue = issue.Number?.ToString();
                        }

                        if(attributeValue == null)
                        {
                            // Every mapped field is sent, so a value that stays missing is
                            // replaced with this marker text.
                            attributeValue = "[VALUE NOT FOUND]";
                        }

                        RedmineCustomField cf = new RedmineCustomField()
                        {
                            id = mapping.CustomAttributeId,
                            name = cfName,
                            value = attributeValue
                        };

                        worklogRedmine.custom_fields.custom_fields.Add(cf);
                    }
                }

                WorklogRedmineDto resultReadResult = await client.CreateTimeEntry(worklogRedmine);
                if(resultReadResult != null)
                {
                    // The Redmine id is numeric but is stored on the worklog as a string.
                    worklog.RedmineTimeEntryId = resultReadResult.id.ToString();
                    await context.IssueWorkLogRepository.EditAsync(worklog);
                    await context.CommitAsync();
                }

            }
            catch (Exception e)
            {
                // The worklog keeps its previous RedmineTimeEntryId when anything in the try block
                // fails.
                logger.LogError(e, "Redmine time entry creation problem");
            }



        }

        /// <summary>
        /// Returns -1 when the template lacks the placeholder. Otherwise it parses the worklog's
        /// stored RedmineIssueId, which AddRedmineIssueAction writes. A null or non-numeric value
        /// throws.
        /// </summary>
        public int IssueTemplateReplace(string subject, IssueWorkLog issueWorklog)
        {
            if (!subject.Contains("{IssueWorkLog.RedmineIssueId}"))
            {
                return -1;
            }
            return int.Parse(issueWorklog.RedmineIssueId);
        }
        /// <summary>
        /// Converts the worklog's minutes to hours, counting zero minutes as one. For example, 90
        /// gives 1.5 and 0 gives about 0.0167. Returns -1 when the template lacks the placeholder.
        /// </summary>
        public float HoursTemplateReplace(string subject, IssueWorkLog issueWorklog)
        {
            int min = issueWorklog.WorkTime;
            if(min == 0)
            {
                min = 1;
            }
            if (!subject.Contains("{IssueWorkLog.WorkTimeH}"))
            {
                return -1f;
            }
            return min / 60f;
        }
    }
}
