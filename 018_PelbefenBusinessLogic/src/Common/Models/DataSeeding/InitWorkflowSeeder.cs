/*
 * Seeds three default help-desk workflows, for granting, updating and revoking access permissions,
 * in the context's current language, plus two date attributes for CI relations. SeedDataAsync
 * looks up system categories, a CI relation type and rule actions by their fixed codes. It creates
 * each workflow with a condition tying it to one category, then hands each workflow to
 * AddWorkflowPath, which builds the same two-stage approval graph ending in two rule-action nodes.
 * Every entity gets a fresh Guid and the context's DralaDexId, and the single CommitAsync runs
 * only after all of them have been added.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Workflow;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Implements IDataSeeder with no fields of its own, so each call works only through the
    /// DAOContext it is given.
    /// </summary>
    public class InitWorkflowSeeder : IDataSeeder
    {
        /// <summary>
        /// Steps run in dependency order: workflows are built before the conditions and graph nodes
        /// that carry their Ids, and every lookup runs before anything that needs its result. The
        /// local factories below capture context, so they read its DralaDexId when each entity is
        /// built.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The language decides only the workflow, condition and rule-action node names; the
            // two attribute labels further down are given in all four languages regardless.
            var currentLanguage = context.UserLanguage;

            // transl1–3 name the workflows, transl4–6 their category conditions, and transl7–12
            // the rule-action nodes, two per workflow in create, update, delete order.
            var transl1 = "";
            var transl2 = "";
            var transl3 = "";
            var transl4 = "";
            var transl5 = "";
            var transl6 = "";
            var transl7 = "";
            var transl8 = "";
            var transl9 = "";
            var transl10 = "";
            var transl11 = "";
            var transl12 = "";

            // A language other than the three handled here leaves all twelve names as empty
            // strings; nothing in this method rejects that.
            if (currentLanguage == LanguageCode.EN_US)
            {
                transl1 = "Default flow of request for 'Granting permissions/access'";
                transl2 = "Default 'Permission/Access Update' request flow";
                transl3 = "Default flow of request for 'Revoke permissions/access'";
                transl4 = "Application category 'Granting permissions/access'";
                transl5 = "Request category 'Permissions/Access update'";
                transl6 = "Request category 'Revocation of permissions/access'";
                transl7 = "Create a CI relationship for the system";
                transl8 = "Create a CI relationship for the dataset";
                transl9 = "Update the CI relationship for the system";
                transl10 = "Update the CI relationship for the dataset";
                transl11 = "Delete the CI relationship for the system";
                transl12 = "Delete the CI relationship for the dataset";
            }
            else if (currentLanguage == LanguageCode.PL_PL)
            {
                transl1 = "Domyślny obieg wniosku o 'Nadanie uprawnień/dostępu'";
                transl2 = "Domyślny obieg wniosku o 'Aktualizację uprawnień/dostępu'";
                transl3 = "Domyślny obieg wniosku o 'Odebranie uprawnień/dostępu'";
                transl4 = "Kategoria zgłoszenia 'Nadanie uprawnień/dostępu'";
                transl5 = "Kategoria zgłoszenia 'Aktualizacja uprawnień/dostępu'";
                transl6 = "Kategoria zgłoszenia 'Odebranie uprawnień/dostępu'";
                transl7 = "Utwórz relację CI dla systemu";
                transl8 = "Utwórz relację CI dla zbioru danych";
                transl9 = "Aktualizuj relację CI dla systemu";
                transl10 = "Aktualizuj relację CI dla zbioru danych";
                transl11 = "Usuń relację CI dla systemu";
                transl12 = "Usuń relację CI dla zbioru danych";
            }
            else if (currentLanguage == LanguageCode.DE_DE)
            {
                transl1 = "Standard-Anfrageablauf für „Berechtigungen/Zugriff erteilen“";
                transl2 = "Standardanforderungsablauf „Berechtigungs-/Zugriffsaktualisierung“.";
                transl3 = "Standard-Anfrageablauf für „Berechtigungen/Zugriff widerrufen“";
                transl4 = "Anwendungskategorie „Berechtigungen/Zugriff gewähren“";
                transl5 = "Anforderungskategorie „Berechtigungen/Zugriffsaktualisierung“";
                transl6 = "Antragskategorie „Entzug von Berechtigungen/Zugriff“";
                transl7 = "Erstellen Sie eine CI-Beziehung für das System";
                transl8 = "Erstellen Sie eine CI-Beziehung für den Datensatz";
                transl9 = "Aktualisieren Sie die CI-Beziehung für das System";
                transl10 = "Aktualisieren Sie die CI-Beziehung für den Datensatz";
                transl11 = "Löschen Sie die CI-Beziehung für das System";
                transl12 = "Löschen Sie die CI-Beziehung für den Datensatz";
            }

            // Each lookup result is unwrapped below with !.Value, so a missing system category
            // makes that call throw before CommitAsync is reached, instead of storing a condition
            // with no category.
            var categoryGrantingAccessPermissionsId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.GrantingAccessPermissions);
            var categoryUpdatingAccessPermissionsId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.UpdatingAccessPermissions);
            var categoryRevokingAccessPermissionsId = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.RevokingAccessPermissions);

            // Ids are set inside CreateWorkflow, so each workflow's Id is already known here and
            // can be used for conditions and nodes right away.
            var workflowGrantAccessPermissions = CreateWorkflow(transl1);
            var workflowUpdateAccessPermissions = CreateWorkflow(transl2);
            var workflowRevokeAccessPermissions = CreateWorkflow(transl3);

            await context.WorkflowRepository.AddAsync(workflowGrantAccessPermissions);
            await context.WorkflowRepository.AddAsync(workflowUpdateAccessPermissions);
            await context.WorkflowRepository.AddAsync(workflowRevokeAccessPermissions);

            // Each condition pairs one category with one workflow; for the granting workflow it
            // matches an issue whose IssueCategory.Id is in a list holding only the
            // GrantingAccessPermissions category id.
            await context.WorkflowConditionRepository.AddAsync(CreateCondition(transl4, categoryGrantingAccessPermissionsId!.Value, workflowGrantAccessPermissions.Id));
            await context.WorkflowConditionRepository.AddAsync(CreateCondition(transl5, categoryUpdatingAccessPermissionsId!.Value, workflowUpdateAccessPermissions.Id));
            await context.WorkflowConditionRepository.AddAsync(CreateCondition(transl6, categoryRevokingAccessPermissionsId!.Value, workflowRevokeAccessPermissions.Id));


            // One CI relation type id is shared by all three workflows; AddWorkflowPath puts it
            // into the parameters of the second-stage approval.
            var managesCIRelationId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Manages_IsManagedBy);

            // Each pair below feeds one workflow: a system action and a data-store action, in
            // create, update and remove variants that must match the workflow they are passed
            // with.
            var createSystemITCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.CreatePersonSystemITHasAccessCIRelation);
            var createDataStoreCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.CreatePersonDataStoreHasAccessCIRelation);

            var updateSystemITCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.UpdatePersonSystemITHasAccessCIRelation);
            var updateDataStoreCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.UpdatePersonDataStoreHasAccessCIRelation);

            var removeSystemITCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.RemovePersonSystemITHasAccessCIRelation);
            var removeDataStoreCIRelationActionId = await context.RuleActionDefinitionRepository.GetActionIdByCode(SystemRuleActionCode.RemovePersonDataStoreHasAccessCIRelation);

            // Arguments are positional: the first action id goes with the first name (system) and
            // the second with the second (dataset); swapping one side would label a node with the
            // other action's name.
            await AddWorkflowPath(context, workflowGrantAccessPermissions.Id, createSystemITCIRelationActionId!.Value, createDataStoreCIRelationActionId!.Value, transl7, transl8, managesCIRelationId!.Value);
            await AddWorkflowPath(context, workflowUpdateAccessPermissions.Id, updateSystemITCIRelationActionId!.Value, updateDataStoreCIRelationActionId!.Value, transl9, transl10, managesCIRelationId!.Value);
            await AddWorkflowPath(context, workflowRevokeAccessPermissions.Id, removeSystemITCIRelationActionId!.Value, removeDataStoreCIRelationActionId!.Value, transl11, transl12, managesCIRelationId!.Value);


            // Order indexes 0 and 1 put the granting date before the expiration date; both are
            // DateTime attributes with a date control on the CI relation business object of the
            // CMDB module.
            await context.AttributeDefinitionDAORepository.AddAsync(CreateAttribute("CIRelationAccessGrantingDate", 0, SystemAttributeCode.CIRelationAccessGrantingDate, "Date of granting access", "Data przekazania dostępu", "Datum der Zugangsgewährung", "Fecha de concesión de acceso"));
            await context.AttributeDefinitionDAORepository.AddAsync(CreateAttribute("CIRelationAccessExpirationDate", 1, SystemAttributeCode.CIRelationAccessExpirationDate, "Access expiration date", "Data wygaśnięcia dostępu", "Ablaufdatum des Zugriffs", "Fecha de expiración del acceso"));

            // This is the only save in the seeder; AddWorkflowPath adds entities but never
            // commits, so its rows are written by this call as well.
            await context.CommitAsync();


            // Every seeded entity takes its DralaDexId from the context, so the data lands in
            // the context's current scope.
            Workflow CreateWorkflow(string name)
            {
                return new Workflow
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    IsActive = true
                };
            }

            // Builds a condition of IssueCategory type whose three operand fields read as
            // IssueCategory.Id IN [categoryId], the right side being the JSON form of
            // IssueCategoryConditionParams with a one-element IssueCategoryIds list.
            WorkflowCondition CreateCondition(string name, Guid categoryId, Guid workflowId)
            {
                return new WorkflowCondition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    LeftOperandValue = "IssueCategory.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = new List<Guid> { categoryId } }),
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory,
                    WorkflowId = workflowId,
                };
            }

            // Builds a system date attribute. The label key is derived from name, so
            // "CIRelationAccessGrantingDate" yields
            // "AttributeDefinition_CIRelation_CIRelationAccessGrantingDate_Label", and the four
            // label strings go to Translation.CreateSystem in en, pl, de, es order.
            AttributeDefinition CreateAttribute(string name, int orderIndex, Guid attributeCode, string en, string pl, string de, string es)
            {
                return new AttributeDefinition
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    Label = Translation.CreateSystem($"AttributeDefinition_CIRelation_{name}_Label", en, pl, de, es),
                    DataType = AttributeDataType.DateTime,
                    ControlType = AttributeControlType.Date,
                    Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                    BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.CIRelation,
                    AvailableForForm = true,
                    IsVisibleOutsideForm = true,
                    OrderIndex = orderIndex,
                    SystemAttributeCode = attributeCode
                };
            }
        }


        /// <summary>
        /// Builds one workflow's graph of eight nodes and seven connections on top of two stages,
        /// two automatic stage actions and two approvals, and adds them all to the context without
        /// saving. The chain runs from the manager stage through its automatic action to the
        /// reporter-manager approval. A connection flagged onTrue only then leads to the
        /// responsible stage, its automatic action and the CI-relation approval. Another
        /// onTrue-only connection leads to rule action 1, which is followed by rule action 2.
        /// </summary>
        private async Task AddWorkflowPath(DAOContext context, Guid workflowId, Guid ruleAction1Id, Guid ruleAction2Id, string action1Name, string action2Name, Guid managesCIRelation)
        {
            // As in the caller, an unhandled language leaves the four stage and approval names
            // empty.
            var currentLanguage = context.UserLanguage;

            // These locals share names with the caller's transl8 and transl9 but are separate
            // variables holding different texts.
            var transl8 = "";
            var transl9 = "";
            var transl10 = "";
            var transl11 = "";

            if (currentLanguage == LanguageCode.EN_US)
            {
                transl8 = "'At the superior' stage";
                transl9 = "Approval of the reporting person's superior";
                transl10 = "'At those responsible' stage";
                transl11 = "Acceptance of those responsible";
            }
            else if (currentLanguage == LanguageCode.PL_PL)
            {
                transl8 = "Etap 'U przełożonego'";
                transl9 = "Akceptacja przełożonego zgłaszającego";
                transl10 = "Etap 'U odpowiedzialnych'";
                transl11 = "Akceptacja odpowiedzialnych";
            }
            else if (currentLanguage == LanguageCode.DE_DE)
            {
                transl8 = "Stufe 'Beim Vorgesetzten'";
                transl9 = "Zustimmung des Vorgesetzten der meldenden Person";
                transl10 = "Phase 'Bei den Verantwortlichen'";
                transl11 = "Akzeptanz der Verantwortlichen";
            }

            // Stage order indexes 0 and 1 place the manager stage before the responsible stage
            // within the workflow.
            var managerStage = CreateStage(0);
            var managerStageNode = CreateNodeForStage(transl8, managerStage.Id, workflowId);

            // Both automatic actions use order index 0 because each is the first action of its own
            // stage, not of the workflow.
            var managerStageAutoAction = CreateAutoActionForStage(0);
            var managerStageAutoActionNode = CreateNodeForStageAutoAction(managerStageAutoAction.Id, workflowId);

            // The first approval sets only IssueReporterManager, and the flag is stored as JSON in
            // the approval's Parameters string.
            var approvalManagerReporterParams = new WorkflowApprovalParameters() { IssueReporterManager = true };
            var managerReporterApproval = CreateApproval(JsonConvert.SerializeObject(approvalManagerReporterParams));
            var managerReporterApprovalNode = CreateNodeForApproval(transl9, managerReporterApproval.Id, workflowId);


            var CIResponsibleStage = CreateStage(1);
            var CIResponsibleStageNode = CreateNodeForStage(transl10, CIResponsibleStage.Id, workflowId);

            var CIResponsibleStageAutoAction = CreateAutoActionForStage(0);
            var CIResponsibleStageAutoActionNode = CreateNodeForStageAutoAction(CIResponsibleStageAutoAction.Id, workflowId);

            // The second approval lists only the managesCIRelation id passed in by the caller in
            // PersonsRelatedToCIRelationTypeIds, serialized the same way.
            var approvalCIResponsileParams = new WorkflowApprovalParameters() { PersonsRelatedToCIRelationTypeIds = new List<Guid> { managesCIRelation } };
            var CIResponsiblyApproval = CreateApproval(JsonConvert.SerializeObject(approvalCIResponsileParams));
            var CIResponsiblyApprovalNode = CreateNodeForApproval(transl11, CIResponsiblyApproval.Id, workflowId);


            // The rule-action nodes point at rule action definitions that already exist, by id;
            // nothing else is created for them besides the node.
            var ruleAction1Node = CreateNodeForRuleActionCreation(action1Name, ruleAction1Id, workflowId);
            var ruleAction2Node = CreateNodeForRuleActionCreation(action2Name, ruleAction2Id, workflowId);

            // Stages, stage actions and approvals are added before the nodes that reference them,
            // and all nodes are added before the connections between them.
            await context.WorkflowStageRepository.AddAsync(managerStage);
            await context.WorkflowStageRepository.AddAsync(CIResponsibleStage);

            await context.WorkflowStageActionRepository.AddAsync(managerStageAutoAction);
            await context.WorkflowStageActionRepository.AddAsync(CIResponsibleStageAutoAction);

            await context.WorkflowApprovalRepository.AddAsync(managerReporterApproval);
            await context.WorkflowApprovalRepository.AddAsync(CIResponsiblyApproval);

            await context.WorkflowNodeRepository.AddAsync(managerStageNode);
            await context.WorkflowNodeRepository.AddAsync(CIResponsibleStageNode);
            await context.WorkflowNodeRepository.AddAsync(managerStageAutoActionNode);
            await context.WorkflowNodeRepository.AddAsync(CIResponsibleStageAutoActionNode);
            await context.WorkflowNodeRepository.AddAsync(managerReporterApprovalNode);
            await context.WorkflowNodeRepository.AddAsync(CIResponsiblyApprovalNode);
            await context.WorkflowNodeRepository.AddAsync(ruleAction1Node);
            await context.WorkflowNodeRepository.AddAsync(ruleAction2Node);

            // CreateNodeConnection takes the child first and the parent second; here each stage's
            // automatic-action node hangs under its own stage node, with both onTrue and onFalse
            // false.
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(managerStageAutoActionNode.Id, managerStageNode.Id, false, false));
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(CIResponsibleStageAutoActionNode.Id, CIResponsibleStageNode.Id, false, false));

            // Each approval hangs under its stage's automatic-action node with both flags true.
            // The step after an approval carries onTrue only: for example, the responsible stage
            // node is a child of the manager approval node with onTrue true and onFalse false.
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(managerReporterApprovalNode.Id, managerStageAutoActionNode.Id, true, true));
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(CIResponsiblyApprovalNode.Id, CIResponsibleStageAutoActionNode.Id, true, true));
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(CIResponsibleStageNode.Id, managerReporterApprovalNode.Id, true, false));

            // Rule action 1 follows the CI-relation approval with onTrue only, while rule action 2
            // follows rule action 1 with both flags set, so it is tied to either outcome of that
            // node.
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(ruleAction1Node.Id, CIResponsiblyApprovalNode.Id, true, false));
            await context.WorkflowNodeConnectionRepository.AddAsync(CreateNodeConnection(ruleAction2Node.Id, ruleAction1Node.Id, true, true));


            // Stages carry only an id, scope and order index; their visible name lives on the node
            // created for them.
            WorkflowStage CreateStage(int orderIndex)
            {
                return new WorkflowStage
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    OrderIndex = orderIndex
                };
            }

            // IsAutomatic is set on every stage action this factory builds, so no manual stage
            // action is seeded here.
            WorkflowStageAction CreateAutoActionForStage(int orderIndex)
            {
                return new WorkflowStageAction
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    OrderIndex = orderIndex,
                    IsAutomatic = true
                };
            }

            // parameters arrives as already-serialized JSON and is stored unchanged.
            WorkflowApproval CreateApproval(string parameters)
            {
                return new WorkflowApproval
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Parameters = parameters
                };
            }

            // Each node gets a translation keyed by its own fresh Id, as in
            // WorkflowNode_{nodeId}_Name, so keys do not collide between nodes or workflows, and
            // NameOld keeps the same plain text. This factory sets StageId as the node's only
            // target.
            WorkflowNode CreateNodeForStage(string name, Guid stageId, Guid workflowId)
            {
                var nodeId = Guid.NewGuid();

                return new WorkflowNode
                {
                    Id = nodeId,
                    DralaDexId = context.DralaDexId,
                    Name = Translation.Create($"WorkflowNode_{nodeId}_Name", name),
                    NameOld = name,
                    StageId = stageId,
                    WorkflowId = workflowId
                };
            }

            WorkflowNode CreateNodeForStageAutoAction(Guid stageActionId, Guid workflowId)
            {
                var act1NodeId = Guid.NewGuid();
                var dStr = "[Autogenerated]";

                return new WorkflowNode
                {
                    Id = act1NodeId,
                    DralaDexId = context.DralaDexId,
                    Name = Translation.Create($"WorkflowNode_{act1NodeId}_Name", "Default"),
                    NameOld = "Default",
                    Description = Translation.Create($"WorkflowNode_{act1NodeId}_Description", dStr),
                    DescriptionOld = dStr,
                    StageActionId = stageActionId,
                    WorkflowId = workflowId
                };
            }

            // Same shape as a stage node, but it links the node to an approval through ApprovalId.
            WorkflowNode CreateNodeForApproval(string name, Guid approvalId, Guid workflowId)
            {
                var nodeId = Guid.NewGuid();

                return new WorkflowNode
                {
                    Id = nodeId,
                    DralaDexId = context.DralaDexId,
                    Name = Translation.Create($"WorkflowNode_{nodeId}_Name", name),
                    NameOld = name,
                    ApprovalId = approvalId,
                    WorkflowId = workflowId
                };
            }

            // Links the node to a rule action definition through RuleActionId; the name is the
            // localized action label supplied by SeedDataAsync.
            WorkflowNode CreateNodeForRuleActionCreation(string name, Guid ruleActionId, Guid workflowId)
            {
                var nodeId = Guid.NewGuid();

                return new WorkflowNode
                {
                    Id = nodeId,
                    DralaDexId = context.DralaDexId,
                    Name = Translation.Create($"WorkflowNode_{nodeId}_Name", name),
                    NameOld = name,
                    RuleActionId = ruleActionId,
                    WorkflowId = workflowId
                };
            }

            // Argument order is child then parent, and the two booleans are stored unchanged in
            // OnTrue and OnFalse.
            WorkflowNodeConnection CreateNodeConnection(Guid childId, Guid parentId, bool onTrue, bool onFalse)
            {
                return new WorkflowNodeConnection
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ChildNodeId = childId,
                    ParentNodeId = parentId,
                    OnTrue = onTrue,
                    OnFalse = onFalse
                };
            }
        }
    }
}
