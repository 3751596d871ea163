/*
 * Creates configuration-item relations of one type between sets of parent and child CIs as a rule
 * action. DoActionAsync loads the issue, attaches its attribute values and approved CI relations,
 * and resolves the relation type. It then builds parent and child id lists, optionally extended by
 * the issue's CIs that carry a grant access-permission value. A relation is created for each
 * parent-child pair that ExistsCIRelation does not already report. A missing issue raises
 * HttpNotFoundException.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Microsoft.Extensions.DependencyInjection;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class CreateCIRelationActionParams
    {
        public Guid? RelationTypeId { get; set; }
        public Guid? ParentCITypeId { get; set; }
        public Guid? ChildCITypeId { get; set; }
        public Guid? ParentCIId { get; set; }
        public Guid? ChildCIId { get; set; }
        public string? ParentCI { get; set; }
        public string? ChildCI { get; set; }
        public List<CIRelationAttributeParams> Attributes { get; set; }
    }

    public class CreateCIRelationAction : IssueCIRelationAction, IRuleAction
    {
        CIRelationActionParams _params;
        private readonly ICallingUserService userService;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// The calling-user service is resolved from the provider here rather than passed in.
        /// </summary>
        public CreateCIRelationAction(Guid issueId, CIRelationActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(issueId, context, serviceProvider)
        {
            this._params = _params;
            this.userService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            var issueQuery = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = issueQuery.Data.FirstOrDefault();

            if (issue is not null)
            {
                // The issue is read without these collections, so its attribute values and
                // approved CI relations are loaded and attached before the issue is handed to
                // CreateRelation.
                issue.AttributeValues = (await context.IssueAttributeValue.GetAllForIssue(issue.Id)).Data;
                issue.IssueRelationIssue = (await context.IssueRelationRepository.GetApprovedIssueConfigurationItemsRelations(issue.Id)).Data;

                var relationTypeQuery = await context.CIRelationTypesRepository.GetAsync(_params.RelationTypeId.GetValueOrDefault());
                var relationType = relationTypeQuery.Data.FirstOrDefault();

                // An unknown or null relation type ends the action quietly, whereas a missing
                // issue throws below.
                if (relationType is null) return;

                var parentIds = await GetCIIds(_params.ParentCI, _params.ParentCIId, _params.ParentCITypeId);

                // This selector adds the issue's CIs whose access-permission action attribute
                // holds the grant value, on top of whatever GetCIIds returned.
                if (_params.ParentCI == "IssueCIsWithAttributeGrantAccessPermissions")
                    parentIds.AddRange(await GetIssueCIIdsWithAttributeGrantAccessPermissions(_params.ParentCITypeId));

                var childIds = await GetCIIds(_params.ChildCI, _params.ChildCIId, _params.ChildCITypeId);

                if (_params.ChildCI == "IssueCIsWithAttributeGrantAccessPermissions")
                    childIds.AddRange(await GetIssueCIIdsWithAttributeGrantAccessPermissions(_params.ChildCITypeId));

                // Every parent is paired with every child: two parents and three children mean six
                // existence checks and at most six new relations.
                var childs = await GetCI(childIds);
                var parents = await GetCI(parentIds);

                foreach (var parent in parents)
                {
                    foreach (var child in childs)
                    {
                        // Pairs for which ExistsCIRelation reports a relation of this type are
                        // skipped.
                        if (!await context.CIRelationPermitRepository.ExistsCIRelation(parent.Id, child.Id, relationType.Id))
                            await CreateRelation(parent.Id, relationType.Id, child.Id, issue, _params);
                    }
                }
            }
            else
            {
                throw new HttpNotFoundException($"Issue with ID {issueId} does not exist!");
            }
        }

        private async Task<List<Guid>> GetIssueCIIdsWithAttributeGrantAccessPermissions(
            Guid? ciTypeId
        )
        {
            // Both system codes must resolve: the null-forgiving .Value calls below throw
            // InvalidOperationException when either lookup returns null.
            var attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIRelationAccessPermissionsActionType);
            var dictionaryValueId = await context.DictionaryValueRepository.GetValueIdBySystemCode(SystemDictionaryValueCode.PermissionActionType_Grant);

            // The lookup is scoped to this action's issue and the grant value; ciTypeId is passed
            // through and may be null.
            return await context.IssueRelationRepository
                .GetConfigurationItemIdsWithDictionaryReferenceAttributeValue(issueId, attributeId!.Value, dictionaryValueId!.Value, ciTypeId);
        }
    }
}
