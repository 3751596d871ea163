/*
 * Removes the issue's author or reporter from the Windows domain groups linked to the issue's
 * configuration items. It first resolves the person, then keeps only the items with no rejected
 * approval, maps each kept item to its first parent of the configured type and relation, and drops
 * duplicate parents. It then looks up the person's directory DN and the domain controller and
 * Windows credential from the parameters, and removes the person from each group's DN in turn.
 * Because IsQueuable is true, the action can be serialized to the queue as JSON and run later.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Remove user from Domain Controller Windows groupes based on his CI relation.
    /// </summary>
    public class RemoveUserFromDomainGroupBasedOnCIRelationAction : IssueAction, IRuleAction
    {
        /// <summary>
        /// Defaults to true, so callers may queue this action through AddToQueueAsync instead of
        /// running it at once.
        /// </summary>
        public bool IsQueuable { get; set; } = true;
        private RemoveUserFromDomainGroupBasedOnCIRelationActionParams _params;
        /// <summary>
        /// Uses the RulesInvoker logging category rather than this class's own.
        /// </summary>
        private readonly ILogger<RulesInvoker> logger;

        public RemoveUserFromDomainGroupBasedOnCIRelationAction(
            Guid issueId,
            RemoveUserFromDomainGroupBasedOnCIRelationActionParams _params,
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
            // Queues the parameters as JSON through the base overload, so every parameter must
            // survive a JSON round trip.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params));
        }

        /// <summary>
        /// Remove user from Domain Controller Windows groupes based on his CI relation.
        /// </summary>        
        public async Task DoActionAsync()
        {
            Guid? personId = null;

            // With no person selector set, the action does nothing.
            if (!_params.PersonAssignToIssueInContext.HasValue)
            {
                return;
            }

            // 0 picks the issue author and 1 the reporter; any other value leaves personId null,
            // so the check below ends the action.
            if (_params.PersonAssignToIssueInContext == 0)
            {
                personId = await context.IssueRepository.GetIssueAuthorId(issueId);
            }
            else if (_params.PersonAssignToIssueInContext == 1)
            {
                personId = await context.IssueRepository.GetIssueReporterId(issueId);
            }

            if (!personId.HasValue)
            {
                return;
            }

            // ChildConfigurationItemTypeId must be set, as must the parent type, relation type,
            // domain controller and credential ids read below; .Value throws on a null.
            List<Guid> configurationItemGroupIds = await context.ConfigurationItemRepository.GetConfigurationItemIdsAssociatedWithIssue(issueId, _params.ChildConfigurationItemTypeId.Value);

            List<Guid> approvedConfigurationItemIds = new List<Guid>();
            foreach (Guid configurationItemId in configurationItemGroupIds)
            {
                // An item counts as approved unless it has at least one rejected approval on this
                // issue, so an item with no approvals at all is kept.
                if (!(await context.IssueApprovalRepository.AnyRejectCIApproval(issueId, configurationItemId)))
                {
                    approvedConfigurationItemIds.Add(configurationItemId);
                }
            }

            List<Guid> configurationItemUserGroupIds = new List<Guid>();
            foreach (Guid configurationItemId in approvedConfigurationItemIds)
            {
                // Only the first parent is used; when there is none, FirstOrDefault yields
                // Guid.Empty and the item adds no group.
                Guid firstUserGroup = (await context.CIRelationRepository.GetAllParentIdsForChild(configurationItemId, _params.ParentConfigurationItemTypeId.Value, _params.ConfigurationItemRelationTypeId.Value)).FirstOrDefault();
                if (firstUserGroup != default)
                {
                    configurationItemUserGroupIds.Add(firstUserGroup);
                }
            }

            string personDN = await context.PersonDAORepository.GetPersonDirectoryServiceDn(personId.Value);
            var domainController = (await context.DomainControllerRepository.GetAsync(_params.DomainControllerId.Value)).Data.FirstOrDefault();
            var credential = (await context.CredentialWindowsRepository.GetAsync(_params.CredentialWindowsId.Value)).Data.FirstOrDefault();
            // A null stored password is decrypted as an empty string.
            var p = SecretCryptography.Decrypt(credential.Password ?? "");

            var directoryServiceUAM = new DirectoryServiceAccountManagement(domainController.Name, credential.Username, p);
            // Distinct stops a shared parent group from being processed twice, for example when
            // two items both point to the same group.
            foreach (Guid configurationItemId in configurationItemUserGroupIds.Distinct())
            {
                string groupDN = await context
                    .ConfigurationItemRepository
                    .GetConfigurationItemDirectoryServiceDn(configurationItemId);

                // A group with no directory DN is logged and skipped rather than failing the whole
                // action.
                if (string.IsNullOrEmpty(groupDN))
                {
                    logger.LogDebug($"[RemoveUserFromDomainGroupBasedOnCIRelationAction] Skipping a configuration item {configurationItemId}");
                    continue;
                }

                try
                {
                    logger.LogDebug($"[RemoveUserFromDomainGroupBasedOnCIRelationAction] Attempt to remove {personDN} to {groupDN}.");
                    directoryServiceUAM.RemoveMemberFromGroup(groupDN, personDN);
                    logger.LogDebug($"[RemoveUserFromDomainGroupBasedOnCIRelationAction] Removed {personDN} to {groupDN}.");
                }
                catch (Exception exception)
                {
                    // The failure is rethrown with its full text, so the loop stops at the first
                    // group that fails and later groups are left as they are.
                    throw new Exception("[RemoveUserFromDomainGroupBasedOnCIRelationAction] " + exception.ToString());
                }
            }
        }
    }
}
