/*
 * Seeds one active rule that sets an asset's state to the archived state when the event definition
 * with code 57 fires. It looks up the event id and the archived asset state id, builds the rule
 * and a SetAssetState action whose JSON parameters carry that state id, and then adds the rule,
 * the action, a rule-event link and a rule-action link before a single commit. The static helpers
 * only build entities; each gets a fresh Guid and the context's DralaDexId.
 */
using Pelbefen.DataAccess.Core.Context;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleDefinitionAssetArchivingDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            //-------------------System rule action archived data with relations DATA Seeding

            #region Rules
            Guid? archivedAssetEventDefinitionId = await context.EventDefinitionRepository.GetEventIdByCode(57);

            // The action's parameters need this id; if no state has the Archived code, the .Value
            // call when the action is built throws InvalidOperationException.
            Guid? assetStateId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.Archived);

            RuleDefinition setAssetStateToArchivedRuleDefinition = CreateRule("Domyślna reguła dla ustawienia stanu zasobu na 'Zarchiwizowany' po archiwizacji zasobu", context);

            RuleActionDefinition setAssetStateToArchivedRuleAction = CreateAction("Ustaw stan zasobu na 'Zarchiwizowany'", assetStateId.Value, SystemRuleActionCode.SetAssetStateToArchived, context);

            // All four entities are added before one commit; the links can use the rule and action
            // Ids because Guid.NewGuid assigned them in memory.
            await context.RuleDefinitionRepository.AddAsync(setAssetStateToArchivedRuleDefinition);
            await context.RuleActionDefinitionRepository.AddAsync(setAssetStateToArchivedRuleAction);
            // The null-forgiving operator only silences the warning: a missing event still makes
            // .Value throw.
            await context.RuleEventRelationRepository.AddAsync(CreateRuleEventRelation(setAssetStateToArchivedRuleDefinition.Id, archivedAssetEventDefinitionId!.Value, context));
            await context.RuleActionRelationRepository.AddAsync(CreateRuleActionRelation(setAssetStateToArchivedRuleDefinition.Id, setAssetStateToArchivedRuleAction.Id, 0, context));

            await context.CommitAsync();
            #endregion

        }


        /// <summary>
        /// ActionCode marks this as a SetAssetState action, and Parameters holds the target state
        /// as serialized SetAssetStateActionParams.
        /// </summary>
        private static RuleActionDefinition CreateAction(string name, Guid assetStateId, Guid systemActionCode, DAOContext context) =>
           new()
           {
               Id = Guid.NewGuid(),
               DralaDexId = context.DralaDexId,
               Name = name,
               ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.SetAssetState,
               Module = 3,
               Parameters = JsonConvert.SerializeObject(new SetAssetStateActionParams()
               {
                   AssetStateId = assetStateId
               }),
               SystemActionCode = systemActionCode
           };


        /// <summary>
        /// The rule is created active with OrderIndex 1 and IsAgent false; Module 3 and
        /// BusinessObject 1 match the values used by the other rule seeders.
        /// </summary>
        private static RuleDefinition CreateRule(string name, DAOContext context) =>
        new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            IsActive = true,
            Name = name,
            Module = 3,
            BusinessObject = 1,
            OrderIndex = 1,
            IsAgent = false
        };


        private static RuleEventRelation CreateRuleEventRelation(Guid ruleId, Guid eventId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            EventId = eventId
        };

        /// <summary>
        /// orderIndex places the action among the rule's actions; the single action here gets 0.
        /// </summary>
        private static RuleActionRelation CreateRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            RuleId = ruleId,
            ActionId = actionId,
            OrderIndex = orderIndex
        };



    }
}
