/*
 * Helpers for directory-service synchronization: they build user-group conditions, look up
 * configuration-item and location ids, queue rule actions, and create or update user logins with
 * their role-bearing identities. Lookups read the current `domainController`, `configuration` and
 * dictionaries prepared on the shared instance. Login writes go through the repositories without
 * committing, while `AddToQueue` commits at once. Messages go both to `synchronizationResult.Log`
 * and to the injected logger.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Settings;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.BusinessLogic.Settings.Services;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Domain.Entities.Users;

public partial class DirectoryServiceSynchronizationService
{
    /// <summary>
    /// Builds a condition matching users whose assigned groups contain `g.Id`; the group id is
    /// serialized as a one-element JSON list and the condition is attached to `dynamicUserGroupId`.
    /// </summary>
    private UserConditionDefinition GetNewUserGroupConditionDefinition(UserGroup g, Guid dynamicUserGroupId)
        => new()
        {
            Name = "Grupa użytkowników '" + g.Name + "'",
            LeftOperandValue = "User.AssignedUserGroups.Any.Id",
            Operator = "IN",
            RightOperandValue = JsonConvert.SerializeObject(
            new BusinessLogic.Services.HelpDesk.RuleConditions.UserHasGroupConditionParams()
            {
                UserGroupIds =
                [
                    g.Id
                ]
            }),
            UserConditionalGroupId = dynamicUserGroupId,
        };

    private async Task<Guid?> GetPersonCIId(string domainUserId)
        => await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonDomainObjectId(domainUserId);

    /// <summary>
    /// The lookup is scoped to the current domain controller's id and address, so the same manager
    /// value on another controller resolves separately.
    /// </summary>
    private async Task<Guid?> GetManagerCIId(string manager)
        => await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonDomain(domainController.Id, domainController.DomainControllerAddress, manager);


    /// <summary>
    /// Yields null when automatic person-manager relations are switched off, even if a relation
    /// type id is configured.
    /// </summary>
    private Guid? GetPersonManagerCIRelationTypeId()
    {
        var options = configuration.AdvancedOptions;
        if (!options.AutomaticCreationPersonManagerConfigurationItemRelations)
        {
            return default;
        }

        return options.PersonManagerConfigurationItemRelationTypeId;
    }
    /// <summary>
    /// Substring match, case-insensitive: dn "OU=Sales" matches a stored "OU=Sales,DC=corp", and
    /// the first such entry wins. With no match the default pair's key, null, is returned.
    /// </summary>
    private string? GetIdentificationNumberByDistinguishedName(string dn)
        => orgStructureDistinguishedNamesByIdentificationNumber
                .FirstOrDefault(x => x.Value.Any(distinguishedName => distinguishedName.Contains(dn, StringComparison.OrdinalIgnoreCase))).Key;
    /// <summary>
    /// Null for an unknown identification number; otherwise only the first id of its list is used.
    /// </summary>
    private Guid? GetLocationUnitIdByIdentificationNumber(string identificationNumber)
       => !locationUnitIdsByIdentificationNumber.TryGetValue(identificationNumber, out var guids)
            ? default
            : guids.FirstOrDefault();
    private async Task AddToQueue(RuleActionTypeEnum actionCode, MHModule module, object o)
    {
        // Scheduled with retry on error and result capture, stamped in UTC.
        RuleActionQueue ruleActionQueue = new()
        {
            Id = Guid.NewGuid(),
            ActionCode = (int)actionCode,
            Module = (int)module,
            Status = (int)ActionExecutionStatusEnum.Scheduled,
            WithResult = true,
            RepeatInErrorCase = true,
            CreatedDate = DateTime.UtcNow
        };

        var parameters = new BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMActionParams();
        parameters.IsQueuable = true;
        // The payload is serialized twice: `o` becomes the JSON string `RequestBody`, and the
        // whole params object is serialized again into `Parameters`.
        parameters.RequestBody = JsonConvert.SerializeObject(o);
        ruleActionQueue.Parameters = JsonConvert.SerializeObject(parameters);

        await context.RuleActionQueueRepository.AddAsync(ruleActionQueue);
        // Commits immediately, so each queued action is saved on its own, separately from login
        // changes.
        await context.CommitAsync();
    }

    private IDomainDiscoveryContext CreateADContext(DomainController domain)
         => discoveryContextFactory.CreateAsync(domain).Result;

    private async Task AddUserLoginAsync(IDomainUser u, List<DirectoryServiceFieldMapping> mappings, Person p, bool existDisabledMapping)
    {
        var login = new UserLogin
        {
            ProviderName = DIRECTORY_SERVICE_PROVIDER_NAME,
            DirectoryServiceObjectId = u.Id.ToString(),
            DomainControllerId = domainController.Id,
            DirectoryServiceSynchronizationConfigurationId = configuration.Id
        };
        // Field mappings run after the provider, object id, controller and configuration values
        // are set.
        new AdFieldMappingService(mappings).MapFromDirectoryServiceObjectToObject(u, login);

        // The new identity is made the login's default and only identity.
        var userIdentity = new UserIdentity(p, context.DralaDexId);
        login.DefaultUserIdentityId = userIdentity.Id;
        login.UserIdentity = new List<UserIdentity>();
        login.UserIdentity.Add(userIdentity);
        // The role comes from the first OU rule with an OU string containing the user's ancestor;
        // with no rule matching, the default `userRoleId` is used.
        var matchedRoleId = configuration.AdvancedOptions?.OUListUserRoles?.FirstOrDefault(x => x.OUs.Any(a => a.Contains(u.Ancestor)))?.RoleId;
        if (matchedRoleId.HasValue)
        {
            userIdentity.UpdateRoles(new List<Guid> { matchedRoleId.Value });
        }
        else
        {
            userIdentity.UpdateRoles(new List<Guid> { userRoleId });
        }

        // `Disabled` follows the directory account only when a disabled-state mapping exists;
        // otherwise it keeps its default.
        if (existDisabledMapping)
        {
            login.Disabled = u.IsAccountDisabled_ActiveDirectory;
        }

        // Over-long values are only logged, not shortened.
        LogInPropertiesWithLengthGreaterThan(login, 250);
        await context.UserLoginRepository.AddAsync(login);
        // Both entities are added without a commit here.
        await context.UserIdentityRepository.AddAsync(userIdentity);//dodanie userIdentity
    }

    private async Task EditUserLoginAsync(IDomainUser u, UserLogin login, List<DirectoryServiceFieldMapping> mappings, bool existDisabledMapping, Person p)
    {
        login.DomainControllerId = domainController.Id;
        login.DirectoryServiceSynchronizationConfigurationId = configuration.Id;
        new AdFieldMappingService(mappings).MapFromDirectoryServiceObjectToObject(u, login);

        if (existDisabledMapping)
        {
            // Only a change from enabled to disabled is counted; re-enabling is not.
            if (!login.Disabled && u.IsAccountDisabled_ActiveDirectory)
            {
                synchronizationResult.UserLoginChanges.Disabled++;
            }

            login.Disabled = u.IsAccountDisabled_ActiveDirectory;
        }

        LogInPropertiesWithLengthGreaterThan(login, 250);
        // Counted as updated on every call, whether or not any field changed.
        synchronizationResult.UserLoginChanges.Updated++;
        await context.UserLoginRepository.EditAsync(login);
        await UpdatePersonUserLogins(p);

        // Unlike the add path, no fallback role is applied when no OU rule matches. This requires
        // `DefaultUserIdentityId` to be set and its identity to exist.
        var matchedRoleId = configuration.AdvancedOptions?.OUListUserRoles?.FirstOrDefault(x => x.OUs.Any(a => a.Contains(u.Ancestor)))?.RoleId;
        if (matchedRoleId.HasValue)
        {
            var userIdentity = (await context.UserIdentityRepository.GetAsync(login.DefaultUserIdentityId.Value, new DataQuery() { With = ["UserIdentityRole"] })).Data.FirstOrDefault()!;
            userIdentity.AssignRoles(new List<Guid> { matchedRoleId.Value });
            await context.UserIdentityRepository.EditAsync(userIdentity);
        }
    }

    private void LogDebug(string i)
    {
        // A null message is stored as an empty string; the logger line carries the class-name
        // prefix.
        synchronizationResult.Log.Add(i ?? "");
        logger.LogDebug($"[{nameof(DirectoryServiceSynchronizationService)}] {i}");
    }
    private void LogIncludedFilters(List<string> filters)
    {
        var stringbuilder = new StringBuilder();

        synchronizationResult.Log.Add($"Included filters:");

        stringbuilder.AppendLine($"[{nameof(DirectoryServiceSynchronizationService)}] Included filters:");

        // Each filter goes into the result log individually and again inside the combined block
        // added afterwards, so it appears twice there.
        foreach (var filter in filters)
        {
            synchronizationResult.Log.Add(filter);

            stringbuilder.AppendLine(filter);
        }

        synchronizationResult.Log.Add(stringbuilder.ToString());
        logger.LogDebug(stringbuilder.ToString());
    }
    private void LogInPropertiesWithLengthGreaterThan(object o, int limit)
    {
        // Reflection finds the properties whose values exceed `limit`; each one is reported with
        // its declaring type and name to both logs.
        var propertysInfo = o.GetPropertiesWithLengthGreaterThan(limit);
        foreach (var info in propertysInfo)
        {
            synchronizationResult.Log.Add($"Property with lenght greater than {limit}: {info.ReflectedType} / {info.Name}");
            logger.LogDebug($"Property with lenght greater than {limit}: {info.ReflectedType} / {info.Name}");
        }
    }
}
