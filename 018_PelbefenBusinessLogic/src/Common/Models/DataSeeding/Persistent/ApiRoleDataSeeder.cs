/*
 * Makes sure that four system roles (WindowsAgent_Role, AndroidAgent_Role, AndroidServicedesk_Role
 * and AndroidInventory_Role) exist for the current DralaDexId, each granted the permissions that a
 * fixed list of API routes require. SeedDataAsync first builds every role in memory. Local
 * functions turn each route into a permission code through RoutePermissionService, then into a
 * stored permission Id taken from a list loaded once. Each role is then looked up by SystemCode:
 * missing roles are added, and the existing WindowsAgent and service desk roles only gain the
 * permissions they lack. The resulting role Ids are assigned to the identities of the WindowsAgent
 * and MobileAgent system persons, and one commit ends the run.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Persistent
{
    /// <summary>
    /// Implements the dependency-aware seeder interface because it resolves RoutePermissionService
    /// from the service provider, so callers must pass a provider even though the parameter is
    /// optional.
    /// </summary>
    internal class ApiRoleDataSeeder : IDataSeederWithDependencies
    {
        public async Task SeedDataAsync(DAOContext context, IServiceProvider? serviceProvider = null)
        {
            // Permissions are read once here so that each route below is matched against them in
            // memory by Code, instead of running one query per route.
            var allPermissions = (await context.Permissions.GetAllAsync()).Data;
            // RoutePermissionService must be registered in the provider: CreateRolePermission
            // dereferences it with ! on the first route it resolves.
            var routePermissionService = serviceProvider!.GetService<RoutePermissionService>();


            // A fresh Guid is made on every run. For a role that already exists, the loop near the
            // end replaces this Id with the stored one, so until then it only identifies the
            // in-memory object.
            Role CreateRole(Guid systemCode) => new Role
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemCode = systemCode
            };

            // Routes are resolved one after another and kept in the order given. Two routes that
            // require the same permission code produce two entries with the same PermissionId.
            async Task<List<RolePermission>> CreateRolePermissions(Guid roleId, params string[] routes)
            {
                List<RolePermission> permissions = new();
                foreach (var route in routes)
                {
                    var rolePermission = await CreateRolePermission(route);
                    // CreateRolePermission does not know which role it serves, so the role Id is
                    // attached here.
                    rolePermission.RoleId = roleId;
                    permissions.Add(rolePermission);
                }

                return permissions;
            }

            async Task<RolePermission> CreateRolePermission(string route)
            {
                // The route is passed in the form "path/METHOD". The returned code is read through
                // !.Value with no null check.
                var permissionCode = await routePermissionService!.GetRequiredPermission(context.DralaDexId, route);
                var dbPermissionId = allPermissions.FirstOrDefault(x => x.Code == permissionCode!.Value)?.Id;
                // A route with no matching stored permission throws and stops the whole seeding.
                // Every role is built before the save loop, so this happens before anything is
                // added or committed.
                if (!dbPermissionId.HasValue)
                {
                    throw new Exception($"Permission for route {route} not found");
                }

                return new RolePermission
                {
                    DralaDexId = context.DralaDexId,
                    PermissionId = dbPermissionId.Value
                };
            }

            #region WindowsAgent Role

            List<Role> rolesToCreate = new();

            var agentWindows = CreateRole(SystemTypeCode.WindowsAgent_Role);
            // The switch has arms only for PL_PL, EN_US and DE_DE. Any other UserLanguage value
            // makes the switch expression throw at runtime, so the context language must be one of
            // these three.
            agentWindows.Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL =>  ("Pelbefen Agent - użytkownik aplikacji desktop"),
                LanguageCode.EN_US =>  ("Desktop agent"),
                LanguageCode.DE_DE =>  ("Desktop-Agent")
            };

            agentWindows.Description = context.UserLanguage switch
            {
                LanguageCode.PL_PL =>  ("Domyślna rola dla konta windows.agent"),
                LanguageCode.EN_US =>  ("The default role for the windows.agent account"),
                LanguageCode.DE_DE =>  ("Die Standardrolle für das Windows.agent-Konto")
            };

            // Each entry is a route template whose last segment is the HTTP method, with
            // placeholders such as {id} left literal. A route shared with another role, such as
            // the file resource GET, gives each role its own RolePermission.
            agentWindows.RolePermissions = await CreateRolePermissions(agentWindows.Id,
                "api/settings/Configurations/GetConfigurationValue/GET",
                
                "api/settings/Configurations/GetAgentDesktopConfiguration/GET",

                "api/core/fileresources/{id}/GET",
                
                "api/AgentsInventory/WindowsAgents/Ping/PUT",
                "api/AgentsInventory/WindowsAgents/SendWindowsHardwareScan/PUT",
                "api/AgentsInventory/WindowsAgents/SendWindowsSoftwareScan/PUT",
                "api/AgentsInventory/WindowsAgents/UpdateSession/PUT",

                "api/AgentsInventory/AgentTaskQueue/GetAllForAgent/GET",
                "api/AgentsInventory/AgentTaskQueue/UpdateStatus/PUT",

                "api/AgentsInventory/AgentTaskScheduledLog/StartForQueue/POST",
                "api/agentsinventory/agenttaskscheduledlog/{id}/PUT",
                "api/AgentsInventory/AgentTaskScheduledActionLog/POST",

                "api/AgentsInventory/AgentChat/Receive/POST"
            );

            #endregion

            #region MobileAgent Role

            var agentMobile = CreateRole(SystemTypeCode.AndroidAgent_Role);
            agentMobile.Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL =>  ("Pelbefen Agent - użytkownik aplikacji mobilnej"),
                LanguageCode.EN_US =>  ("Pelbefen Agent mobile app user"),
                LanguageCode.DE_DE =>  ("Benutzer der mobilen Pelbefen-Agent")
            };

            // This role and the two roles below get an empty description in every language.
            agentMobile.Description = context.UserLanguage switch
            {
                LanguageCode.PL_PL => (""),
                LanguageCode.EN_US => (""),
                LanguageCode.DE_DE => ("")
            };

            // These permissions reach the database only when the role is created here. The loop
            // below adds nothing to an AndroidAgent_Role that already exists.
            agentMobile.RolePermissions = await CreateRolePermissions(agentMobile.Id,
                "api/AgentsInventory/MobileDeviceProfiles/{id}/GET",
                "api/AgentsInventory/MobileDeviceProfiles/GET",
                "api/AgentsInventory/Agents/AndroidInventory/PUT",
                "api/AgentsInventory/Agents/AndroidPing/PUT",
                "api/AgentsInventory/Agents/SendMobileDeviceLocation/PUT",
                "api/AgentsInventory/Agents/SendMobileDeviceSoftwareScan/PUT",
                "api/AgentsInventory/Agents/SendMobileDeviceHardwareScan/PUT",
                "api/AgentsInventory/Agents/SendAppInstalled/PUT",
                "api/AgentsInventory/Agents/SendAppUninstalled/PUT",

                "api/AgentsInventory/MobileDeviceTasks/GET",
                "api/AgentsInventory/MobileDeviceTasks/{id}/GET",
                "api/AgentsInventory/MobileDeviceTasks/{id}/PUT",

                "api/AgentsInventory/MobileDeviceNotifications/GET",
                "api/AgentsInventory/MobileDeviceNotifications/POST",
                "api/AgentsInventory/Agents/UpdateMobileDeviceConnectivity/PUT",
                "api/AgentsInventory/Agents/CreateMobileDeviceBatteryState/POST",

                "api/AgentsInventory/Agents/SendMobileDeviceHardwareSIMScan/POST",
                "api/AgentsInventory/Agents/SendMobileDeviceFileScan/PUT",
                "api/AgentsInventory/MobileAgents/UpdateFCMToken/PUT",
                "api/AgentsInventory/MobileDevicePolicies/GET",

                "api/Core/QuickAccess/GetMobileAgentConfigurationCode/GET",
                "api/AgentsInventory/MobileAgents/SendBackup/POST",
                "api/core/fileresources/GetFileResourceBase64Content/{id}/GET",
                "api/core/fileresources/{id}/GET",
                "api/AgentsInventory/MobileAgents/SendDataTransfer/PUT",
                "api/core/scheduledefinitions/{id}/GET",
                "api/AgentsInventory/MobileAgents/UpdateWiFiSSID/PUT",
                "api/settings/Configurations/GetByKey/GET",
                "api/core/organizations/GetOurOrganizationLogoFileResourceId/GET"
            );

            #endregion

            #region ServiceDesk Role

            var agentSD = CreateRole(SystemTypeCode.AndroidServicedesk_Role);
            agentSD.Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => ("Pelbefen Service Desk - użytkownik aplikacji mobilnej"),
                LanguageCode.EN_US => ("Pelbefen Service Desk mobile app user"),
                LanguageCode.DE_DE =>  ("Benutzer der mobilen Pelbefen Service Desk-App")
            };

            agentSD.Description = context.UserLanguage switch
            {
                LanguageCode.PL_PL => (""),
                LanguageCode.EN_US => (""),
                LanguageCode.DE_DE => ("")
            };

            // Because missing permissions are merged into an existing service desk role, a route
            // added to this list also reaches databases that already hold the role.
            agentSD.RolePermissions = await CreateRolePermissions(agentSD.Id,
                "api/core/organizations/GET",
                "api/HelpDesk/IssueImpacts/GET",
                "api/Helpdesk/IssueComments/GET",
                "api/HelpDesk/IssueComments/POST",
                "api/core/fileResources/{id}/GET",
                "api/core/fileResources/GetFileResourceBase64Content/{id}/GET",
                "api/HelpDesk/Issues/GetIssueMobileList/GET",
                "api/HelpDesk/IssuePriorities/GET",
                "api/HelpDesk/IssueStatuses/GET",
                "api/HelpDesk/Issues/UpdateStatus/POST",
                "api/HelpDesk/Issues/UpdatePriority/POST",
                "api/HelpDesk/Issues/Close/POST",
                "api/HelpDesk/Issues/AssignToMe/POST",
                "api/HelpDesk/Issues/AssignPersons/POST",
                "api/HelpDesk/Issues/AssignAssigneeGroup/POST",
                "api/HelpDesk/Issues/POST",
                "api/HelpDesk/IssueCategories/GET",
                "api/HelpDesk/IssueTypes/GET",
                "api/HelpDesk/Issues/GetIssueAttributeWidget/GET",
                "api/settings/UIViewDefinitions/GET",
                "api/HelpDesk/IssueWorkLogs/GET",
                "api/HelpDesk/IssueWorkLogs/POST",
                "api/HelpDesk/IssueWorkLogs/StartWorkLog/POST",
                "api/HelpDesk/IssueWorkLogs/StopWorkLog/PUT",
                "api/HelpDesk/WorkLogTypes/GET",
                "api/core/FormDefinitions/GetAllIssueFormDefinition/GET",
                "api/core/FormAttributes/GET",
                "api/HelpDesk/IssueUrgencies/GET",
                "api/HelpDesk/Issues/GetAllForList/GET",

                "api/core/users/identities/GET",
                "api/core/users/identities/{id}/GET",
                "api/core/UserGroups/GET",

                "api/core/persons/GetListData/GET",
                "api/core/persons/AllWithAbsences/GET",
                "api/core/persons/{id}/GET",

                "api/core/persons/GET",
                "api/core/organizationpersons/GET",
                "api/core/contacts/GET",

                "api/core/NotificationQueue/AllForCaller/GET",
                "api/core/NotificationQueue/UpdateStatus/POST",
                "api/core/NotificationQueue/DeleteAllMobileForCaller/DELETE",
                "api/core/NotificationQueue/{id}/DELETE"

                );

            #endregion

            #region MobileInventory

            var agentInventory = CreateRole(SystemTypeCode.AndroidInventory_Role);
            agentInventory.Name = context.UserLanguage switch
            {
                LanguageCode.PL_PL => ("PELBEFEN Inventory - użytkownik aplikacji mobilnej"),
                LanguageCode.EN_US => ("PELBEFEN Inventory mobile app user"),
                LanguageCode.DE_DE =>  ("Benutzer der mobilen App PELBEFEN Inventory")
            };

            agentInventory.Description = context.UserLanguage switch
            {
                LanguageCode.PL_PL => (""),
                LanguageCode.EN_US => (""),
                LanguageCode.DE_DE => ("")
            };

            // As with the mobile agent role, this list only takes effect when the
            // AndroidInventory_Role row does not yet exist.
            agentInventory.RolePermissions = await CreateRolePermissions(agentInventory.Id,
                "api/cmdb/assets/GetAssetMobileList/GET",
                "api/cmdb/AssetCITypes/GET",
                "api/core/AttributeDefinitions/GET",
                "api/cmdb/assets/GET",
                "api/core/fileResources/{id}/GET",
                "api/cmdb/PhysicalInventories/SendPhysicalInventorySheets/POST",
                "api/cmdb/PhysicalInventories/GET",
                "api/core/persons/GetListData/GET",
                "api/cmdb/PhysicalInventories/GetTeamDefinitionList/GET",
                "api/core/LocationStructures/{id}/GET",
                "api/core/organizations/GET"

                );

            #endregion

            // The variables agentWindows and agentMobile still refer to the same objects placed in
            // this list, so Id changes made in the loop are visible to the identity updates after
            // it.
            rolesToCreate.Add(agentWindows);
            rolesToCreate.Add(agentMobile);
            rolesToCreate.Add(agentSD);
            rolesToCreate.Add(agentInventory);

            foreach (var roleToCreate in rolesToCreate)
            {
                // The lookup uses SystemCode, not Id, because the Id is new on every run.
                // RolePermissions are included so they can be compared below. CreateRole always
                // sets SystemCode, so Value is present.
                var existingRoleResult = await context.Roles.GetBySystemCodeAsNoTracking(roleToCreate.SystemCode!.Value, new DataQuery().AddWith(nameof(Role.RolePermissions)));
                var existingRole = existingRoleResult.Data?.FirstOrDefault();

                if (existingRole == null)
                {
                    // The new role is added together with its RolePermissions, whose RoleId
                    // already equals this role's Id.
                    await context.Roles.AddAsync(roleToCreate);
                    existingRole = roleToCreate;
                }
                else
                {
                    // fix for migration only
                    if (roleToCreate.Id == agentWindows.Id || roleToCreate.Id == agentSD.Id)
                    {
                        // Reached only for the WindowsAgent and service desk roles, picked out by
                        // comparing the fresh Ids before they are replaced. Example: the stored
                        // role has permissions {A, B} and the built list holds A, C, C; the Where
                        // keeps C, C and DistinctBy reduces them to a single C.
                        var missingRolePermissions = roleToCreate.RolePermissions.Where(x => !existingRole.RolePermissions.Any(ex => ex.PermissionId == x.PermissionId)).DistinctBy(r => r.PermissionId).ToList();
                        foreach (var missingRolePermission in missingRolePermissions)
                        {
                            // CreateRolePermissions set RoleId to the temporary Id, so it is moved
                            // to the stored role before the row is added.
                            missingRolePermission.RoleId = existingRole.Id;
                            await context.RolePermissions.AddAsync(missingRolePermission);
                        }
                    }
                    // This must come after the Id comparison above. It makes agentWindows.Id and
                    // agentMobile.Id equal to the stored rows' Ids, which the identity updates
                    // rely on. The stored role's Name and Description are left unchanged.
                    roleToCreate.Id = existingRole.Id;
                }
            }

            //fix - update role of Agent Window & Agent Mobile
            var person = (await context.PersonDAORepository.GetBySystemCodeAsync(SystemPersonCode.WindowsAgent, new DataQuery())).Data?.FirstOrDefault();
            // If the system person or its identity is not found, the role assignment is skipped
            // without an error.
            if (person != null)
            {
                var userIdentity = (await context.UserIdentityRepository.GetAllForPersonAsync(person.Id, new DataQuery().AddWith(nameof(UserIdentity.UserIdentityRole)))).Data?.FirstOrDefault();
                if (userIdentity != null)
                {
                    // Only the first identity returned for the person is edited, and UpdateRoles
                    // receives a list holding just this role's Id.
                    userIdentity.UpdateRoles(new List<Guid>() { agentWindows.Id });
                    await context.UserIdentityRepository.EditAsync(userIdentity);
                }
            }

            // The person variable is reused for the second system person, and the same steps are
            // applied with the mobile agent role.
            person = (await context.PersonDAORepository.GetBySystemCodeAsync(SystemPersonCode.MobileAgent, new DataQuery())).Data?.FirstOrDefault();
            if (person != null)
            {
                var userIdentity = (await context.UserIdentityRepository.GetAllForPersonAsync(person.Id, new DataQuery().AddWith(nameof(UserIdentity.UserIdentityRole)))).Data?.FirstOrDefault();
                if (userIdentity != null)
                {
                    userIdentity.UpdateRoles(new List<Guid>() { agentMobile.Id });
                    await context.UserIdentityRepository.EditAsync(userIdentity);
                }
            }

            // CommitAsync is called once, after every role add, permission add and identity edit.
            // An exception thrown earlier means this method never reaches the commit.
            await context.CommitAsync();
        }
    }
}
