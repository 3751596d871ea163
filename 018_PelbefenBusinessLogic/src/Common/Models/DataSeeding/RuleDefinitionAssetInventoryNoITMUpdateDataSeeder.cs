/*
 * Seeds a rule that runs when an asset's inventory number is updated. The rule checks whether the
 * asset's type is the workstation CI type and, if so, invokes the existing ITM add-or-update
 * workstation action. The rule name follows the context's user language (English, Polish or
 * German). Unlike the description seeder, it creates no event definition, so the
 * UpdatedAssetInventoryNo event must already exist. The rule, its event link, its condition and
 * the condition-action link are committed first. The rule's StartingConditionId is then set and
 * saved in a second commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionAssetInventoryNoITMUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            // The language only affects the rule name; a language other than the three below
            // leaves it empty.
            LanguageCode userLanguage = context.UserLanguage;

            LanguageCode EN = LanguageCode.EN_US;

            LanguageCode PL = LanguageCode.PL_PL;

            LanguageCode DE = LanguageCode.DE_DE;


            var ruleName = "";

            if (userLanguage == EN)
            {
                ruleName = "Default rule for updating the inventory number of a workstation in ITM";
            }
            else if (userLanguage == PL)
            {
                ruleName = "Domyślna reguła dla aktualizacji numeru inwentaryzacyjnego stanowiska w ITM";
            }
            else if (userLanguage == DE)
            {
                ruleName = "Standardregel für die Aktualisierung der Inventarnummer einer workstation im ITM";
            }

            Guid? workstationAssetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);
            
            // If this event is missing, the .Value call when the event link is built throws
            // InvalidOperationException.
            Guid? updatedAssetInventoryNoEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)EventType.UpdatedAssetInventoryNo);
            Guid? addOrUpdateWorkstationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.ITMAddOrUpdateWorkstation);

            // This is the fallback for an action stored without the system code; it matches by the
            // action's Polish name, and a null from both lookups makes .Value throw when the link
            // is built.
            if(!addOrUpdateWorkstationActionId.HasValue)
            {
                addOrUpdateWorkstationActionId = await context.RuleActionDefinitionRepository.GetActionIdByName("Dodanie lub aktualizacja stanowiska w ITM");
            }

            RuleDefinition ruleUpdateWorkstationInventoryNo = CreateRule(ruleName, context);

            // The condition needs the rule's Id, which is already set in memory, so it can be
            // built before anything is saved.
            RuleConditionDefinition ruleUpdateWorkstationInventoryNo_Condition = CreateCondition("Stacja robocza?", workstationAssetTypeId.Value, ruleUpdateWorkstationInventoryNo.Id, context);

            await context.RuleDefinitionRepository.AddAsync(ruleUpdateWorkstationInventoryNo);
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleUpdateWorkstationInventoryNo.Id, updatedAssetInventoryNoEventId!.Value, context));

            await context.RuleConditionDefinitionRepository.AddAsync(ruleUpdateWorkstationInventoryNo_Condition);
            await context.RuleConditionActionRelationRepository.AddAsync(CreateConditionActionRelation(ruleUpdateWorkstationInventoryNo_Condition.Id, addOrUpdateWorkstationActionId.Value, true, 0, context));


            // This first commit stores the rule without a starting condition, because the
            // condition itself refers back to the rule.
            await context.CommitAsync();

            // Once both rows exist, the rule is pointed at its entry condition and the edit is
            // committed.
            ruleUpdateWorkstationInventoryNo.StartingConditionId = ruleUpdateWorkstationInventoryNo_Condition.Id;
            await context.RuleDefinitionRepository.EditAsync(ruleUpdateWorkstationInventoryNo);

            await context.CommitAsync();

        }


        /// <summary>
        /// Only the name, Module 3 and BusinessObject 1 are set; every other property keeps its
        /// default.
        /// </summary>
        private static RuleDefinition CreateRule(string name, DAOContext context) =>
            new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Module = 3,
                BusinessObject=1
            };

        /// <summary>
        /// The right operand is the JSON form of AssetTypeConditionParams holding just the
        /// workstation type id. Its actions fire only when the IN test is true.
        /// </summary>
        private static RuleConditionDefinition CreateCondition(string name, Guid assetTypeId, Guid ruleId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Operator = "IN",
            LeftOperandValue = "AssetType.Id",
            RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams()
            {
                AssetTypeIds = new List<Guid> () { assetTypeId}
            }),
            InvokeActionsIfTrue=true,
            InvokeActionsIfFalse=false,
            RuleId=ruleId,
            ConditionType=18
        };

        private static RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            EventId = eventId
        };

        /// <summary>
        /// ConditionResult true ties the action to the condition's true outcome; orderIndex is not
        /// copied into the entity.
        /// </summary>
        private static RuleConditionActionRelation CreateConditionActionRelation(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ConditionId = conditionId,
            ActionId = actionId,
            ConditionResult =conditionResult,
        };

       

    }
}
