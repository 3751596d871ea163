/*
 * Tests whether a CI relation's type is one of a configured set of type ids. This works either for
 * one relation, whose type id is fetched from the repository, or as a filter on a relation query.
 * The id list comes from the JSON right operand through the params class. The single-record check
 * ignores the operator. The two query builders filter only when the operator is CONTAINS in any
 * letter case, and otherwise return the query unchanged.
 */
using LinqKit;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class CIRelationTypeConditionParams : ConditionParams
{
    public List<Guid> CIRelationTypeIds { get; set; }

    public CIRelationTypeConditionParams()
    {

    }

    public CIRelationTypeConditionParams(ConditionParams c) : base(c)
    {
        CIRelationTypeIds = JsonConvert.DeserializeObject<CIRelationTypeConditionParams>(c.RightOperandValue).CIRelationTypeIds;
    }

}

public class CIRelationTypeCondition : CIRelationCondition, ISubjectCondition
{
    private DAOContext context;
    private CIRelationTypeConditionParams _params;

    public CIRelationTypeCondition(CIRelation relation, CIRelationTypeConditionParams _params, DAOContext context) : base(relation, _params.Operator, _params.LeftOperandValue)
    {
        this.context = context;
        this._params = _params;
    }

    public bool CheckCondition()
    {
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
        Guid CIRelationTypeId = await context.CIRelationRepository.GetCIRelationTypeId(relation.Id);
        // An empty id list makes every relation fail this check.
        return _params.CIRelationTypeIds.Contains(CIRelationTypeId);
    }

    public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemRelationEF> q)
    {
        // Upper-casing first makes the operator match case-insensitive, so "contains" is also
        // accepted.
        if (_operator.ToUpper() == "CONTAINS")
        {
            q = q.Where(x => _params.CIRelationTypeIds.Contains(x.ConfigurationItemRelationTypeId));
        }

        return q;
    }

    public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemRelationEF> q)
    {
        if (_operator.ToUpper() == "CONTAINS")
        {
            // Negated form of the true filter, so when the operator is CONTAINS each relation
            // falls into exactly one of the two results.
            q = q.Where(x => !_params.CIRelationTypeIds.Contains(x.ConfigurationItemRelationTypeId));
        }

        return q;
    }

}
