/*
 * Seeds a default DTM rule that ties the event with code 81 directly to a newly created action
 * with code 133, with no condition in between. The rule and action names follow the context's
 * language. The static Create helpers build each row with a fresh Guid and the context's
 * DralaDexId. A single commit then saves the rule, the action, the event link and the rule-action
 * link together.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionITMDefaultForAgentLiquidateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Any language other than EN_US, PL_PL and DE_DE leaves both names as string.Empty.
            string name = string.Empty;
            string actionName = string.Empty;
            if (context.UserLanguage == LanguageCode.EN_US )
            {
                name = "Default rule for liquidation of agent in ITM";
                actionName = "Liquidation of agent in ITM";
            }
            else if (context.UserLanguage == LanguageCode.PL_PL)
            {
                name = "Domyślna reguła dla likwidacji agenta w ITM";
                actionName = "Likwidacja agenta w ITM";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                name = "Standardregel für die Liquidation eines Agenten in ITM";
                actionName = "Liquidation des Agenten bei ITM";
            }
            RuleDefinition ruleLiquidateAgent = CreateRuleDefinition(name, context);
            // The event must exist, because its id is read with !.Value below. A null lookup
            // result throws InvalidOperationException there, before CommitAsync is reached.
            var liquidatedAgentEventId = await context.EventDefinitionRepository.GetEventIdByCode(81);
            // The action is created here rather than looked up, with module DTM and action code
            // 133.
            RuleActionDefinition actionLiquidateAgent = CreateRuleActionDefinition(actionName, (int)MHModule.DTM, 133, context);
            await context.RuleDefinitionRepository.AddAsync(ruleLiquidateAgent);
            await context.RuleActionDefinitionRepository.AddAsync(actionLiquidateAgent);
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleLiquidateAgent.Id, liquidatedAgentEventId!.Value, context));
            // The rule reaches its action straight through a RuleActionRelation with OrderIndex 0,
            // since this rule has no condition.
            await context.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(ruleLiquidateAgent.Id, actionLiquidateAgent.Id, 0, context));
            await context.CommitAsync();
        }

        private static RuleDefinition CreateRuleDefinition(string name, DAOContext context)
        {
            return new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Module = (int)MHModule.DTM,
                BusinessObject = (int)BusinessObjectType.Agent
            };
        }
        /// <summary>
        /// Parameters holds ITMActionParams with IsQueuable set, serialized with Newtonsoft.Json.
        /// WithResult and RepeatInErrorCase are both true.
        /// </summary>
        private static RuleActionDefinition CreateRuleActionDefinition(string name, int module, int actionCode, DAOContext context)
        {
            return new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionCode = actionCode,
                Name = name,
                Module = module,
                Parameters = JsonConvert.SerializeObject(new ITMActionParams() { IsQueuable = true }),
                WithResult = true,
                RepeatInErrorCase = true
            };
        }
        private static Domain.Entities.HelpDesk.RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId, DAOContext context)
        {
            return new Domain.Entities.HelpDesk.RuleEventRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = ruleId,
                EventId = eventId
            };
        }
        private static Domain.Entities.HelpDesk.RuleActionRelation CreateRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex, DAOContext context)
        {
            return new Domain.Entities.HelpDesk.RuleActionRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = ruleId,
                ActionId = actionId,
                OrderIndex = orderIndex
            };
        }
    }
}
