/*
 * Applies the same case-insensitive contains test as the model condition to the asset's name, both
 * for one asset and as query filters over stored assets.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    internal class AssetNameTextFieldCondition : AssetCondition, ISubjectCondition
    {
        readonly DAOContext context;
        public string searchedPhrase { get; private set; }

        public AssetNameTextFieldCondition(Asset asset, AssetTextFieldConditionParams _params, DAOContext context ) : base(asset, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.searchedPhrase = _params.SearchedPhrase;
        }

       

        public bool CheckCondition() => CheckConditionAsync().GetAwaiter().GetResult();

        public async Task<bool> CheckConditionAsync()
        {
            // Unsaved assets, marked by an empty id, use the in-memory name; others have it loaded
            // through the repository.
            var assetName = asset.Id == Guid.Empty ? asset.Name : await context.AssetRepository.GetAssetName(asset.Id);            
            if (string.IsNullOrEmpty(assetName))
                return false;
            // Any operator other than CONTAINS yields false, and a null or empty name never
            // matches.
            return _operator.ToUpper() == "CONTAINS" && assetName.ToUpper().Contains(searchedPhrase.ToUpper());
        }

        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            q = q.Where(c => c.Name != null && c.Name.ToUpper().Contains(searchedPhrase.ToUpper()));            
            return q;
        }
        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            // Null names are excluded here as well as in the true filter, so they satisfy neither
            // branch.
            q = q.Where(c => c.Name != null && !c.Name.ToUpper().Contains(searchedPhrase.ToUpper()));           
            return q;
        }
    }
}
