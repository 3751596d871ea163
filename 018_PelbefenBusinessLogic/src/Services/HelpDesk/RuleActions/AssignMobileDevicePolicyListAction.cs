/*
 * Assigns several mobile device policies to one agent by running AssignMobileDevicePolicyAction
 * once per id, in list order, on the same DAOContext.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignMobileDevicePolicyListActionParams
    {
        public List<Guid> PolicyIds { get; set; }
    }
    public class AssignMobileDevicePolicyListAction : MobileAgentAction, IRuleAction
    {
        protected AssignMobileDevicePolicyListActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public AssignMobileDevicePolicyListAction(Guid agentId, AssignMobileDevicePolicyListActionParams _params, DAOContext context) : base(agentId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            // Each inner run commits before the next starts, so the first exception (for example,
            // an already-assigned policy) stops the loop while earlier ids stay saved; an empty
            // list does nothing.
            foreach (var policyId in _params.PolicyIds)
            {
                AssignMobileDevicePolicyAction action = new AssignMobileDevicePolicyAction(agentId, new AssignMobileDevicePolicyActionParams
                {
                    PolicyId = policyId
                }, context);
                await action.DoActionAsync();
            }
        }
    }
}
