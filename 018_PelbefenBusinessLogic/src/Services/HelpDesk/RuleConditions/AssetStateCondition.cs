/*
 * Checks whether an asset's state id is in a configured list of state ids, either for one asset or
 * as a filter on AssetEF queries. CheckCondition blocks on CheckConditionAsync. That method takes
 * the state from the passed asset when its Id is empty, and otherwise from the repository. The "="
 * operator means the state is in the list and "!=" means it is not. Any other operator gives
 * false, or leaves the query unfiltered.
 */
#region

using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using System.Linq.Expressions;

#endregion

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetStateCondition(Pelbefen.Domain.Entities.AssetManagement.Assets.Asset asset, AssetStateConditionParams _params, DAOContext context) : AssetCondition(asset, _params.Operator, _params.RightOperandValue), ISubjectCondition
    {
        private readonly DAOContext context = context;
        public List<Guid> AssetStateIds { get; set; } = _params.AssetStateIds;
        public string FieldName { get; set; } = _params.FieldName;

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? stateId = null;

            // An empty Id gives nothing to look up by, so the state carried on the passed object
            // is used instead.
            if (asset.Id == Guid.Empty)
                stateId = asset.AssetStateId;
            else
                stateId = await context.AssetRepository.GetAssetStateIdByAssetId(asset.Id);

            // An asset without a state yields false for both "=" and "!=".
            if (!stateId.HasValue)
                return false;

            if (_operator.ToUpper() == "=")
                return AssetStateIds.Contains(stateId.Value);
            else if (_operator.ToUpper() == "!=")
                return !AssetStateIds.Contains(stateId.Value);

            return false;
        }

        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            // Both branches require a non-null AssetStateId, so assets without a state appear in
            // neither the true query nor the false query, matching the in-memory check.
            q = _operator.ToUpper() switch
            {
                "=" => q.Where(asset => asset.AssetStateId.HasValue && AssetStateIds.Contains(asset.AssetStateId.Value)),
                "!=" => q.Where(asset => asset.AssetStateId.HasValue && !AssetStateIds.Contains(asset.AssetStateId.Value)),
                _ => q
            };

            return q;
        }

        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            // This mirrors GetDataQueryOnTrue with the operators swapped, so for the same operator
            // each stateful asset lands in exactly one of the two queries.
            q = _operator.ToUpper() switch
            {
                "=" => q.Where(asset => asset.AssetStateId.HasValue && !AssetStateIds.Contains(asset.AssetStateId.Value)),
                "!=" => q.Where(asset => asset.AssetStateId.HasValue && AssetStateIds.Contains(asset.AssetStateId.Value)),
                _ => q
            };

            return q;
        }
    }
}
