/*
 * Splits an issue into sub-issues, one per related configuration item. Each copy is built from the
 * original as a template and keeps only its own CI relation. Each copy is then saved with a parent
 * link and committed, after which numbering, registration rules, SLA binding and workflow
 * automation run. The original issue's CI relations are removed last. Queueing is not supported.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class DispatchTicketToSubTicketsByConfigurationItemsAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }

        public DispatchTicketToSubTicketsByConfigurationItemsAction(
            Guid issueId,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid ruleActionId,
            Guid? ruleId)
            : base(issueId, ruleActionId, ruleId, null, context)
        {
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public Task AddToQueueAsync()
        {
            // Queueing is rejected with NotSupportedException, so this action has to be run
            // through DoActionAsync.
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            var issue = await context.IssueRepository.GetIssueAsNoTracking(issueId);

            // The issue's attribute values and relations are loaded separately and attached, since
            // the issue is passed as the template to BuildFromTemplateAsync below.
            issue.AttributeValues = await context.IssueAttributeValue.GetAllForIssueIncludeAttributeDefinitionAsNoTracking(issueId);
            issue.IssueRelationIssue = await context.IssueRelationRepository.GetAllForIssueAsNoTracking(issueId);

            // Getting connected attribute values of related ci's

            foreach (var attributeValue in issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue))
            {
                // Attribute values are loaded for CI relations only; AddNewIssueWithParentRelation
                // later saves each kept relation's values.
                attributeValue.AttributeValues = await context.IssueRelationAttributeValueRepository.GetAllForIssueRelationAsNoTracking(attributeValue.Id);
            }

            List<Issue> newIssueList = [];

            // Adding new issue for each related ci
            foreach (var configurationItemRelation in issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue))
            {
                var newIssue = await new IssueBuilder(context, callingUserService).BuildFromTemplateAsync(issue);

                newIssue.CreatingRuleId = ruleId;

                // Removing all related ci's without current related ci
                newIssue.IssueRelationIssue.RemoveAll(x => x.ConfigurationItemId.HasValue && x.ConfigurationItemId != configurationItemRelation.ConfigurationItemId);
                newIssueList.Add(newIssue);
            }

            // All copies are built before any is saved, and the original's CI relations are
            // removed only after every copy has been added.
            foreach (var newIssue in newIssueList)
            {
                await AddNewIssueWithParentRelation(newIssue, issueId);
            }
            await RemoveIssueConfigurationItemRelation(issue);
        }

        private async Task AddNewIssueWithParentRelation(
            Issue newIssue,
            Guid parentIssueId)
        {
            await context.IssueRepository.AddAsync(newIssue);

            foreach (var issueRelation in newIssue.IssueRelationIssue)
            {
                // The copied relations and their attribute values are added explicitly alongside
                // the new issue.
                await context.IssueRelationRepository.AddAsync(issueRelation);

                foreach (var attributeValue in issueRelation.AttributeValues)
                    await context.IssueRelationAttributeValueRepository.AddAsync(attributeValue);
            }

            // Links the new issue back to the dispatched issue through ParentIssueId, stamped with
            // the creation time in UTC.
            IssueRelation issueRelationIssue = new IssueRelation();
            issueRelationIssue.IssueId = newIssue.Id;
            issueRelationIssue.ParentIssueId = parentIssueId;
            issueRelationIssue.CreatedDate = DateTime.UtcNow;

            await context.IssueRelationRepository.AddAsync(issueRelationIssue);

            // Each sub-issue is committed on its own. Numbering, rules, SLA and workflow steps run
            // only when the commit reports written rows, and an error on a later sub-issue leaves
            // earlier ones saved.
            if (await context.CommitAsync() > 0)
            {
                await context.IssueRepository.CompleteIssueAutoNumbers(newIssue.Id, newIssue.IssueTypeId.GetValueOrDefault(), newIssue.IssueCategoryId.GetValueOrDefault());

                var issueTypeCode = await context.IssueRepository.GetIssueTypeSystemCode(newIssue.Id);

                // Every new issue raises RegisteredNewIssue and then at most one type-specific
                // event; type codes outside the five listed get only the generic event.
                await new RulesInvoker(EventType.RegisteredNewIssue, newIssue, context, serviceProvider).Invoke();

                if (issueTypeCode == IssueTypeCode.Incident)
                    await new RulesInvoker(EventType.RegisteredNewIcident, newIssue, context, serviceProvider).Invoke();
                else if (issueTypeCode == IssueTypeCode.Task)
                    await new RulesInvoker(EventType.RegisteredNewTask, newIssue, context, serviceProvider).Invoke();
                else if (issueTypeCode == IssueTypeCode.Request)
                    await new RulesInvoker(EventType.RegisteredNewRequest, newIssue, context, serviceProvider).Invoke();
                else if (issueTypeCode == IssueTypeCode.Reservation)
                    await new RulesInvoker(EventType.RegisteredNewReservation, newIssue, context, serviceProvider).Invoke();
                else if (issueTypeCode == IssueTypeCode.Problem)
                    await new RulesInvoker(EventType.RegisteredNewProblem, newIssue, context, serviceProvider).Invoke();

                // SLA binding and workflow assignment follow the rules and use the id that the
                // commit has just stored.
                await new SLABinder(newIssue.Id, context, callingUserService, serviceProvider).Bind();

                await new WorkflowAutomator(newIssue, context, serviceProvider).AssignAndAutomate();
            }
        }

        private async Task RemoveIssueConfigurationItemRelation(Issue issue)
        {
            // Remove original issue'ies ci relation
            foreach (var relationId in issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue).Select(x => x.Id).ToList())
                await context.IssueRelationRepository.RemoveAsync(relationId);
            await context.CommitAsync();
        }
    }
}
