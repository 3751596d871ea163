/*
 * Tests whether an asset's type id is in a list of type ids, using the IN or NOT IN operators,
 * either for one asset or as a filter on AssetEF queries. The list arrives as JSON in the params'
 * RightOperandValue and is parsed by AssetTypeConditionParams before the condition is built. For
 * an asset with an empty Id the type comes from the object itself. Otherwise it is read from the
 * repository with query filters ignored.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using System.Linq.Expressions;

#region
#endregion

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetTypeConditionParams : ConditionParams
    {
        public AssetTypeConditionParams()
        {
        }

        public AssetTypeConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue is read as JSON of this same class, for example
            // {"AssetTypeIds":[...]}, and only AssetTypeIds is kept.
            AssetTypeIds = JsonConvert.DeserializeObject<AssetTypeConditionParams>(c.RightOperandValue).AssetTypeIds;
        }

        public List<Guid>? AssetTypeIds { get; set; }
    }

    public class AssetTypeCondition : AssetCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        public AssetTypeCondition(Pelbefen.Domain.Entities.AssetManagement.Assets.Asset asset,
            AssetTypeConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            AssetTypeIds = _params.AssetTypeIds;
        }

        public List<Guid> AssetTypeIds { get; private set; }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            Guid? ids = null;

            // When the Id is empty, the asset's own AssetTypeId is used. Otherwise the stored type
            // id is fetched by asset Id.
            if (asset.Id == Guid.Empty) ids = asset.AssetTypeId;
            else ids = await context.AssetRepository.GetAssetTypeIdByAssetIdWithIgnoreQueryFilters(asset.Id);

            // Upper-casing lets "in" and "not in" match as well; any other operator gives false.
            switch (_operator.ToUpper())
            {
                case "IN":
                    return AssetTypeIds.Contains(ids.Value);
                case "NOT IN":
                    return AssetTypeIds.Contains(ids.Value) == false;
                default:
                    return false;
            }
        }

        public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
        {
            // IN keeps rows whose type is listed and NOT IN keeps the rest. For example, with ids
            // [A, B], a row of type C passes only under NOT IN. Other operators return q
            // unchanged.
            switch (_operator.ToUpper())
            {
                case "IN":
                    q = q.Where(x => AssetTypeIds.Contains(x.AssetTypeId));
                    break;
                case "NOT IN":
                    q = q.Where(x => AssetTypeIds.Contains(x.AssetTypeId) == false);
                    break;
            }

            return q;
        }

        public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
        {
            // These are the same filters as GetDataQueryOnTrue with the branches swapped, so for a
            // given operator the true and false queries split the rows between them.
            switch (_operator.ToUpper())
            {
                case "IN":
                    q = q.Where(x => AssetTypeIds.Contains(x.AssetTypeId) == false);
                    break;
                case "NOT IN":
                    q = q.Where(x => AssetTypeIds.Contains(x.AssetTypeId));
                    break;
            }

            return q;
        }
    }
}
