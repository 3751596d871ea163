/*
 * Base class for user-import rule actions. It holds the data context, logger, service provider and
 * rule identifiers, and lets derived actions put a run into the rule action queue. AddToQueueAsync
 * reads the action definition, copies its settings into a new RuleActionQueue entry along with the
 * caller's parameter text, and commits the entry.
 */
using Microsoft.EntityFrameworkCore.Internal;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using System.Collections.Concurrent;
using System.Linq;
using System.Web;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class ImportUsersBaseAction
    {
        #region Fields
        protected readonly DAOContext context;
        protected readonly ILogger<ImportUsersBaseAction> logger;
        protected readonly IServiceProvider serviceProvider;
        protected Guid? ruleId;
        protected Guid ruleActionId;
        #endregion

        #region Constructors

        /// <summary>
        /// Every field stays at its default here, so context is null and AddToQueueAsync needs an
        /// instance built with the other constructor.
        /// </summary>
        public ImportUsersBaseAction() { }

        public ImportUsersBaseAction(DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
        {
            this.context = context;
            // GetService returns null when no such logger is registered, so logger can be null.
            this.logger = serviceProvider.GetService<ILogger<ImportUsersBaseAction>>();
            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
            this.ruleActionId = ruleActionId;
        }
        #endregion

        #region Protected methods
        protected async Task AddToQueueAsync(string parameters, bool? withResult = null)
        {
            // First throws when the definition lookup returns no rows for ruleActionId.
            RuleActionDefinition rule = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId)).Data.First();

            // The entry starts with Status 0 and a UTC creation time; withResult overrides the
            // definition's WithResult only when it is not null.
            var ruleAction = new RuleActionQueue()
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = ruleId,
                RuleActionDefinitionId = ruleActionId,
                ActionCode = rule.ActionCode,
                Name = rule.Name,
                Module = rule.Module,
                Status = 0,
                WithResult = withResult ?? rule.WithResult,
                RepeatInErrorCase = rule.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
            };

            ruleAction.Parameters = parameters;
            await context.RuleActionQueueRepository.AddAsync(ruleAction);
            await context.CommitAsync();
        }

        #endregion
    }
}
