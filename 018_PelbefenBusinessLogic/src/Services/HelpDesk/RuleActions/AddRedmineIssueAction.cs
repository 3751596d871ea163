/*
 * Creates a Redmine issue for the worklog identified by the constructor's id and records the
 * resulting Redmine issue id on that worklog. DoActionAsync loads the worklog, opens a Redmine
 * client for the calling user's Redmine user id, and builds the issue from the parameters,
 * expanding date placeholders in the subject. When duplicate prevention is on and keyed on the
 * subject, an existing issue with that subject is linked instead of creating a new one. Either way
 * the worklog is edited and committed through the shared context.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Extensions.Redmine;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddRedmineIssueAction : IssueAction, IRuleAction
    {
        protected AddRedmineIssueActionParams _params { get; private set; }

        private Guid worklogId;

        private readonly ICallingUserService userService;

        public AddRedmineIssueAction(Guid worklogId, AddRedmineIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, ILogger<RulesInvoker> logger) : base(worklogId, context)
        {
            this._params = _params;
            this.worklogId = worklogId;
            userService = callingUserService;
        }
        public bool IsQueuable { get; set; }


        public Task AddToQueueAsync()
        {
            return null;
        }
        public async Task DoActionAsync()
        {
            // Takes the first element of Data, so the lookup is expected to return the worklog at
            // index 0.
            IssueWorkLog worklog = (await context.IssueWorkLogRepository.GetAsync(worklogId)).Data[0];
            using RedmineApiClient client =  await RedmineApiClient.CreateDefaultAsync(context, userService.RedmineUserId);
            IssueRedmineDto model = new IssueRedmineDto()
            {
                project_id = _params.ProjectId,
                subject = SubjectTemplateToString(_params.Subject),
                tracker_id = _params.TrackerId,
            };
     
            if (_params.PreventDuplicates)
            {
                // The check is case-insensitive, so "Subject" also counts. Any other field name,
                // or a null one, skips the search and falls through to creating a new issue.
                if (_params.UniqueFieldName?.ToLower() == "subject")
                {
                    List<IssueRedmineDto>? issues = await client.GetIssues(new
                    {
                        subject = model.subject
                    });

                    // The first matching issue is linked to the worklog. The early return means no
                    // new issue is created.
                    if (issues != null && issues.Any())
                    {
                        worklog.RedmineIssueId = issues[0].id;
                        await context.IssueWorkLogRepository.EditAsync(worklog);
                        await context.CommitAsync();
                        return;
                    }
                }
            }

            IssueRedmineDto? issue =  await client.CreateIssue(model);
           
            // A null result from CreateIssue leaves the worklog unchanged and commits nothing.
            if(issue != null)
            {
                worklog.RedmineIssueId = issue.id;
                await context.IssueWorkLogRepository.EditAsync(worklog);
                await context.CommitAsync();
            }
        }
        /// <summary>
        /// Replaces every occurrence of each placeholder with the current UTC year, zero-padded
        /// month and zero-padded day. For example, month 3 gives "03" for %mm%. The matching is
        /// case-sensitive, so "%YYYY%" stays as written.
        /// </summary>
        public string SubjectTemplateToString(string subject)
        {
            return subject
           .Replace("%yyyy%", DateTime.UtcNow.Year.ToString())
           .Replace("%mm%", DateTime.UtcNow.Month.ToString("00"))
           .Replace("%dd%", DateTime.UtcNow.Day.ToString("00"));
        }
    }
}
