/*
 * Holds the agent id and data context shared by mobile agent action classes.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public abstract class MobileAgentAction(Guid agentId, DAOContext context) {
    protected Guid agentId { get; private set; } = agentId;
    protected DAOContext context { get; private set; } = context;
}
