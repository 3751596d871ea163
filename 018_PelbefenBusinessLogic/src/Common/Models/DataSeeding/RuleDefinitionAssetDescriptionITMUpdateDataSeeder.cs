/*
 * Seeds an event definition for asset description updates, unless one with that code already
 * exists, and a rule that runs on that event. The rule checks whether the asset's type is the
 * workstation CI type and, when it is, invokes the existing ITM add-or-update workstation action.
 * The context's user language picks the event and rule names from English, Polish or German. The
 * event is committed before its id is looked up. Then the rule, its event link, the condition and
 * the condition-action link are committed. Only after that is the rule's StartingConditionId set
 * and saved in a second commit.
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
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionAssetDescriptionITMUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE get translated names; any other language leaves the
            // event and rule names empty.
            LanguageCode userLanguage = context.UserLanguage;

            LanguageCode EN = LanguageCode.EN_US;
            LanguageCode PL = LanguageCode.PL_PL;
            LanguageCode DE = LanguageCode.DE_DE;


            string eventTransl = "";


            if(userLanguage == EN)
            {
                eventTransl = "Updating the asset description";
            }
            else if(userLanguage == PL)
            {
                eventTransl = "Aktualizacja opisu zasobu";
            }
            else if(userLanguage == DE)
            {
                eventTransl = "Aktualisierung der Gerätebeschreibung";
            }

            //Create new EventDefinition
            var exists = await context.EventDefinitionRepository
        .ExistsByCode((int)EventType.UpdatedAssetDescription);
            // Checking by event code keeps a repeat run from adding a second event definition;
            // only the event creation is guarded this way.
            if (!exists)
            {

                // The event is tied to the AssetManagement module and the Asset business object,
                // with an empty description.
                var updatedAccount = EventDefinition.CreateSystem(
                    draladexId: context.DralaDexId,
                    eventCode: EventType.UpdatedAssetDescription,
                    module: MHModule.AssetManagement,
                    businessObject: BusinessObjectType.Asset,
                    name: eventTransl,
                    description: "");

                await context.EventDefinitionRepository.AddAsync(updatedAccount);
                // Persists the new event before the id lookup by code further down.
                await context.CommitAsync();
            }


            var ruleName = "";

            if (userLanguage == EN)
            {
                ruleName = "Default rule for updating the description of a workstation in ITM";
            }
            else if (userLanguage == PL)
            {
                ruleName = "Domyślna reguła dla aktualizacji opisu stanowiska w ITM";
            }
            else if (userLanguage == DE)
            {
                ruleName = "Standardregel für die Aktualisierung der Beschreibung einer Arbeitsstation in ITM";
            }

            // The condition needs this id; if no workstation CI type exists, .Value throws when
            // the condition is built.
            Guid? workstationAssetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);

            Guid? updatedAssetDescriptionEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)EventType.UpdatedAssetDescription);
            Guid? addOrUpdateWorkstationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.ITMAddOrUpdateWorkstation);

            // If no action carries the system code, the action is looked up by its Polish name
            // instead; if both lookups return null, .Value throws when the condition-action link
            // is built.
            if (!addOrUpdateWorkstationActionId.HasValue)
            {
                addOrUpdateWorkstationActionId = await context.RuleActionDefinitionRepository.GetActionIdByName("Dodanie lub aktualizacja stanowiska w ITM");
            }

            RuleDefinition ruleUpdateWorkstationInventoryNo = CreateRule(ruleName, context);

            RuleConditionDefinition ruleUpdateWorkstationInventoryNo_Condition = CreateCondition("Stacja robocza?", workstationAssetTypeId.Value, ruleUpdateWorkstationInventoryNo.Id, context);

            await context.RuleDefinitionRepository.AddAsync(ruleUpdateWorkstationInventoryNo);
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleUpdateWorkstationInventoryNo.Id, updatedAssetDescriptionEventId!.Value, context));

            await context.RuleConditionDefinitionRepository.AddAsync(ruleUpdateWorkstationInventoryNo_Condition);
            await context.RuleConditionActionRelationRepository.AddAsync(CreateConditionActionRelation(ruleUpdateWorkstationInventoryNo_Condition.Id, addOrUpdateWorkstationActionId.Value, true, 0, context));


            // The condition points to the rule through RuleId and the rule points back through
            // StartingConditionId. So the rule is saved first without a starting condition, and
            // the link is added by the edit and second commit below.
            await context.CommitAsync();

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
                BusinessObject = 1
            };

        /// <summary>
        /// The condition tests whether AssetType.Id is IN the serialized list, which here holds
        /// only the workstation type id. Its actions run only on a true result.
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
                AssetTypeIds = new List<Guid>() { assetTypeId }
            }),
            InvokeActionsIfTrue = true,
            InvokeActionsIfFalse = false,
            RuleId = ruleId,
            ConditionType = 18
        };

        private static RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            EventId = eventId
        };

        /// <summary>
        /// ConditionResult true attaches the action to the condition's true outcome; orderIndex is
        /// not copied into the entity.
        /// </summary>
        private static RuleConditionActionRelation CreateConditionActionRelation(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ConditionId = conditionId,
            ActionId = actionId,
            ConditionResult = conditionResult,
        };



    }
}
