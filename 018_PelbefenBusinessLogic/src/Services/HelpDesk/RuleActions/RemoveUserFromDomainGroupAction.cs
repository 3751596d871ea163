/*
 * Removes a person linked to an issue from directory groups. The domain controller and the person
 * are resolved from the params, and each failed lookup throws before any directory change. The
 * issue's configuration items are then filtered to those without a rejected approval. For each
 * kept item, the person's DN is removed from the group DN, and a failure on one item is logged so
 * the rest still run. Also declares settings for a variant that works from configuration item
 * relations.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using System.DirectoryServices.AccountManagement;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveUserFromDomainGroupActionParams
{
    /// <summary>
    /// Identifies the stored domain controller whose name, username and encrypted password open the
    /// directory connection.
    /// </summary>
    public Guid DomainControllerId { get; set; }
    /// <summary>
    /// Picks whose account is removed. Null, empty or "IssueReporter" means the reporter,
    /// "IssueAuthor" the author, and "NewPerson" the first new person of the issue. Any other value
    /// leaves the person null, so the action throws.
    /// </summary>
    public string IssueRelatedPerson { get; set; }
    public RemoveUserFromDomainGroupActionParams()
    {

    }
    public RemoveUserFromDomainGroupActionParams(Guid domainControllerId)
    {
        DomainControllerId = domainControllerId;
    }
}
public class RemoveUserFromDomainGroupAction : IssueAction, IRuleAction
{
    private RemoveUserFromDomainGroupActionParams _params;
    /// <summary>
    /// Typed with RulesInvoker, so entries are logged under that category.
    /// </summary>
    private readonly ILogger<RulesInvoker> logger;

    public bool IsQueuable { get; set; }

    public Task AddToQueueAsync()
    {
        return null; //No implemented
    }

    public RemoveUserFromDomainGroupAction(Guid issueId, RemoveUserFromDomainGroupActionParams _params, DAOContext context, ILogger<RulesInvoker> logger)
        : base(issueId, context)
    {
        this._params = _params;
        this.logger = logger;
    }

    public async Task DoActionAsync()
    {
        //dohvaćanje zadanog kontrolera domene [Set through UI]
        var domainDO = (await context.DomainControllerRepository.GetAsync(_params.DomainControllerId)).Data.FirstOrDefault();
        if (domainDO == null)
            throw new Exception("[RemoveUserFromDomainGroupAction] Domain controller is NULL!");

        Person relatedPerson = null;

        //dohvaćanje autora [Set through UI]
        if (string.IsNullOrEmpty(_params.IssueRelatedPerson) || _params.IssueRelatedPerson == "IssueReporter")
        {
            // If the issue has no reporter ID, .Value throws InvalidOperationException.
            var callerId = await context.IssueRepository.GetIssueReporterId(issueId);
            relatedPerson = (await context.PersonDAORepository.GetAsync(callerId.Value)).Data.FirstOrDefault();
        }
        else if (_params.IssueRelatedPerson == "IssueAuthor")
        {
            var authorId = await context.IssueRepository.GetIssueAuthorId(issueId);
            relatedPerson = (await context.PersonDAORepository.GetAsync(authorId.Value)).Data.FirstOrDefault();
        }
        else if (_params.IssueRelatedPerson == "NewPerson")
        {
            // When the issue has no new persons, FirstOrDefault yields null and the following
            // .Value throws.
            var newPersonId = (await context.PersonDAORepository.GetAllNewPersonIdsOfIssue(issueId)).FirstOrDefault();
            relatedPerson = (await context.PersonDAORepository.GetAsync(newPersonId.Value)).Data.FirstOrDefault();
        }

        if (relatedPerson == null)
            throw new Exception("[RemoveUserFromDomainGroupAction] Person is NULL!");

        // The person's DN is required because it is the member value passed to
        // RemoveMemberFromGroup.
        if (string.IsNullOrEmpty(relatedPerson.DirectoryServiceDn))
            throw new Exception("[RemoveUserFromDomainGroupAction] Person DN is empty!");

        var configurationItems = (await context.ConfigurationItemRepository.GetAllAssociatedWithIssue(issueId)).Data;

        List<ConfigurationItem> approved_CIs = new List<ConfigurationItem>();
        // An item is kept unless AnyRejectCIApproval finds a rejection for it on this issue. For
        // example, three items with one rejected leave two.
        foreach (var configurationItem in configurationItems)
        {
            if (!await context.IssueApprovalRepository.AnyRejectCIApproval(issueId, configurationItem.Id))
                approved_CIs.Add(configurationItem);
        }

        //Promjena u Active directory grupi!
        var directoryServiceAccountManagement = new DirectoryServiceAccountManagement(domainDO.Name, domainDO.Username, domainDO.EncryptedPassword);

        foreach (var configurationItem in approved_CIs)
        {
            if (string.IsNullOrEmpty(configurationItem.DirectoryServiceDn))
                logger.LogDebug("[RemoveUserFromDomainGroupAction] Skipping a configuration item " + configurationItem.Name);

            try
            {
                string userGroupDN = configurationItem.DirectoryServiceDn;
                // When the item is linked to a user group, that group's DN replaces the item's own
                // DN as the target.
                if (configurationItem.UserGroupId != null)
                    userGroupDN = await context.UserGroupRepository.GetUserGroupDn((Guid)configurationItem.UserGroupId);
                logger.LogDebug($"[RemoveUserFromDomainGroupAction] Attempt to remove {relatedPerson.Name} from {userGroupDN}.");
                directoryServiceAccountManagement.RemoveMemberFromGroup(userGroupDN, relatedPerson.DirectoryServiceDn);
                logger.LogDebug($"[RemoveUserFromDomainGroupAction] Removed {relatedPerson.Name} from {userGroupDN}.");
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so one failing group does not stop the others
                // and the action still completes.
                logger.LogError(ex.ToString());
            }

        }
    }
}
/// <summary>
/// Every property is nullable, so an unset value can be told apart from an empty GUID or zero.
/// </summary>
public class RemoveUserFromDomainGroupBasedOnCIRelationActionParams
{
    public Guid? DomainControllerId { get; set; }
    public int? PersonAssignToIssueInContext { get; set; }

    //individualna polja od relation-e vrijednosti u tablici
    public Guid? ParentConfigurationItemTypeId { get; set; }

    public Guid? ConfigurationItemRelationTypeId { get; set; }

    public Guid? ChildConfigurationItemTypeId { get; set; }
    public Guid? CredentialWindowsId { get; set; }
    public RemoveUserFromDomainGroupBasedOnCIRelationActionParams()
    {

    }
}
