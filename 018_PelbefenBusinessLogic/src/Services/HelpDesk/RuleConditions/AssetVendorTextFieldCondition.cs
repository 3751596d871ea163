/*
 * Matches a searched phrase case-insensitively as a substring. The in-memory check looks in the
 * asset's name, which it fetches from the repository by asset Id. The query filters look in the
 * Vendor column instead. Only CONTAINS is honoured by CheckConditionAsync, while both query
 * methods apply the substring test whatever the operator.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using System.Linq.Expressions;

#region
#endregion

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetVendorTextFieldCondition : AssetCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public AssetVendorTextFieldCondition(Pelbefen.Domain.Entities.AssetManagement.Assets.Asset asset,
            AssetTextFieldConditionParams _params, DAOContext context) : base(asset, _params.Operator,
            _params.LeftOperandValue)
        {
            this.context = context;
            searchedPhrase = _params.SearchedPhrase;
        }

        public string searchedPhrase { get; private set; }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // The name is always fetched by Id; a null or empty name makes the result false.
            var name = await context.AssetRepository.GetAssetName(asset.Id);

            if (string.IsNullOrEmpty(name))
                return false;

            if (_operator.ToUpper() == "CONTAINS")
                return name.ToUpper().Contains(searchedPhrase.ToUpper());

            return false;
        }

        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            // Upper-casing both sides makes the test case-insensitive, so the phrase "dell"
            // matches the vendor "Dell Inc.".
            q = q.Where(c => c.Vendor != null && c.Vendor.ToUpper().Contains(searchedPhrase.ToUpper()));

            return q;
        }

        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            // Rows with a null Vendor are excluded from both the true query and the false query.
            q = q.Where(c => c.Vendor != null && !c.Vendor.ToUpper().Contains(searchedPhrase.ToUpper()));

            return q;
        }
    }
}
