/*
 * Seeds the default knowledge-base rule set for the HelpDesk module: four actions, four rules, two
 * conditions, and the relations that join them to each other and to triggering events.
 * SeedDataAsync runs three steps in a fixed order, each committing its own rows: AddActions, then
 * AddRuleDefinitions, then AssignActionRelations, with the generated Guids passed along as tuples.
 * Two status-update rules fire on KnowledgeBasePostStatusUpdate and, through an IN condition on
 * the post status, run the publish or archive action. Two status-set rules fire on the publish or
 * archive event and run an action that sets the matching status.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class InitialDefaultKnowledgeBaseRuleDefinitionsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // AddActions must run first, because AssignActionRelations later finds the publish and
            // archive actions by action code, which works only once they are committed.
            var (setPublishStatusActionId, setArchiveStatusActionId) = await AddActions(context);
            // The tuple order here must match the return order of AddRuleDefinitions; every
            // element is a Guid, so a swap would still compile and silently link the wrong rows.
            var (archivedStatusUpdateRuleId,
                publishedStatusUpdateRuleId,
                archivedStatusSetRuleId,
                publishedStatusSetRuleId,
                publishedConditionId,
                archivedConditionId) = await AddRuleDefinitions(context);
            // These arguments are positional Guids as well, so their order must follow the
            // parameter list of AssignActionRelations.
            await AssignActionRelations(context,
                archivedStatusUpdateRuleId,
                publishedStatusUpdateRuleId,
                archivedStatusSetRuleId,
                publishedStatusSetRuleId,
                publishedConditionId,
                archivedConditionId,
                setPublishStatusActionId,
                setArchiveStatusActionId);
        }

        /// <summary>
        /// Returns the ids of the two status-setting actions, which share one action code.
        /// </summary>
        private async Task<(Guid, Guid)> AddActions(DAOContext context)
        {
            // All four ids are generated up front. Only the two set-status ids leave this method;
            // the publish and archive ids are found again later by action code.
            var publishActionId = Guid.NewGuid();
            var setPublishStatusActionId = Guid.NewGuid();
            var archiveActionId = Guid.NewGuid();
            var setArchiveStatusActionId = Guid.NewGuid();

            // Each name switch falls back to English for any language other than PL_PL and DE_DE.
            var publishName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Opublikuj artykuł",
                LanguageCode.DE_DE => "Wissensdatenbank-Beitrag veröffentlichen",
                _ => "Publish knowledge base post",
            };
            var setPublishStatusName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Ustaw status na 'Opublikowany'",
                LanguageCode.DE_DE => "Setzen Sie den Status des Wissensdatenbank-Beitrags auf 'Veröffentlicht'",
                _ => "Set knowledge base article status to 'Published'",
            };
            var archiveName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Archiwizuj",
                LanguageCode.DE_DE => "Archiv",
                _ => "Archive",
            };
            var setArchiveStatusName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Ustaw status na 'Zarchiwizowany",
                LanguageCode.DE_DE => "Setzen Sie den Status des Wissensdatenbank-Beitrags auf 'Archiviert'",
                _ => "Set knowledge base article status to 'Archived'",
            };

            // Both status rows must already exist and are looked up by system code; without
            // either, seeding stops with an exception before any action is added.
            var publishStatusId = await context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(EKnowledgeBasePostStatus.Published);
            var archivedStatusId = await context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(EKnowledgeBasePostStatus.Archived);
            if (!publishStatusId.HasValue || !archivedStatusId.HasValue)
            {
                throw new Exception("Missing publish or archived knowledge base post statuses");
            }

            // Parameters are anonymous objects serialized to JSON, for example
            // {"StatusId":"<published status id>","IsVerified":false} for the set-published-status
            // action.
            var actions = new List<RuleActionDefinition>
            {
                InitRuleAction(publishActionId, publishName, RuleActionTypeEnum.PublishKbPost, new { IsVerified = false }),
                InitRuleAction(setPublishStatusActionId, setPublishStatusName, RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus, new { StatusId = publishStatusId, IsVerified = false }),
                InitRuleAction(archiveActionId, archiveName, RuleActionTypeEnum.ArchiveKbPost, new { IsVerified = false }),
                InitRuleAction(setArchiveStatusActionId, setArchiveStatusName, RuleActionTypeEnum.SetKnowledgeBasePostArticleStatus, new { StatusId = archivedStatusId, IsVerified = false }),
            };

            // Actions are added one by one and saved together in the single commit below.
            foreach (var action in actions)
            {
                await context.RuleActionDefinitionRepository.AddAsync(action);
            }
            await context.CommitAsync();
            return (setPublishStatusActionId, setArchiveStatusActionId);


            // Every action gets the HelpDesk module, the KnowledgeBasePost business object, and
            // WithResult and RepeatInErrorCase set to true; only id, name, action code and
            // parameters vary.
            RuleActionDefinition InitRuleAction(Guid id, string name, RuleActionTypeEnum actionCode, object @params) => new()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                ActionCode = (int)actionCode,
                Name = name,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.KnowledgeBasePost,
                Parameters = JsonConvert.SerializeObject(@params),
                WithResult = true,
                RepeatInErrorCase = true,
            };
        }

        /// <summary>
        /// Returns six Guids in this order: archived-update rule, published-update rule,
        /// archived-set rule, published-set rule, published condition, archived condition. It
        /// commits three times: the rules, then the conditions, then the rules' starting
        /// conditions.
        /// </summary>
        private async Task<(Guid, Guid, Guid, Guid, Guid, Guid)> AddRuleDefinitions(DAOContext context)
        {
            var archivedStatusUpdateRuleId = Guid.NewGuid();
            var publishedStatusUpdateRuleId = Guid.NewGuid();
            var archivedStatusSetRuleId = Guid.NewGuid();
            var publishedStatusSetRuleId = Guid.NewGuid();

            // Same status lookup and guard as in AddActions; here the ids end up inside the
            // condition operands.
            var publishStatusId = await context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(EKnowledgeBasePostStatus.Published);
            var archivedStatusId = await context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(EKnowledgeBasePostStatus.Archived);
            if (!publishStatusId.HasValue || !archivedStatusId.HasValue)
            {
                throw new Exception("Missing publish or archived knowledge base post statuses");
            }

            var archPubRuleName = string.Empty;
            var archSetRuleName = string.Empty;
            var pubPubRuleName = string.Empty;
            var pubSetRuleName = string.Empty;
            // English names are the fallback for every language other than PL_PL and DE_DE. The
            // condition names below work the other way, starting in English and being overwritten.
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                archPubRuleName = "Domyślna reguła dla archiwizacji artykułu po aktualizacji statusu artykułu na 'Zarchiwizowany'";
                archSetRuleName = "Domyślna reguła dla ustawienia statusu artukułu na 'Zarchiwizowany' po archiwizacji artykułu";
                pubPubRuleName = "Domyślna reguła dla publikacji artykułu po aktualizacji statusu artukułu na 'Opublikowany'";
                pubSetRuleName = "Domyślna reguła dla ustawienia statusu artykułu na 'Opublikowany' po publikacji artykułu";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                archPubRuleName = "Standardregel für die Archivierung eines Artikels nach der Statusänderung des Artikels auf 'Archiviert'";
                archSetRuleName = "Standardregel für das Setzen des Artikelstatus auf 'Archiviert' nach der Archivierung des Artikels";
                pubPubRuleName = "Standardregel für die Veröffentlichung eines Artikels nach der Statusänderung des Artikels auf 'Veröffentlicht'";
                pubSetRuleName = "Standardregel für das Setzen des Artikelstatus auf 'Veröffentlicht' nach der Veröffentlichung des Artikels";
            }
            else
            {
                archPubRuleName = "Default rule for archiving an article after updating the article status to 'Archived'";
                archSetRuleName = "Default rule for setting the article status to 'Archived' after archiving the article";
                pubPubRuleName = "Default rule for publishing an article after updating the article status to 'Published'";
                pubSetRuleName = "Default rule for setting the article status to 'Published' after publishing the article";
            }

            // All four rules start active with ActionCount 1. The two update rules later get a
            // starting condition, while the two set rules are tied straight to an action instead.
            var rules = new List<RuleDefinition>
            {
                InitRule(archivedStatusUpdateRuleId, archPubRuleName, 1),
                InitRule(archivedStatusSetRuleId, archSetRuleName, 1),
                InitRule(publishedStatusUpdateRuleId, pubPubRuleName, 1),
                InitRule(publishedStatusSetRuleId, pubSetRuleName, 1),
            };
            foreach (var rule in rules)
            {
                await context.RuleDefinitionRepository.AddAsync(rule);
            }
            // Rules are committed before the conditions, whose RuleId points at them.
            await context.CommitAsync();


            // Condition names default to English and are replaced only for PL_PL and DE_DE.
            var publishedConditionName = "Published?";
            var archivedConditionName = "Archived?";
            if (context.UserLanguage == LanguageCode.PL_PL)
            {
                publishedConditionName = "Opublikowany?";
                archivedConditionName = "Zarchiwizowany?";
            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                publishedConditionName = "Veröffentlicht?";
                archivedConditionName = "Archiviert?";
            }
            var publishedConditionId = Guid.NewGuid();
            var archivedConditionId = Guid.NewGuid();

            // Only the two status-update rules get a condition. The published condition lists just
            // the Published status id, and the archived one lists just the Archived id.
            var conditions = new List<RuleConditionDefinition>
            {
                InitRuleCondition(publishedConditionId, publishedConditionName, new { StatusIds = new List<Guid> { publishStatusId.Value } }, publishedStatusUpdateRuleId),
                InitRuleCondition(archivedConditionId, archivedConditionName, new { StatusIds = new List<Guid> { archivedStatusId.Value } }, archivedStatusUpdateRuleId)
            };
            foreach (var condition in conditions)
            {
                await context.RuleConditionDefinitionRepository.AddAsync(condition);
            }
            await context.CommitAsync();

            // The update rules are read back after the condition commit and given their
            // StartingConditionId, so the reference is set only once the condition rows are saved.
            // First throws InvalidOperationException if the lookup returns no rule.
            var newPubRuleResult = await context.RuleDefinitionRepository.GetAsync(publishedStatusUpdateRuleId);
            var newPubRule = newPubRuleResult.Data.First();
            var newArchRuleResult = await context.RuleDefinitionRepository.GetAsync(archivedStatusUpdateRuleId);
            var newArchRule = newArchRuleResult.Data.First();
            newPubRule.StartingConditionId = publishedConditionId;
            newArchRule.StartingConditionId = archivedConditionId;
            await context.RuleDefinitionRepository.EditAsync(newPubRule);
            await context.RuleDefinitionRepository.EditAsync(newArchRule);
            await context.CommitAsync();

            return (archivedStatusUpdateRuleId, publishedStatusUpdateRuleId, archivedStatusSetRuleId, publishedStatusSetRuleId, publishedConditionId, archivedConditionId);

            // The actionCount argument is stored as ActionCount; every call here passes 1.
            RuleDefinition InitRule(Guid id, string name, int actionCount) => new()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                Name = name,
                Module = (int)Pelbefen.Shared.Common.MHModule.HelpDesk,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.KnowledgeBasePost,
                IsActive = true,
                ActionCount = actionCount,
            };
            // The condition checks whether the post's PostStatus.Id is IN the serialized list, for
            // example {"StatusIds":["<published id>"]}, and only a true result invokes actions.
            RuleConditionDefinition InitRuleCondition(Guid id, string name, object opValue, Guid ruleId) => new()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                Name = name,
                Operator = "IN",
                LeftOperandValue = nameof(KnowledgeBasePost.PostStatus) + ".Id",
                RightOperandValue = JsonConvert.SerializeObject(opValue),
                RuleId = ruleId,
                InvokeActionsIfTrue = true,
                InvokeActionsIfFalse = false,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.KnowledgeBasePostStatus,
            };
        }

        /// <summary>
        /// Links rules to actions, conditions to actions, and rules to triggering events. The two
        /// status-setting actions come by id (they share one code); the other ids are looked up by
        /// code, so this relies on the earlier commits.
        /// </summary>
        private async Task AssignActionRelations(
            DAOContext context,
            Guid archivedStatusUpdateRuleId,
            Guid publishedStatusUpdateRuleId,
            Guid archivedStatusSetRuleId,
            Guid publishedStatusSetRuleId,
            Guid publishedConditionId,
            Guid archivedConditionId,
            Guid setPublishStatusActionId,
            Guid setArchiveStatusActionId)
        {
            // Events are looked up by code and must have been seeded earlier; if any of the three
            // is absent, the method throws before adding any relation.
            var updateKbStatusEvent = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.KnowledgeBasePostStatusUpdate);
            var publishKbPostEvent = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.PublishedKnowledgeBasePost);
            var archiveKbPostEvent = await context.EventDefinitionRepository.GetEventIdByCode((int)Pelbefen.Shared.EventType.ArchivedKnowledgeBasePost);
            // These two lookups go by action code, which works because AddActions adds a single
            // action for each of these codes; the guard below checks only the three events.
            var publishActionId = await context.RuleActionDefinitionRepository.GetActionIdByActionCode((int)RuleActionTypeEnum.PublishKbPost);
            var archiveActionId = await context.RuleActionDefinitionRepository.GetActionIdByActionCode((int)RuleActionTypeEnum.ArchiveKbPost);
            if(!updateKbStatusEvent.HasValue || !publishKbPostEvent.HasValue || !archiveKbPostEvent.HasValue)
            {
                throw new Exception("Missing update or publish or archive rule triggering events");
            }

            //Action relations
            await context.RuleActionRelationRepository.AddAsync(new RuleActionRelation() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = archivedStatusSetRuleId, ActionId = setArchiveStatusActionId });
            // Each set-status rule is linked straight to its set-status action with no condition
            // in between, matching the relation added just above.
            await context.RuleActionRelationRepository.AddAsync(new RuleActionRelation() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = publishedStatusSetRuleId, ActionId = setPublishStatusActionId });

            //Conditional action relations
            await context.RuleConditionActionRelationRepository.AddAsync(new RuleConditionActionRelation() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ConditionResult = true, ConditionId = publishedConditionId, ActionId = publishActionId.Value });
            // Condition-to-action links here use ConditionResult true, so publish or archive runs
            // only when the post's status id is in the condition's list.
            await context.RuleConditionActionRelationRepository.AddAsync(new RuleConditionActionRelation() { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, ConditionResult = true, ConditionId = archivedConditionId, ActionId = archiveActionId.Value });

            //Rule-Event relations
            await context.RuleEventRelationRepository.AddAsync(new RuleEventRelation { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = archivedStatusUpdateRuleId, EventId = updateKbStatusEvent.Value });
            // Both update rules share the KnowledgeBasePostStatusUpdate event, while each set rule
            // listens to its own event. For example, changing a post to Published triggers both
            // update rules, but only the published condition is true, so only the publish action
            // runs.
            await context.RuleEventRelationRepository.AddAsync(new RuleEventRelation { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = archivedStatusSetRuleId, EventId = archiveKbPostEvent.Value });
            await context.RuleEventRelationRepository.AddAsync(new RuleEventRelation { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = publishedStatusUpdateRuleId, EventId = updateKbStatusEvent.Value });
            await context.RuleEventRelationRepository.AddAsync(new RuleEventRelation { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, RuleId = publishedStatusSetRuleId, EventId = publishKbPostEvent.Value });

            // All relations are saved in this single commit.
            await context.CommitAsync();
        }
    }
}
