/*
 * Seeds one default ITM rule that links the event with code 78 to a condition on the workstation
 * asset type, and links that condition's true result to the action with code 78. SeedDataAsync
 * looks up the three ids and picks the rule and condition names by the context's language. It then
 * builds the rows through the static Create helpers and saves them in two commits, because the
 * rule's starting condition is set only after the rule and its condition have been saved. Every
 * created row carries the context's DralaDexId.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionITMDefaultAssetRemovedDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The event and the workstation type must exist. Their ids are read with !.Value
            // further down, and that throws InvalidOperationException when a lookup returned null.
            var removedAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode(78);
            var workstationAssetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);
            var actionLiquidateWorkstationId = await context.RuleActionDefinitionRepository.GetActionIdByActionCode(78);
            // As the other ITM rule seeders: without the ITM action there is no rule to make.
            if (!actionLiquidateWorkstationId.HasValue)
                return;
            
            // Both names stay string.Empty for any language other than EN_US, PL_PL and DE_DE.
            string ruleRemoveWorkstationName = string.Empty;
            string ruleRemoveWorkstationConditionName = string.Empty;
            if (context.UserLanguage == Shared.LanguageCode.EN_US)
            {
                ruleRemoveWorkstationName = "Default rule for liquidation of workstation in ITM after asset remove";
                ruleRemoveWorkstationConditionName = "Workstation?";
            }
            else if (context.UserLanguage == Shared.LanguageCode.PL_PL)
            {
                ruleRemoveWorkstationName = "Domyślna reguła dla likwidacji stanowiska w ITM po usunięciu zasobu";
                ruleRemoveWorkstationConditionName = "Stacja robocza?";
            }
            else if (context.UserLanguage == Shared.LanguageCode.DE_DE)
            {
                ruleRemoveWorkstationName = "Standardregel für die Liquidation einer Arbeitsstation in ITM nach der Entfernung eines Assets";
                ruleRemoveWorkstationConditionName = "Computer?";
            }
            // Ids come from Guid.NewGuid in the helpers, so the condition can take the rule's Id
            // before the rule is added to its repository.
            RuleDefinition ruleRemoveWorkstation = CreateRuleDefinition(ruleRemoveWorkstationName, context);
            RuleConditionDefinition ruleRemoveWorkstation_Condition = CreateRuleConditionDefinition(ruleRemoveWorkstationConditionName, workstationAssetTypeId!.Value, ruleRemoveWorkstation.Id, context);
            await context.RuleDefinitionRepository.AddAsync(ruleRemoveWorkstation);
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleRemoveWorkstation.Id, removedAssetEventId!.Value, context));
            await context.RuleConditionDefinitionRepository.AddAsync(ruleRemoveWorkstation_Condition);
            // conditionResult true matches InvokeActionsIfTrue on the condition, so the action
            // hangs on the condition's true branch.
            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionActionRelation(ruleRemoveWorkstation_Condition.Id, actionLiquidateWorkstationId!.Value, conditionResult: true, 0, context));
            await context.CommitAsync();
            // The rule points at its starting condition only after the first commit has saved both
            // rows, and the second commit persists that edit.
            ruleRemoveWorkstation.StartingConditionId = ruleRemoveWorkstation_Condition.Id;
            await context.RuleDefinitionRepository.EditAsync(ruleRemoveWorkstation);
            await context.CommitAsync();
        }

        private static RuleDefinition CreateRuleDefinition(string name, DAOContext context)
        {
            return new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Module = (int)Shared.Common.MHModule.AssetManagement,
                BusinessObject = (int)Shared.Common.BusinessObjectType.Asset
            };
        }

        /// <summary>
        /// Builds a condition of type AssetType that tests AssetType.Id IN the given ids. The right
        /// operand is an AssetTypeConditionParams holding only the one workstation type id,
        /// serialized with Newtonsoft.Json.
        /// </summary>
        private static RuleConditionDefinition CreateRuleConditionDefinition(string name, Guid assetTypeId, Guid ruleId, DAOContext context)
        {
            return new RuleConditionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Operator = "IN",
                LeftOperandValue = "AssetType.Id",
                RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams() { AssetTypeIds = [assetTypeId] }),
                InvokeActionsIfTrue = true,
                InvokeActionsIfFalse = false,
                RuleId = ruleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetType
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

        private static Domain.Entities.HelpDesk.RuleConditionActionRelation CreateRuleConditionActionRelation(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex, DAOContext context)
        {
            return new Domain.Entities.HelpDesk.RuleConditionActionRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ConditionId = conditionId,
                ActionId = actionId,
                ConditionResult = conditionResult
            };
        }
    }
}
