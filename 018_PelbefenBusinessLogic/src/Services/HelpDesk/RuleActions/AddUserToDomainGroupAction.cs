/*
 * Adds an issue's chosen person to directory groups taken from the issue's configuration items.
 * DoActionAsync loads the domain controller and resolves the person from the IssueRelatedPerson
 * setting. It keeps the configuration items of the configured type whose approvals on the issue
 * include no rejection. Through one account-management object, it adds the person's directory DN
 * to each remaining item's group. AddToQueueAsync stores the same parameter object as JSON, and
 * IsQueuable is copied from it at construction. A missing domain, person or person DN stops the
 * run with an exception before any group is touched.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Collections.Generic;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AddUserToDomainGroupActionParams
{
    public Guid DomainControllerId { get; set; }
    /// <summary>
    /// Selects whose account is added: empty or "IssueReporter" uses the reporter, "IssueAuthor"
    /// the author and "NewPerson" the first new person on the issue; any other text ends in the
    /// "Person is NULL" exception.
    /// </summary>
    public string? IssueRelatedPerson { get; set; }
    /// <summary>
    /// Only configuration items of this type that are associated with the issue are considered.
    /// </summary>
    public Guid ConfigurationItemTypeId { get; set; }

    public bool IsQueuable { get; set; }

    public AddUserToDomainGroupActionParams()
    {

    }

    public AddUserToDomainGroupActionParams(Guid domainControllerId)
    {
        DomainControllerId = domainControllerId;
    }
}

public class AddUserToDomainGroupAction : IssueAction, IRuleAction
{
    private AddUserToDomainGroupActionParams _params;
    private readonly ILogger<RulesInvoker>? logger;
    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return AddToQueueAsync(JsonConvert.SerializeObject(_params));
    }

    public AddUserToDomainGroupAction(
        Guid issueId,
        AddUserToDomainGroupActionParams _params,
        DAOContext context,
        IServiceProvider serviceProvider,
        Guid ruleActionId,
        Guid? ruleId) : base(issueId, ruleActionId, ruleId, null, context)
    {
        this._params = _params;
        this.logger = (ILogger<RulesInvoker>?)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
        // Queuing is set per rule through the parameters and is false when the JSON omits it.
        this.IsQueuable = _params.IsQueuable;
    }

    public async Task DoActionAsync()
    {
        var domainTask = await context.DomainControllerRepository.GetAsync(_params.DomainControllerId);
        // Only the first match is used; an empty result throws before anything else is read.
        var domain = domainTask.Data.FirstOrDefault();
        if (domain is null)
        {
            throw new Exception($"[{nameof(AddUserToDomainGroupAction)}] Domain controller is NULL!");
        }

        Person? relatedPerson = null;
        if (string.IsNullOrEmpty(_params.IssueRelatedPerson) || _params.IssueRelatedPerson == "IssueReporter")
        {
            Guid? personId = await context.IssueRepository.GetIssueReporterId(issueId);
            // personId.Value throws InvalidOperationException when the issue has no reporter id,
            // so that case surfaces as this exception rather than the "Person is NULL" message.
            var personTask = await context.PersonDAORepository.GetAsync(personId.Value);
            relatedPerson = personTask.Data.FirstOrDefault();
        }
        else if (_params.IssueRelatedPerson == "IssueAuthor")
        {
            var personId = await context.IssueRepository.GetIssueAuthorId(issueId);
            var personTask = await context.PersonDAORepository.GetAsync(personId.Value);
            relatedPerson = personTask.Data.FirstOrDefault();
        }
        else if (_params.IssueRelatedPerson == "NewPerson")
        {
            // With several new persons only the first is used; with none, .Value on the default
            // throws InvalidOperationException.
            Guid personId = (await context.PersonDAORepository.GetAllNewPersonIdsOfIssue(issueId)).FirstOrDefault().Value;
            var personTask = await context.PersonDAORepository.GetAsync(personId);
            relatedPerson = personTask.Data.FirstOrDefault();
        }

        if (relatedPerson is null)
        {
            throw new Exception($"[{nameof(AddUserToDomainGroupAction)}] Person is NULL!");
        }
        // This DN is what gets added to each group, so an empty one stops the action.
        if (string.IsNullOrEmpty(relatedPerson.DirectoryServiceDn))
        {
            throw new Exception($"[{nameof(AddUserToDomainGroupAction)}] Person DN is empty!");
        }

        var confItemTask = await context.ConfigurationItemRepository.GetAllAssociatedWithIssue(issueId, _params.ConfigurationItemTypeId);
        var confItems = confItemTask.Data;
        var approved_CIs = new List<ConfigurationItem>();

        // Each item costs one approval query; an item with any rejected approval on this issue is
        // dropped.
        foreach (var item in confItems)
        {
            var rejected = await context.IssueApprovalRepository.AnyRejectCIApproval(issueId, item.Id);
            if (!rejected)
            {
                approved_CIs.Add(item);
            }
        }

        // One management object, built from the domain controller's name, username and stored
        // password, is reused for every group.
        var m = new DirectoryServiceAccountManagement(domain.Name, domain.Username, domain.EncryptedPassword);

        foreach (var item in approved_CIs)
        {
            // An item with neither a DN nor a user group names no group, so it is logged at debug
            // level and skipped.
            if (string.IsNullOrEmpty(item.DirectoryServiceDn) && item.UserGroupId is null)
            {
                logger?.LogDebug("[" + nameof(AddUserToDomainGroupAction) + "] Skipping a configuration item " + item.Name);
                continue;
            }

            try
            {
                var userGroupDn = item.DirectoryServiceDn;
                // A linked user group takes precedence over the item's own DN: the group's DN is
                // looked up and replaces the item value.
                if (item.UserGroupId is not null)
                {
                    userGroupDn = await context.UserGroupRepository.GetUserGroupDn((Guid)item.UserGroupId);
                }

                logger?.LogDebug($"[{nameof(AddUserToDomainGroupAction)}] Attempt to add {relatedPerson.Name} to {userGroupDn}.");
                m.AddMemberToGroup(userGroupDn, relatedPerson.DirectoryServiceDn);
                logger?.LogDebug($"[{nameof(AddUserToDomainGroupAction)}] Added {relatedPerson.Name} to {userGroupDn}.");
            }
            catch (Exception ex)
            {
                // The wrapper prefixes the class name and rethrows, so the first failing group
                // ends the loop while groups already handled keep the new member.
                throw new Exception($"[{nameof(AddUserToDomainGroupAction)}] {ex.ToString()}");
            }
        }
    }
}
