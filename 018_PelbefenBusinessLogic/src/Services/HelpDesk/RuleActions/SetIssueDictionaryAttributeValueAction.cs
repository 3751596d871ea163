/*
 * Wraps the generic dictionary-attribute runner as an issue rule action. The constructor stores
 * the issue id, the context and the payload, and DoActionAsync passes them to the runner together
 * with a check that the issue exists.
 */
using Pelbefen.BusinessLogic.Services.Common.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Rule action that sets the value of an ISSUE dictionary attribute.
    /// See <see cref="DictionaryAttributeActionRunner"/> for the full payload format.
    /// </summary>
    public class SetIssueDictionaryAttributeValueAction : IssueAction, IRuleAction
    {
        private SetIssueDictionaryAttributeValueActionParams _params;

        public bool IsQueuable { get; set; }

        public SetIssueDictionaryAttributeValueAction(
            Guid issueId,
            SetIssueDictionaryAttributeValueActionParams _params,
            DAOContext context) : base(issueId, context)
        {
            this._params = _params;
        }

        public Task AddToQueueAsync() => null;

        /// <summary>
        /// The runner is typed to IssueEF and receives a lambda over IssueRepository.Exists, so the
        /// shared runner can check that the target issue exists.
        /// </summary>
        public Task DoActionAsync() => DictionaryAttributeActionRunner.ExecuteAsync<IssueEF>(context, issueId, _params, id => context.IssueRepository.Exists(id));
    }
}
