/*
 * Ensures that relations of one type exist between two sets of configuration items chosen from the
 * rule parameters, on behalf of an issue. The issue is loaded with its attribute values and
 * approved CI relations, and then the relation type is resolved. Parent and child id lists are
 * built, optionally extended by the issue's items whose access-permission attribute grants update.
 * Relations already present for those parents, children and type are updated, and every
 * parent-child pair without one gets a new relation. An unknown relation type ends the run with no
 * change, and a missing issue throws HttpNotFoundException.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class UpdateCIRelationAction : IssueCIRelationAction, IRuleAction
    {
        private CIRelationActionParams _params;
        private readonly ICallingUserService userService;
        private readonly IServiceProvider serviceProvider;

        public UpdateCIRelationAction(Guid issueId, CIRelationActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(issueId, context, serviceProvider)
        {
            this._params = _params;
            userService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public async Task DoActionAsync()
        {
            // Attribute values are loaded together with their attribute definitions on the issue
            // object that is later passed to UpdateRelation and CreateRelation.
            var dataAccesResults = await context.IssueRepository.GetAsync(issueId, new DataQuery().AddWith("AttributeValues.Attribute"));
            var issue = dataAccesResults.Data.FirstOrDefault();
            if (issue != null)
            {
                // Only approved issue-to-CI relations are attached to the issue object.
                issue.IssueRelationIssue = (await context.IssueRelationRepository.GetApprovedIssueConfigurationItemsRelations(issue.Id)).Data;
                var relationTypeResult = await context.CIRelationTypesRepository.GetAsync(_params.RelationTypeId.GetValueOrDefault());
                var relationType = relationTypeResult.Data.FirstOrDefault();
                // When the relation type is not found, the action returns quietly without creating
                // or updating any relation.
                if (relationType == null)
                {
                    return;
                }

                var parentIds = await GetCIIds(_params.ParentCI, _params.ParentCIId, _params.ParentCITypeId);
                // This marker value keeps the ids from GetCIIds and adds the issue's CIs whose
                // permission attribute holds the Update value, filtered by the given CI type.
                if (_params.ParentCI == "IssueCIsWithAttributeUpdateAccessPermissions")
                {
                    parentIds.AddRange(await GetIssueCIIdsWithAttributeUpdateAccessPermissions(_params.ParentCITypeId));
                }
                var childIds = await GetCIIds(_params.ChildCI, _params.ChildCIId, _params.ChildCITypeId);
                if (_params.ChildCI == "IssueCIsWithAttributeUpdateAccessPermissions")
                {
                    childIds.AddRange(await GetIssueCIIdsWithAttributeUpdateAccessPermissions(_params.ChildCITypeId));
                }

                // Loaded once, before any creation, and used both to update relations and to test
                // for existing pairs below.
                var existingRelations = await context.CIRelationRepository.GetAllForParentConfigurationItems(parentIds, childIds, relationType.Id);

                foreach (var relation in existingRelations)
                {
                    await UpdateRelation(relation, issue, _params);
                }

                // Builds the cross product of the two lists. For example, with parents P1 and P2,
                // child C1, and only P1→C1 existing, P1→C1 is updated and P2→C1 is created.
                foreach (var parentId in parentIds)
                {
                    foreach (var childId in childIds)
                    {
                        if (!existingRelations.Any(x => x.ParentCIId == parentId && x.ChildCIId == childId))
                        {
                            await CreateRelation(parentId, relationType.Id, childId, issue, _params);
                        }
                    }
                }
            }
            else
            {
                throw new HttpNotFoundException($"Ticket with ID {issueId} does not exist!");
            }
        }

        /// <summary>
        /// Resolves the permission-action attribute and its Update dictionary value by system code.
        /// It then asks the issue relation repository for this issue's CI ids that hold that value,
        /// narrowed to ciTypeId.
        /// </summary>
        private async Task<List<Guid>> GetIssueCIIdsWithAttributeUpdateAccessPermissions(Guid? ciTypeId)
        {
            var attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIRelationAccessPermissionsActionType);
            var valueId = await context.DictionaryValueRepository.GetValueIdBySystemCode(SystemDictionaryValueCode.PermissionActionType_Update);
            return await context.IssueRelationRepository.GetConfigurationItemIdsWithDictionaryReferenceAttributeValue(issueId, attributeId.Value, valueId.Value, ciTypeId);
        }
    }
}
