/*
 * Builds a list of person ids from several sources and assigns each one to the issue through
 * AssignPersonToIssueAction, all under the same relation context. It first resolves the context's
 * system code. When AddAnotherAssigneePerson is false and that code is Assignee or JiraAssignee,
 * it clears the matching existing assignees. AssignMe assigns a non-system calling user right
 * away. It then merges more ids into _params.PersonIds: people tied to the issue's configuration
 * items, people tied to the reporter organization's configuration item, and at most one person
 * picked by IssuePersonRelationContext. Finally each collected id is assigned, and a failure is
 * logged instead of stopping the loop. The params object itself is changed along the way.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Each property names one source of people. Ids derived from the other sources are added to
    /// PersonIds only when they are not already present.
    /// </summary>
    public class AssignPersonListToIssueActionParams
    {
        public List<Guid>? PersonIds { get; set; }   // For explicit people 

        public List<Guid>? PersonsRelatedToCIRelationTypeIds { get; set; } //For people related to CI with predefined relation type

        public int? IssuePersonRelationContext { get; set; } //For Issue author, last mentioned person, Jira transferrer or author's manager

        public bool AssignMe { get; set; } // For logged in person

        /// <summary>
        /// The default is true, which keeps existing assignees. False clears them first, but only
        /// for the Assignee or JiraAssignee contexts.
        /// </summary>
        public bool AddAnotherAssigneePerson { get; set; } = true;

        /// <summary>
        /// Given to every single-person assignment made here. Its system code alone decides whether
        /// assignees are cleared.
        /// </summary>
        public Guid? RelationContextId { get; set; }

        public List<Guid>? PersonsRelatedToCIOrganizationRelationTypeIds { get; set; } //For people related to the organization 
    }

    /// <summary>
    /// Coordinates many AssignPersonToIssueAction runs and does not write relations itself. Each
    /// run gets this action's rule, action and workflow-node ids.
    /// </summary>
    public class AssignPersonListToIssueAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Forwarded to every single-person assignment, which decides whether a rule event is
        /// raised per person.
        /// </summary>
        private readonly bool _triggerRuleEvent;

        /// <summary>
        /// Resolved with GetService in the constructor and used only to log assignments that fail
        /// in the final loop.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger<AssignPersonListToIssueAction> _logger;

        protected AssignPersonListToIssueActionParams _params { get; private set; }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync() => null;

        public AssignPersonListToIssueAction(Guid issueId,
                                             AssignPersonListToIssueActionParams _params,
                                             DAOContext context,
                                             ICallingUserService callingUserService,
                                             IServiceProvider serviceProvider,
                                             bool triggerRuleEvent = true,
                                             Guid? ruleId = null,
                                             Guid? actionId = null,
                                             Guid? workflowNodeId = null)
            : base(issueId, actionId, ruleId, workflowNodeId, context)
        {
            this._params = _params;
            this._callingUserService = callingUserService;
            this._serviceProvider = serviceProvider;
            _triggerRuleEvent = triggerRuleEvent;
            _logger = serviceProvider.GetService<Microsoft.Extensions.Logging.ILogger<AssignPersonListToIssueAction>>();
        }

        public async Task DoActionAsync()
        {
            // Stays null when no RelationContextId is given. Then neither clearing branch below
            // can match, so existing assignees are kept.
            Guid? relationContextSystemCode = null;
            if (_params.RelationContextId != null)
            {
                relationContextSystemCode = await context.IssueRelationContextRepository
                    .GetRelationSystemCodeByContextId(_params.RelationContextId!.Value);
            }

            //First we have to remove the existing person (it should only exist in a single entry)
            if (!_params.AddAnotherAssigneePerson && relationContextSystemCode == IssuePersonRelationContextCode.Assignee)
            {
                // Runs before anything is added, so with AddAnotherAssigneePerson false the people
                // assigned below replace the previous assignees instead of joining them.
                await context.IssueRepository.RemoveAllAssigneePersons(issueId, _callingUserService.IdentityId);
            }

            if (!_params.AddAnotherAssigneePerson && relationContextSystemCode == IssuePersonRelationContextCode.JiraAssignee)
            {
                // Same replacement rule as above, for the Jira assignee context.
                await context.IssueRepository.RemoveAllJiraAssigneePersons(issueId, _callingUserService.IdentityId);
            }

            // Assigning the calling user happens first; a system caller is not assigned, but the
            // other sources still go ahead.
            if (_params.AssignMe)
            {
                // The calling user is resolved again from the provider to check for a system
                // caller. The id assigned below is this instance's UserId.
                var callingUserService = _serviceProvider.GetService<ICallingUserService>();
                if (!callingUserService.UserIsSystem())
                {
                // The calling user is assigned here, outside the final loop and its try/catch, so
                // a failure in this assignment reaches the caller and stops the rest of the
                // method.
                var assignPersonToIssueAction = new AssignPersonToIssueAction(issueId,
                                                                              new AssignPersonToIssueActionParams()
                                                                              {
                                                                                  PersonId = callingUserService.UserId,
                                                                                  RelationContextId = _params.RelationContextId
                                                                              },
                                                                              context,
                                                                              _callingUserService,
                                                                              _serviceProvider,
                                                                              triggerRuleEvent: _triggerRuleEvent,
                                                                              this.ruleId,
                                                                              this.ruleActionId,
                                                                              this.workflowNodeId);
                await assignPersonToIssueAction.DoActionAsync();
                }
            }

            if (_params.PersonsRelatedToCIRelationTypeIds != null &&
                _params.PersonsRelatedToCIRelationTypeIds.Count > 0)
            {
                // Created on demand so derived ids can be merged with any explicit ones. The
                // caller's params object keeps the merged list afterwards.
                _params.PersonIds ??= new List<Guid>();

                // Example: with PersonIds [A] and configuration-item people [A, B], the list
                // becomes [A, B], so A is not assigned twice.
                var personIdsRelatedToTheCIs = await GetPersonIdsRelatedToConfigurationItemsWithRelationTypes(_params.PersonsRelatedToCIRelationTypeIds);
                foreach (var personId in personIdsRelatedToTheCIs)
                {
                    if (!_params.PersonIds.Contains(personId))
                    {
                        _params.PersonIds.Add(personId);
                    }
                }
            }

            if (_params.PersonsRelatedToCIOrganizationRelationTypeIds != null &&
                _params.PersonsRelatedToCIOrganizationRelationTypeIds.Count > 0)
            {
                _params.PersonIds ??= new List<Guid>();
                // Adds people tied to the reporter organization's configuration item, using the
                // same merge-without-duplicates rule.
                var personIdsRelatedToCIOrganization = await GetPersonIdsRelatedToCIOrganizationWithRelationTypes(_params.PersonsRelatedToCIOrganizationRelationTypeIds);
                foreach (var personId in personIdsRelatedToCIOrganization)
                {
                    if (!_params.PersonIds.Contains(personId))
                        _params.PersonIds.Add(personId);
                }
            }

            if (_params.IssuePersonRelationContext != null)
            {
                _params.PersonIds ??= new List<Guid>();

                // Value 9 adds the id returned by GetLastIssueCommentAuthorId, if any.
                if (_params.IssuePersonRelationContext == 9)
                {
                    var authorId = await context.IssueCommentRepository.GetLastIssueCommentAuthorId(issueId);
                    if (authorId != null)
                    {

                        if (!_params.PersonIds.Contains(
                                authorId.Value))
                        {
                            _params.PersonIds.Add(
                                authorId.Value);
                        }
                    }

                }
            }

            // A separate check on the same field. Values 10, 11 and 12 each add at most one id,
            // and any other value adds nothing beyond the empty list created here.
            if (_params.IssuePersonRelationContext != null)
            {
                _params.PersonIds ??= new List<Guid>();

                if (_params.IssuePersonRelationContext == 10)
                {
                    var mantionedPersonId = await context.IssueCommentMentions.GetLastMentionedPersonId(issueId);
                    if (mantionedPersonId != null)
                    {
                        if (!_params.PersonIds.Contains(
                                mantionedPersonId.Value))
                        {
                            _params.PersonIds.Add(
                                mantionedPersonId.Value);
                        }
                    }

                }
                else if (_params.IssuePersonRelationContext == 11)
                {
                    var jiraTransferredBy = await context.IssueRepository.GetJiraTransferredBy(issueId);
                    if (jiraTransferredBy != null)
                    {
                        if (!_params.PersonIds.Contains(
                                jiraTransferredBy.Value))
                        {
                            _params.PersonIds.Add(
                                jiraTransferredBy.Value);
                        }
                    }

                }
                else if (_params.IssuePersonRelationContext == 12)
                {
                    var issueAuthorManagerId = await context.IssueRepository.GetIssueAuthorFirstManagerId(issueId);
                    if (issueAuthorManagerId != null)
                    {
                        if (!_params.PersonIds.Contains(
                            issueAuthorManagerId.Value))
                        {
                            _params.PersonIds.Add(
                                issueAuthorManagerId.Value);
                        }
                    }

                }
            }



            // When no source produced a list, this iterates an empty one and assigns nobody.
            foreach (Guid personId in _params.PersonIds ?? [])
            {

                AssignPersonToIssueAction assignPersonToIssueAction = new AssignPersonToIssueAction(issueId,
                                                                              new AssignPersonToIssueActionParams()
                                                                              {
                                                                                  PersonId = personId,
                                                                                  RelationContextId = _params.RelationContextId
                                                                              },
                                                                              context,
                                                                              _callingUserService,
                                                                              _serviceProvider,
                                                                              triggerRuleEvent: _triggerRuleEvent,
                                                                              this.ruleId,
                                                                              this.ruleActionId,
                                                                              this.workflowNodeId);
                // A failure for one person is logged as a warning and the loop moves on, so the
                // remaining people are still assigned.
                try { await assignPersonToIssueAction.DoActionAsync(); } catch (Exception ex) { _logger.LogWarning(ex, $"The person {personId} cannot be assigned to the ticket {issueId}"); }


            }

        }

        /// <summary>
        /// Makes one repository call per pair of relation type and configuration item. For example,
        /// 2 types and 3 items give 6 calls. Results are merged in first-seen order without
        /// duplicates, and an issue with no configuration items yields an empty list.
        /// </summary>
        private async Task<List<Guid>> GetPersonIdsRelatedToConfigurationItemsWithRelationTypes(List<Guid> relationTypeIds)
        {
            List<Guid> result = new List<Guid>();
            var relatedConfigurationItemIds = await context.IssueRepository.GetConfigurationItemIds(this.issueId);
            foreach (Guid relationTypeId in relationTypeIds)
            {
                foreach (Guid relatedConfigurationItemId in relatedConfigurationItemIds)
                {
                    var relatedPersonIds = await context.PersonDAORepository.GetActivePersonIdsRelatedToConfigurationItem(relatedConfigurationItemId, relationTypeId);
                    // A null result from the repository counts as no people.
                    foreach (Guid relatedPersonsId in relatedPersonIds ?? [])
                    {
                        if (!result.Contains(relatedPersonsId))
                        {
                            result.Add(relatedPersonsId);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows a chain from the issue's reporter organization to that organization's
        /// configuration item, then to its active people for each relation type. If either link in
        /// the chain is missing, it returns an empty list.
        /// </summary>
        private async Task<List<Guid>> GetPersonIdsRelatedToCIOrganizationWithRelationTypes(List<Guid> relationTypeIds)
        {
            List<Guid> result = new List<Guid>();
            Guid? orgId = await context.IssueRepository.GetIssueReporterOrganizationId(this.issueId);
            if (orgId == null)
            {
                return result;
            }
            var organizationCIId = await context.ConfigurationItemRepository.GetConfigurationItemIdByOrganizationtId((Guid)orgId);
            if (organizationCIId == null)
            {
                return result;
            }
            foreach (Guid relationTypeId in relationTypeIds)
            {
                // The organization's single configuration item is queried once per relation type,
                // and the results are merged without duplicates.
                var relatedPersonIds = await context.PersonDAORepository.GetActivePersonIdsRelatedToConfigurationItem((Guid)organizationCIId, relationTypeId);
                foreach (Guid relatedPersonsId in relatedPersonIds ?? [])
                {
                    if (!result.Contains(relatedPersonsId))
                    {
                        result.Add(relatedPersonsId);
                    }
                }
            }

            return result;
        }


    }
}
