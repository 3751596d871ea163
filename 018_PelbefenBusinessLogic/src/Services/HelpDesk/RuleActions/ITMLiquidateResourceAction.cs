/*
 * Builds the liquidation request body when the subject is an asset. It maps the asset to its agent
 * asset id through the IgnoreQueryFilters lookup and sends it in a one-element array.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class ITMLiquidateResourceAction : ITMBaseAction
    {
        public ITMLiquidateResourceAction(Guid subjectId, ITMActionParams _params, Pelbefen.DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(subjectId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public override async Task<string?> GetRequestBody()
        {
            LiquidateResourceParams p = new LiquidateResourceParams();
            // This goes through AssetRepository, whereas ITMLiquidateAgentAction resolves the same
            // kind of id through AgentRepository.
            p.PelbefenId = (await context.AssetRepository.GetAgentAssetIdByAssetIdWithIgnoreQueryFilters(subjectId)).ToString() ?? "";
            return JsonConvert.SerializeObject(new List<LiquidateResourceParams> { p });
        }
    }
}
