/*
 * Tests whether an asset belongs to one of a chosen set of organizational structures, using IN and
 * NOT IN operators compared without regard to case. The params class takes the id list from the
 * right operand's JSON. The condition either evaluates one asset or filters an asset query with
 * the same test. For one asset, the structure id comes from the asset itself when it is unsaved
 * and from the repository otherwise.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetOrganizationalStructureConditionParams : ConditionParams
    {
        public List<Guid> AssetOrganizationalStructureIds { get; set; }

        public AssetOrganizationalStructureConditionParams()
        {

        }

        /// <summary>
        /// Copies the base fields, then keeps only the id list from the deserialized right operand.
        /// </summary>
        public AssetOrganizationalStructureConditionParams(ConditionParams c) : base(c)
        {
            AssetOrganizationalStructureIds = (JsonConvert.DeserializeObject<AssetOrganizationalStructureConditionParams>(c.RightOperandValue)).AssetOrganizationalStructureIds;
        }
    }

    public class AssetOrganizationalStructureCondition : AssetCondition, ISubjectCondition
    {
        readonly DAOContext context;
        List<Guid> assetOrganizationalStructureIds { get; set; }

        public AssetOrganizationalStructureCondition(Asset asset, AssetOrganizationalStructureConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.RightOperandValue)
        {
            this.context = context;
            assetOrganizationalStructureIds = _params.AssetOrganizationalStructureIds;
        }

        public bool CheckCondition() => CheckConditionAsync().GetAwaiter().GetResult();
        
        public async Task<bool> CheckConditionAsync()
        {
            Guid? currentAssetId = null;
            // An empty id marks an asset not yet stored, so its own structure id is used instead
            // of a repository lookup.
            if(asset.Id==default(Guid))
            {
                currentAssetId= asset.OrganizationalStructureId;
            }
            else
            {
                currentAssetId = await context.AssetRepository.GetOrganizationalStructureIdByAssetId(asset.Id);
            }
            // An asset without a structure fails both IN and NOT IN.
            if (!currentAssetId.HasValue)
                return false;

            // With ids {A, B}, an asset in structure C gives false for IN and true for NOT IN; any
            // other operator gives false.
            if (_operator.ToUpper() == "IN")
            {
                return assetOrganizationalStructureIds.Contains(currentAssetId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
                return !assetOrganizationalStructureIds.Contains(currentAssetId.Value);

            return false;
        }

        /// <summary>
        /// Like CheckCondition, the query filters drop assets with no structure id in both
        /// branches. An unknown operator returns the query unfiltered.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(asset =>
                asset.OrganizationalStructureId.HasValue && assetOrganizationalStructureIds.Contains(asset.OrganizationalStructureId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(asset => asset.OrganizationalStructureId.HasValue && !assetOrganizationalStructureIds.Contains(asset.OrganizationalStructureId.Value));
            }

            return q;
        }

        /// <summary>
        /// For each operator, the false branch applies the opposite membership test of the true
        /// branch.
        /// </summary>
        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(asset => asset.OrganizationalStructureId.HasValue && !assetOrganizationalStructureIds.Contains(asset.OrganizationalStructureId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(asset => asset.OrganizationalStructureId.HasValue && assetOrganizationalStructureIds.Contains(asset.OrganizationalStructureId.Value));
            }

            return q;
        }
    }
}
