/*
 * Tests whether an asset has any attribute whose bit value equals a configured boolean, either on
 * one loaded asset or as a filter over an asset query. The parameters class reads that boolean
 * from JSON in the right operand, and the condition copies it at construction. The synchronous
 * check blocks on the async one.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;


public class AssetBitAttributeConditionParams : ConditionParams
{
    public bool Value { get; set; }

    public AssetBitAttributeConditionParams()
    {
    }

    public AssetBitAttributeConditionParams(ConditionParams c) : base(c)
    {
        // The right operand must hold a JSON object with a Value field.
        var p = JsonConvert.DeserializeObject<AssetBitAttributeConditionParams>(c.RightOperandValue);
        this.Value = p.Value;
    }
}


public class AssetBitAttributeCondition: AssetCondition, ISubjectCondition
{
    private readonly DAOContext _context;
    public bool Value { get; private set; }

    public AssetBitAttributeCondition(Asset asset, AssetBitAttributeConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.RightOperandValue)
    {
        _context = context;
        this.Value = _params.Value;
    }

    public bool CheckCondition()
    {
        return CheckConditionAsync().GetAwaiter().GetResult();
    }
    public async Task<bool> CheckConditionAsync()
    {
        if (this.asset.AttributeValues == null)
        {
            return false;
        }

        if (this.asset.AttributeValues.Count == 0)
            return false;
        // With no matching attribute, FirstOrDefault yields null and the comparison is false.
        var res = asset.AttributeValues.FirstOrDefault(x =>
            x.BitValue == Value)?.BitValue == Value;
        return res;
    }


    public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
    {
        // Mirrors CheckConditionAsync as a query filter that keeps assets having a matching
        // attribute.
        q = q.Where(x => x.AttributeValues != null && x.AttributeValues.FirstOrDefault(x => x.BitValue == this.Value).BitValue == this.Value);
        return q;
    }

    public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
    {
        // Negates the match test but still requires a non-null attribute collection.
        q = q.Where(x => x.AttributeValues != null && (x.AttributeValues.FirstOrDefault(x => x.BitValue == this.Value).BitValue == this.Value) == false);
        return q;
    }
}
