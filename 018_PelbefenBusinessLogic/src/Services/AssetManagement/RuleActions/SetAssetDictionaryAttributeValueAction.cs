/*
 * Rule action that sets a dictionary attribute value on one asset. It passes the asset entity
 * type, the asset id, the inherited attribute parameters and an existence check on the asset
 * repository to the shared DictionaryAttributeActionRunner.
 */
using Pelbefen.BusinessLogic.Services.Common.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    /// <summary>
    /// Adds no members to SetAttributeValueActionParams.
    /// </summary>
    public class SetAssetDictionaryAttributeValueActionParams : SetAttributeValueActionParams
    {
    }

    public class SetAssetDictionaryAttributeValueAction : AssetAction, IRuleAction
    {
        private SetAssetDictionaryAttributeValueActionParams _params;

        public bool IsQueuable { get; set; }

        public SetAssetDictionaryAttributeValueAction(Guid assetId, SetAssetDictionaryAttributeValueActionParams _params, DAOContext context) : base(assetId, context)
        {
            this._params = _params;
        }

        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public Task DoActionAsync()
        {
            // The lambda lets the generic runner check that the asset exists without depending on
            // AssetRepository itself; what happens when the check fails is decided inside the
            // runner.
            return DictionaryAttributeActionRunner.ExecuteAsync<AssetEF>(context, assetId, _params, id => context.AssetRepository.Exists(id));
        }
    }
}
