/*
 * Decides which SLA definitions apply to an issue and drives the timer operations for its Response
 * and Resolution SLAs. Bind runs four steps in a fixed order: start or rebind the response timer,
 * apply stop, pause and reset conditions to it, then do the same for resolution. A configuration
 * flag decides whether definitions come from the reporter organisation's support contract or from
 * all definitions of the action type. For each condition action type, the first active definition
 * whose conditions all hold has its action run through IssueSLAActionFactory.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAs
{
    public class SLABinder
    {
        private Guid issueId { get; set; }
        private DAOContext context { get; set; }
        private readonly IServiceProvider serviceProvider;
        private ICallingUserService userService;


        public SLABinder(Guid issueId,
                         DAOContext context,
                         ICallingUserService userService,
                         IServiceProvider serviceProvider)
        {
            this.issueId = issueId;
            this.context = context;
            this.userService = userService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Starting comes before updating, so the conditions of a definition just assigned apply in
        /// the same call.
        /// </summary>
        public async Task Bind()
        {
            await StartOrUpdateResponseSLAIfRequired();
            await UpdateResponseSLA();
            await StartOrUpdateResolutionSLAIfRequired();
            await UpdateResolutionSLA();
        }

        private async Task StartOrUpdateResponseSLAIfRequired()
        {
            List<SLADefinition> SLAs = null;

            Guid? reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issueId);

            // Contract mode applies only when the issue has a reporter organisation and the
            // configuration value is exactly "1", with "0" used if it is unset. The first contract
            // found supplies the definitions.
            if (reporterOrganizationId != null && await context.Configuration.GetValueByKey(ConfigurationKey.IsAssigningSlaBasedOnOrganizationSupportContractOn, "0") == "1")
            {
                var organisationSLAContract = (await context.DocumentRepository.GetOrganizationSLAConctracts((Guid)reporterOrganizationId, SLADefinitionAction.Response)).Data.FirstOrDefault();

                // With contract mode on and no contract, no timer is started or rebound here; the
                // following update step still runs.
                if (organisationSLAContract == null)
                    return;

                SLAs = organisationSLAContract.SLADefinitions;
            }
            else
            {
                var dataQuery = new DataQuery();
                dataQuery.AddWith(nameof(SLADefinition.SLAConditions));
                // SLAConditions are loaded with the definitions because UpdateSLA reads them for
                // every definition.
                SLAs = (await context.SLADefinitionRepository.GetAll((int)SLADefinitionAction.Response, dataQuery)).Data;
            }

            await StartSLA(SLAs.Where(x => x.IsActive).ToList(), SLADefinitionAction.Response);
        }

        private async Task UpdateResponseSLA()
        {
            await UpdateSLA(SLADefinitionAction.Response);
        }

        private async Task StartOrUpdateResolutionSLAIfRequired()
        {
            List<SLADefinition> SLAs = null;

            Guid? reporterOrganizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issueId);

            if (reporterOrganizationId != null && await context.Configuration.GetValueByKey(ConfigurationKey.IsAssigningSlaBasedOnOrganizationSupportContractOn, "0") == "1")
            {
                var organisationSLAContract = (await context.DocumentRepository.GetOrganizationSLAConctracts((Guid)reporterOrganizationId, SLADefinitionAction.Resolution)).Data.FirstOrDefault();

                if (organisationSLAContract == null)
                    return;

                SLAs = organisationSLAContract.SLADefinitions;
            }
            else
            {
                var dataQuery = new DataQuery();
                dataQuery.AddWith(nameof(SLADefinition.SLAConditions));
                SLAs = (await context.SLADefinitionRepository.GetAll((int)SLADefinitionAction.Resolution, dataQuery)).Data;
            }

            await StartSLA(SLAs.Where(x => x.IsActive).ToList(), SLADefinitionAction.Resolution);
        }

        private async Task UpdateResolutionSLA()
        {
            await UpdateSLA(SLADefinitionAction.Resolution);
        }

        private async Task StartSLA(List<SLADefinition> SLAs, SLADefinitionAction a)
        {
            await UpdateSLA(SLAs, a, SLAConditionActionType.Start);
        }

        private async Task UpdateSLA(SLADefinitionAction a)
        {
            var dataQuery = new DataQuery();
            dataQuery.AddWith(nameof(SLADefinition.SLAConditions));

            // Only the first stored timer for this action type is used to find its definition,
            // whose conditions then govern the update.
            IssueSLA sla = (await context.IssueSLARepository.GetAll(issueId, (int)a)).Data.FirstOrDefault();

            if (sla == null)
                return;


            // GetAsync returns the definition in a list. An inactive definition leaves an empty
            // list, so no action runs.
            var SLAs = (await context.SLADefinitionRepository.GetAsync(sla.SLADefinitionId, dataQuery)).Data;
            var activeSLAs = SLAs.Where(x => x.IsActive).ToList();

            // Stop is tried first, then Pause, then Reset. Pause and Reset re-read the timer, so
            // an earlier action decides whether a later one still changes anything.
            await UpdateSLA(activeSLAs, a, SLAConditionActionType.Stop);
            await UpdateSLA(activeSLAs, a, SLAConditionActionType.Pause);
            await UpdateSLA(activeSLAs, a, SLAConditionActionType.Reset);
        }


        private async Task UpdateSLA(List<SLADefinition> SLAs, SLADefinitionAction a, SLAConditionActionType t)
        {
            foreach (var SLA in SLAs)
            {
                // A definition with no conditions of type t keeps this false and is skipped, so no
                // action fires without at least one condition.
                bool IsSLAConditionsMet = false;

                foreach (var c in SLA.SLAConditions.Where(x => x.ActionType == t))
                {
                    // Conditions are combined with AND, and the first failing one ends the check.
                    // Example: results true, false, true stop at the second and leave false.
                    IsSLAConditionsMet = await new SubjectConditionFactory().Create(new List<BaseModel>() { new Issue() { Id = issueId } }, c, context, userService).CheckConditionAsync();

                    if (!IsSLAConditionsMet)
                        break;
                }

                if (IsSLAConditionsMet)
                {
                    IssueSLAActionParams param = new IssueSLAActionParams()
                    {
                        IssueId = issueId,
                        SLAActionId = (int)a,
                        SLADefinitionId = SLA.Id,
                        SLADurationInSeconds = SLA.DurationInSeconds
                    };

                    await new IssueSLAActionFactory().Create(t, param, context, serviceProvider).InvokeAction();
                    // Only the first matching definition acts; later ones are not checked.
                    break;
                }
            }
        }
    }
}
