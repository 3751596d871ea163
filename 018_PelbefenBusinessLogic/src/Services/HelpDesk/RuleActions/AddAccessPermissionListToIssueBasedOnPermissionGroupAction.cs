/*
 * Links the access permissions of an issue's permission group to the issue. The action finds the
 * permission group linked to the issue as a configuration item and loads that group's access
 * permission relations. It then links each child configuration item to the issue and copies the
 * relation's attribute values onto the new link. The type id and attribute id are looked up first
 * because the filter and the new relations both need them. New relations are staged through the
 * repository and saved with one commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddAccessPermissionListToIssueBasedOnPermissionGroupParams
    {
    }

    public class AddAccessPermissionListToIssueBasedOnPermissionGroupAction : IssueAction, IRuleAction
    {
        public bool IsQueuable { get; set; } = false;
        /// <summary>
        /// Hides the base params with this action's own type; the params class has no members, so
        /// DoActionAsync reads nothing from it.
        /// </summary>
        protected new AddAccessPermissionListToIssueBasedOnPermissionGroupParams? _params { get; private set; }
        public AddAccessPermissionListToIssueBasedOnPermissionGroupAction(
            Guid issueId,
            AddAccessPermissionListToIssueBasedOnPermissionGroupParams _params,
            DAOContext context
        ) : base(issueId, context)
        {
            this._params = _params;
        }

        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public async Task DoActionAsync()
        {
            var permissionGroupCITypeId = await this.context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.PermissionGroup);
            var configurationItemsAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueConfigurationItems);
            // Only the first configuration item of the permission group type is used; if the issue
            // has several, the others are ignored.
            var permissionGroupId = (await context.IssueRelationRepository.GetIssueConfigurationItemsRelations(issueId, permissionGroupCITypeId!.Value)).Data
                .FirstOrDefault()?.ConfigurationItemId;

            // No permission group on the issue means there is nothing to copy, so the method
            // returns before any commit.
            if (permissionGroupId == null)
            {
                return;
            }

            var relatedAPCIRelations = (await context.CIRelationRepository.GetAccessPermissionRelationsWithAttributes(permissionGroupId.Value, false));

            foreach (var apCIRelation in relatedAPCIRelations)
            {
                // Child items that are already related to the issue are skipped, so running the
                // action again does not add the same relation twice.
                var exists = await context.IssueRelationRepository.ExistsIssueConfigurationItemRelation(issueId, apCIRelation.ChildCIId);

                if (!exists)
                {
                    var newIssueRelation = new IssueRelation()
                    {
                        IssueId = issueId,
                        ConfigurationItemId = apCIRelation.ChildCIId,
                        CreatedDate = DateTime.UtcNow,
                        AttributeId = configurationItemsAttributeId,
                    };

                    foreach (var attValue in apCIRelation.AttributeValues)
                    {
                        newIssueRelation.AttributeValues.Add(new IssueRelationAttributeValue(attValue));
                    }

                    await context.IssueRelationRepository.AddAsync(newIssueRelation);
                }
            }

            await context.CommitAsync();

        }

    }
}
