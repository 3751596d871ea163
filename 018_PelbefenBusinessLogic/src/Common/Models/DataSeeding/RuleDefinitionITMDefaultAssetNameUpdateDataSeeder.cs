/*
 * Seeds one CMDB asset rule that fires on the asset-name-updated event and, when the asset's type
 * is the system workstation type, invokes the existing ITM add-or-update-workstation action.
 * SeedDataAsync picks localized names, looks up the workstation type, the event and the action,
 * and returns without writing anything if the type or the action is missing. The rule, its event
 * link, its condition and the condition-action link are added and committed together, after which
 * the rule is pointed at its condition. The static helpers only build entities stamped with the
 * context's DralaDexId.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionITMDefaultAssetNameUpdateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string ruleName = "";
            string ruleConditionName = "";

            // Only US English, Polish and German get names; for any other language both names keep
            // their initial values.
            if (context.UserLanguage == LanguageCode.EN_US)
            {
                ruleName = "Default rule for updating name of workstation in ITM";
                ruleConditionName = "Workstation?";
            }
            else if (context.UserLanguage == LanguageCode.PL_PL)
            {
                ruleName = "Domyślna reguła dla aktualizacji nazwy stanowiska w ITM";
                ruleConditionName = "Stacja robocza?";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                ruleName = "Standardregel zum Aktualisieren des Workstation-Namens in ITM";
                ruleConditionName = "Computer?";
            }

            // Without a workstation asset type there is nothing for the condition to match, so the
            // method returns before any other lookup.
            Guid? workstationAssetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);

            if (!workstationAssetTypeId.HasValue)
            {
                return;
            }

            // This Id is cast to Guid when the event link is built, so a missing event definition
            // throws InvalidOperationException there, after both early-return checks have passed.
            Guid? updatedAssetNameEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedAssetName);

            // The action is found by its action type code rather than by a system action code, and
            // is never created here: if it is absent the method returns and nothing is added.
            Guid? addOrUpdateWorkstationActionId = await context.RuleActionDefinitionRepository.GetActionIdByActionCode((int)Pelbefen.Shared.RuleActionTypeEnum.ITMAddOrUpdateWorkstation);

            if (!addOrUpdateWorkstationActionId.HasValue)
            {
                return;
            }

            RuleDefinition ruleUpdateWorkstationName = CreateRule(ruleName, context);
            // The condition is built before the rule is added, using the rule's in-memory Id as
            // its RuleId.
            RuleConditionDefinition ruleUpdateWorkstationName_Condition = CreateRuleCondition(ruleConditionName, workstationAssetTypeId.Value, ruleUpdateWorkstationName.Id, context);

            await context.RuleDefinitionRepository.AddAsync(ruleUpdateWorkstationName);
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEvent(ruleUpdateWorkstationName.Id, (Guid)updatedAssetNameEventId, context));
            await context.RuleConditionDefinitionRepository.AddAsync(ruleUpdateWorkstationName_Condition);
            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionAction(ruleUpdateWorkstationName_Condition.Id, (Guid)addOrUpdateWorkstationActionId, true, 0, context));

            // One commit stores the rule, event link, condition and condition-action link
            // together.
            await context.CommitAsync();

            // Rule and condition refer to each other, so the starting condition is set only after
            // both are stored.
            ruleUpdateWorkstationName.StartingConditionId = ruleUpdateWorkstationName_Condition.Id;
            await context.RuleDefinitionRepository.EditAsync(ruleUpdateWorkstationName);

        }

        /// <summary>
        /// Sets only Id, DralaDexId, name, module and business object; every other RuleDefinition
        /// property keeps its default.
        /// </summary>
        private static RuleDefinition CreateRule(string name, DAOContext context)
        {
            return new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
            };
        }

        /// <summary>
        /// Builds an AssetType condition that tests AssetType.Id with IN against a JSON list
        /// holding the one given type Id, so the rule acts only for assets of that type and only on
        /// a true result.
        /// </summary>
        private static RuleConditionDefinition CreateRuleCondition(string name, Guid assetTypeId, Guid ruleId, DAOContext context)
        {
            return new RuleConditionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Operator = "IN",
                LeftOperandValue = "AssetType.Id",
                RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams
                {
                    AssetTypeIds = new List<Guid>
                    {
                        assetTypeId,
                    },
                }),
                InvokeActionsIfTrue = true,
                InvokeActionsIfFalse = false,
                RuleId = ruleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetType
            };
        }

        private static RuleEventRelation CreateRuleEvent(Guid ruleId, Guid eventId, DAOContext context)
        {
            return new RuleEventRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = ruleId,
                EventId = eventId
            };
        }

        /// <summary>
        /// With ConditionResult true, the linked action runs when the asset type condition holds.
        /// </summary>
        private static RuleConditionActionRelation CreateRuleConditionAction(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex, DAOContext context)
        {
            return new RuleConditionActionRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ConditionId = conditionId,
                ActionId = actionId,
                ConditionResult = conditionResult,

            };
        }
    }
}
