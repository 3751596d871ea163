/*
 * Decides whether a CI relation's enabled state matches the wanted one, either for one relation
 * looked up through the repository or as a filter on a relation query. The params class reads the
 * wanted state from the JSON right operand. The condition keeps both the params and the data
 * context for its checks. No method here consults the operator passed to the base class.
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

public class CIRelationIsActiveConditionParams : ConditionParams
{
    public bool IsActive { get; set; }

    public CIRelationIsActiveConditionParams()
    {

    }

    public CIRelationIsActiveConditionParams(ConditionParams c) : base(c)
    {
        // A right operand without an IsActive property gives false, so the condition then looks
        // for disabled relations.
        IsActive = JsonConvert.DeserializeObject<CIRelationIsActiveConditionParams>(c.RightOperandValue).IsActive;
    }
}

public class CIRelationIsActiveCondition : CIRelationCondition, ISubjectCondition
{
    private DAOContext context;
    private CIRelationIsActiveConditionParams _params;

    public CIRelationIsActiveCondition(CIRelation relation, CIRelationIsActiveConditionParams _params, DAOContext context) : base(relation, _params.Operator, _params.LeftOperandValue)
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
        // Disabled and active are opposites, so inequality means a match. For example, a disabled
        // relation with IsActive false gives true != false, which is true.
        return await context.CIRelationRepository.IsDisabled(relation.Id) != _params.IsActive;
    }
    public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnTrue(IQueryable<ConfigurationItemRelationEF> q)
    {
        if (_params.IsActive)
        {
            q = q.Where(x => x.Disabled == false);
        }
        else
        {
            q = q.Where(x => x.Disabled == true);
        }
        return q;
    }

    /// <summary>
    /// Selects the opposite Disabled value from GetDataQueryOnTrue for the same IsActive setting.
    /// </summary>
    public override IQueryable<ConfigurationItemRelationEF> GetDataQueryOnFalse(IQueryable<ConfigurationItemRelationEF> q)
    {
        if (_params.IsActive)
        {
            q = q.Where(x => x.Disabled == true);
        }
        else
        {
            q = q.Where(x => x.Disabled == false);
        }
        return q;
    }

}
