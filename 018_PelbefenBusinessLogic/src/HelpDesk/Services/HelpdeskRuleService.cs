/*
 * Edits the helpdesk rule structure. A rule points at a starting condition, and each condition can
 * point to a next condition for its true and for its false outcome. Actions attach either directly
 * to the rule or to a condition outcome, each with an OrderIndex. Public methods load entities
 * through the repositories of the shared DAOContext, change links, flags or order values, and
 * finish with one CommitAsync; the private helpers make repository calls without committing.
 * Adding or removing condition actions also keeps the condition's InvokeActionsIfTrue and
 * InvokeActionsIfFalse flags in step with its relations, and UpdateActionsCountAsync recounts a
 * rule's actions on both levels and stores the total.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using RuleDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleDefinition;
using RuleActionRelation = Pelbefen.Domain.Entities.HelpDesk.RuleActionRelation;
using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;

public class HelpdeskRuleService
{
    /// <summary>
    /// Every public operation method ends with CommitAsync on this context, so the repository edits
    /// made by the private helpers are saved together with the caller's own changes.
    /// </summary>
    DAOContext context;

    public HelpdeskRuleService(DAOContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Points one branch of the source condition at the target condition, replacing whatever that
    /// branch linked to before. runOnTrue picks the true branch, otherwise the false one. First
    /// throws if conditionFromId is not found.
    /// </summary>
    public async Task AddConditionConditionRelation(Guid ruleId, Guid conditionFromId, Guid conditionToId, bool runOnTrue = true)
    {
        RuleConditionDefinition conditionFrom = (await context.RuleConditionDefinitionRepository.GetAsync(conditionFromId)).Data.First();

        if (runOnTrue)
        {
            conditionFrom.ContinueWithCheckIfTrue = conditionToId;
        }
        else
        {
            conditionFrom.ContinueWithCheckIfFalse = conditionToId;
        }

        await context.RuleConditionDefinitionRepository.EditAsync(conditionFrom);

        await context.CommitAsync();
    }

    public async Task AddNewCondition(RuleConditionDefinition condition, Guid? parentConditionId = null, bool? parentConditionResult = null)
    {
        var ruleId = condition.RuleId;

        // A fresh Id is needed before linking, because the parent or the rule is pointed at it
        // before the condition itself is added.
        condition.Id = Guid.NewGuid();
        condition.DralaDexId = context.DralaDexId;

        // Used only to find the parent in memory; the parent must belong to the same rule or First
        // throws.
        List<RuleConditionDefinition> currentConditions = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(ruleId, new DataQuery())).Data;

        // Both parent arguments must be given to attach the condition under a parent. If either is
        // null, the condition becomes the rule's starting condition instead, replacing any earlier
        // StartingConditionId.
        if (parentConditionId != null && parentConditionResult != null)
        {
            RuleConditionDefinition parentCondition = currentConditions.First(r => r.Id == parentConditionId.Value);

            if (parentConditionResult ?? false)
            {
                parentCondition.ContinueWithCheckIfTrue = condition.Id;
            }
            else
            {
                parentCondition.ContinueWithCheckIfFalse = condition.Id;
            }

            await context.RuleConditionDefinitionRepository.EditAsync(parentCondition);
        }
        else
        {
            RuleDefinition rule = (await context.RuleDefinitionRepository.GetAsync(condition.RuleId)).Data.First();

            rule.StartingConditionId = condition.Id;

            await context.RuleDefinitionRepository.EditAsync(rule);
        }

        // The new condition is added after its parent or rule has been edited, and the single
        // commit saves both.
        await context.RuleConditionDefinitionRepository.AddAsync(condition);

        await context.CommitAsync();
    }

    /// <summary>
    /// Dispatches to the rule-level or condition-level swap depending on conditionId, then commits.
    /// directionFoward true moves the action one step later in OrderIndex order; false moves it one
    /// step earlier.
    /// </summary>
    public async Task MoveAction(Guid ruleId, Guid actionId, Guid? conditionId = null, bool directionFoward = true)
    {
        if (conditionId != null)
        {
            await MoveConditionActionRelation(conditionId.Value, actionId, directionFoward);
        }
        else
        {
            await MoveRuleActionRelation(ruleId, actionId, directionFoward);
        }

        await context.CommitAsync();
    }

    private async Task MoveRuleActionRelation(Guid ruleId, Guid actionId, bool directionFoward)
    {
        // Sorted by OrderIndex so that neighbours in the list are neighbours by OrderIndex,
        // whatever order the repository returns them in.
        List<RuleActionRelation> ruleActions = (await context.RuleActionRelationRepository.GetRuleActionRelationList(ruleId)).Data.OrderBy(x => x.OrderIndex).ToList();

        // First throws if the action is not attached to the rule. nextRuleAction is the entry
        // right after it and previousRuleAction the one right before it; either is null at the
        // ends of the list.
        RuleActionRelation action = ruleActions.First(x => x.ActionId == actionId);
        RuleActionRelation? nextRuleAction = ruleActions
            .SkipWhile(x => x.ActionId != actionId)
            .Skip(1)
            .Take(1)
            .FirstOrDefault();
        RuleActionRelation? previousRuleAction = ruleActions
            .TakeWhile(x => x.ActionId != actionId)
            .LastOrDefault();

        // Moving swaps OrderIndex values with the neighbour instead of renumbering. With indexes
        // 0, 1, 2 and the action at 1, moving forward gives it 2 and the former next entry 1. At
        // either end nothing changes and nothing is edited.
        if (directionFoward)
        {
            if (nextRuleAction != null)
            {
                int tmpIndex = action.OrderIndex;

                action.OrderIndex = nextRuleAction.OrderIndex;
                nextRuleAction.OrderIndex = tmpIndex;

                await context.RuleActionRelationRepository.EditAsync(action);
                await context.RuleActionRelationRepository.EditAsync(nextRuleAction);
            }
        }
        else
        {
            if (previousRuleAction != null)
            {
                int tmpIndex = action.OrderIndex;

                action.OrderIndex = previousRuleAction.OrderIndex;
                previousRuleAction.OrderIndex = tmpIndex;

                await context.RuleActionRelationRepository.EditAsync(action);
                await context.RuleActionRelationRepository.EditAsync(previousRuleAction);
            }
        }
    }

    private async Task MoveConditionActionRelation(Guid conditionId, Guid actionId, bool directionFoward)
    {
        // Same neighbour swap as MoveRuleActionRelation, over the relations returned for the
        // condition. The code applies no ConditionResult filter, so the neighbour can be a
        // relation from the other branch.
        List<RuleConditionActionRelation> conditionActions = (await context.RuleConditionActionRelationRepository.GetConditionActionRelationList(conditionId)).Data.OrderBy(x => x.OrderIndex).ToList();

        RuleConditionActionRelation action = conditionActions.First(x => x.ActionId == actionId);
        RuleConditionActionRelation? nextRuleAction = conditionActions
            .SkipWhile(x => x.ActionId != actionId)
            .Skip(1)
            .Take(1)
            .FirstOrDefault();
        RuleConditionActionRelation? previousRuleAction = conditionActions
            .TakeWhile(x => x.ActionId != actionId)
            .LastOrDefault();

        if (directionFoward)
        {
            if (nextRuleAction != null)
            {
                int tmpIndex = action.OrderIndex;

                action.OrderIndex = nextRuleAction.OrderIndex;
                nextRuleAction.OrderIndex = tmpIndex;

                await context.RuleConditionActionRelationRepository.EditAsync(action);
                await context.RuleConditionActionRelationRepository.EditAsync(nextRuleAction);
            }
        }
        else
        {
            if (previousRuleAction != null)
            {
                int tmpIndex = action.OrderIndex;

                action.OrderIndex = previousRuleAction.OrderIndex;
                previousRuleAction.OrderIndex = tmpIndex;

                await context.RuleConditionActionRelationRepository.EditAsync(action);
                await context.RuleConditionActionRelationRepository.EditAsync(previousRuleAction);
            }
        }
    }

    /// <summary>
    /// Clears the rule's StartingConditionId if it points at this condition, then removes the
    /// condition and commits.
    /// </summary>
    public async Task RemoveCondition(Guid Id)
    {
        RuleConditionDefinition condition = (await context.RuleConditionDefinitionRepository.GetAsync(Id)).Data.FirstOrDefault();
        RuleDefinition rule = (await context.RuleDefinitionRepository.GetAsync(condition.RuleId)).Data.First();

        List<RuleConditionDefinition> conditionsInRule = (await context.RuleConditionDefinitionRepository.GetAllAssociatedWithRule(condition.RuleId, new DataQuery())).Data;

        RuleConditionDefinition? parentCondition = conditionsInRule.FirstOrDefault(rc => rc.ContinueWithCheckIfFalse == condition.Id || rc.ContinueWithCheckIfTrue == condition.Id);

        // Check if condition is set on rule level
        if (rule.StartingConditionId == condition.Id)
        {
            rule.StartingConditionId = null;

            await context.RuleDefinitionRepository.EditAsync(rule);
        }

        await context.RuleConditionDefinitionRepository.RemoveAsync(condition.Id);

        await context.CommitAsync();
    }

    /// <summary>
    /// Attaches the given actions to a condition outcome when conditionId is set, with runOnTrue
    /// choosing the branch. Otherwise it attaches them directly to the rule. One commit saves all
    /// new relations.
    /// </summary>
    public async Task AddActions(Guid ruleId, List<Guid> actionIds, Guid? conditionId = null, bool runOnTrue = true)
    {
        if (conditionId != null)
        {
            await AddConditionActionRelations(conditionId.Value, actionIds, runOnTrue);
        }
        else
        {
            await AddRuleActionRelations(ruleId, actionIds);
        }

        await context.CommitAsync();
    }

    /// <summary>
    /// Removes one action link, either from a condition or from the rule itself, and commits.
    /// </summary>
    public async Task RemoveAction(Guid ruleId, Guid actionId, Guid? conditionId = null)
    {
        if (conditionId != null)
        {
            var ruleConditionActionRelationsDAO = await context.RuleConditionActionRelationRepository.GetConditionActionRelation(conditionId.Value, actionId);
            RuleConditionActionRelation relation = ruleConditionActionRelationsDAO.Data.FirstOrDefault();

            var ruleConditionActionRelationsListDAO = await context.RuleConditionActionRelationRepository.GetConditionActionRelationList(conditionId.Value);
            // The remaining relations, excluding the one being removed, decide the flags. If every
            // remaining relation has ConditionResult true, InvokeActionsIfTrue stays true and
            // InvokeActionsIfFalse becomes false. With none left, both become false.
            List<RuleConditionActionRelation> relations = ruleConditionActionRelationsListDAO.Data.Where(x => x.ActionId != actionId).ToList();

            bool anyActionRunsOnTrue = relations.Any(x => x.ConditionResult);
            bool anyActionRunsOnFalse = relations.Any(x => !x.ConditionResult);

            // The condition is loaded with its branch navigations and its
            // RuleConditionActionRelation collection, so the relation can be dropped from that
            // collection before the condition is edited.
            RuleConditionDefinition conditionForAction = (await context.RuleConditionDefinitionRepository.GetAsync(relation.ConditionId, new DataQuery().AddWith("ContinueWithCheckIfFalseNavigation").AddWith("ContinueWithCheckIfTrueNavigation").AddWith("RuleConditionActionRelation"))).Data.First();

            conditionForAction.InvokeActionsIfTrue = anyActionRunsOnTrue;
            conditionForAction.InvokeActionsIfFalse = anyActionRunsOnFalse;

            conditionForAction.RuleConditionActionRelation.RemoveAll(x => x.ActionId == actionId);

            await context.RuleConditionDefinitionRepository.EditAsync(conditionForAction);
        }
        else
        {
            var ruleActionRelation = await context.RuleActionRelationRepository.GetRuleActionRelation(ruleId, actionId);

            // The rule-level relation is found from the rule and action pair and removed by its
            // own Id.
            RuleActionRelation relation = ruleActionRelation.Data.FirstOrDefault();

            await context.RuleActionRelationRepository.RemoveAsync(relation.Id);
        }

        await context.CommitAsync();
    }

    /// <summary>
    /// Removes every relation of the condition one by one; it does not commit, so the caller must.
    /// </summary>
    private async Task RemoveAllConditionActionRelations(Guid conditionId)
    {
        List<RuleConditionActionRelation> conditionActions = (await context.RuleConditionActionRelationRepository.GetConditionActionRelationList(conditionId)).Data;

        foreach (RuleConditionActionRelation action in conditionActions)
        {
            await context.RuleConditionActionRelationRepository.RemoveAsync(action.Id);
        }
    }

    /// <summary>
    /// New relations are numbered on from the last relation the repository returns. If that one has
    /// OrderIndex 3, added actions get 4, 5 and so on, in the order of actionIds. With no existing
    /// relations, numbering starts at 0.
    /// </summary>
    private async Task AddRuleActionRelations(Guid ruleId, List<Guid> actionIds)
    {
        int lastOrderIndex = 0;

        List<RuleActionRelation> ruleActions = (await context.RuleActionRelationRepository.GetRuleActionRelationList(ruleId)).Data;

        if (ruleActions.Count > 0)
        {
            // The incremented value is also assigned to that last relation object's OrderIndex in
            // the same expression.
            lastOrderIndex = ruleActions.Last().OrderIndex = ruleActions.Last().OrderIndex + 1;
        }

        foreach (Guid actionId in actionIds)
        {
            await context.RuleActionRelationRepository.AddAsync(new RuleActionRelation
            {
                Id = Guid.NewGuid(),
                RuleId = ruleId,
                ActionId = actionId,
                OrderIndex = lastOrderIndex++,
                DralaDexId = context.DralaDexId,
            });
        }
    }

    /// <summary>
    /// Works like AddRuleActionRelations but for one condition. It also sets InvokeActionsIfTrue or
    /// InvokeActionsIfFalse for the chosen branch when at least one action is added; an empty
    /// actionIds list leaves the condition unedited.
    /// </summary>
    private async Task AddConditionActionRelations(Guid conditionId, List<Guid> actionIds, bool runOnTrue)
    {
        int lastOrderIndex = 0;

        List<RuleConditionActionRelation> conditionActions = (await context.RuleConditionActionRelationRepository.GetConditionActionRelationList(conditionId)).Data;

        RuleConditionDefinition conditionForAction = (await context.RuleConditionDefinitionRepository.GetAsync(conditionId, new DataQuery().AddWith("ContinueWithCheckIfFalseNavigation").AddWith("ContinueWithCheckIfTrueNavigation").AddWith("RuleConditionActionRelation"))).Data.First();

        if (conditionActions.Count > 0)
        {
            lastOrderIndex = conditionActions.Last().OrderIndex = conditionActions.Last().OrderIndex + 1;
        }

        if (actionIds.Any())
        {
            if (runOnTrue)
            {
                conditionForAction.InvokeActionsIfTrue = true;
            }
            else
            {
                conditionForAction.InvokeActionsIfFalse = true;
            }

            await context.RuleConditionDefinitionRepository.EditAsync(conditionForAction);
        }

        foreach (Guid actionId in actionIds)
        {
            // ConditionResult records the branch the action runs on, which RemoveAction later
            // reads to recompute the flags.
            await context.RuleConditionActionRelationRepository.AddAsync(new RuleConditionActionRelation
            {
                Id = Guid.NewGuid(),
                ConditionId = conditionId,
                ActionId = actionId,
                ConditionResult = runOnTrue,
                OrderIndex = lastOrderIndex++,
                DralaDexId = context.DralaDexId,
            });
        }
    }

    /// <summary>
    /// Re-points each given relation at conditionId and edits it; nothing is committed here.
    /// </summary>
    private async Task UpdateConditionActionRelations(Guid conditionId, List<RuleConditionActionRelation> relations)
    {
        foreach (RuleConditionActionRelation relation in relations)
        {
            relation.ConditionId = conditionId;

            await context.RuleConditionActionRelationRepository.EditAsync(relation);
        }
    }

    /// <summary>
    /// Recounts the rule's actions, stores the number through SetRuleDefinitionActionCount, then
    /// commits. The add and remove methods here do not call it, so the stored count changes only
    /// when this runs.
    /// </summary>
    public async Task UpdateActionsCountAsync(Guid ruleId)
    {
        int actionCount = await CountRuleActionsAsync(ruleId);

        await context.RuleDefinitionRepository.SetRuleDefinitionActionCount(ruleId, actionCount);

        await context.CommitAsync();
    }

    /// <summary>
    /// Counts rule-level relations plus the relations of every condition whose RuleId matches,
    /// returning 0 for an unknown rule. All three tables are loaded in full with GetAllAsync and
    /// filtered in memory. Example: 2 rule-level actions plus conditions with 3 and 0 actions give
    /// 5.
    /// </summary>
    private async Task<int> CountRuleActionsAsync(Guid ruleId)
    {
        DataAccessResult<RuleDefinition> ruleDao = await context.RuleDefinitionRepository.GetAsync(ruleId);
        RuleDefinition? rule = ruleDao.Data.FirstOrDefault();

        if (rule == null) return 0;

        var ruleActionRelationsDAO = await context.RuleActionRelationRepository.GetAllAsync();
        List<RuleActionRelation> ruleActions = ruleActionRelationsDAO.Data;

        var ruleConditionDefinitionsDAO = await context.RuleConditionDefinitionRepository.GetAllAsync();
        List<RuleConditionDefinition> ruleConditionDefinition = ruleConditionDefinitionsDAO.Data;

        var conditionActionsDAO = await context.RuleConditionActionRelationRepository.GetAllAsync();
        List<RuleConditionActionRelation> conditionActions = conditionActionsDAO.Data;

        int actionCount = 0;


        foreach (RuleConditionDefinition conditionForAction in ruleConditionDefinition.Where(x => x.RuleId == rule.Id))
        {
            var count = conditionActions.Where(x => x.ConditionId == conditionForAction.Id).Count();

            actionCount += count;
        }

        var ruleActionCount = ruleActions.Where(x => x.RuleId == rule.Id).Count();

        actionCount += ruleActionCount;

        return actionCount;
    }
}
