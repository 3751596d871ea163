/*
 * Backfills the business object on event definitions, rule action types and rule action
 * definitions. Each set is read from its repository, edited item by item in a loop, and all edits
 * are followed by one CommitAsync at the end. Where no fixed value applies,
 * BusinessObjectHelper.DeterminateBusinessObject derives the value from the item's module and its
 * current business object.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.Others;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class EventDefinitionRuleActionMissingBusinessObjectDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var eventDefinitions = (await context.EventDefinitionRepository.GetAllAsNoTrackingAsync()).Data;

            foreach (var definition in eventDefinitions)
            {
                // Only event definitions with no business object are edited. Ones that already
                // have a value are skipped and never passed to EditAsync.
                if (!definition.BusinessObject.HasValue)
                {
                    definition.BusinessObject = BusinessObjectHelper.DeterminateBusinessObject((MHModule)definition.Module, definition.BusinessObject);
                    await context.EventDefinitionRepository.EditAsync(definition);
                }
            }

            var ruleActionType = (await context.RuleActionTypeRepository.GetAllAsync()).Data;
            foreach (var definition in ruleActionType)
            {
                // Every rule action type is overwritten, even one that already has a business
                // object. Action codes 72, 81 and 138 map to the fixed values 9, 10 and 7, and any
                // other code goes through the helper with its module and current value.
                if (definition.ActionCode == 72)
                {
                    definition.BusinessObject = 9;
                }
                else if (definition.ActionCode == 81)
                {
                    definition.BusinessObject = 10;
                }
                else if (definition.ActionCode == 138)
                {
                    definition.BusinessObject = 7;
                }
                else
                {
                    definition.BusinessObject = BusinessObjectHelper.DeterminateBusinessObject(definition.Module, definition.BusinessObject);
                }
                await context.RuleActionTypeRepository.EditAsync(definition);
            }
            
            var ruleActionDefinitions = (await context.RuleActionDefinitionRepository.GetAllAsync()).Data;
            // This applies the same code mapping as for rule action types, but to rule action
            // definitions. Here Module is cast to MHModule before the helper call, as it is for
            // event definitions.
            foreach (var definition in ruleActionDefinitions)
            {
                if (definition.ActionCode == 72)
                {
                    definition.BusinessObject = 9;
                }
                else if (definition.ActionCode == 81)
                {
                    definition.BusinessObject = 10;
                }
                else if (definition.ActionCode == 138)
                {
                    definition.BusinessObject = 7;
                }
                else
                {
                    definition.BusinessObject = BusinessObjectHelper.DeterminateBusinessObject((MHModule)definition.Module, definition.BusinessObject);
                }
                await context.RuleActionDefinitionRepository.EditAsync(definition);
            }
            await context.CommitAsync();
            
        }
    }
}
