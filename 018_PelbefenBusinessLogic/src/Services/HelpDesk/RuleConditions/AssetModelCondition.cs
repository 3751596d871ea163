/*
 * Checks whether an asset's model text contains a search phrase, ignoring case, and builds the
 * matching asset query filters. Its params class reads the phrase from the right operand's JSON.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetModelCondition : AssetCondition, ISubjectCondition
    {
        readonly DAOContext context;
        public string searchedPhrase { get; private set; }

        public AssetModelCondition(Asset asset, AssetTextFieldConditionParams _params, DAOContext context ) : base(asset, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this.searchedPhrase = _params.SearchedPhrase;
        }

       

        /// <summary>
        /// Blocks the caller until the asynchronous check completes.
        /// </summary>
        public bool CheckCondition() => CheckConditionAsync().GetAwaiter().GetResult();

        public async Task<bool> CheckConditionAsync()
        {
            // An asset with an empty id is not yet stored, so its in-memory Model is used;
            // otherwise the model is read from the repository.
            var assetModel = asset.Id == Guid.Empty ? asset.Model : await context.AssetRepository.GetAssetModel(asset.Id);
            if (string.IsNullOrEmpty(assetModel))
                return false;
            // Only the CONTAINS operator, in any letter case, can yield true. Both sides are
            // upper-cased, so a phrase "abc" matches a model "XABCY".
            return _operator.ToUpper() == "CONTAINS" && assetModel.ToUpper().Contains(searchedPhrase.ToUpper());
        }

        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            // Neither query filter admits assets with a null model, so such assets fall in neither
            // the true nor the false set. The operator is not consulted here.
            q = q.Where(c => c.Model != null && c.Model.ToUpper().Contains(searchedPhrase.ToUpper()));            
            return q;
        }
        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            q = q.Where(c => c.Model != null && !c.Model.ToUpper().Contains(searchedPhrase.ToUpper()));           
            return q;
        }
    }

    public class AssetTextFieldConditionParams : ConditionParams
    {
        public string SearchedPhrase { get; set; }

        public AssetTextFieldConditionParams()
        {

        }

        public AssetTextFieldConditionParams(ConditionParams c) : base(c)
        {
            // Only SearchedPhrase is taken from the deserialized right operand; the other fields
            // come from the base copy.
            SearchedPhrase = (JsonConvert.DeserializeObject<AssetTextFieldConditionParams>(c.RightOperandValue)).SearchedPhrase;
        }
    }
}
