/*
 * Seeds three CMDB asset rules: two fire on the asset-state-updated event and run an existing
 * system action when the asset's state equals the liquidated or archived system state, and one
 * fires on the asset-restored event and runs an action that sets the state to the in-warehouse
 * system state. SeedDataAsync first picks localized names from the context's user language, then
 * looks up or creates the three system asset states and the in-warehouse action, and only then
 * builds rules, event links, conditions and action links. The static Create helpers only build
 * entity objects stamped with the context's DralaDexId; SeedDataAsync adds them to repositories
 * and commits.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Default rule for setting asset state after the asset status is 'liquidated' or 'archived'.
    /// </summary>
    public class RuleDefinitionDefaultLiquidateArchiveRestoreAssetDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Runs in a fixed order because each stage needs Ids from the one before: states, then the
        /// action that references a state, then rules, then conditions and relations, and finally
        /// the starting-condition links. No existing rule is checked for, so every run adds three
        /// new rule definitions.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {

            LanguageCode userLanguage = context.UserLanguage;

            string liquidateAssetRule_Name = string.Empty;
            string archiveAssetRule_Name = string.Empty;
            string restoreAssetRule_Name = string.Empty;

            string setAssetStateToInWarehouseRuleAction_Name = string.Empty;

            string liquidateAssetRuleCondition_Name = string.Empty;
            string archiveAssetRuleCondition_Name = string.Empty;

            // Names are chosen for US English, Polish and German only; for any other language code
            // all six names keep their initial values. The asset state names further down are not
            // chosen here but passed in all four languages to the translation.
            if (userLanguage == LanguageCode.EN_US)
            {
                liquidateAssetRule_Name = "Default rule for liquidate asset after asset status updating to 'Liquidated/Disposal'";
                archiveAssetRule_Name = "Default rule for archiving asset after asset status updating to 'Archived'";
                restoreAssetRule_Name = "Default rule for setting asset status to 'In Stock' after asset restore";

                setAssetStateToInWarehouseRuleAction_Name = "Set asset status to 'In Stock'";

                liquidateAssetRuleCondition_Name = "Liquidated/Disposal?";
                archiveAssetRuleCondition_Name = "Archived?";
            }
            else if (userLanguage == LanguageCode.PL_PL)
            {
                liquidateAssetRule_Name = "Domyślna reguła dla likwidacji zasobu po aktualizacji stanu zasobu na 'Zlikwidowany/Zutylizowany'";
                archiveAssetRule_Name = "Domyślna reguła dla archiwizacji zasobu po aktualizacji stanu zasobu na 'Zarchiwizowany'";
                restoreAssetRule_Name = "Domyślna reguła dla ustawienia stanu zasobu na 'W magazynie' po przywróceniu zasobu";

                setAssetStateToInWarehouseRuleAction_Name = "Ustaw stan zasobu na 'W magazynie'";

                liquidateAssetRuleCondition_Name = "Zlikwidowany/Zutylizowany?";
                archiveAssetRuleCondition_Name = "Zarchiwizowany?";
            }
            else if (userLanguage == LanguageCode.DE_DE)
            {
                liquidateAssetRule_Name = "Standardregel für die Liquidierung von Vermögenswerten, nachdem der Status des Vermögenswerts auf 'Liquidiert/Veräußerung' aktualisiert wurde";
                archiveAssetRule_Name = "Standardregel für die Archivierung von Assets nach der Aktualisierung des Asset-Status auf 'Archiviert'";
                restoreAssetRule_Name = "Standardregel zum Festlegen des Asset-Status auf 'Auf Lager' nach der Asset-Wiederherstellung";

                setAssetStateToInWarehouseRuleAction_Name = "Setzen Sie den Vermögensstatus auf 'Auf Lager'";

                liquidateAssetRuleCondition_Name = "Liquidiert/Veräußerung?";
                archiveAssetRuleCondition_Name = "Archiviert?";
            }


            // Get Update asset state event id

            Guid? updateAssetStateEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedAssetState);
            // Both event Ids are cast to Guid when the event links are built, so a null from
            // either lookup makes that cast throw InvalidOperationException.
            Guid? restoreAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RestoredAsset);

            // set default asset states

            Guid? liquidatedAssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.Liquidated);

            // Each system state is created only when no state with its system code exists, and
            // committed at once so it is stored before later records refer to its Id; the Id is
            // set in memory by CreateSystemAssetState, so it can be read back right after the
            // commit.
            if (!liquidatedAssetStateId.HasValue)
            {
                AssetState liquidatedState = CreateSystemAssetState(
                    "Decommissioned/Disposal",
                    "Zlikwidowany/Zutylizowany",
                    "Außerbetriebnahme/Entsorgung",
                    "Dado de baja / Eliminación",
                    "#f1566a",
                    SystemAssetStateCode.Liquidated,
                    context);

                await context.AssetStateRepository.AddAsync(liquidatedState);
                await context.CommitAsync();

                liquidatedAssetStateId = liquidatedState.Id;
            }


            Guid? archivedAssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.Archived);

            if (!archivedAssetStateId.HasValue)
            {
                AssetState archivedAssetState = CreateSystemAssetState(
                    "Archived",
                    "Zarchiwizowany",
                    "Archiviert",
                    "Archivado",
                    "#8e8e8e",
                    SystemAssetStateCode.Archived,
                    context);

                await context.AssetStateRepository.AddAsync(archivedAssetState);
                await context.CommitAsync();

                archivedAssetStateId = archivedAssetState.Id;
            }


            // The in-warehouse state is the one the restore rule's action will set, so it has to
            // exist before that action is built.
            Guid? inWarehouseAssetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InWarehouse);

            if (!inWarehouseAssetStateId.HasValue)
            {
                AssetState inWarehouseState = CreateSystemAssetState(
                    "In a warehouse",
                    "W magazynie",
                    "In einem Lagerhaus",
                    "En un almacén",
                    "#9b5000",
                    SystemAssetStateCode.InWarehouse,
                    context);

                await context.AssetStateRepository.AddAsync(inWarehouseState);
                await context.CommitAsync();

                inWarehouseAssetStateId = inWarehouseState.Id;
            }


            // find "set asset state" rule actions

            Guid? liquidateActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.LiquidateAsset);
            // Only the in-warehouse action is created here when missing; the liquidate and archive
            // actions must already exist, because their Ids are cast to Guid when linked to
            // conditions and a null value throws there.
            Guid? archiveActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.ArchiveAsset);
            Guid? setAssetStateToInWarehouseActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.SetAssetStateToInWarehouse);

            if (!setAssetStateToInWarehouseActionId.HasValue)
            {
                // The null-forgiving access rests on the block above, which guarantees
                // inWarehouseAssetStateId has a value by this point.
                RuleActionDefinition setAssetStateToInWarehouseRuleAction = CreateSetAssetStateRuleAction(setAssetStateToInWarehouseRuleAction_Name, assetStateId: inWarehouseAssetStateId!.Value, SystemRuleActionCode.SetAssetStateToInWarehouse, context);

                await context.RuleActionDefinitionRepository.AddAsync(setAssetStateToInWarehouseRuleAction);
                await context.CommitAsync();

                setAssetStateToInWarehouseActionId = setAssetStateToInWarehouseRuleAction.Id;
            }


            // create rules

            RuleDefinition liquidateAssetRule = CreateRule(liquidateAssetRule_Name, context);
            RuleDefinition archiveAssetRule = CreateRule(archiveAssetRule_Name, context);
            RuleDefinition restoreAssetRule = CreateRule(restoreAssetRule_Name, context);

            // The rules are added without a starting condition; their Ids already exist in memory,
            // so the event links and conditions below can point at them before anything is
            // committed.
            await context.RuleDefinitionRepository.AddAsync(liquidateAssetRule);
            await context.RuleDefinitionRepository.AddAsync(archiveAssetRule);
            await context.RuleDefinitionRepository.AddAsync(restoreAssetRule);

            // create rule-event relations

            await context.RuleEventRelationRepository.AddAsync(CreateRuleEvent(liquidateAssetRule.Id, (Guid)updateAssetStateEventId, context));
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEvent(archiveAssetRule.Id, (Guid)updateAssetStateEventId, context));
            // The liquidate and archive rules both listen to the same asset-state-updated event
            // and are told apart only by their conditions, while the restore rule listens to the
            // restore event.
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEvent(restoreAssetRule.Id, (Guid)restoreAssetEventId, context));


            // create rule conditions

            RuleConditionDefinition liquidateAssetRuleCondition = CreateRuleCondition(liquidateAssetRuleCondition_Name, (Guid)liquidatedAssetStateId, liquidateAssetRule.Id, context);
            // Each condition compares Asset.State with a one-element list holding the matching
            // system state, so the liquidate rule matches only the liquidated state and the
            // archive rule only the archived state.
            RuleConditionDefinition archiveAssetRuleCondition = CreateRuleCondition(archiveAssetRuleCondition_Name, (Guid)archivedAssetStateId, archiveAssetRule.Id, context);

            await context.RuleConditionDefinitionRepository.AddAsync(liquidateAssetRuleCondition);
            await context.RuleConditionDefinitionRepository.AddAsync(archiveAssetRuleCondition);


            // create condition-action relations

            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionAction(liquidateAssetRuleCondition.Id, (Guid)liquidateActionId, true, 0, context));
            // With ConditionResult true, the action runs when the state matches; no action is
            // attached to the false outcome.
            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionAction(archiveAssetRuleCondition.Id, (Guid)archiveActionId, true, 0, context));

            // The restore rule has no condition: its action is linked straight to the rule with
            // order index 0, so it runs whenever the restore event reaches the rule.
            await context.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(restoreAssetRule.Id, (Guid)setAssetStateToInWarehouseActionId, 0, context));

            // This commit stores rules, event links, conditions and action links together.
            await context.CommitAsync();

            liquidateAssetRule.StartingConditionId = liquidateAssetRuleCondition.Id;
            // A rule and its condition refer to each other, so the rule is stored first and only
            // now pointed at its condition; the restore rule keeps no starting condition.
            archiveAssetRule.StartingConditionId = archiveAssetRuleCondition.Id;

            await context.RuleDefinitionRepository.EditAsync(liquidateAssetRule);
            await context.RuleDefinitionRepository.EditAsync(archiveAssetRule);

            await context.CommitAsync();

        }

        /// <summary>
        /// Builds an active, non-agent CMDB asset rule with order index 0; the caller adds it to
        /// the repository.
        /// </summary>
        private static RuleDefinition CreateRule(string name, DAOContext context)
        {
            return new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsActive = true,
                Name = name,
                Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                OrderIndex = 0,
                IsAgent = false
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
        /// For example, passing the archived state's Id gives a right operand holding a JSON object
        /// whose AssetStateIds list contains just that Id, compared with '=' against Asset.State;
        /// only a true result invokes actions.
        /// </summary>
        private static RuleConditionDefinition CreateRuleCondition(string name, Guid stateId, Guid ruleId, DAOContext context)
        {
            return new RuleConditionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Operator = "=",
                LeftOperandValue = "Asset.State",
                RightOperandValue = JsonConvert.SerializeObject(new AssetStateConditionParams
                {
                    AssetStateIds = new List<Guid>
                    {
                        stateId,
                    },
                }),
                InvokeActionsIfTrue = true,
                InvokeActionsIfFalse = false,
                RuleId = ruleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetState
            };
        }

        /// <summary>
        /// Links an action to one outcome of a condition; ConditionResult says whether the true or
        /// the false outcome triggers it.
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

        /// <summary>
        /// Links an action directly to a rule, with no condition in between, storing the given
        /// OrderIndex.
        /// </summary>
        private static RuleActionRelation CreateRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex, DAOContext context)
        {
            return new RuleActionRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = ruleId,
                ActionId = actionId,
                OrderIndex = orderIndex
            };
        }

        #region SetAssetStateActionParams
        /// <summary>
        /// Builds a SetAssetState action whose Parameters are JSON holding the target state Id, and
        /// tags it with the system action code that SeedDataAsync uses to look it up.
        /// </summary>
        private static RuleActionDefinition CreateSetAssetStateRuleAction(string name, Guid assetStateId, Guid? systemActionCode, DAOContext context)
        {
            return new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SetAssetState,
                Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                Parameters = JsonConvert.SerializeObject(new SetAssetStateActionParams
                {
                    AssetStateId = assetStateId
                }),
                SystemActionCode = systemActionCode
            };
        }
        #endregion

        /// <summary>
        /// The Id is generated first because it also forms the translation key, AssetState_Name
        /// followed by the Id, so each state gets its own key; SystemStateCode holds the code
        /// SeedDataAsync uses to look the state up.
        /// </summary>
        private static AssetState CreateSystemAssetState(string nameEn, string namePl, string nameDe, string nameEs, string color,Guid? code, DAOContext context)
        {
            Guid tempId = Guid.NewGuid();
            return new AssetState
            {
                Id = tempId,
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem($"AssetState_Name{tempId}", en: nameEn, pl: namePl, de: nameDe, es: nameEs),
                Color = color,
                SystemStateCode = code
            };
        }


    }
}
