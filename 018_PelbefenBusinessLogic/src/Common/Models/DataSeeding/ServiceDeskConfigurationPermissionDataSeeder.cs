/*
 * Reworks the helpdesk permission tree in stages, each ending with a commit. First it renames
 * permissions stored under two shared codes, choosing the new name (and sometimes a new code) from
 * the name of each row's parent. Then it adds a service desk configuration dictionaries node under
 * helpdesk configuration, with data source definition and issue type subtrees beneath it. Next it
 * moves several existing permissions, found by code, under that node. Finally it grants the new
 * codes to the admin role. Each stage reads what the previous commit stored, so the order of the
 * stages matters.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Modifies service desk configuration, add permissions
    /// </summary>
    public class ServiceDeskConfigurationPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // GetAll by code returns every permission with that code. The code is used under more
            // than one parent, and the parent decides what each row becomes.
            var helpdeskConfigurationPermissions = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewAssetRelatedProtocolsList)).Data;

            foreach (var permission in helpdeskConfigurationPermissions)
            {
                // fix wrongly assinged permission names
                var permissionParent = (await context.Permissions.GetAsync(permission.ParentId.Value)).Data.FirstOrDefault();
                // Every row needs a ParentId and a parent that can be found, since both are
                // dereferenced without a check. Under assets the row keeps its code and only gets
                // a name. Under configuration items it becomes the add CI relation permission,
                // code included. Rows under any other parent are saved unchanged.
                if (permissionParent.Name == "FullAccessToAssets")
                {
                    permission.Name = "AccessToPreviewAssetRelatedProtocolsList";
                }
                else if (permissionParent.Name == "FullAccessToConfigurationItems")
                {
                    permission.Name = "PossibilityToAddNewCIRelation";
                    permission.Code = (int)PermissionCode.PossibilityToAddNewCIRelation;
                }
                await context.Permissions.EditAsync(permission);
            }

            // The same pattern is applied to a second shared code. Under assets the row becomes
            // the remove protocol assignment permission. Under help desk it becomes the issue
            // comment type permission, which is later moved under the new dictionaries node.
            var helpdeskConfigurationChilds = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToRemoveProtocolToAssetAssignment)).Data;

            foreach (var permission in helpdeskConfigurationChilds)
            {
                // fix wrongly assinged permission names
                var permissionParent = (await context.Permissions.GetAsync(permission.ParentId.Value)).Data.FirstOrDefault();
                if (permissionParent.Name == "FullAccessToAssets")
                {
                    permission.Name = "PossibilityToRemoveProtocolToAssetAssignment";
                }
                else if (permissionParent.Name == "FullAccessToHelpDesk")
                {
                    permission.Name = "FullAccessToIssueCommentType";
                    permission.Code = (int)PermissionCode.FullAccessToIssueCommentType;
                }
                await context.Permissions.EditAsync(permission);
            }

            // Committed here so the changed codes are stored before the lookups by code further
            // down.
            await context.CommitAsync();

            var helpdeskConfigurationPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToHelpdeskConfiguration);
            // FullAccessToServicedeskConfigurationDictionaries
            var parentHelpdeskConfigurationId = helpdeskConfigurationPermissionId;

            // The Id is set up front because the subpermissions below use it as their ParentId
            // before anything is committed.
            var servicedeskConfigurationDictionaries = new Permission((int)PermissionCode.FullAccessToServicedeskConfigurationDictionaries, PermissionCode.FullAccessToServicedeskConfigurationDictionaries.ToString(), context.DralaDexId) { Id = Guid.NewGuid(), ParentId = parentHelpdeskConfigurationId.Value };
            await context.Permissions.AddAsync(servicedeskConfigurationDictionaries);

            // subpermissions
            var issueSourcePermisison = new Permission((int)PermissionCode.FullAccessToDataSourceDefinitions, PermissionCode.FullAccessToDataSourceDefinitions.ToString(), context.DralaDexId)
            {
                ParentId = servicedeskConfigurationDictionaries.Id,
                Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.FullAccessToDataSourceDefinitions, PermissionCode.FullAccessToDataSourceDefinitions.ToString(),context.DralaDexId),
                }
            };
            await context.Permissions.AddAsync(issueSourcePermisison);

            // Like the data source subtree above, this parent and its children are added with a
            // single AddAsync.
            var issueCommentTypePermisison = new Permission((int)PermissionCode.FullAccessToIssueTypes, PermissionCode.FullAccessToIssueTypes.ToString(), context.DralaDexId)
            {
                ParentId = servicedeskConfigurationDictionaries.Id,
                Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.AccessToPreviewIssueTypeList, PermissionCode.AccessToPreviewIssueTypeList.ToString(),context.DralaDexId),
                    new Permission((int)PermissionCode.PossibilityToEditIssueType, PermissionCode.PossibilityToEditIssueType.ToString(),context.DralaDexId),
                    new Permission((int)PermissionCode.PossibilityToRemoveIssueType, PermissionCode.PossibilityToRemoveIssueType.ToString(),context.DralaDexId),
                }
            };
            await context.Permissions.AddAsync(issueCommentTypePermisison);

            // This commit lets the dictionaries node be read back by its code below.
            await context.CommitAsync();


            // FirstOrDefault takes the first permission with this code. Its Id is used below
            // without a null check, so the node added above must have been stored.
            var fullAccessToServicedeskConfigurationDictionaries = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToServicedeskConfigurationDictionaries)).Data.FirstOrDefault();

            // Each lookup from here on takes the first permission with the given code, if there is
            // one, and moves it under the dictionaries node. A code with no row is skipped.
            var issueCommentType = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssueCommentType)).Data.FirstOrDefault();
            if (issueCommentType != null) { issueCommentType.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(issueCommentType); }

            var editIssueSource = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToDataSourceDefinitions)).Data.FirstOrDefault();
            if (editIssueSource != null) { editIssueSource.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(editIssueSource); }

            var viewRelationDefinition = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditViewDefinitions)).Data.FirstOrDefault();
            if (viewRelationDefinition != null) { viewRelationDefinition.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(viewRelationDefinition); }

            var viewIssuePriority = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewIssuePriorityList)).Data.FirstOrDefault();
            if (viewIssuePriority != null) { viewIssuePriority.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(viewIssuePriority); }

            var editIssueType = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditIssueType)).Data.FirstOrDefault();
            if (editIssueType != null) { editIssueType.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(editIssueType); }

            var viewProblemType = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToAddProblem)).Data.FirstOrDefault();
            if (viewProblemType != null) { viewProblemType.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(viewProblemType); }

            var viewProblemArea = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToAddProblem)).Data.FirstOrDefault();
            // This looks up the same code as the previous step, so the Id comparison stops the
            // same row from being edited a second time.
            if (viewProblemArea != null && viewProblemArea.Id != viewProblemType?.Id) { viewProblemArea.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(viewProblemArea); }

            var viewResolveCategory = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewIssueCategoryList)).Data.FirstOrDefault();
            if (viewResolveCategory != null) { viewResolveCategory.ParentId = fullAccessToServicedeskConfigurationDictionaries.Id; await context.Permissions.EditAsync(viewResolveCategory); }

            // All the moves are saved in one commit before the admin role is updated.
            await context.CommitAsync();

            // Grants the dictionaries node and both new subtrees to the admin role. The data
            // source parent and its child share one code, so that code appears twice.
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>()
            {
                (int)PermissionCode.FullAccessToServicedeskConfigurationDictionaries,
                (int)PermissionCode.FullAccessToDataSourceDefinitions,
                (int)PermissionCode.FullAccessToDataSourceDefinitions,
                (int)PermissionCode.FullAccessToIssueTypes,
                (int)PermissionCode.AccessToPreviewIssueTypeList,
                (int)PermissionCode.PossibilityToEditIssueType,
                (int)PermissionCode.PossibilityToRemoveIssueType,
            });
        }
    }
}
