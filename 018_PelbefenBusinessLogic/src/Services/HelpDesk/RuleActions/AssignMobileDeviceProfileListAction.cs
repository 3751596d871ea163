/*
 * Assigns several mobile device profiles to one agent by running AssignMobileDeviceProfileAction
 * once per id, in list order, on the same DAOContext.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignMobileDeviceProfileListActionParams
    {
        public List<Guid> ProfileIds { get; set; }
    }
    public class AssignMobileDeviceProfileListAction : MobileAgentAction, IRuleAction
    {
        protected AssignMobileDeviceProfileListActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync() => null!;

        public AssignMobileDeviceProfileListAction(Guid agentId, AssignMobileDeviceProfileListActionParams _params, DAOContext context) : base(agentId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            // Each inner run commits before the next begins, so the first exception stops the loop
            // and earlier profiles stay saved; an empty list does nothing.
            foreach (var profileId in _params.ProfileIds)
            {
                AssignMobileDeviceProfileAction action = new AssignMobileDeviceProfileAction(agentId, new AssignMobileDeviceProfileActionParams
                {
                    ProfileId = profileId
                }, context);
                await action.DoActionAsync();
            }
        }
    }
}
