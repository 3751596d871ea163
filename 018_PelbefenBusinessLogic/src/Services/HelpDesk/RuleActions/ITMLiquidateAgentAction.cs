/*
 * Builds the liquidation request body when the subject is an agent. It resolves the agent's asset
 * id through the agent repository and sends it in a one-element JSON array.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.Shared;


namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ITMLiquidateAgentAction : ITMBaseAction
    {
        public ITMLiquidateAgentAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public override async Task<string?> GetRequestBody()
        {
            LiquidateResourceParams p = new LiquidateResourceParams();
            // This uses the IgnoreQueryFilters variant of the lookup, unlike the archive action,
            // which uses the plain asset lookup.
            p.PelbefenId = (await context.AgentRepository.GetAgentAssetIdWithIgnoreQueryFilters(subjectId)).ToString() ?? "";
            return JsonConvert.SerializeObject(new List<LiquidateResourceParams> { p });
        }
    }
}
