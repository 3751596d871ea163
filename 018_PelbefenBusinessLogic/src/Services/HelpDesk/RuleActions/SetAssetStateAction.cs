/*
 * Sets an asset's state from a rule. DoActionAsync checks that the asset exists, throwing
 * not-found otherwise, then calls AssetRepository.EditAssetState with the configured state id and
 * the calling identity. This method does no commit, history entry or rule invocation of its own.
 */
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;
using Pelbefen.Shared.Exceptions;
using Pelbefen.BusinessLogic.Common.Services;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetAssetStateActionParams
    {
        public Guid AssetStateId { get; set; }

        public SetAssetStateActionParams() { }

        public SetAssetStateActionParams(Guid assetStateId) => AssetStateId = assetStateId;
    }
    public class SetAssetStateAction : AssetAction, IRuleAction
    {
        /// <summary>
        /// Copied from the params at construction, so later edits to that params object have no
        /// effect.
        /// </summary>
        protected Guid assetStateId { get; private set; }
        public bool IsQueuable { get; set; } = false;
        private readonly ICallingUserService userService;
        public Task AddToQueueAsync()
        {
            // Does not support queueing
            return null;
        }
        public SetAssetStateAction(Guid ciId, SetAssetStateActionParams _params, DAOContext context, ICallingUserService userService)
               : base(ciId, context)
        {
            // _params must be non-null here.
            this.assetStateId = _params.AssetStateId;
            this.userService = userService;
        }

        public async Task DoActionAsync()
        {
            var hasAsset = await context.AssetRepository.Exists(assetId);

            if (!hasAsset)
            {
                throw new HttpNotFoundException($"Asset with ID {assetId} does not exist!");
            }

            // When userService is null, a null identity id is passed.
            await context.AssetRepository.EditAssetState(assetId, assetStateId, userService?.IdentityId);
        }
    }
}
