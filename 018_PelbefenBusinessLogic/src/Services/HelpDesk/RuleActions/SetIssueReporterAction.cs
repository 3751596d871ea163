/*
 * Sets an issue's reporter from rule parameters, either to a fixed person or to a person found by
 * an email address that a pattern pulls out of the issue subject or description. When the matched
 * email belongs to a known person, that person becomes the reporter. Otherwise the bare email is
 * stored and the reporter person is cleared. Each change is committed first, then its history
 * entries are added and committed, and a person change also re-runs UpdateIssue rules. Unless the
 * params end the run early, the issue is finally passed to IssueUserAccessService.AddIssueToQueue.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Exceptions;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.DataAccess.Core.Context;
using System.Text.RegularExpressions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueReporterActionParams
    {
        /// <summary>
        /// "0" assigns PersonId directly and "1" extracts an email by pattern. Any other value
        /// changes nothing, but the issue is still queued.
        /// </summary>
        public string AssignType { get; set; }
        public Guid? PersonId { get; set; }
        /// <summary>
        /// Acts as a regular expression in which the text "{Email}" is replaced by an
        /// email-capturing group. Subject and Description choose which texts are searched.
        /// </summary>
        public string IssueReporterPattern { get; set; }
        public bool Subject { get; set; }
        public bool Description { get; set; }
    }

    public class SetIssueReporterAction : IssueAction, IRuleAction
    {
        private SetIssueReporterActionParams _params;
        private ICallingUserService _callingUserService;
        private IServiceProvider _serviceProvider;
        public bool IsQueuable { get; set; } = false;
        public SetIssueReporterAction(Guid issueId, SetIssueReporterActionParams @params, DAOContext context, IServiceProvider serviceProvider, Guid actionId, Guid? ruleId) : base(issueId, actionId, ruleId, null, context)
        {
            _params = @params;
            this._serviceProvider = serviceProvider;
            // The calling user service comes from the provider, so it is null if none is
            // registered.
            _callingUserService = _serviceProvider.GetService<ICallingUserService>();
        }

        public Task AddToQueueAsync()
        {
            // Queuing runs the action immediately.
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            // This read only checks that the issue exists. SetIssueReporter loads a tracked copy
            // for editing.
            var issueQuery = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = issueQuery.Data.FirstOrDefault();
            if (issue == null)
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }

            if (_params.AssignType == "0")
            {
                // A missing PersonId ends the run without queuing the issue.
                if (!_params.PersonId.HasValue) return;
                await SetIssueReporter(_params.PersonId.Value);
            }
            else if (_params.AssignType == "1")
            {
                Guid? subjectPersonId = null;
                Guid? descriptionPersonId = null;
                string subjectEmail = null;
                string descriptionEmail = null;

                if (string.IsNullOrEmpty(_params.IssueReporterPattern)) return;
                if (_params.Subject)
                {
                    var subject = await context.IssueRepository.GetIssueSubject(issueId);
                    subjectEmail = FindPattern(_params.IssueReporterPattern, subject);
                    subjectPersonId = await GetPersonIdByEmail(subjectEmail);
                }
                if (_params.Description)
                {
                    var description = await context.IssueRepository.GetIssueDescriptionPlainText(issueId);
                    descriptionEmail = FindPattern(_params.IssueReporterPattern, description);
                    descriptionPersonId = await GetPersonIdByEmail(descriptionEmail);
                }
                Guid? personId = subjectPersonId ?? descriptionPersonId;
                string extractedEmail = subjectEmail ?? descriptionEmail;
                // The email branch runs only when neither email maps to a person.
                if (personId.HasValue)
                {
                    await SetIssueReporter(personId.Value);
                }
                else if (!string.IsNullOrEmpty(extractedEmail))
                {
                    await SetIssueReporetrEmail(extractedEmail);
                }
            }
            var issueInfoDAO = new IssueUserAccessService(context);
            await issueInfoDAO.AddIssueToQueue(issueId);
        }

        /// <summary>
        /// Returns null for an empty email or when no person has that mail.
        /// </summary>
        private async Task<Guid?> GetPersonIdByEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return null;
            }
            Domain.Entities.Users.Person person = await context.PersonDAORepository.GetFirstByMail(email);
            return person?.Id;
        }

        private string FindPattern(string pattern, string text)
        {
            string extractedEmail = null;

            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(pattern))
            {
                return extractedEmail;
            }

            string emailPattern = @"\s*([A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,})\s*";
            string regexPattern = pattern.Replace("{Email}", emailPattern);

            // Characters in the pattern outside "{Email}" keep their regex meaning, and an invalid
            // pattern makes Regex.Match throw.
            Match match = Regex.Match(text, regexPattern);
            if (match.Success)
            {
                extractedEmail = match.Groups[1].Value;
            }

            return extractedEmail;
        }

        private async Task SetIssueReporter(Guid issueReporterId, string email = null)
        {
            // Loads a tracked copy so that the edits below are saved. The old reporter id is kept
            // for the history entry.
            var issueQuery = await context.IssueRepository.GetAsync(issueId);
            var issue = issueQuery.Data.FirstOrDefault();
            var oldIssueReporterId = issue.ReporterId;
            issue.ReporterId = issueReporterId;
            issue.ReporterEmail = email == null ? issue.ReporterEmail : email;
            var issueService = new IssueBuilder(context, this._callingUserService);
            await issueService.UpdateIssueReporterParams(issue);
            await context.IssueRepository.EditAsync(issue);
            var result = await context.CommitAsync();
            // A commit result of zero skips the history entry and the rule re-run.
            if (result != 0)
            {
                // The old name is looked up only when the issue had a reporter.
                string oldReporterName = oldIssueReporterId != null
                    ? await this.context.PersonDAORepository.GetPersonFullName(oldIssueReporterId)
                    : null;

                string newReporterName = await this.context.PersonDAORepository.GetPersonFullName(issueReporterId);

                var historyItem = await new IssueHistoryService(context, _callingUserService)
                    .PrepareIssueHistoryDO(issue.Id,
                        SystemAttributeCode.IssueReporter,
                        oldIssueReporterId,
                        oldReporterName,
                        issueReporterId,
                        newReporterName,
                        AttributeChangeType.Update,
                        actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);

                await context.IssueHistoryRepository.AddAsync(historyItem);
                await context.CommitAsync();

                // Rules for UpdateIssue run only after the history entry has been committed.
                var rulesInvoker = new RulesInvoker(EventType.UpdateIssue, issue, context, this._serviceProvider);
                await rulesInvoker.Invoke();
            }
        }

        private async Task SetIssueReporetrEmail(string email)
        {
            // Both previous values are read before the edits so that history can show them.
            var prev_email = await context.IssueRepository.GetIssueReporterEmail(issueId);
            var prev_reporterId = await context.IssueRepository.GetIssueReporterId(issueId);
            await context.IssueRepository.EditIssueReporterEmail(issueId, email);
            // The reporter person is cleared, so the issue is left with only the email.
            await context.IssueRepository.EditIssueReporter(issueId, null);

            int result = await context.CommitAsync();

            if (result != 0)
            {

                // The email entry records text values only, with no ids.
                var historyItem = await new IssueHistoryService(this.context, this._callingUserService)
                    .PrepareIssueHistoryDO(this.issueId,
                        SystemAttributeCode.IssueReporterEmail,
                        null,
                        prev_email,
                        null,
                        email,
                        AttributeChangeType.Update,
                        actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);


                await context.IssueHistoryRepository.AddAsync(historyItem);
                // A second entry of type Delete is added only when a reporter person was removed.
                // Both entries are saved by the single commit below.
                if (prev_reporterId != null)
                {
                    var prev_reporter = await context.PersonDAORepository.GetPersonFullName(prev_reporterId);
                    var historyItem2 = await new IssueHistoryService(context, _callingUserService)
                        .PrepareIssueHistoryDO(this.issueId,
                        SystemAttributeCode.IssueReporter,
                        prev_reporterId,
                        prev_reporter,
                        null,
                        "",
                        AttributeChangeType.Delete,
                        actionId: ruleActionId, ruleId: ruleId, workflowNodeId: workflowNodeId);
                    await context.IssueHistoryRepository.AddAsync(historyItem2);
                }
                await context.CommitAsync();
            }
        }
    }
}
