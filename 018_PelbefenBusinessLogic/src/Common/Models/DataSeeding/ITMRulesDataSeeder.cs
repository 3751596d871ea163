/*
 * Builds and stores a default set of ITM rules that link asset and help-desk events to actions,
 * with names in the current user's language. SeedDataAsync picks a set of names for the language
 * and looks up the workstation asset type and eighteen event ids. It then builds every row through
 * local factory functions that give each one a fresh Guid and context.DralaDexId. The rows are
 * added in dependency order: rules, event links, conditions, actions, then the two kinds of
 * rule-to-action links. The four workstation rules reach their actions through an asset-type
 * condition, while every other rule links straight to an action. A second commit then points each
 * workstation rule at its condition.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the default ITM rules for the current tenant: 18 rules, 4 asset type conditions, 7
    /// actions and the links between them. Every row is stamped with context.DralaDexId, and
    /// new Guids are generated on each run.
    /// </summary>
    public class ITMRulesDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Runs in two commits. The first stores every row while the workstation rules still lack a
        /// StartingConditionId. The second fills that id in, because a condition carries its rule's
        /// Id and the rule must in turn name that condition. If any lookup returns null, a later
        /// .Value throws InvalidOperationException. For the workstation type this happens before
        /// any row is added. For an event id it happens after the rules have been passed to
        /// AddAsync but before the first CommitAsync.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE are matched below. Any other language leaves all
            // twenty-six names as empty strings, and every row is still seeded with them.
            LanguageCode language = context.UserLanguage;

            // transl1 to transl18 name the eighteen rules in the order they are created. transl19
            // names all four conditions, and transl20 to transl26 name the seven actions in
            // creation order.
            string transl1 = "",
                    transl2 = "",
                    transl3 = "",
                    transl4 = "",
                    transl5 = "",
                    transl6 = "",
                    transl7 = "",
                    transl8 = "",
                    transl9 = "",
                    transl10 = "",
                    transl11 = "",
                    transl12 = "",
                    transl13 = "",
                    transl14 = "",
                    transl15 = "",
                    transl16 = "",
                    transl17 = "",
                    transl18 = "",
                    transl19 = "",
                    transl20 = "",
                    transl21 = "",
                    transl22 = "",
                    transl23 = "",
                    transl24 = "",
                    transl25 = "",
                    transl26 = "";

            // The three branches set the same twenty-six variables in the same order. A new
            // language needs a complete block of its own, and the position of each variable, not
            // its text, decides which rule, condition or action gets it.
            if (language == LanguageCode.EN_US)
            {
                // transl1 to transl4 go to the four workstation rules built with DefRule. transl5
                // onward goes to the rules built with DefRuleForPerson.
                transl1 = "Default rule for updating the assigned person to a workstation in ITM";
                transl2 = "Default rule for removing the assigned person from a workstation in ITM";
                transl3 = "Default rule for updating the organizational unit of a workstation in ITM";
                transl4 = "Default rule for updating the locational unit of a workstation in ITM";
                transl5 = "Default rule for updating the organizational unit of a person in ITM";
                transl6 = "Default rule for updating the locational unit of a person in ITM";
                transl7 = "Default rule for adding a new organizational unit in ITM";
                transl8 = "Default rule for updating the organizational unit in ITM";
                transl9 = "Default rule for removing an organizational unit in ITM";
                transl10 = "Default rule for adding a new locational unit in ITM";
                transl11 = "Default rule for updating the locational unit in ITM";
                transl12 = "Default rule for removing the locational unit in ITM";
                transl13 = "Default rule for adding a new person in ITM";
                transl14 = "Default rule for updating a person in ITM";
                transl15 = "Default rule for adding a new login for a person in ITM";
                transl16 = "Default rule for updating a person's login in ITM";
                transl17 = "Default rule for adding contact details to a person in ITM";
                transl18 = "Default rule for updating a person's contact details in ITM";
                // Shared by all four workstation conditions. Each of them tests whether the asset
                // type is the workstation type.
                transl19 = "Working station?";
                // From here down the values name actions rather than rules or conditions, so they
                // reach RuleActionDefinition.Name.
                transl20 = "Assign a person to a workstation in ITM";
                transl21 = "Remove a person's assignment to a workstation in ITM";
                transl22 = "Add or update a workstation in ITM";
                transl23 = "Add or update a person in ITM";
                transl24 = "Add or update an organizational unit in ITM";
                transl25 = "Add or update a locational unit in ITM";
                transl26 = "Remove organizational/locational unit in ITM";
            }
            else if (language == LanguageCode.PL_PL)
            {
                // Same slot layout as the EN_US block: a variable with a given number names the
                // same entity in every language.
                transl1 = "Domyślna reguła dla aktualizacji przypisanej osoby do stanowiska w ITM";
                transl2 = "Domyślna reguła dla usunięcia przypisanej osoby do stanowiska w ITM";
                transl3 = "Domyślna reguła dla aktualizacji jednostki organizacyjnej stanowiska w ITM";
                transl4 = "Domyślna reguła dla aktualizacji jednostki lokalizacyjnej stanowiska w ITM";
                transl5 = "Domyślna reguła dla aktualizacji jednostki organizacyjnej osoby w ITM";
                transl6 = "Domyślna reguła dla aktualizacji jednostki lokalizacyjnej osoby w ITM";
                transl7 = "Domyślna reguła dla dodania nowej jednostki organizacyjnej w ITM";
                transl8 = "Domyślna reguła dla aktualizacji jednostki organizacyjnej w ITM";
                transl9 = "Domyślna reguła dla usunięcia jednostki organizacyjnej w ITM";
                transl10 = "Domyślna reguła dla dodania nowej jednostki lokalizacyjnej w ITM";
                transl11 = "Domyślna reguła dla aktualizacji jednostki lokalizacyjnej w ITM";
                transl12 = "Domyślna reguła dla usunięcia jednostki lokalizacyjnej w ITM";
                transl13 = "Domyślna reguła dla dodania nowej osoby w ITM";
                transl14 = "Domyślna reguła dla aktualizacji osoby w ITM";
                transl15 = "Domyślna reguła dla dodania nowego loginu do osoby w ITM";
                transl16 = "Domyślna reguła dla aktualizacji loginu osoby w ITM";
                transl17 = "Domyślna reguła dla dodania danych kontaktowych do osoby w ITM";
                transl18 = "Domyślna reguła dla aktualizacji danych kontaktowych osoby w ITM";
                // Used as the name of all four conditions, just like its EN_US counterpart.
                transl19 = "Stacja robocza?";
                transl20 = "Przypisanie osoby do stanowiska w ITM";
                transl21 = "Usunięcie przypisania osoby do stanowiska w ITM";
                transl22 = "Dodanie lub aktualizacja stanowiska w ITM";
                transl23 = "Dodanie lub aktualizacja osoby w ITM";
                transl24 = "Dodanie lub aktualizacja jednostki organizacyjnej w ITM";
                transl25 = "Dodanie lub aktualizacja jednostki lokalizacyjnej w ITM";
                transl26 = "Usunięcie jednostki organizacyjnej/lokalizacyjnej w ITM";
            }
            else if (language == LanguageCode.DE_DE)
            {
                // Same slot layout again. Only the chosen language is stored, so a row seeded
                // under one language keeps that language's name.
                transl1 = "Standardregel für die Aktualisierung der zugewiesenen Person zu einer workstation im ITM";
                transl2 = "Standardregel für das Entfernen der zugewiesenen Person von einer workstation im ITM";
                transl3 = "Standardregel für die Aktualisierung der organisatorischen Einheit einer workstation im ITM";
                transl4 = "Standardregel für die Aktualisierung der Standorteinheit einer workstation im ITM";
                transl5 = "Standardregel für die Aktualisierung der organisatorischen Einheit einer Person im ITM";
                transl6 = "Standardregel für die Aktualisierung der Standorteinheit einer Person im ITM";
                transl7 = "Standardregel für das Hinzufügen einer neuen organisatorischen Einheit im ITM";
                transl8 = "Standardregel für die Aktualisierung der organisatorischen Einheit im ITM";
                transl9 = "Standardregel für das Entfernen einer organisatorischen Einheit im ITM";
                transl10 = "Standardregel für das Hinzufügen einer neuen Standorteinheit im ITM";
                transl11 = "Standardregel für die Aktualisierung der Standorteinheit im ITM";
                transl12 = "Standardregel für das Entfernen der Standorteinheit im ITM";
                transl13 = "Standardregel für das Hinzufügen einer neuen Person im ITM";
                transl14 = "Standardregel für die Aktualisierung einer Person im ITM";
                transl15 = "Standardregel für das Hinzufügen eines neuen Logins für eine Person im ITM";
                transl16 = "Standardregel für die Aktualisierung des Logins einer Person im ITM";
                transl17 = "Standardregel für das Hinzufügen von Kontaktdetails zu einer Person im ITM";
                transl18 = "Standardregel für die Aktualisierung der Kontaktdetails einer Person im ITM";
                // Shared condition name for the four workstation conditions in this language.
                transl19 = "Arbeitsplatz?";
                transl20 = "Weisen Sie eine Person einer workstation im ITM zu";
                transl21 = "Entfernen Sie die Zuweisung einer Person zu einer workstation im ITM";
                transl22 = "Fügen Sie eine workstation im ITM hinzu oder aktualisieren Sie diese";
                transl23 = "Fügen Sie eine Person im ITM hinzu oder aktualisieren Sie diese";
                transl24 = "Fügen Sie eine organisatorische Einheit im ITM hinzu oder aktualisieren Sie diese";
                transl25 = "Fügen Sie eine Standorteinheit im ITM hinzu oder aktualisieren Sie diese";
                transl26 = "Entfernen Sie die organisatorische/lokale Einheit im ITM";
            }

            // Looks up the workstation asset type's Id from its system type code. The result is
            // read through .Value only when the conditions are built. If the type is missing, the
            // seeder throws there, before anything is added.
            var workstationAssetTypeId = (await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation)) ?? null;

            // Each lookup passes an EventType member cast to int as the event code and gets back a
            // nullable Id. Eighteen ids are fetched, one per rule, and each is paired with exactly
            // one rule in the event-relation block. For example, assignUsedByEventId triggers
            // ruleAssingPersonToWorkstation.
            var assignUsedByEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AssignUsedByToAsset) ?? null;
            var removedUsedByEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RemovedUsedByFromAsset) ?? null;
            // The organizational and location events for assets drive the two workstation
            // structure rules. The person-level versions two lines further down drive
            // ruleUpdateOUPerson and ruleUpdateLocUnitPerson.
            var assignedOrganizationalStructureToAssetEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AssignedOrganizationalStructureToAsset) ?? null;
            var updatedAssetLocationStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedAssetLocationStructure) ?? null;
            var assignedOrganizationalStructureToPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AssignedOrganizationalStructureToPerson) ?? null;
            var assignedLocationStructureToPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AssignedLocationStructureToPerson) ?? null;
            // The added, updated and removed events for both structure kinds map one-to-one, in
            // this order, onto ruleAddNewOU through ruleRemoveLocUnit.
            var addedNewOrganizationalStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AddedNewOrganizationalStructure) ?? null;
            var updatedOrganizationalStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedOrganizationalStructure) ?? null;
            var removedOrganizationalStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RemovedOrganizationalStructure) ?? null;
            var addedNewLocationStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AddedNewLocationStructure) ?? null;
            var updatedLocationStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedLocationStructure) ?? null;
            var removedLocationStructureEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.RemovedLocationStructure) ?? null;
            // Person, login and contact events each come as an added/updated pair, matching the
            // last six rules.
            var addedNewPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AddedNewPerson) ?? null;
            var updatedPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedPerson) ?? null;
            var addedNewLoginToPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AddedNewLoginToPerson) ?? null;
            var updatedPersonLoginEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedPersonLogin) ?? null;
            var addedNewContactToPersonEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.AddedNewContactToPerson) ?? null;
            var updatedPersonContactEventId = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.UpdatedPersonContact) ?? null;

            // These four rules get Module AssetManagement and BusinessObject Asset from DefRule.
            // They are the only rules that receive a condition and a StartingConditionId.
            var ruleAssingPersonToWorkstation = DefRule(transl1);
            var ruleRemoveAssignmentPersonToWorkstation = DefRule(transl2);
            var ruleUpdateOUWorkstation = DefRule(transl3);
            var ruleUpdateLocUnitWorkstation = DefRule(transl4);
            // The remaining rules use Module HelpDesk and the Issue business object, which the
            // service-desk rules page lists.
            var ruleUpdateOUPerson = DefRuleForPerson(transl5, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdateLocUnitPerson = DefRuleForPerson(transl6, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            // Every rule from here on is wired to its action through a RuleActionRelation, with no
            // condition in between.
            var ruleAddNewOU = DefRuleForPerson(transl7, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdateOU = DefRuleForPerson(transl8, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleRemoveOU = DefRuleForPerson(transl9, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleAddNewLocUnit = DefRuleForPerson(transl10, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdateLocUnit = DefRuleForPerson(transl11, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleRemoveLocUnit = DefRuleForPerson(transl12, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleAddNewPerson = DefRuleForPerson(transl13, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdatePerson = DefRuleForPerson(transl14, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleAddNewLoginToPerson = DefRuleForPerson(transl15, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdatePersonLogin = DefRuleForPerson(transl16, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleAddNewContactToPerson = DefRuleForPerson(transl17, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);
            var ruleUpdatePersonContact = DefRuleForPerson(transl18, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue);

            // All four conditions share the name transl19 and the same one-element asset type
            // list; they differ only in RuleId. For example, this first one belongs to
            // ruleAssingPersonToWorkstation and becomes its starting condition after the first
            // commit.
            var ruleAssingPersonToWorkstation_Condition = DefRuleCondition(transl19, workstationAssetTypeId.Value, ruleAssingPersonToWorkstation.Id);
            var ruleRemoveAssignmentPersonToWorkstation_Condition = DefRuleCondition(transl19, workstationAssetTypeId.Value, ruleRemoveAssignmentPersonToWorkstation.Id);
            var ruleUpdateOUWorkstation_Condition = DefRuleCondition(transl19, workstationAssetTypeId.Value, ruleUpdateOUWorkstation.Id);
            var ruleUpdateLocUnitWorkstation_Condition = DefRuleCondition(transl19, workstationAssetTypeId.Value, ruleUpdateLocUnitWorkstation.Id);

            // The first three actions use Module AssetManagement. They are reached only through
            // condition-to-action links, never through a direct rule-to-action link.
            var actionAssingPersonToWorkstation = DefRuleAction(transl20,
                                                                (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                                                                (int)Pelbefen.Shared.RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment,
                                                                null);

            // Paired only with the condition of ruleRemoveAssignmentPersonToWorkstation.
            var actionRemoveAssignmentPersonToWorkstation = DefRuleAction(transl21,
                                                                          (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                                                                          (int)Pelbefen.Shared.RuleActionTypeEnum.ITMRemovePersonToWorkstationAssignment,
                                                                          null);

            // This is the only action given a SystemActionCode; the other six pass null. Two
            // conditions share it: those of ruleUpdateOUWorkstation and
            // ruleUpdateLocUnitWorkstation.
            var actionAddOrUpdateWorkstation = DefRuleAction(transl22,
                                                             (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                                                             (int)Pelbefen.Shared.RuleActionTypeEnum.ITMAddOrUpdateWorkstation,
                                                             SystemRuleActionCode.ITMAddOrUpdateWorkstation);
            // The remaining four actions use Module HelpDesk. This one is the most shared, linked
            // directly to eight of the fourteen HelpDesk rules: the two person structure rules and
            // the six person, login and contact rules.
            var actionAddOrUpdatePerson = DefRuleAction(transl23,
                                                        (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                                                        (int)Pelbefen.Shared.RuleActionTypeEnum.ITMAddOrUpdatePerson,
                                                        null);

            // Serves both ruleAddNewOU and ruleUpdateOU, so one action covers both the add case
            // and the update case.
            var actionAddOrUpdateOU = DefRuleAction(transl24,
                                                                  (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                                                                  (int)Pelbefen.Shared.RuleActionTypeEnum.ITMAddOrUpdateOu,
                                                                  null);

            // Serves both ruleAddNewLocUnit and ruleUpdateLocUnit.
            var actionAddOrUpdateLocUnit = DefRuleAction(transl25,
                                                         (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                                                         (int)Pelbefen.Shared.RuleActionTypeEnum.ITMAddOrUpdateLocUnit,
                                                         null);

            // Serves both removal rules, ruleRemoveOU and ruleRemoveLocUnit, so one action covers
            // both structure kinds.
            var actionRemoveStructure = DefRuleAction(transl26,
                                                                  (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                                                                  (int)Pelbefen.Shared.RuleActionTypeEnum.ITMRemoveUnit,
                                                                  null);

            // Rules are added first because every later row refers to a rule Id. The four
            // workstation rules go in with StartingConditionId unset, and it is filled in after
            // the first commit.
            await context.RuleDefinitionRepository.AddAsync(ruleAssingPersonToWorkstation);
            await context.RuleDefinitionRepository.AddAsync(ruleRemoveAssignmentPersonToWorkstation);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateOUWorkstation);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateLocUnitWorkstation);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateOUPerson);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateLocUnitPerson);
            await context.RuleDefinitionRepository.AddAsync(ruleAddNewOU);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateOU);
            await context.RuleDefinitionRepository.AddAsync(ruleRemoveOU);
            await context.RuleDefinitionRepository.AddAsync(ruleAddNewLocUnit);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdateLocUnit);
            await context.RuleDefinitionRepository.AddAsync(ruleRemoveLocUnit);
            await context.RuleDefinitionRepository.AddAsync(ruleAddNewPerson);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdatePerson);
            await context.RuleDefinitionRepository.AddAsync(ruleAddNewLoginToPerson);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdatePersonLogin);
            await context.RuleDefinitionRepository.AddAsync(ruleAddNewContactToPerson);
            await context.RuleDefinitionRepository.AddAsync(ruleUpdatePersonContact);

            // One event relation per rule, eighteen in all. Each .Value here throws if its event
            // lookup returned null, and by then the rules have already been passed to AddAsync.
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAssingPersonToWorkstation.Id, assignUsedByEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleRemoveAssignmentPersonToWorkstation.Id, removedUsedByEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateOUWorkstation.Id, assignedOrganizationalStructureToAssetEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateLocUnitWorkstation.Id, updatedAssetLocationStructureEventId.Value));

            // The fourteen HelpDesk rules get their triggering events here, in the same order in
            // which they were created.
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateOUPerson.Id, assignedOrganizationalStructureToPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateLocUnitPerson.Id, assignedLocationStructureToPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAddNewOU.Id, addedNewOrganizationalStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateOU.Id, updatedOrganizationalStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleRemoveOU.Id, removedOrganizationalStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAddNewLocUnit.Id, addedNewLocationStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdateLocUnit.Id, updatedLocationStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleRemoveLocUnit.Id, removedLocationStructureEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAddNewPerson.Id, addedNewPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdatePerson.Id, updatedPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAddNewLoginToPerson.Id, addedNewLoginToPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdatePersonLogin.Id, updatedPersonLoginEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleAddNewContactToPerson.Id, addedNewContactToPersonEventId.Value));
            await context.RuleEventRelationRepository.AddAsync(DefRuleEventRelation(ruleUpdatePersonContact.Id, updatedPersonContactEventId.Value));

            // Conditions are added after the rules they point at through RuleId. Only the four
            // workstation rules have one.
            await context.RuleConditionDefinitionRepository.AddAsync(ruleAssingPersonToWorkstation_Condition);
            await context.RuleConditionDefinitionRepository.AddAsync(ruleRemoveAssignmentPersonToWorkstation_Condition);
            await context.RuleConditionDefinitionRepository.AddAsync(ruleUpdateOUWorkstation_Condition);
            await context.RuleConditionDefinitionRepository.AddAsync(ruleUpdateLocUnitWorkstation_Condition);

            // All seven actions are added before either link table refers to their Ids.
            await context.RuleActionDefinitionRepository.AddAsync(actionAssingPersonToWorkstation);
            await context.RuleActionDefinitionRepository.AddAsync(actionRemoveAssignmentPersonToWorkstation);
            await context.RuleActionDefinitionRepository.AddAsync(actionAddOrUpdateWorkstation);
            await context.RuleActionDefinitionRepository.AddAsync(actionAddOrUpdatePerson);
            await context.RuleActionDefinitionRepository.AddAsync(actionAddOrUpdateOU);
            await context.RuleActionDefinitionRepository.AddAsync(actionAddOrUpdateLocUnit);
            await context.RuleActionDefinitionRepository.AddAsync(actionRemoveStructure);

            // Direct rule-to-action links for the fourteen HelpDesk rules: eight go to
            // actionAddOrUpdatePerson and two each go to actionAddOrUpdateOU,
            // actionAddOrUpdateLocUnit and actionRemoveStructure. The four workstation rules get
            // no entry here.
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdateOUPerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdateLocUnitPerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleAddNewOU.Id, actionAddOrUpdateOU.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdateOU.Id, actionAddOrUpdateOU.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleRemoveOU.Id, actionRemoveStructure.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleAddNewLocUnit.Id, actionAddOrUpdateLocUnit.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdateLocUnit.Id, actionAddOrUpdateLocUnit.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleRemoveLocUnit.Id, actionRemoveStructure.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleAddNewPerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdatePerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleAddNewLoginToPerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdatePersonLogin.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleAddNewContactToPerson.Id, actionAddOrUpdatePerson.Id));
            await context.RuleActionRelationRepository.AddAsync(DefRuleActionRelation(ruleUpdatePersonContact.Id, actionAddOrUpdatePerson.Id));

            // Each workstation condition invokes one action when it evaluates to true, which
            // matches InvokeActionsIfTrue on the condition. The conditions of the two workstation
            // structure rules both lead to actionAddOrUpdateWorkstation.
            await context.RuleConditionActionRelationRepository.AddAsync(DefRuleConditionActionRelation(ruleAssingPersonToWorkstation_Condition.Id, actionAssingPersonToWorkstation.Id, true, 0));
            await context.RuleConditionActionRelationRepository.AddAsync(DefRuleConditionActionRelation(ruleRemoveAssignmentPersonToWorkstation_Condition.Id, actionRemoveAssignmentPersonToWorkstation.Id, true, 0));
            await context.RuleConditionActionRelationRepository.AddAsync(DefRuleConditionActionRelation(ruleUpdateOUWorkstation_Condition.Id, actionAddOrUpdateWorkstation.Id, true, 0));
            await context.RuleConditionActionRelationRepository.AddAsync(DefRuleConditionActionRelation(ruleUpdateLocUnitWorkstation_Condition.Id, actionAddOrUpdateWorkstation.Id, true, 0));

            // The first commit stores every row, including the conditions whose Ids the
            // workstation rules take up next.
            await context.CommitAsync();

            // Each workstation rule is pointed at its own condition only once both rows are
            // stored. The fourteen HelpDesk rules keep no starting condition.
            ruleAssingPersonToWorkstation.StartingConditionId = ruleAssingPersonToWorkstation_Condition.Id;
            ruleRemoveAssignmentPersonToWorkstation.StartingConditionId = ruleRemoveAssignmentPersonToWorkstation_Condition.Id;
            ruleUpdateOUWorkstation.StartingConditionId = ruleUpdateOUWorkstation_Condition.Id;
            ruleUpdateLocUnitWorkstation.StartingConditionId = ruleUpdateLocUnitWorkstation_Condition.Id;

            // EditAsync receives the same rule objects that were added earlier, now carrying
            // StartingConditionId, and only these four rules change.
            await context.RuleDefinitionRepository.EditAsync(ruleAssingPersonToWorkstation);
            await context.RuleDefinitionRepository.EditAsync(ruleRemoveAssignmentPersonToWorkstation);
            await context.RuleDefinitionRepository.EditAsync(ruleUpdateOUWorkstation);
            await context.RuleDefinitionRepository.EditAsync(ruleUpdateLocUnitWorkstation);

            // The second commit persists the four starting-condition ids.
            await context.CommitAsync();

            // Local factory used for the four workstation rules. It fixes Module to
            // AssetManagement and BusinessObject to Asset, and it reads context.DralaDexId from
            // the enclosing method. StartingConditionId is left unset here.
            RuleDefinition DefRule(string name)
            {
                return new RuleDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement,
                    BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset
                };
            }

            // Differs from DefRule only in using Module HelpDesk and taking the business object as
            // an argument. Every call in this method passes Issue.
            RuleDefinition DefRuleForPerson(string name, int businessObject)
            {
                return new RuleDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                    BusinessObject = businessObject
                };
            }

            // Every action gets the same Parameters JSON, an ITMActionParams with IsQueuable true,
            // and has both WithResult and RepeatInErrorCase set to true. Only the name, module,
            // action code and system code vary between calls. systemCode defaults to null, but
            // every call here passes it explicitly.
            RuleActionDefinition DefRuleAction(string name, int module, int actionCode, Guid? systemCode = null)
            {
                return new RuleActionDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionCode = actionCode,
                    Name = name,
                    Module = module,
                    Parameters = JsonConvert.SerializeObject(new ITMActionParams() { IsQueuable = true }),
                    WithResult = true,
                    RepeatInErrorCase = true,
                    SystemActionCode = systemCode
                };
            }

            // Builds an AssetType condition that is true when the event's AssetType.Id is in the
            // list serialized into RightOperandValue. For example, with workstation id W the right
            // operand is the JSON of an AssetTypeConditionParams whose AssetTypeIds holds only W.
            // Actions fire only when the condition is true.
            RuleConditionDefinition DefRuleCondition(string name, Guid assetTypeId, Guid ruleId)
            {
                return new RuleConditionDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Operator = ConditionOperators.In,
                    LeftOperandValue = "AssetType.Id",
                    RightOperandValue = JsonConvert.SerializeObject(new AssetTypeConditionParams() { AssetTypeIds = new List<Guid> { assetTypeId } }),
                    InvokeActionsIfTrue = true,
                    InvokeActionsIfFalse = false,
                    RuleId = ruleId,
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetType
                };
            }

            // Links a rule to the event that triggers it. One relation is made for each of the
            // eighteen rules.
            RuleEventRelation DefRuleEventRelation(Guid ruleId, Guid eventId)
            {
                return new RuleEventRelation()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    RuleId = ruleId,
                    EventId = eventId
                };
            }

            // Links a rule straight to an action with no condition. It is used only for the
            // fourteen HelpDesk rules.
            RuleActionRelation DefRuleActionRelation(Guid ruleId, Guid actionId)
            {
                return new RuleActionRelation()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    RuleId = ruleId,
                    ActionId = actionId
                };
            }

            // Links a condition to the action it invokes for the given conditionResult. Every call
            // in this method passes true.
            RuleConditionActionRelation DefRuleConditionActionRelation(Guid conditionId, Guid actionId, bool conditionResult, int orderIndex)
            {
                return new RuleConditionActionRelation()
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
