/*
 * Seeds asset-management automation for workstations. It adds an archiving attribute and an
 * archiving event, then two rules: one is fired by the archived event and one by the liquidation
 * event. Each rule has a single condition that checks the asset type against the workstation type,
 * and a single action that archives or liquidates the asset. Local factory functions build every
 * entity with a fresh Guid and the context's DralaDexId, and the entities are saved over three
 * commits. Order matters because later steps read back what earlier commits stored, and each rule
 * gets its starting condition only in the last step.
 */
using Pelbefen.Shared.Helpdesk;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetArchivingLiquidation : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The user's language picks the names for the event, rules, conditions and actions,
            // while the attribute label is stored in all four languages at once.
            var userLanguage = context.UserLanguage;
            #region TEST
            string transl1 = "";
            string transl2 = "";
            string transl3 = "";
            string transl4 = "";
            string transl5 = "";
            string transl6 = "";

            // Only four language codes are matched; for any other code every transl variable keeps
            // its initial value.
            if (userLanguage == LanguageCode.EN_US)
            {
                transl1 = "Archiving an asset";
                transl2 = "Default rule for archiving a workstation in ITM";
                transl3 = "Default rule for liquidation of a workstation in ITM";
                transl4 = "Working station?";
                transl5 = "Archiving a workstation in ITM";
                transl6 = "Liquidation of a workstation in ITM";
            }
            else if (userLanguage == LanguageCode.PL_PL)
            {
                transl1 = "Archiwizacja zasobu";
                transl2 = "Domyślna reguła dla archiwizacji stanowiska w ITM";
                transl3 = "Domyślna reguła dla likwidacji stanowiska w ITM";
                transl4 = "Stacja robocza?";
                transl5 = "Archiwizacja stanowiska w ITM";
                transl6 = "Likwidacja stanowiska w ITM";
            }
            else if (userLanguage == LanguageCode.DE_DE)
            {
                transl1 = "Archivierung eines Vermögenswertes";
                transl2 = "Standardregel für die Archivierung einer workstation im ITM";
                transl3 = "Standardregel für die Liquidation einer workstation im ITM";
                transl4 = "Arbeitsplatz?";
                transl5 = "Archivierung einer workstation im ITM";
                transl6 = "Liquidation einer workstation im ITM";
            }
            else if (userLanguage == LanguageCode.ES_ES)
            {
                transl1 = "Archivado de un activo";
                transl2 = "Regla predeterminada para archivar una estación de trabajo en ITM";
                transl3 = "Regla predeterminada para la eliminación de una estación de trabajo en ITM";
                transl4 = "Estación de trabajo";
                transl5 = "Archivado de una estación de trabajo en ITM";
                transl6 = "Eliminación de una estación de trabajo en ITM";
            }


            // Attributes
            var assetArchivedBy = CreateAttributeDefinition("AssetArchivingBy", "Zarchiwizowany", "Archived", "Archiviert", "Archivado", AttributeDataType.Reference, SystemAttributeCode.AssetArchivingBy, AttributeControlType.SingleSelect);

            // Events
            var assetArchivedEvent = CreateEventDefinition(57, (int)MHModule.AssetManagement, transl1);

            await context.AttributeDefinitionDAORepository.AddAsync(assetArchivedBy);
            await context.EventDefinitionRepository.AddAsync(assetArchivedEvent);

            // This commit stores the new event before GetEventIdByCode(57) below reads it back, so
            // the archiving rule can be tied to it by id.
            await context.CommitAsync();

            #endregion
            // The workstation type id and both event ids come back nullable; each !.Value below
            // throws InvalidOperationException if its lookup found nothing, which stops seeding
            // before the second commit.
            var workstationAssetTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);
            var archivedAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode(57);// Asset Archived
            // Unlike code 57, event code 23 is not created by this seeder, so it must already be
            // present.
            var liquidatedAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode(23);// Asset Liquidation

            // Archiving an asset
            var ruleArchiveWorkstation = CreateRuleDefinition(transl2);
            // Ids are assigned by Guid.NewGuid inside the factories, so conditions and relations
            // can reference the rule ids before anything is saved.
            var ruleLiquidateWorkstation = CreateRuleDefinition(transl3);
            // Both conditions share the name transl4 and the same workstation type id; each is
            // bound to its own rule through RuleId.
            var ruleArchiveWorkstation_Condition = CreateRuleConditionDefinition(transl4, workstationAssetTypeId!.Value, ruleArchiveWorkstation.Id);
            var ruleLiquidateWorkstation_Condition = CreateRuleConditionDefinition(transl4, workstationAssetTypeId!.Value, ruleLiquidateWorkstation.Id);
            // The two actions differ only in name and in action code (ArchiveAsset versus
            // LiquidateAsset); both belong to the AssetManagement module.
            var actionArchiveWorkstation = CreateRuleActionDefinition(transl5, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, (int)Pelbefen.Shared.RuleActionTypeEnum.ArchiveAsset);
            var actionLiquidateWorkstation = CreateRuleActionDefinition(transl6, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, (int)Pelbefen.Shared.RuleActionTypeEnum.LiquidateAsset);

            await context.RuleDefinitionRepository.AddAsync(ruleArchiveWorkstation);
            await context.RuleDefinitionRepository.AddAsync(ruleLiquidateWorkstation);

            // Each rule is triggered by one event: archiving by the event just created with code
            // 57, liquidation by the event with code 23.
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleArchiveWorkstation.Id, archivedAssetEventId!.Value));
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(ruleLiquidateWorkstation.Id, liquidatedAssetEventId!.Value));

            await context.RuleActionDefinitionRepository.AddAsync(actionArchiveWorkstation);
            await context.RuleActionDefinitionRepository.AddAsync(actionLiquidateWorkstation);

            await context.RuleConditionDefinitionRepository.AddAsync(ruleArchiveWorkstation_Condition);
            await context.RuleConditionDefinitionRepository.AddAsync(ruleLiquidateWorkstation_Condition);

            // Each action is attached to its condition's true result, matching the
            // InvokeActionsIfTrue setting of the conditions.
            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionActionRelation(ruleArchiveWorkstation_Condition.Id, actionArchiveWorkstation.Id, true, 0));
            await context.RuleConditionActionRelationRepository.AddAsync(CreateRuleConditionActionRelation(ruleLiquidateWorkstation_Condition.Id, actionLiquidateWorkstation.Id, true, 0));

            await context.CommitAsync();

            // Each condition already points at its rule through RuleId, so the rules were saved
            // first without a starting condition and are linked only now; EditAsync and a third
            // commit write the new values.
            ruleArchiveWorkstation.StartingConditionId = ruleArchiveWorkstation_Condition.Id;
            ruleLiquidateWorkstation.StartingConditionId = ruleLiquidateWorkstation_Condition.Id;

            await context.RuleDefinitionRepository.EditAsync(ruleArchiveWorkstation);
            await context.RuleDefinitionRepository.EditAsync(ruleLiquidateWorkstation);

            await context.CommitAsync();

            // Builds a non-required, non-user-defined asset attribute in the CMDB module whose
            // label is a system translation keyed by name, e.g. AssetArchivingBy gives the key
            // AttributeDefinition_AssetArchivingBy_Label; availableForForm defaults to true.
            AttributeDefinition CreateAttributeDefinition(string name, string labelPl, string labelEn, string labelDe, string labelEs, AttributeDataType dataType, Guid code, AttributeControlType controlType, bool availableForForm = true)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    DataType = dataType,
                    Name = name,
                    Label = Translation.CreateSystem($"AttributeDefinition_{name}_Label", en: labelEn, pl: labelPl, de: labelDe, es: labelEs),
                    Required = false,
                    UserDefined = false,
                    Module = (int)MHModule.CMDB,
                    BusinessObject = (int)BusinessObjectType.Asset,
                    SystemAttributeCode = code,
                    ControlType = controlType,
                    AvailableForForm = availableForForm
                };
            }

            // Creates an event with the given numeric code, module and name and an empty
            // description; the same number 57 is later passed to GetEventIdByCode.
            EventDefinition CreateEventDefinition(int eventCode, int module, string name)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = module,
                    Code = eventCode,
                    Name = name,
                    Description = ""
                };
            }

            // Creates an AssetManagement rule for asset business objects, leaving
            // StartingConditionId unset until after the first save.
            RuleDefinition CreateRuleDefinition(string name)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Module = (int)MHModule.AssetManagement,
                    BusinessObject = (int)BusinessObjectType.Asset
                };
            }

            // Creates an asset-type condition testing AssetType.Id IN a list whose right operand
            // is AssetTypeConditionParams serialized to JSON with assetTypeId as its only entry;
            // actions are set to run on a true result only.
            RuleConditionDefinition CreateRuleConditionDefinition(string name, Guid assetTypeId, Guid ruleId)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Operator = "IN",
                    LeftOperandValue = "AssetType.Id",
                    RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams()
                    {
                        AssetTypeIds = [assetTypeId]
                    }),
                    InvokeActionsIfTrue = true,
                    InvokeActionsIfFalse = false,
                    RuleId = ruleId,
                    ConditionType = (int)RuleConditionType.AssetType
                };
            }

            // Creates an action whose Parameters are ITMActionParams serialized to JSON with
            // IsQueuable set, with WithResult and RepeatInErrorCase both enabled.
            RuleActionDefinition CreateRuleActionDefinition(string name, int module, int actionCode)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionCode = actionCode,
                    Name = name,
                    Module = module,
                    Parameters = JsonConvert.SerializeObject(new ITMActionParams()
                    {
                        IsQueuable = true
                    }),
                    WithResult = true,
                    RepeatInErrorCase = true,
                };
            }

            // Joins a rule id to an event id as a separate relation entity with its own Guid.
            RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId)
            {
                return new()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    RuleId = ruleId,
                    EventId = eventId
                };
            }

            // Joins a condition to an action for the given condition result; the callers pass
            // true, tying each action to the true outcome.
            RuleConditionActionRelation CreateRuleConditionActionRelation(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex)
            {
                return new()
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
}
