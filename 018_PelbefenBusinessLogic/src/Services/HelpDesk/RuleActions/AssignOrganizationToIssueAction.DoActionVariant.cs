/*
 * Adds one organization to an issue as an IssueRelation and then runs the follow-up work for that
 * link. The issue and organization must both exist, and the same organization, issue and context
 * must not already be linked, or it throws before anything is written. When the params give no
 * relation context, the relation falls back to the context looked up by the ServiceCompany system
 * code. After a first commit saves the relation, an organization whose type has the Subcontractor
 * code triggers rules and SLA binding. A second commit then saves a history entry.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule action for one issue. Besides the context, it uses the issue, rule, rule-action and
    /// workflow-node ids that IssueAction keeps, and passes the last three to the history entry.
    /// </summary>
    public class AssignOrganizationToIssueAction : IssueAction
    {
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Passed on to RulesInvoker and SLABinder; this class resolves nothing from it.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        // Constructor to initialize the action with the issue ID, parameters, context, and optional rule ID, action ID, and workflow node ID
        public AssignOrganizationToIssueAction(Guid issueId,
                                               AssignOrganizationToIssueActionParams _params,
                                               DAOContext context,
                                               ICallingUserService callingUserService,
                                               IServiceProvider serviceProvider,
                                               Guid? ruleId = null,
                                               Guid? actionId = null,
                                               Guid? workflowNodeId = null) : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// OrganizationId is required. RelationContextId may be null, and null selects the
        /// service-company context when the relation is built.
        /// </summary>
        protected AssignOrganizationToIssueActionParams _params { get; private set; }
        // DoActionAsync method to perform the action of assigning an organization to an issue
        public async Task DoActionAsync()
        {
            // The loaded issue is kept because RulesInvoker later needs the entity itself, not
            // just its id.
            var issueResult = await context.IssueRepository.GetAsync(issueId);
            Issue? selectedIssue = issueResult.Data.FirstOrDefault();
            if (selectedIssue == null)
            {
                // A missing issue stops the action before any lookup or write.
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }


            // Create a DataQuery object
            DataQuery dataQuery = new DataQuery();
            // Check if the selected organization exists      
            var selectedOrganizationResult = await context.OrganizationsRepository
                .GetAsNoTrakckingAsync(_params.OrganizationId, dataQuery);
            // The organization is read without tracking. It is needed later for its Name in
            // history and its OrganizationTypeId for the subcontractor check.
            Organization? selectedOrganization = selectedOrganizationResult.Data.FirstOrDefault();
            if (selectedOrganization == null)
            {
                throw new HttpNotFoundException($"Organization with ID {_params.OrganizationId} does not exist!");
            }
            // Check if the organization is already assigned to the issue
            bool issueActionExists = await context.IssueRelationRepository
                .ExistsIssueOrganizationRelation(issueId, _params.OrganizationId, _params.RelationContextId);
            // The duplicate check uses the raw RelationContextId from the params, which may be
            // null.
            if (issueActionExists)
            {
                throw new HttpConflictException($"Organization with ID {_params.OrganizationId} is already assigned to issue with ID {issueId}!");
            }

            // This context is looked up on every run because its Id serves twice: as the fallback
            // relation context and as the comparison value that picks the history attribute.
            var ServiceCompanyOrganizationRelationContextTypeResult = await context.IssueRelationContextRepository
                 .GetBySystemCodeAsync(OrganizationRelationContextCode.ServiceCompany);

            Domain.Entities.HelpDesk.IssueRelationContext? ServiceCompanyOrganizationRelationContextType =
               ServiceCompanyOrganizationRelationContextTypeResult.Data.FirstOrDefault();
            // Create the relation object
            var relationObject = new IssueRelation()
            {
                Id = Guid.NewGuid(),
                IssueId = issueId,
                OrganizationId = _params.OrganizationId,
                IssueRelationContextId = _params.RelationContextId != null ? _params.RelationContextId : ServiceCompanyOrganizationRelationContextType.Id,
                CreatedDate = DateTime.UtcNow,
                DralaDexId = context.DralaDexId
            };
            //Add the relations
            await context.IssueRelationRepository.AddAsync(relationObject);
            // handle the post-actions
            try
            {
                // The relation is saved by itself first. If the save reports zero changed rows,
                // the method returns without invoking rules, binding SLAs or writing history.
                if (await context.CommitAsync() == 0)
                {
                    return;
                }

                // Reuses the same DataQuery that was passed to the organization lookup, keyed by
                // the organization's type id.
                var organizationTypeResult = await context.OrganizationTypesRepository
                      .GetAsyncAsNoTrancking(selectedOrganization.OrganizationTypeId, dataQuery);



                Domain.Entities.Organizations.OrganizationType? organizationType = organizationTypeResult.Data.FirstOrDefault();

                // Only a type with the Subcontractor system code leads to the
                // AssignedServiceCompanyToIssue rule event and SLA binding. Every other type goes
                // straight to history.
                if (organizationType.SystemCode == OrganizationTypeCode.Subcontractor)
                {
                    // if this organization is specified as subcontractor, trigger the rules event and bind the SLAs
                    await new RulesInvoker(
                        EventType.AssignedServiceCompanyToIssue,
                        selectedIssue,
                        context, serviceProvider, null).Invoke();

                    // The SLAs are bound after the rules have been invoked, in that order, both
                    // against the same issue id.
                    await new SLABinder(selectedIssue.Id, context, callingUserService, serviceProvider).Bind();
                }
                //After everything is done we need to handle history
                // Create the history object
                var issueHistory = await new IssueHistoryService(context, callingUserService, null).PrepareIssueHistoryDO(
                    issueId,
                    _params.RelationContextId ==
                    ServiceCompanyOrganizationRelationContextType.Id
                        ? SystemAttributeCode.IssueServiceCompanies
                        : _params.RelationContextId != null
                            ? SystemAttributeCode.IssueOrganization
                            : SystemAttributeCode.IssueServiceCompanies,
                    newOrganizationId:_params.OrganizationId,
                    newOrganizationName: selectedOrganization.Name,
                    changeType: AttributeChangeType.Update,
                    ruleActionInProgressID: this.ruleActionId,
                    ruleInProgressID: this.ruleId,
                    workflowNodeActionInProgressID: this.workflowNodeId);

                // The history attribute comes from RelationContextId. Null gives
                // IssueServiceCompanies, because null never equals the service-company Id. The
                // service-company Id also gives IssueServiceCompanies. Any other id gives
                // IssueOrganization.
                await context.IssueHistoryRepository.AddAsync(issueHistory);
                // This second commit saves only the history entry. The relation from the first
                // commit stays saved even if this one fails.
                await context.CommitAsync();
            }
            catch (Exception ex)
            {
                // Any exception from the post-commit steps reaches the caller after the relation
                // has already been stored.
                throw ex;
            }
        }
    }
}
