/*
 * Changes an asset's color from a rule, records the change in asset history and re-runs asset
 * rules. DoActionAsync reads the asset untracked to capture the old color and writes the new color
 * through the repository. It then commits, and only when the commit reports changes does it add a
 * history entry, commit again and invoke the EditedAssetData rules. AddToQueueAsync simply runs
 * the action at once.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.Extensions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetAssetColorActionParams
    {
        public string Color { get; set; }
    }
    public class SetAssetColorAction : AssetAction, IRuleAction
    {
        private SetAssetColorActionParams _params;
        private readonly ICallingUserService callingUserService;
        readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
           return DoActionAsync();
        }
        public SetAssetColorAction(Guid assetId, SetAssetColorActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
               : base(assetId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }
        public async Task DoActionAsync()
        {
            // Untracked read, so setting asset.Color below does not persist by itself;
            // EditAssetColor does the write.
            var assets = await context.AssetRepository.GetAsNoTrackingAsync(assetId);
            var asset = assets.Data.FirstOrDefault();

            if (asset == null)
            {
                throw new HttpNotFoundException($"Asset with ID {assetId} does not exist!");
            }

            var oldColor = asset.Color;
            // Updates the in-memory copy so the history entry and the rule invocation see the new
            // color.
            asset.Color = _params.Color;

            await context.AssetRepository.EditAssetColor(assetId, _params.Color);

            var changes = await context.CommitAsync();

            // When the commit reports zero changed rows, no history is written and no rules fire.
            if (changes > 0)
            {
                var historyService = new AssetHistoryService(context, callingUserService, null);
                var history = await historyService.PrepareAssetHistoryDO(
                    asset.Id,
                    SystemAttributeCode.AssetColor,
                    oldId: null,
                    oldText: oldColor,
                    newId: null,
                    newText: asset.Color,
                    changeType: Shared.AttributeChangeType.Update
                );

                await context.AssetHistoryRepository.AddAsync(history);
                // The second commit stores the history entry separately from the color change.
                await context.CommitAsync();

                // Running rules from inside a rule action can trigger further actions on this same
                // asset.
                var invoker = new RulesInvoker(EventType.EditedAssetData, asset, context, serviceProvider);
                await invoker.Invoke();
            }

        }
    }
}
