/*
 * Sets an asset's organizational structure from a rule, either to a fixed id or to one taken from
 * the person using the asset. DoActionAsync loads the asset and returns quietly if it is missing.
 * When the flag asks for it, the target id is replaced with the first organizational structure of
 * the UsedBy person. The call then goes to AssetManagementService.EditOrganizationalStructure.
 * AddToQueueAsync throws.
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
    public class SetAssetOrganizationalStructureActionParams
    {
        public Guid? OrganizationalStructureId { get; set; }
        /// <summary>
        /// When true and the asset has a user, the derived id overrides OrganizationalStructureId.
        /// </summary>
        public bool OrganizationalStructureFromUsedBy { get; set; } = false;

        public SetAssetOrganizationalStructureActionParams()
        {
        }

        public SetAssetOrganizationalStructureActionParams(Guid? organizationalStructureId, bool organizationalStructureFromUsedBy)
        {
            OrganizationalStructureId = organizationalStructureId;
            OrganizationalStructureFromUsedBy = organizationalStructureFromUsedBy;
        }
    }
    public class SetAssetOrganizationalStructureAction : AssetAction, IRuleAction
    {
        private SetAssetOrganizationalStructureActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly AssetHistoryService historyService;
        readonly IServiceProvider serviceProvider;
        public bool IsQueuable { get; set; } = false;
        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }
        public SetAssetOrganizationalStructureAction(Guid assetId, SetAssetOrganizationalStructureActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider)
               : base(assetId, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            historyService = (AssetHistoryService)serviceProvider.GetService(typeof(AssetHistoryService));
            this.serviceProvider = serviceProvider;
        }
        public async Task DoActionAsync()
        {
            var assetData = await context.AssetRepository.GetAsync(assetId);
            var asset = assetData.Data.FirstOrDefault();

            // A missing asset is a silent no-op here, whereas the color and state actions throw.
            if (asset == null)
            {
                return;
            }

            // If the flag is set but UsedById is null, the configured id is used as is.
            if (_params.OrganizationalStructureFromUsedBy && asset.UsedById != null)
            {
                // Writes into the params object itself, so the derived id remains on _params after
                // this call.
                _params.OrganizationalStructureId = await context.PersonDAORepository.GetFirstOrganizationalStructureId((Guid)asset.UsedById);
            }

            await (new AssetManagementService(context, serviceProvider)).EditOrganizationalStructure(assetId, _params.OrganizationalStructureId);
        }
    }
}
