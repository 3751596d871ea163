/*
 * Rule action that archives one asset. The asset id and database context go to the AssetAction
 * base. When run, it builds an AssetManagementService over that same context and service provider
 * and asks it to archive the asset.
 */
using Hangfire;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ArchiveAssetActionParams
    {
        
    }

    public partial class ArchiveAssetAction : AssetAction, IRuleAction
    {

        private readonly IServiceProvider serviceProvider;
        public bool IsQueuable
        {
            get; set;
        }
        /// <summary>
        /// The params object is accepted but not stored, and nothing in it is read.
        /// </summary>
        public ArchiveAssetAction(Guid assetId, ArchiveAssetActionParams _params, DAOContext context, IServiceProvider serviceProvider):base(assetId, context)
        {
            this.serviceProvider = serviceProvider;
        }

        public async Task DoActionAsync()
        {
            var assetManagementService = new AssetManagementService(context, serviceProvider);
            await assetManagementService.ArchiveAsset(assetId);
        }
    }
}
