/*
 * Creates workflow form tasks for an issue when a workflow stage asks for forms to be filled. The
 * JSON parameters name the persons, and persons related through configuration item relations can
 * be added to them. Each distinct, non-removed person, or their current absence substitute, gets
 * one IssueWorkflowForm unless an unfilled one already exists. Each successful insert fires the
 * AddIssueWorkflowForm rules, and finally the issue is queued for access recalculation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Shared.Workflow;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssueWorkflowFormService : IssueWorkflowNodeService
    {
        public IssueWorkflowFormService(
            Issue issue, DAOContext context, ICallingUserService callingUserService,
            IServiceProvider serviceProvider)
            : base(issue, context, callingUserService, serviceProvider)
        {
        }

        public async Task AddFormsToFill(string _params, Guid workflowFormId, Guid workflowStageId)
        {
            WorkflowFormParameters parameters = JsonConvert.DeserializeObject<WorkflowFormParameters>(_params);
            var personsToFill = await GetPersonIds(parameters);
            // Persons related through configuration item relations are added to the static person list.
            if (parameters.PersonsRelatedToCIRelationTypeIds is { Count: > 0 })
            {
                // A null result from the relation lookup is treated as no persons.
                foreach (var ciPersonId in await GetPersonIdsByConfigurationItemRelations(
                             parameters.PersonsRelatedToCIRelationTypeIds) ?? [])
                    personsToFill.Add(ciPersonId);
            }
            // Distinct runs before substitution, so two persons with the same substitute can map
            // to one person id; each form is committed inside the loop before the next existence
            // check runs.
            foreach (Guid personToFillId in personsToFill.Distinct().ToList())
            {
                if (await context.PersonDAORepository.IsRemoved(personToFillId))
                {
                    continue;
                }

                // Automatic assignment: redirect to the absence substitute when present.
                var substituteId = await absenceService.GetSubstituteId(personToFillId, DateTime.Now);
                Guid personId = substituteId ?? personToFillId;

                if (await context.IssueWorkflowFormRepository.ExistsNotFilling(
                        initIssue.Id, workflowFormId, personId))
                {
                    continue;
                }

                var issueworkflowForm = new IssueWorkflowForm()
                {
                    CreatedDate = DateTime.UtcNow,
                    ToBeFillById = personId,
                    IssueId = initIssue.Id,
                    WorkflowFormId = workflowFormId,
                    WorkflowStageId = workflowStageId
                };

                await context.IssueWorkflowFormRepository.AddAsync(issueworkflowForm);
                // Rules fire only when the commit reported written rows, and they receive an Issue
                // carrying just the Id.
                if (await context.CommitAsync() > 0)
                {
                    await new RulesInvoker(EventType.AddIssueWorkflowForm,
                            new Issue() { Id = initIssue.Id }, context, serviceProvider)
                        .Invoke();
                }
            }

            // Runs once after the loop, through an instance without a logger; it does nothing
            // unless the new access-level setting is on, and it catches its own errors so this
            // method is not interrupted.
            await new IssueUserAccessService(context).AddIssueToQueue(initIssue.Id);

        }
    }
}
