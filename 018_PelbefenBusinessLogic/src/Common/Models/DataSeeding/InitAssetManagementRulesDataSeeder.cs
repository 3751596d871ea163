/*
 * Seeds four default asset-management rules, each triggered by one asset event and running one
 * action that sets an asset's state. Display names are chosen by the context's user language.
 * Event Ids and asset state Ids are then looked up by code. Local factory functions build three
 * action definitions and four rule definitions, and each rule is linked to its event and its
 * action before one commit. The in-warehouse action is shared by two rules, one for a newly
 * registered asset and one for a returned asset.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class InitAssetManagementRulesDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        string?
            transl1 = "",
            transl2 = "",
            transl3 = "",
            transl4 = "",
            transl5 = "",
            transl6 = "",
            transl7 = "";
        // For any language other than these three cases, all seven names stay as empty strings.
        switch (context.UserLanguage)
        {
            case LanguageCode.EN_US:
                transl1 = "Set asset status to 'In Stock'";
                transl2 = "Set asset status to 'Disposed/Scrapped'";
                transl3 = "Set asset status to 'In Use'";
                transl4 = "Default rule for setting asset status to 'In Stock' after adding a new asset";
                transl5 = "Default rule for setting asset status to 'In Stock' after asset return";
                transl6 = "Default rule for setting asset status to 'Disposed/Scrapped' after asset liquidation";
                transl7 = "Default rule for setting asset status to 'In Use' after assigning a user";
                break;
            case LanguageCode.PL_PL:
                transl1 = "Ustaw stan zasobu na 'W magazynie'";
                transl2 = "Ustaw stan zasobu na 'Zlikwidowany/Zutylizowany'";
                transl3 = "Ustaw stan zasobu na 'W użyciu'";
                transl4 = "Domyślna reguła dla ustawienia stanu zasobu na 'W magazynie' po dodaniu nowego zasobu";
                transl5 = "Domyślna reguła dla ustawienia stanu zasobu na 'W magazynie' po zwrocie zasobu";
                transl6 = "Domyślna reguła dla ustawienia stanu zasobu na 'Zlikwidowany/Zutylizowany' po likwidacji zasobu";
                transl7 = "Domyślna reguła dla ustawienia stanu zasobu na 'W użyciu' po przypisaniu używającego";
                break;
            case LanguageCode.DE_DE:
                transl1 = "Setzen Sie den Vermögensstatus auf 'Auf Lager'";
                transl2 = "Setzen Sie den Vermögensstatus auf 'Entsorgt/Verschrottet'";
                transl3 = "Setzen Sie den Vermögensstatus auf 'In Gebrauch'";
                transl4 = "Standardregel für die Einstellung des Vermögensstatus auf 'Auf Lager' nach dem Hinzufügen eines neuen Vermögens";
                transl5 = "Standardregel für die Einstellung des Vermögensstatus auf 'Auf Lager' nach Rückgabe des Vermögens";
                transl6 = "Standardregel für die Einstellung des Vermögensstatus auf 'Entsorgt/Verschrottet' nach der Liquidation des Vermögens";
                transl7 = "Standardregel für die Einstellung des Vermögensstatus auf 'In Gebrauch' nach der Zuweisung eines Benutzers";
                break;
        }

        // Events are looked up by the integer value of their EventType code. A missing event gives
        // null, and the later .Value call then throws InvalidOperationException.
        Guid? registerNewAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RegisterNewAsset);
        Guid? liquidatedAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.LiquidatedAsset);
        Guid? returnedAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.ReturnedAsset);
        Guid? assignUsedByToAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AssignUsedByToAsset);

        // Each state Id is dereferenced with .Value while the actions are built. A missing state
        // therefore throws before any action, rule or relation is added.
        Guid? inWarehouseId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InWarehouse);
        Guid? liquidatedId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.Liquidated);
        Guid? inUseId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InUse);

        // transl1 to transl3 name the actions, and transl4 to transl7 name the rules.
        RuleActionDefinition setAssetStateToInWarehouse_A = newActionDef(transl1!, inWarehouseId!.Value, SystemRuleActionCode.SetAssetStateToInWarehouse); ;
        RuleActionDefinition setAssetStateToInLiquidated_A = newActionDef(transl2!, liquidatedId!.Value, SystemRuleActionCode.SetAssetStateToLiquidated);
        RuleActionDefinition setAssetStateToInUseId_A = newActionDef(transl3!, inUseId!.Value, SystemRuleActionCode.SetAssetStateToInUse);

        // There are four rules but three actions, because the new-asset and returned-asset rules
        // both end in the in-warehouse state.
        RuleDefinition setAssetStateToInWarehouse_R = newRuleDef(transl4!);
        RuleDefinition setAssetStateToInWarehouse_Return_R = newRuleDef(transl5!);
        RuleDefinition setAssetStateToInLiquidated_R = newRuleDef(transl6!);
        RuleDefinition setAssetStateToInUseId_R = newRuleDef(transl7!);

        await context.RuleActionDefinitionRepository.AddAsync(setAssetStateToInWarehouse_A);
        await context.RuleActionDefinitionRepository.AddAsync(setAssetStateToInLiquidated_A);
        await context.RuleActionDefinitionRepository.AddAsync(setAssetStateToInUseId_A);

        await context.RuleDefinitionRepository.AddAsync(setAssetStateToInWarehouse_R);
        await context.RuleDefinitionRepository.AddAsync(setAssetStateToInWarehouse_Return_R);
        await context.RuleDefinitionRepository.AddAsync(setAssetStateToInLiquidated_R);
        await context.RuleDefinitionRepository.AddAsync(setAssetStateToInUseId_R);

        // Relations use the Guids assigned when the rules were constructed, so no stored Id is
        // needed. Each rule gets exactly one triggering event.
        await context.RuleEventRelationRepository.AddAsync(newRuleEventRelation(setAssetStateToInWarehouse_R.Id, registerNewAssetEventId.Value));
        await context.RuleEventRelationRepository.AddAsync(newRuleEventRelation(setAssetStateToInWarehouse_Return_R.Id, returnedAssetEventId.Value));

        await context.RuleEventRelationRepository.AddAsync(newRuleEventRelation(setAssetStateToInLiquidated_R.Id, liquidatedAssetEventId.Value));

        await context.RuleEventRelationRepository.AddAsync(newRuleEventRelation(setAssetStateToInUseId_R.Id, assignUsedByToAssetEventId.Value));

        // Each rule has one action at order index 0. Both in-warehouse rules point to the same
        // action definition.
        await context.RuleActionRelationRepository.AddAsync(newRuleActionRelation(setAssetStateToInWarehouse_R.Id, setAssetStateToInWarehouse_A.Id, 0));
        await context.RuleActionRelationRepository.AddAsync(newRuleActionRelation(setAssetStateToInWarehouse_Return_R.Id, setAssetStateToInWarehouse_A.Id, 0));
        await context.RuleActionRelationRepository.AddAsync(newRuleActionRelation(setAssetStateToInLiquidated_R.Id, setAssetStateToInLiquidated_A.Id, 0));
        await context.RuleActionRelationRepository.AddAsync(newRuleActionRelation(setAssetStateToInUseId_R.Id, setAssetStateToInUseId_A.Id, 0));

        // All definitions and relations added above are committed in this single call.
        await context.CommitAsync();

        // Every action built here has the SetAssetState action code and the AssetManagement
        // module. Its Parameters field is the JSON form of SetAssetStateActionParams carrying the
        // target state Id. The local function captures context to read DralaDexId.
        RuleActionDefinition newActionDef(string name, Guid assetStateId, Guid? systemActionCode)
        {
            return new RuleActionDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SetAssetState,
                Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                Parameters = JsonConvert.SerializeObject(new SetAssetStateActionParams { AssetStateId = assetStateId }),
                SystemActionCode = systemActionCode
            };
        }

        // Rules are created active, scoped to the Asset business object in the AssetManagement
        // module, with OrderIndex 1 and IsAgent false.
        RuleDefinition newRuleDef(string name)
        {
            return new RuleDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsActive = true,
                Name = name,
                Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                OrderIndex = 1,
                IsAgent = false
            };
        }

        // Each relation gets a fresh Id and the context's DralaDexId, joining one rule to one
        // event.
        RuleEventRelation newRuleEventRelation(Guid ruleId, Guid eventId)
        {
            return new RuleEventRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                RuleId = ruleId,
                EventId = eventId
            };
        }

        // orderIndex places the action within its rule's action sequence. This seeder only passes
        // 0, since each rule has one action.
        RuleActionRelation newRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex)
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
    }
}
