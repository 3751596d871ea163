/*
 * Changes the state of assets linked to an issue as a rule action. The payload's scope selects
 * either every asset id of the issue or only the last assigned asset. Each chosen asset is then
 * edited in turn, and for every edit that changes rows the UpdatedAssetState rules run for that
 * asset.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueRelatedAssetsStateActionParams
    {
        public Guid AssetStateId { get; set; }
        /// <summary>
        /// Stored as an int and compared with the AssetsScope enum, where 0 is All and 1 is
        /// LastAssigned. Any other value selects no assets, so the action does nothing.
        /// </summary>
        public int AssetsScope { get; set; }
        public SetIssueRelatedAssetsStateActionParams() { }
    }
    public class SetIssueRelatedAssetsStateAction : IssueAction, IRuleAction
    {
        private SetIssueRelatedAssetsStateActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;

        public bool IsQueuable { get; set; }

        public SetIssueRelatedAssetsStateAction(
            Guid issueId,
            SetIssueRelatedAssetsStateActionParams _params,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider) : 
            base(issueId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public Task AddToQueueAsync() => null;

        public async Task DoActionAsync()
        {
            var assetIdsToStateUpdate = new List<Guid>();

            if (_params.AssetsScope == (int)AssetsScope.All)
            {
                assetIdsToStateUpdate = await context.IssueRepository.GetAssetIds(issueId);
            }
            else if (_params.AssetsScope == (int)AssetsScope.LastAssigned) 
            {
                var assetId = await context.IssueRepository.GetLastAssignedAssetId(issueId);
                // An issue with no last assigned asset leaves the list empty, which ends the
                // action below.
                if (assetId != null)
                {
                    assetIdsToStateUpdate.Add((Guid)assetId);
                }
            }

            // This check covers an unknown scope, an issue with no linked assets, and a null list
            // returned by GetAssetIds.
            if (assetIdsToStateUpdate == null || assetIdsToStateUpdate.Count <= 0)
            {
                return;
            }

            foreach (var assetId in assetIdsToStateUpdate)
            {
                // Each asset is edited separately. The identity id is null when no calling user
                // service was supplied.
                var result = await context.AssetRepository.EditAssetState(assetId, _params.AssetStateId, callingUserService?.IdentityId);

                // Invoke Rules
                if (result != 0)
                {
                    // The rules receive an Asset that carries only its Id, not the loaded entity.
                    var asset = new Asset { Id = assetId };
                    var rulesInvoker = new RulesInvoker(EventType.UpdatedAssetState, asset, context, serviceProvider);
                    await rulesInvoker.Invoke();
                }
            }
        }

        public enum AssetsScope
        {
            All,
            LastAssigned
        }
    }
}
