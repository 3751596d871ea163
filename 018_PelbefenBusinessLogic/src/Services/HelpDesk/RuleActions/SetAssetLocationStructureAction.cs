/*
 * Assigns a location structure to an asset from a rule. DoActionAsync hands the asset id and the
 * configured value to AssetManagementService.EditLocationStructure, which shares this action's
 * context. AddToQueueAsync throws, so this action cannot be queued.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.Core;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetAssetLocationStructureActionParams
    {
        /// <summary>
        /// Nullable; null is passed unchanged to EditLocationStructure.
        /// </summary>
        public Guid? LocationStructureId { get; set; }

    }
    public class SetAssetLocationStructureAction : AssetAction, IRuleAction
    {
        private SetAssetLocationStructureActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly AssetHistoryService historyService;
        readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; } = false;


        public SetAssetLocationStructureAction(Guid assetId, SetAssetLocationStructureActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
               : base(assetId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            // GetService returns null when AssetHistoryService isn't registered, and casting null
            // yields null instead of throwing.
            historyService = (AssetHistoryService)serviceProvider.GetService(typeof(AssetHistoryService));
            this.serviceProvider = serviceProvider;
        }
        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }
        public async Task DoActionAsync()
        {
            // A new AssetManagementService is built per call, on the same context and service
            // provider.
            await (new AssetManagementService(context, serviceProvider)).EditLocationStructure(assetId, _params.LocationStructureId);

        }
    }
}
