/*
 * Creates a default dynamic user group for agents who hold the admin role. It also creates an
 * access group that allows this user group any domain controller, network definition and database
 * connection. Display names are picked from the context's UserLanguage: Polish and German have
 * their own texts, and every other language gets English. Both entities are built in memory,
 * linked through the user group's Guid, and saved by one commit. Nothing is written when the admin
 * role is not found.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DataSourcesDataAccessLevelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var adminRoleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.Admin_Role);
        // The role check needs the admin role Id. Without it the seeder returns before building
        // anything.
        if (adminRoleId == null) return;

        // Each name is resolved once from the context language and stored as a plain string rather
        // than as a translation.
        string adminGroupName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Domyślna dynamiczna grupa administratorów",
            LanguageCode.DE_DE => "Standardmäßige dynamische Gruppe für Administratoren",
            _ => "Default dynamic group for administrators"
        };

        string isAgentConditionName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Użytkownik jest agentem",
            LanguageCode.DE_DE => "Der Benutzer ist ein Agent",
            _ => "The user is an agent"
        };

        string isAdminConditionName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Użytkownik jest administratorem",
            LanguageCode.DE_DE => "Der Benutzer ist ein Administrator",
            _ => "The user is an administrator"
        };

        string adminAccessLevelName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Domyślny poziom dostępu dla administratora",
            LanguageCode.DE_DE => "Die Standardzugriffsebene für Administratoren",
            _ => "The default access level for administrator"
        };

        string objectName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Wszystkie elementy",
            LanguageCode.DE_DE => "Alle Elemente",
            _ => "All objects"
        };

        // User conditional group
        var adminGroup = new UserConditionalGroup
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            CheckMode = UserConditionalGroupCheckMode.All,
            Name = adminGroupName,
            SystemTypeCode = SystemTypeCode.UserConditionalGroup_UserIsAdmin,
            ConditionDefinitions = new List<UserConditionDefinition>
            {
                new()
                {
                    // Each condition pairs a left operand path with an operator and a
                    // JSON-serialised parameter object. The first tests User.IsAgent IS true. The
                    // second tests that User.AssignedRoles.Any.Id is IN a list holding only the
                    // admin role Id.
                    Name = isAgentConditionName,
                    LeftOperandValue = "User.IsAgent",
                    Operator = "IS",
                    RightOperandValue = JsonConvert.SerializeObject(new UserIsAgentConditionParams() { UserIsAgent = true })
                },
                new()
                {
                    Name = isAdminConditionName,
                    LeftOperandValue = "User.AssignedRoles.Any.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new UserHasRoleConditionParams() { RoleIds = new List<Guid>() { adminRoleId.Value } })
                },
            }
        };


        // The access group refers to the user group through UserConditionalGroupId, taken from
        // adminGroup.Id. This is why that Guid is assigned in code before anything is saved.
        var adminAccessLevel = new UserConditionalDataAccessGroup
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = adminAccessLevelName,
            AccessLevel = AccessLevel.Allow,
            UserConditionalGroupId = adminGroup.Id,
            SystemTypeCode = SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite,
            DataAccessLevels = new List<UserConditionalDataAccessLevel>(3)
            {
                new()
                {
                    // All three levels share the same name, and each grants any object of its type
                    // through AnyObject = true. The denied part is left empty rather than holding
                    // serialised parameters.
                    Name = objectName,
                    AccessLevelType = DataAccessLevelType.DomainControllerDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new DomainControllerDataAccessLevelParams(){AnyObject = true})
                },
                new()
                {
                    Name = objectName,
                    AccessLevelType = DataAccessLevelType.NetworkDefinitionDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new NetworkDefinitionDataAccessLevelParams(){AnyObject = true})
                },
                new()
                {
                    Name = objectName,
                    AccessLevelType = DataAccessLevelType.DatabaseConnectionDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new DatabaseConnectionDataAccessLevelParams(){AnyObject = true})
                }
            }
        };

        // The user group is added before the access group that points to it. The commit below then
        // saves both together.
        await context.UserConditionalGroupRepository.AddAsync(adminGroup);
        await context.UserConditionalDataAccessGroupRepository.AddAsync(adminAccessLevel);
        await context.CommitAsync();
    }
}
