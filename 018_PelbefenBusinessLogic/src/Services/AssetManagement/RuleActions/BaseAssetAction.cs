/*
 * Base for asset rule actions that defer their work. AddToQueueAsync loads the rule action
 * definition by ruleActionId and copies its code, name, module and retry flag into a new
 * RuleActionQueue row marked Scheduled. It stores the caller's serialized parameters on that row
 * and commits. The rule id may be null, and the row records it as given.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class BaseAssetAction
    {
        protected readonly DAOContext context;
        protected readonly ILogger<BaseAssetAction> logger;
        protected readonly IServiceProvider serviceProvider;
        protected Guid? ruleId;
        protected Guid ruleActionId;

        public BaseAssetAction(DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
        { 
            this.context = context;
            // Resolved as ILogger<BaseAssetAction> from the provider; it is null if no such logger
            // is registered.
            logger = serviceProvider.GetService<ILogger<BaseAssetAction>>();
            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
            this.ruleActionId = ruleActionId;
        }

        protected async Task AddToQueueAsync(string parameters, bool? withResult = null)
        {
            // First() throws if no definition with this id comes back, so ruleActionId must name
            // an existing definition before queuing.
            var ruleActionObj = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId))
                .Data.First();

            // WithResult comes from the definition unless the caller passes a value. For example,
            // passing withResult false stores false even when the definition says true.
            var newRuleActionQueue = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = ruleId,
                RuleActionDefinitionId = ruleActionId,
                ActionCode = ruleActionObj.ActionCode,
                Name = ruleActionObj.Name,
                Module = ruleActionObj.Module,
                Status = (int)Shared.ActionExecutionStatusEnum.Scheduled,
                WithResult = withResult == null ? ruleActionObj.WithResult : (bool)withResult,
                RepeatInErrorCase = ruleActionObj.RepeatInErrorCase,

                CreatedDate = DateTime.UtcNow,
            };

            newRuleActionQueue.Parameters = parameters;

            await context.RuleActionQueueRepository.AddAsync(newRuleActionQueue);

            // The new queue row is persisted here through the shared context rather than left for
            // the caller to save.
            await context.CommitAsync();
        }
    }
}
