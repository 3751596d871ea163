/*
 * Turns one workflow stage action, described by JSON parameters, into pending
 * IssueWorkflowStageAction rows on the issue, one per recipient. Recipients can be persons,
 * persons found through configuration item relation types, user groups, or all service desk
 * agents. Persons marked removed are skipped, and a person with a substitute at the current time
 * is replaced by that substitute. Each row is created only when no matching uncompleted row
 * exists, and each is committed on its own. A commit that saves rows triggers the
 * AddedNewIssueWorkflowStageAction rules and queues the issue in IssueUserAccessService.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueWorkflowStageActionService : IssueWorkflowNodeService
    {

        public IssueWorkflowStageActionService(Issue issue, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issue, context, callingUserService, serviceProvider)
        {
        }

        /// <summary>
        /// _params must be JSON for WorkflowStageActionParameters; all recipient ids are gathered
        /// before any row is written.
        /// </summary>
        public async Task AddActionsToBeProcessed(string _params, Guid workflowStageActionId, Guid workflowStageId)
        {

            WorkflowStageActionParameters p = JsonConvert.DeserializeObject<WorkflowStageActionParameters>(_params);

            List<Guid> personIds = await GetPersonIdsWithoutUserGroupsAndAllAgentsParams(p);

            // The relation lookup only runs when relation type ids are given, and a null result
            // adds no persons.
            if (p.PersonsRelatedToCIRelationTypeIds != null && p.PersonsRelatedToCIRelationTypeIds.Count() > 0)
            {
                List<Guid>? ciRelationsPersonIds = await GetPersonIdsByConfigurationItemRelations(p.PersonsRelatedToCIRelationTypeIds);

                foreach (Guid personId in ciRelationsPersonIds ?? new List<Guid>())
                {
                    personIds.Add(personId);
                }
            }

            List<Guid> userGroupIds = await GetUserGroupIds(p);

            //At this point, all ids have been added and only the uniques should be left
            foreach (Guid pId in personIds.Distinct().ToList())
            {

                // This check comes after Distinct, so each person id is looked up once.
                if (await context.PersonDAORepository.IsRemoved(pId))
                {
                    continue;
                }

                Guid? substituteId = await absenceService.GetSubstituteId(pId, DateTime.Now);
                // Example: if person A is absent and has substitute B, the row goes to B; if A and
                // C share substitute B, the second call finds B's open row and adds nothing.
                Guid testId = substituteId == null ? pId : (Guid)substituteId;
                await AddNewIssueWorkflowStageAction(initIssue.Id, workflowStageActionId, workflowStageId, personId: testId);

            }

            // Each group gets its own row with no person, so any member of that group can process
            // it.
            foreach (Guid id in userGroupIds)
            {
                await AddNewIssueWorkflowStageAction(initIssue.Id, workflowStageActionId, workflowStageId, personId: null, userGroupId: id);
            }

            // One shared row with the agent flag covers every agent, not a row per agent.
            if (p.AllServiceDeskAgents)
            {
                await AddNewIssueWorkflowStageAction(initIssue.Id, workflowStageActionId, workflowStageId, personId: null, agent: true);
            }

        }


        /// <summary>
        /// ExistsNotCompleted matches on person, group and agent flag, so repeating a call for the
        /// same recipient adds nothing while the earlier row is still open.
        /// </summary>
        private async Task AddNewIssueWorkflowStageAction(Guid issueId, Guid stageActionId, Guid stageId, Guid? personId, Guid? userGroupId = null, bool agent = false)
        {
            bool exists = await context.IssueWorkflowStageActionRepository.ExistsNotCompleted(issueId, stageActionId, personId, userGroupId, agent);

            if (!exists)
            {
                IssueWorkflowStageAction _isa = new IssueWorkflowStageAction
                {
                    ToBeProcessById = personId,
                    ToBeProcessByAnyMemberOfUserGroupId = userGroupId,
                    ToBeProcessByAnyAgent = agent,
                    IssueId = issueId,
                    WorkflowStageActionId = stageActionId,
                    WorkflowStageId = stageId
                };

                await context.IssueWorkflowStageActionRepository.AddAsync(_isa);

                // Rules and queueing run only when the commit reports saved rows, and each new row
                // is committed separately.
                if (await context.CommitAsync() > 0)
                {
                    await new RulesInvoker(EventType.AddedNewIssueWorkflowStageAction, initIssue, context, serviceProvider: serviceProvider).Invoke();
                    await new IssueUserAccessService(context).AddIssueToQueue(issueId);
                }
            }
        }
    }
}
