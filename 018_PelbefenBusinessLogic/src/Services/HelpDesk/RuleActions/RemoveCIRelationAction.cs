/*
 * Disables configuration item relations of one relation type between chosen parent and child CIs,
 * in the context of an issue. The issue is loaded with its CI relations and the relation type is
 * resolved; a missing issue or relation type ends the run silently. Parent and child id lists are
 * gathered, and every parent–child pair is passed to DisableRelation. That method disables an
 * existing relation and may re-run permission inheritance for the parent.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
/// <summary>
/// The ParentCI/ChildCI strings select how ids are gathered. The special value
/// IssueCIsWithAttributeRevokeAccessPermissions adds the issue's CIs marked for revoke.
/// </summary>
public class RemoveCIRelationActionParams
{
    public Guid? RelationTypeId { get; set; }
    public Guid? ParentCITypeId { get; set; }
    public Guid? ChildCITypeId { get; set; }
    public Guid? ParentCIId { get; set; }
    public Guid? ChildCIId { get; set; }
    public string? ParentCI { get; set; }
    public string? ChildCI { get; set; }
}

public class RemoveCIRelationAction : IssueCIRelationAction, IRuleAction
{
    private RemoveCIRelationActionParams _params;
    private readonly ICallingUserService userService;
    private readonly IServiceProvider serviceProvider;

    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return null;
    }

    public RemoveCIRelationAction(
        Guid issueId,
        RemoveCIRelationActionParams _params,
        DAOContext context,
        IServiceProvider serviceProvider) : base(issueId, context, serviceProvider)
    {
        this._params = _params;
        this.userService = serviceProvider.GetService<ICallingUserService>();
        this.serviceProvider = serviceProvider;
    }

    public async Task DoActionAsync()
    {

        var issueQuery = await context.IssueRepository.GetAsync(issueId, new DataQuery().AddWith("AttributeValues.Attribute"));
        var issue = issueQuery.Data.FirstOrDefault();
        if (issue is not null)
        {                 
            // The issue's CI relations are loaded onto the issue here so that DisableRelation can
            // search them in memory.
            issue.IssueRelationIssue = (await context.IssueRelationRepository.GetIssueConfigurationItemsRelations(issueId)).Data;

            var relationQuery = await context.CIRelationTypesRepository.GetAsync(_params.RelationTypeId.GetValueOrDefault());
            var relationType = relationQuery.Data.FirstOrDefault();
            if (relationType is null)
            {
                // A relation type that cannot be found ends the action without disabling anything.
                return;
            }

            List<Guid> parentIds = await GetCIIds(_params.ParentCI, _params.ParentCIId, _params.ParentCITypeId);
            // The revoke-marked CIs are appended to whatever GetCIIds returned, so the same id can
            // appear twice in the list.
            if (_params.ParentCI == "IssueCIsWithAttributeRevokeAccessPermissions")
            {
                parentIds.AddRange(await GetIssueCIIdsWithAttributeRevokeAccessPermissions(_params.ParentCITypeId));
            }

            List<Guid> childIds = await GetCIIds(_params.ChildCI, _params.ChildCIId, _params.ChildCITypeId);
            if (_params.ChildCI == "IssueCIsWithAttributeRevokeAccessPermissions")
            {
                childIds.AddRange(await GetIssueCIIdsWithAttributeRevokeAccessPermissions(_params.ChildCITypeId));
            }

            // Every pair is tried: 2 parents and 3 children give 6 DisableRelation calls.
            foreach(var parentId in parentIds)
            {
                foreach(var childId in childIds)
                {
                    await DisableRelation(parentId, relationType.Id, childId, issue);
             }
        }
    }
    }

    private async Task DisableRelation(Guid parentId, Guid relationTypeId, Guid childId, Issue issue)
    {
        // The lookup takes the child id first, then the parent id. A pair with no existing
        // relation is skipped.
        Guid? actualCIRelationId = await context.CIRelationRepository.GetCIRelationId(childId, parentId, relationTypeId);
        if(actualCIRelationId is not null)
        {
            Guid issueId = issue.Id;
            // Links the disable to the first issue relation whose CI is either the parent or the
            // child; the result is null when none matches.
            Guid? issueRelationId = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue && (x.ConfigurationItemId.Value == parentId || x.ConfigurationItemId.Value == childId)).FirstOrDefault()?.Id;

            await context.CIRelationRepository.DisableAsync(actualCIRelationId.Value, userService.UserId, userService.IdentityId, issueId, issueRelationId);

            // Inheritance runs only when this configuration flag is on, which defaults to false.
            // It is recomputed for the parent CI and its type after each disable.
            if (await context.Configuration.GetBoolValue(Shared.ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled, false))
            {
                AttributeService attributeService = new AttributeService(context, MHModule.HelpDesk, BusinessObjectType.CITYPE);
                Guid parentTypeId = await context.ConfigurationItemRepository.GetConfigurationItemTypeId(parentId);
                await new AccessPermissionCIRelationInheriteService(context, serviceProvider, attributeService).InheriteIfRequired(parentId, parentTypeId, relationTypeId);
            }
        }

    }


    /// <summary>
    /// Returns the issue's CIs whose permission action type attribute holds the revoke dictionary
    /// value, optionally filtered by CI type.
    /// </summary>
    private async Task<List<Guid>> GetIssueCIIdsWithAttributeRevokeAccessPermissions(Guid? ciTypeId)
    {
        Guid? attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.CIRelationAccessPermissionsActionType);
        Guid? revokeTypeId = await context.DictionaryValueRepository.GetValueIdBySystemCode(SystemDictionaryValueCode.PermissionActionType_Revoke);

        // If either system code resolves to null, .Value throws InvalidOperationException before
        // the query runs.
        return await context.IssueRelationRepository.GetConfigurationItemIdsWithDictionaryReferenceAttributeValue(issueId, attributeId.Value, revokeTypeId.Value, ciTypeId);
    }
}
