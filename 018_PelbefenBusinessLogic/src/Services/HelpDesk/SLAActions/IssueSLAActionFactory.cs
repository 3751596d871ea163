/*
 * Maps an SLA condition action type to the IssueSLAAction subclass that carries it out, and passes
 * the same parameters, context and service provider to each.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Helpdesk;
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.SLAActions;

public class IssueSLAActionFactory
{
    public IssueSLAAction Create(SLAConditionActionType action, IssueSLAActionParams _params, DAOContext context, IServiceProvider serviceProvider)
    {

        switch (action)
        {
            case SLAConditionActionType.Start:
                return new StartSLAAction(_params, context, serviceProvider);
            case SLAConditionActionType.Pause:
                return new PauseSLAAction(_params, context, serviceProvider);
            case SLAConditionActionType.Reset:
                return new ResetSLAAction(_params, context, serviceProvider);
            case SLAConditionActionType.Stop:
                return new StopSLAAction(_params, context, serviceProvider);
            // Any other action type yields null, so InvokeAction must not be called on the result
            // without a check; SLABinder passes only the four handled types.
            default:
                return null;
        }
    }

}
