/*
 * Adds an issue's author or reporter to the directory groups of parent configuration items reached
 * through a CI relation. DoActionAsync picks the person and takes the issue's child CIs of the
 * configured type that have no rejected approval. For each child, it follows the configured
 * relation to the first parent of the configured type. It then adds the person's directory DN to
 * each distinct parent's DN. Directory access uses the domain controller's name with a separate
 * Windows credential whose password is decrypted here. Some missing inputs end the run silently,
 * while a failure inside the group loop is rethrown.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared.Cryptography;
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddUserToDomainGroupBasedOnCIRelationActionParams
{
    /// <summary>
    /// All five ids are cast to Guid in DoActionAsync, so a null one throws
    /// InvalidOperationException once the run reaches it.
    /// </summary>
    public Guid? DomainControllerId { get; set; }
    /// <summary>
    /// 0 selects the issue author and 1 the reporter; null or any other value makes the action
    /// return without changing anything.
    /// </summary>
    public int? PersonAssignToIssueInContext { get; set; }
    public Guid? ParentConfigurationItemTypeId { get; set; }
    public Guid? ConfigurationItemRelationTypeId { get; set; }
    public Guid? ChildConfigurationItemTypeId { get; set; }
    public Guid? CredentialWindowsId { get; set; }

    public AddUserToDomainGroupBasedOnCIRelationActionParams()
    {

    }
}

public class AddUserToDomainGroupBasedOnCIRelationAction : IssueAction, IRuleAction
{
    private AddUserToDomainGroupBasedOnCIRelationActionParams _params;
    private readonly ILogger<RulesInvoker>? logger;
    /// <summary>
    /// Defaults to true and is not read from the parameters.
    /// </summary>
    public bool IsQueuable { get; set; } = true;
    public AddUserToDomainGroupBasedOnCIRelationAction(
        Guid issueId,
        AddUserToDomainGroupBasedOnCIRelationActionParams _params,
        DAOContext context,
        IServiceProvider serviceProvider,
        Guid ruleActionId,
        Guid? ruleId) : base(issueId, ruleActionId, ruleId, null, context)
    {
        this._params = _params;
        this.logger = serviceProvider.GetService<ILogger<RulesInvoker>>();
    }

    public Task AddToQueueAsync()
    {
        return AddToQueueAsync(JsonConvert.SerializeObject(_params));
    }

    public async Task DoActionAsync()
    {
        Guid? personId = default;

        // With no person selector set, the action returns at once, before any repository call.
        if (_params.PersonAssignToIssueInContext is null)
        {
            return;
        }

        if (_params.PersonAssignToIssueInContext == 0)
        {
            personId = await context.IssueRepository.GetIssueAuthorId(issueId);
        }
        else if (_params.PersonAssignToIssueInContext == 1)
        {
            personId = await context.IssueRepository.GetIssueReporterId(issueId);
        }

        // Also covers a selector other than 0 or 1, and an issue with no author or reporter id.
        if (personId == null)
        {
            return;
        }

        var configurationItemIds = await context.ConfigurationItemRepository.GetConfigurationItemIdsAssociatedWithIssue(issueId, (Guid)_params.ChildConfigurationItemTypeId);
        var approvedConfigurationItemIds = new List<Guid>();

        // One query per child CI; children with a rejected approval on this issue are excluded
        // before their relations are followed.
        foreach (var configurationItemId in configurationItemIds)
        {
            var rejected = await context.IssueApprovalRepository.AnyRejectCIApproval(issueId, configurationItemId);
            if (!rejected)
            {
                approvedConfigurationItemIds.Add(configurationItemId);
            }
        }

        var configurationItemUserGroupIds = new List<Guid>();

        foreach (var configurationItemId in approvedConfigurationItemIds)
        {
            // Only the first parent for this relation and parent type is kept; Guid.Empty, which
            // FirstOrDefault yields for an empty list, marks a child with no such parent and is
            // skipped.
            var parentCIUserGroupId = (await context.CIRelationRepository.GetAllParentIdsForChild(configurationItemId, (Guid)_params.ParentConfigurationItemTypeId, (Guid)_params.ConfigurationItemRelationTypeId)).FirstOrDefault();
            if (parentCIUserGroupId != default(Guid))
            {
                configurationItemUserGroupIds.Add(parentCIUserGroupId);
            }
        }

        // Fetch Assigned Person DN
        var personDN = await context.PersonDAORepository.GetPersonDirectoryServiceDn((Guid)personId);

        // Only the domain's Name is used below; the username and password come from the Windows
        // credential instead.
        var domainTask = await context.DomainControllerRepository.GetAsync((Guid)_params.DomainControllerId);
        var domain = domainTask.Data.FirstOrDefault();

        var credWinTask = await context.CredentialWindowsRepository.GetAsync((Guid)_params.CredentialWindowsId);
        var credWin = credWinTask.Data.FirstOrDefault();

        // A null stored password is decrypted as an empty string.
        string pass = SecretCryptography.Decrypt(credWin.Password ?? "");
        var m = new DirectoryServiceAccountManagement(domain.Name, credWin.Username, pass);

        // Distinct collapses parents shared by several children, so two approved children under
        // one parent give a single AddMemberToGroup call.
        foreach (var configurationItemId in configurationItemUserGroupIds.Distinct())
        {
            // Get CI AD DS DN
            string dirService = await context.ConfigurationItemRepository.GetConfigurationItemDirectoryServiceDn(configurationItemId);

            // A parent without a DN is logged at debug level and skipped, and the remaining
            // parents are still processed.
            if (string.IsNullOrEmpty(dirService))
            {
                logger?.LogDebug($"[{nameof(AddUserToDomainGroupBasedOnCIRelationAction)}] Skipping a configuration item {configurationItemId}");
                continue;
            }

            try
            {
                logger?.LogDebug($"[{nameof(AddUserToDomainGroupBasedOnCIRelationAction)}] Attempt to add {personDN} to {dirService}.");
                m.AddMemberToGroup(dirService, personDN);
                logger?.LogDebug($"[{nameof(AddUserToDomainGroupBasedOnCIRelationAction)}] Added {personDN} to {dirService}.");
            }
            catch (Exception ex)
            {
                // The first failure is rethrown with the class name prefixed, ending the loop;
                // groups handled before it keep the person.
                throw new Exception($"[{nameof(AddUserToDomainGroupBasedOnCIRelationAction)}] {ex.ToString()}");
            }
        }
    }
}
