/*
 * Recomputes and stores each rule definition's action count. All rule definitions, condition
 * definitions and action relations are loaded into memory up front, and every update is saved with
 * one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <inheritdoc />
public class RuleDefinitionActionCountDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        var ruleDefinitions = (await context.RuleDefinitionRepository.GetAllAsync()).Data;
        var ruleActions = (await context.RuleActionRelationRepository.GetAllAsync()).Data;
        var ruleConditionDefinition = (await context.RuleConditionDefinitionRepository.GetAllAsync()).Data;
        var ruleConditionActionRelation = (await context.RuleConditionActionRelationRepository.GetAllAsync()).Data;
        
        foreach (RuleDefinition ruleDefinition in ruleDefinitions)
        {
            // The count sums the actions linked through each of the rule's conditions and the
            // actions linked to the rule directly. For example, two conditions with 1 and 3
            // actions plus 2 direct actions give 6.
            var actionCount = 0;

            foreach (RuleConditionDefinition conditionForAction in ruleConditionDefinition.Where(x => x.RuleId == ruleDefinition.Id))
            {
                var conditionactionCount = ruleConditionActionRelation.Where(x => x.ConditionId == conditionForAction.Id).Count();
                actionCount += conditionactionCount;
            }

            var ruleActionCount = ruleActions.Where(x => x.RuleId == ruleDefinition.Id).Count();
            actionCount += ruleActionCount;
            
            // Written for every rule, including those whose count is zero.
            await context.RuleDefinitionRepository.SetRuleDefinitionActionCount(ruleDefinition.Id, actionCount);
        }

        await context.CommitAsync();
    }
}
