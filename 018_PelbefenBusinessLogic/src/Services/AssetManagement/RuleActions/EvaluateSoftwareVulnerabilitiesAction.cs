/*
 * Rule action that either runs a software vulnerability evaluation through
 * VulnerabilitySearchEngine and commits, or records itself on the rule action queue for later. It
 * is not tied to one asset, since both constructors pass Guid.Empty as the asset id. The queue
 * row's rule and action ids come only from the second constructor; the first leaves both as
 * Guid.Empty. AddToQueueAsync builds the row the same way BaseAssetAction does.
 */
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.VulnerabilitiesBase;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    /// <summary>
    /// Has no properties, so an instance serializes to an empty JSON object when stored as queue
    /// parameters.
    /// </summary>
    public class EvaluateSoftwareVulnerabilitiesActionParams
    {
    }

    public class EvaluateSoftwareVulnerabilitiesAction : AssetAction, IRuleAction
    {
        private EvaluateSoftwareVulnerabilitiesActionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly Guid ruleActionId;
        private readonly Guid ruleId;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            // Rows queued by this action always store WithResult false, whatever the definition
            // says.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), withResult: false);
        }

        protected async Task AddToQueueAsync(string parameters, bool? withResult = null)
        {
            // First() throws when the lookup for ruleActionId returns no definition.
            var ruleActionObj = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId))
                .Data.First();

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

            await context.CommitAsync();
        }

        /// <summary>
        /// Keeps the calling user service and provider, but sets no rule ids, so ruleActionId and
        /// ruleId stay Guid.Empty in this instance.
        /// </summary>
        public EvaluateSoftwareVulnerabilitiesAction(
            EvaluateSoftwareVulnerabilitiesActionParams _params,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider) : base(Guid.Empty, context)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            IsQueuable = true;
        }

        /// <summary>
        /// Used when the action and rule ids are known, which AddToQueueAsync needs to find the
        /// definition and fill the queue row; the calling user service and provider stay null here.
        /// </summary>
        public EvaluateSoftwareVulnerabilitiesAction(
           EvaluateSoftwareVulnerabilitiesActionParams _params,
            DAOContext context,
            Guid actionId,
            Guid ruleId) : base(Guid.Empty, context)
        {
            this._params = _params;
            IsQueuable = true;

            this.ruleActionId = actionId;
            this.ruleId = ruleId;
        }

        public async Task DoActionAsync()
        {
            // The evaluation uses neither the params object nor an asset id; it works on the
            // shared context, which is committed once the evaluation finishes.
            var importer = new VulnerabilitySearchEngine(context);
            await importer.EvaluateSoftwareVulnerabilitiesAsync();
            await context.CommitAsync();
        }
    }
}
